/*
 * Sizes and places a HUD counter near the right screen edge from the aligner's pixelSize, then
 * parents springOMeter to it; the aligner's Awake must already have run.
 */
using UnityEngine;

public class SpringCounter : MonoBehaviour {
	public Transform springOMeter;
	public void Position(){
		ScreenSpaceAligner ssal = (ScreenSpaceAligner)GameObject.FindObjectOfType(typeof(ScreenSpaceAligner));
		// Negative quarter-screen-width tenth in world units, such as -0.025 for 1000 pixels at
		// pixelSize 0.001.
		float width = -0.1f*ssal.pixelSize*Screen.width/4;
		// Half the screen width in world units locates the right edge, and negative width
		// multiples move inward.
		transform.localPosition = new Vector3(Screen.width/2f * ssal.pixelSize + (width*8.5f),0.0f,0.5f + (width*2.5f));
		transform.localScale = new Vector3(width,1,-0.1f*ssal.pixelSize*Screen.width/4);
		springOMeter.localPosition = new Vector3(Screen.width/2f * ssal.pixelSize + (width*3.5f),0.0f,0.5f + (width*3.5f));
		springOMeter.parent = transform;
		springOMeter.localScale = new Vector3(1,1,1);
		// Queue 4000 draws the text after geometry queues.
		GetComponentInChildren<TextMesh>().renderer.material.renderQueue = 4000;
	}
	void Start () {
		Position ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
