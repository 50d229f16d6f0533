/*
 * On its first trigger entry, asks the scene's car to brake by breakAmount and then disables this
 * component.
 */
using UnityEngine;

public class BrakeZone : MonoBehaviour {
	public float breakAmount = 5f;

	void OnTriggerEnter(Collider carCollider) {
		if (!enabled) return;
		GameGlobals.Instance.car.Do_Brake (breakAmount);
		enabled = false;
	}

}
