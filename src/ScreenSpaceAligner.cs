/*
 * Places this object in front of the main camera so its local-space height across the view is one
 * unit, then stores the world size of one screen pixel at that depth for other HUD scripts to
 * read.
 */
using UnityEngine;

public class ScreenSpaceAligner : MonoBehaviour {
	public float pixelSize;
	public void Calculate_GUI () {
		transform.localPosition = new Vector3(0.0f,0.0f,0.5f/Mathf.Tan(Camera.main.fieldOfView / 2 * (Mathf.PI / 180)));
		transform.localEulerAngles = new Vector3(-90,0,0);
		transform.localScale = new Vector3(1,1,1);
		
		// Camera-forward depth times the view's half-height tangent, split over half the pixel
		// height; with fov 60 and a depth of about 0.866, this gives 1/Screen.height.
		pixelSize = (2f/Screen.height)*Vector3.Dot(transform.position - Camera.main.transform.position, Camera.main.transform.forward)*Mathf.Tan(Camera.main.fieldOfView / 2 * Mathf.PI / 180);	
	}
	void Awake(){
		Calculate_GUI();
	}
}
