/*
 * Keeps one menu music object alive across the Menu and LevelSelection scenes, starting or
 * stopping it from Globals.musicOn and destroying it in any other scene.
 */
using UnityEngine;

public class MenuMusic : MonoBehaviour {
	
	void Update () {
		if (Globals.musicOn == -1) {  
			audio.Stop ();
		}
		else if (!audio.isPlaying) {  
			audio.Play ();
		}
	}
	
	void Awake () {
            // Globals.musicSource holds the surviving copy's instance ID, and -1 means none, so
            // later copies from reloaded menus destroy themselves.
            if (Globals.musicSource == -1) {
    			Globals.musicSource = gameObject.GetInstanceID ();
    			DontDestroyOnLoad (gameObject);          
            }   
            else if (Globals.musicSource != gameObject.GetInstanceID()) {
                    Destroy (gameObject);
            }              
    }	
	
	 void OnLevelWasLoaded () {
         if((Application.loadedLevelName != "Menu") && (Application.loadedLevelName != "LevelSelection")) {
             Destroy (gameObject);
             Globals.musicSource = -1;
         }         
    }
}
