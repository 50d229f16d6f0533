/*
 * On each pause callback, ends an active analytics session, or starts one with the stored session
 * ID if none is active. The Escape key, which is also the Android back button, steps back one
 * screen: quit from scene 0, scene 0 from scene 1, and scene 1 from any other scene.
 */
using UnityEngine;

public class AndroidRestart : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

		protected void OnApplicationPause(){
				if (STFAnalytics.SessionStarted ()) {
						STFAnalytics.EndSession ();
				} else {
						STFAnalytics.StartSession (STFAnalytics.GetSessionID);
				}
		}
		
		// Update is called once per frame
		void Update () {
				if (Input.GetKeyDown(KeyCode.Escape)) {
						int level = Application.loadedLevel;
						if (level == 0) {
								Application.Quit ();
						} else if (level == 1) {
								LevelLoader.Instance.LoadLevel(0);
						} else  {
								LevelLoader.Instance.LoadLevel (1);
						}
				
				}

		}
}
