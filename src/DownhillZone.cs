/*
 * Sets the car's drag to zero when something enters the trigger and to 1 when something leaves.
 */
using UnityEngine;

public class DownhillZone : MonoBehaviour {
		private Car car;
		void OnTriggerEnter(){
				GameGlobals.Instance.car.rigidbody.drag = 0f;
		}
		
		void OnTriggerExit(){
				GameGlobals.Instance.car.rigidbody.drag = 1f;
		}
}
