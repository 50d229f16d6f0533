/*
 * A spinning star whose point value comes from its object name. It updates only while visible.
 * During a race, the first entry lights its sparkle, plays the sound, adds the points to the
 * in-game UI and flies the star toward the score corner before destroying it.
 */
using UnityEngine;
using System.Collections;

public class Star : MonoBehaviour {
		private bool collected;
		string star;
		int points = 0;
		GameObject particles;
		Renderer[] renderers;

		/// <summary>
		/// Enabling follows visibility, so the spin in Update runs only while some camera can see
		/// the star.
		/// </summary>
		void OnBecameVisible() {
				enabled = true;
		}
		
		void OnBecameInvisible() {
				enabled = false;
		}
		
		// Use this for initialization
		void Awake () {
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
				transform.Rotate (0f, 200 * Time.deltaTime, 0f);
		}

		void OnTriggerEnter() {
				if (!GameGlobals.Instance.isRacing || collected) {
						return;
				}
				
				collected = true;
				renderers[0].enabled = true;
				renderers[1].enabled = true;
				star = name;
				// Names must match exactly. Any other name, such as "Star_Gold (1)", keeps the
				// default 0 points.
				if (name=="Star_Bronze") {
						points=1;
				} else if (name=="Star_Silver") {
						points=5;
				} else if (name=="Star_Gold") {
						points=10;
				}
				AudioPlayer.Instance.Play("Pickup");
				StartCoroutine (Collect_A_Star (points));
		}

		IEnumerator Collect_A_Star(int point) {
				IngameUIManager.Instance.Add_Star (point);

				// The loop stops once i passes 0.5 and steps at 0.75 times frame time, so it runs
				// about 0.67 seconds. Lerp clamps its fraction at 1, so from i = 0.4 onward (0.4 ×
				// 2.5 = 1) the star sits exactly on the target.
				for (float i=0f; i<=1f; i+=Time.deltaTime*.75f) {
						if (i > .5f) {
								break;
						}
						// The target is 70 pixels from the left and 85 below the top edge, 15
						// units past the near clip plane.
						transform.position = Vector3.Lerp (transform.position, Camera.main.ScreenToWorldPoint (new Vector3 (70, Screen.height - 85, Camera.main.near + 15)), i*2.5f);
						yield return null;
				}
				Destroy (particles);
				Destroy (gameObject);
		}

}
