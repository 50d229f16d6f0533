/*
 * A spinning spring pickup that counts only during a race. The first entry plays the pickup sound
 * and adds one to the car's spring powers, which FinishLine reads to choose between retrying and
 * finishing. It then flies toward the top of the screen and is destroyed.
 */
using UnityEngine;
using System.Collections;

public class Spring : MonoBehaviour {
		private bool collected;
		GameObject particles;
		Renderer[] renderers;

	void Awake () {
			
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate (0f, 200 * Time.deltaTime, 0f);
	}

		void OnTriggerEnter (){
				if (!GameGlobals.Instance.isRacing) {
						return;
				}
				if (collected) {
						return;
				}

				collected = true;
				AudioPlayer.Instance.Play("Pickup");
				StartCoroutine (Collect_A_Spring ());
		}
		
		IEnumerator Collect_A_Spring(){
				GameGlobals.Instance.car.spring_Powers ++;
				
				// Stepping at 0.75 times frame time and stopping once i passes 0.6 makes the
				// flight last about 0.8 seconds.
				for (float i = 0f; i <= 1f; i += Time.deltaTime * .75f) {
						if (i > .6f) {
								break;
						}
						transform.position = Vector3.Lerp (transform.position, Camera.main.ScreenToWorldPoint (new Vector3 (100, Screen.height, Camera.main.near + 15)), i);
						yield return null;
				}
				
				Destroy (gameObject);
		}

}
