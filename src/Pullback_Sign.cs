/*
 * Shows a pull-back prompt sized to the screen against a 640x960 reference. Move_Away slides it
 * down and then destroys it.
 */
using UnityEngine;
using System.Collections;

public class Pullback_Sign : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
		guiTexture.enabled=true;

		float wScale = Screen.width/640f;
		float hScale = Screen.height/960f;
		
		// A 256-pixel square centred horizontally on the object's position and raised 150 scaled
		// pixels.
		guiTexture.pixelInset=new Rect(-256f/2f*wScale,150*hScale,256*wScale,256*hScale);
	}
	
	public void Move_Away()
	{
		Hashtable args = new Hashtable();
		args.Add("y",-0.5f);
		args.Add("easeType",iTween.EaseType.easeOutQuint);
		args.Add("time",2f);
		iTween.MoveTo(gameObject,args);
		
		// Destroyed 0.1 s after the 2 s slide ends.
		Destroy (gameObject,2.1f);
	}

}
