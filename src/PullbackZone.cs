/*
 * Hides its renderer at start and sets touched once anything enters. Nothing shown here sets it
 * back to false.
 */
using UnityEngine;

public class PullbackZone : MonoBehaviour {
		public bool touched;
		// Use this for initialization
		void Start () {
				touched = false;
				gameObject.renderer.enabled = false;
		}

		void OnTriggerEnter(Collider carCollider) {
				touched = true;
		}
}
