/*
 * Runs the end of a level. A trigger entry flags completion and hands the car's rigidbody to
 * FixedUpdate, which spawns fireworks on the car and brakes it each step until it nearly stops.
 * Really_Finished then runs once: it stops the timer and the race, freezes the car and switches
 * the camera to its end pan. Finished is the other entry point: it retries through WindUp if
 * spring powers remain, otherwise it finishes. Move_Up sets the failed or completed flag for three
 * seconds, shows the scoreboard two seconds later and clears both flags after twenty seconds.
 */
using UnityEngine;
using System.Collections;

public class FinishLine : MonoBehaviour {
		public GameObject goalPortal;
		public Transform target;

		private Rigidbody rb;
		private bool haveLoggedFinish;

		private static FinishLine m_Instance;

		/// <summary>
		/// On first use, finds the first FinishLine in the scene, or creates a bare one on a new
		/// object if none exists, and caches the result.
		/// </summary>
		public static FinishLine Instance {
				get { 
						if ( m_Instance == null) {
								m_Instance = (FinishLine)GameObject.FindObjectOfType(typeof(FinishLine));
								
								if (m_Instance == null)
										m_Instance = (new GameObject()).AddComponent<FinishLine>();
						}

						return m_Instance;
				}
		}

		private bool really_Finished;
		/// <summary>
		/// Counts the seconds Move_Up has spent. It is never reset, so the pan runs once per
		/// instance.
		/// </summary>
		private float panning = 0f;

		public bool crossedFinishLine;

		public GameObject fireworksPrefab;
		private GameObject fireworks;
		

		/// <summary>
		/// Returns at once if the trigger has already fired. Any spring power left sends the run to
		/// Retry. With none, the run finishes, and Move_Up then marks it as a failed level.
		/// </summary>
		public void Finished(){
				PlayerPrefs.SetInt( "ShowSteeringHelp", 0);
				if (crossedFinishLine == true) {
						return;
				}

				if (GameGlobals.Instance.car.spring_Powers > 0) {
						Retry ();
				} else {
						if(crossedFinishLine == false){
								crossedFinishLine = true;
								Really_Finished ();
						}
				}
		}

		IEnumerator Move_Up(){
				// The flag is re-checked every frame, so a change in spring count during the first
				// three seconds switches between FollowCam's failed and completed modes.
				while(panning < 3f){
						if (GameGlobals.Instance.car.spring_Powers <= 0){
								GameGlobals.Instance.failedLevel = true;
						} else {
								GameGlobals.Instance.didCompleteLevel = true;
						}
						panning += Time.deltaTime;
						// WaitForSeconds(0) still suspends until a later frame, so panning grows
						// once per frame by that frame's time.
						yield return new WaitForSeconds(0);
				}
				
				StartCoroutine(DisplayScore());
				// The scoreboard appears about 2 seconds after the pan. The flags clear 20 seconds
				// after that, which ends FollowCam's end-of-level modes.
				yield return new WaitForSeconds(20f);
				GameGlobals.Instance.failedLevel = false;
				GameGlobals.Instance.didCompleteLevel = false;
		}
		
		/// <summary>
		/// Guarded because FixedUpdate calls this on every step once the car is slow, and Finished
		/// can call it as well. Only the first call does anything.
		/// </summary>
		private void Really_Finished(){
				if (really_Finished) {
						return;
				}
				really_Finished = true;
				IngameUIManager.Instance.timerStarted = false;
				
				// Smooth mode is required for FollowCam's end-of-level branches. The extra 50
				// zoomDampening slows its ordinary follow.
				Camera.main.GetComponent<FollowCam>().smooth = true;
				Camera.main.GetComponent<FollowCam>().zoomDampening += 50;
				StartCoroutine(Move_Up());
				// Once the body is kinematic, FixedUpdate's last branch stops writing its
				// velocity.
				GameGlobals.Instance.car.rigidbody.isKinematic = true;

				GameGlobals.Instance.isRacing = false;
				Camera.main.GetComponent<FollowCam>().distance = 7f;

		}
		
		
		/// <summary>
		/// Ignored during wind-up. Any collider entering counts. Storing the car's rigidbody here
		/// is what activates FixedUpdate.
		/// </summary>
		void OnTriggerEnter() {
				if (GameGlobals.Instance.isWindingUp) {
						return;
				}
				PlayerPrefs.SetInt( "ShowSteeringHelp", 0);
				PlayerPrefs.Save();
				Rigidbody rb = GameGlobals.Instance.car.rigidbody;

				this.rb = rb;
				crossedFinishLine = true;
				GameGlobals.Instance.didCompleteLevel = true;

				if (!haveLoggedFinish) {
						// Logged once per instance, even if the trigger fires again. The level
						// number sent is Globals.currentLevel minus two.
						STFAnalytics.LogEvent("Finished level " + (Globals.currentLevel - 2));
						haveLoggedFinish = true;
				}
		}
		
		/// <summary>
		/// Braking depends on speed: above 10 the velocity is cut to 85% each step, and between 0.5
		/// and 10 to 92.5%. Example: starting at 20, it takes five steps to fall below 10, since 20
		/// × 0.85^5 ≈ 8.9.
		/// </summary>
		void FixedUpdate() {
				if (rb) {
						// The fireworks are created only once and placed at the car's origin as
						// its child, so they travel with the car.
						if (fireworks == null) {
								fireworks = (GameObject)Instantiate(fireworksPrefab);
								fireworks.transform.parent = GameGlobals.Instance.car.transform;
								fireworks.transform.localPosition = Vector3.zero;
						}
				
						if (rb.velocity.magnitude > 10) {
								rb.velocity *= .85f;
						} else if (rb.velocity.magnitude > 0.5f) {
								rb.velocity *= .925f;
						} else {
								if (rb.isKinematic == false) {
										rb.velocity = Vector3.zero;
								}
								Really_Finished ();
						}
				}
		}
		
		/// <summary>
		/// Waits two seconds, then enables the Scoreboard found under the main camera. A Scoreboard
		/// must exist there.
		/// </summary>
		IEnumerator DisplayScore(){
				yield return new WaitForSeconds(2.0f);
				Camera.main.transform.GetComponentInChildren<Scoreboard>().enabled = true;
		}

		/// <summary>
		/// Acts only while racing, and clears isRacing first so that repeated calls do nothing
		/// until a new race starts.
		/// </summary>
		void Retry(){
				if (!GameGlobals.Instance.isRacing) {
						return;
				}
				GameGlobals.Instance.isRacing = false;
				WindUp.Instance.Retry ();
		}
}
