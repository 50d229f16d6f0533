/*
 * Pushes the scene's car upward with a fixed force of 25000 whenever anything enters the trigger.
 * The car's rigidbody is cached at start.
 */
using UnityEngine;

public class Trampoline : MonoBehaviour {
		Rigidbody rb;
		// Use this for initialization
		void Start () {
				rb = GameGlobals.Instance.car.rigidbody;
		}

		void OnTriggerEnter(Collider c){
				rb.AddForce (Vector3.up * 25000);
		}
}
