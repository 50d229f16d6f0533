/*
 * On its first trigger entry, plays the boost sound and adds boostAmount of boost to the scene's
 * car, then disables this component.
 */
using UnityEngine;

public class BoostZone : MonoBehaviour {
		public float boostAmount = 5f;

		void OnTriggerEnter(Collider carCollider) {
				if (!enabled) return;
				AudioPlayer.Instance.Play ("BoostZone");

				GameGlobals.Instance.car.Add_Boost (boostAmount);
				enabled = false;
		}
}
