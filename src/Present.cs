/*
 * A spinning collectible present. The first trigger entry lights its sparkle renderers, plays the
 * pickup sound and counts the present in the in-game UI. It then flies toward a fixed point at the
 * top of the screen before it and its particles are destroyed.
 */
using UnityEngine;
using System.Collections;

public class Present : MonoBehaviour {

		private bool collected;
		GameObject particles;
		Renderer[] renderers;
		// Use this for initialization
		void Awake () {
				// Requires a child named "Sparkle Rising". The active hierarchy under that child
				// must hold exactly two renderers, to fill the array and match the two enables on
				// collection.
				particles = transform.FindChild("Sparkle Rising").gameObject;
				renderers = new Renderer[2];
				int i = 0;
				foreach (Renderer r in particles.GetComponentsInChildren<Renderer>(false)) {
						r.enabled = false;
						renderers[i] = r;
						i++;
				}
		}
	
	// Update is called once per frame
		void Update () {
				// Spins about its local z axis at 200 degrees per second.
				transform.Rotate (0.0F, 0.0F, 200 * Time.deltaTime);
		}

		void OnTriggerEnter (){
				// The present stays alive during its flight, so this flag stops repeat triggers
				// from collecting it twice.
				if (collected) {
						return;
				}

				collected = true;
				renderers[0].enabled = true;
				renderers[1].enabled = true;
				AudioPlayer.Instance.Play("Pickup");
				StartCoroutine (Collect_A_Present ());
		}

		IEnumerator Collect_A_Present(){
				IngameUIManager.Instance.Add_Present ();
				
				// i grows by twice the frame time and the loop stops once i passes 0.6, so the
				// flight takes about 0.3 seconds. Each step lerps from the present's current
				// position, so the fractions compound and the present closes most of the distance
				// without landing exactly on the point.
				for (float i = 0f; i <= 1f; i += Time.deltaTime * 2f) {
						if (i > .6f) {
								break;
						}
						// The target is 175 pixels from the left at the top edge of the screen, 15
						// units past the near clip plane.
						transform.position = Vector3.Lerp (transform.position, Camera.main.ScreenToWorldPoint (new Vector3 (175, Screen.height, Camera.main.near + 15)), i);
						yield return null;
				}
				Destroy (particles);
				Destroy (gameObject);
		}
}
