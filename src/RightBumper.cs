/*
 * Keeps a right-side bumper from grinding along obstacles. While it touches anything other than
 * collectibles or boost zones, it pushes the car toward its left, scaled by speed. For about a
 * second after that, it forces full right steering on any frame where the car reports flying.
 * Start makes the bumper ignore every other collider on the car, so only outside contacts reach
 * it.
 */
using UnityEngine;
using System.Collections;

public class RightBumper : MonoBehaviour {
		private Transform car;
		// Use this for initialization
		void Start () {
				// The bumper must sit exactly two levels below the car's root object.
				car = transform.parent.parent; //dangerous..?
				foreach (Collider c in car.GetComponentsInChildren<Collider>(false)) {
						if (c != collider) {
								Physics.IgnoreCollision(collider, c);
						}
				}
		}

		void OnCollisionStay(Collision col) {
				Debug.Log ("COLLISION");
				if (col.gameObject.layer != LayerMask.NameToLayer ("Collectible") && col.gameObject.layer != LayerMask.NameToLayer("BoostZone")) {
						// Example: at 10 units per second the push is 5000 along the car's left,
						// and it is applied again on every physics step the contact lasts.
						car.rigidbody.AddForce ( car.rigidbody.velocity.magnitude * -car.right * 500 );
						StartCoroutine(YawBack());
				}
		}

		IEnumerator YawBack(){
				float i=0;
				// This runs for one second of accumulated frame time. Each contact step starts
				// another copy, so several copies can overlap and keep rewriting steerInput.
				while (i<=1){
						if(car.GetComponent<Car>().flying){
								Debug.Log(i);
								car.GetComponent<Car>().steerInput = 1.0f;
						}
						yield return null;
						i+=Time.deltaTime;
				}
		}
}
