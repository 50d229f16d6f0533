/*
 * Loads scenes asynchronously and, while loading, draws a half-transparent black overlay with a
 * spinning cog image centred on it. Instance adds the component to a new GameObject when none is
 * held. LoadLevel sets the flag that both OnGUI and Update check.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {

	public Texture2D loadTex;
	Texture2D greyoutTex;

	private static LevelLoader m_Instance;
	
	bool loadingLevel = false;

	float angle=0;

	//Singleton
	public static LevelLoader Instance
	{
		get{
			if (m_Instance == null)
			{
				//If this can't be found we build it.
				m_Instance = new GameObject().AddComponent<LevelLoader>();
			}
			return m_Instance;
		}
	}

	public void LoadLevel(int level){
		loadingLevel = true;
		Application.LoadLevelAsync(level);
	}

	public void LoadLevel(string level){
		loadingLevel=true;
		Application.LoadLevelAsync(level);
	}

	void OnGUI(){
		GUI.depth = 0;

		if(!loadingLevel) return;
		if(greyoutTex == null) Create_Greyout_Tex();
		if(loadTex == null) loadTex = (Texture2D) Resources.Load("Textures/loading_cog");

		GUI.depth = -10000;
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), greyoutTex);


		float scale;
		if(Screen.width > Screen.height){
			// Scales by the longer screen side against 2048 pixels: a 1024x768 screen gives 0.5,
			// so a 256-pixel cog is drawn 128 pixels wide.
			scale = (float)Screen.width/2048;
		}else{
			scale = (float)Screen.height/2048;
		}

		Rect loadRect = new Rect(Screen.width/2f - loadTex.width*scale/2,Screen.height/2f - loadTex.height*scale/2,
		                        loadTex.width*scale, loadTex.height*scale);
		// Rotates the GUI matrix around the cog's centre so the image spins in place.
		GUIUtility.RotateAroundPivot(angle,loadRect.center);
		GUI.DrawTexture(loadRect, loadTex);
	}

	// Update is called once per frame
	void Update () {
		if(loadingLevel){
			// Turns 33 degrees per second; resetting to 0 past 360 keeps the angle small.
			angle += Time.deltaTime*33f;
			if(angle>360) angle=0;
		}
	}

	void Create_Greyout_Tex(){
		// One pixel stretched over the whole screen by DrawTexture; Point filtering keeps the
		// single colour, and Apply uploads it.
		greyoutTex = new Texture2D(1,1);
		greyoutTex.SetPixel(0,0, new Color(0,0,0,0.5f));
		greyoutTex.filterMode = FilterMode.Point;
		greyoutTex.Apply();
	}
}
