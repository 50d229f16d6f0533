/*
 * Survives scene loads and watches for changes in fullscreen state. On a change, it asks the
 * current scene's GUI objects to recompute their layout: the main menu in scene 0, level selection
 * in scene 1, and otherwise the point counter and scoreboard if present, plus the pause menu and
 * wind-up display.
 */
using UnityEngine;

public class Restarter : MonoBehaviour {
		/// <summary>
		/// Holds the fullscreen state the layouts were last computed for. It starts false, so
		/// starting in fullscreen triggers one recalculation on the first frame.
		/// </summary>
		bool isFullscreen = false;
		// Use this for initialization
		void Start () {
				DontDestroyOnLoad (gameObject);
		}
				
		void Update(){
				if (Screen.fullScreen != isFullscreen) {
						RecalculateGUI();
				}
		}

		protected void OnApplicationPause(){
	}

		void RecalculateGUI(){
				if (Application.loadedLevel == 0) {
						// Scenes 0 and 1 must contain a MainMenu and a SelectLevel respectively,
						// because these lookups are used without a null check.
						MainMenu mainMenu = (MainMenu) FindObjectOfType(typeof(MainMenu));
						mainMenu.Calculate_GUI_Stuff();
				} else if(Application.loadedLevel == 1){
						SelectLevel selectLevel = (SelectLevel) FindObjectOfType(typeof(SelectLevel));
						selectLevel.Recalculate_GUI_Stuff();
				} else {
						PointCounter pointCounter = (PointCounter) FindObjectOfType(typeof(PointCounter));
						if (pointCounter != null) {
								pointCounter.Calculate_GUI ();
						}
						if (FindObjectOfType(typeof(Scoreboard)) != null) {
								Scoreboard scoreBoard = (Scoreboard) FindObjectOfType(typeof(Scoreboard));
								scoreBoard.Calculate_GUI ();

						}
						PauseMenu.Instance.Calculate_GUI ();
						WindUp.Instance.Calculate_GUI ();
				}
				// Recorded after the layout update, so the recalculation happens once per change.
				isFullscreen = Screen.fullScreen;
		}
}
