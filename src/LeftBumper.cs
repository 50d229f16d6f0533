/*
 * A bumper collider that ignores its car's other colliders. For anything but collectibles or boost
 * zones, OnCollisionStay starts YawBack, which sets steerInput to -1 for about a second whenever the
 * car is flying.
 */
using UnityEngine;
using System.Collections;

public class LeftBumper : MonoBehaviour {
	Transform car;
	// Use this for initialization
	void Start () {
		// The car root is taken to be two levels above the bumper.
		car = transform.parent.parent;

		Collider[] colliders = car.GetComponentsInChildren<Collider>();
		foreach(Collider col in colliders) {
			if (col != collider) {
				Physics.IgnoreCollision(collider, col);
			}
		}	
	}
	
	void OnCollisionStay (Collision col) {
		if (col.gameObject.layer == LayerMask.NameToLayer("Collectible") || col.gameObject.layer == LayerMask.NameToLayer("BoostZone")  ) {
			return;	
		}
		else {
			StartCoroutine(YawBack ());
		}
	}
	
	
	IEnumerator YawBack () {
		float wait = 0.0f;
		while(wait <= 1.0f) {
			if(car.GetComponent<Car>().flying)
				car.GetComponent<Car>().steerInput = -1;
			yield return null;
			wait += Time.deltaTime;
		}
	}
	


}
