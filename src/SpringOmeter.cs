/*
 * Scales and places the spring gauge, then each frame lights a share of the springOMeters segments
 * that matches the car's windup fraction.
 */
using UnityEngine;

public class SpringOmeter : MonoBehaviour {
	private Car car;
	public Renderer[] springOMeters;
	public Texture2D full;
	public Texture2D empty;
	// Use this for initialization
	void Start () {
		ScreenSpaceAligner ssal = (ScreenSpaceAligner)GameObject.FindObjectOfType(typeof(ScreenSpaceAligner));
		float width = -0.1f*ssal.pixelSize*Screen.width/4;
		transform.localScale = new Vector3(width*1.33f,1,-0.1f*ssal.pixelSize*Screen.width/4*1.33f);
		transform.localPosition = new Vector3(Screen.width/2f * ssal.pixelSize + (width*3.5f*1.33f),0.0f,0.4f + (width*3.5f*1.33f));
		car = (Car)GameObject.FindObjectOfType(typeof(Car));

		// The gauge's own queue sits one below the segments so they draw over it.
		renderer.material.renderQueue = 100000000;

		foreach(Renderer springOMeter in springOMeters){
			springOMeter.material.renderQueue = 100000001;
		}
	}
	
	// Update is called once per frame
	void Update () {
		float factor = car.windupTime/car.MAX_WINDUP_TIME;
		float level = factor*springOMeters.Length;
		if(car.windupTime == 0.0f){
			level = 0.0f;
		}else{
			// Ceil lights a segment for any windup above zero; with 5 segments and factor 0.21,
			// 1.05 rounds up to 2.
			level = Mathf.Ceil(level);
			// Clamps when windupTime exceeds MAX_WINDUP_TIME.
			if(level > springOMeters.Length){
				level = springOMeters.Length;
			}
		}
		int intLevel =  System.Convert.ToInt32(level);
		// Segments below intLevel are shown and every later one is hidden, so the lit part is
		// always a prefix of the array.
		for(int i = 0; i < intLevel; i++){
			springOMeters[i].enabled = true;
		}
		for(int i = intLevel; i < springOMeters.Length; i++){
			springOMeters[i].enabled = false;
		}
	}
}
