/*
 * Sizes and places a time counter from the aligner's pixelSize, offset from the horizontal centre
 * rather than the right edge.
 */
using UnityEngine;

public class TimeCounter : MonoBehaviour {
	public void Position(){
		ScreenSpaceAligner ssal = (ScreenSpaceAligner)GameObject.FindObjectOfType(typeof(ScreenSpaceAligner));
		float width = -0.1f*ssal.pixelSize*Screen.width/4;
		transform.localPosition = new Vector3(0 + (width*3.5f),0.0f,0.5f + (width*2.5f));
		transform.localScale = new Vector3(width,1,-0.1f*ssal.pixelSize*Screen.width/4);
		// Queue 4000 draws the text after geometry queues.
		GetComponentInChildren<TextMesh>().renderer.material.renderQueue = 4000;
	}
	void Start () {
		Position ();
	}
}
