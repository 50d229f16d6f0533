/*
 * Shows a release prompt sized against a 640x960 reference. Move_In bounces it up to y 0.7, and
 * Move_Out drops it toward y -0.5 and destroys it.
 */
using UnityEngine;
using System.Collections;

public class Release_Sign : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
		float wScale = Screen.width/640f;
		float hScale = Screen.height/960f;
		
		// A 256-pixel square, centred horizontally, with its bottom at the object's position.
		guiTexture.pixelInset=new Rect(-256f/2f*wScale,0,256*wScale,256*hScale);
	}
	
	public void Move_In()
	{
		Hashtable args = new Hashtable();
		args.Add("y",0.7f);
		args.Add("easeType",iTween.EaseType.easeOutBounce);
		args.Add("time",1f);
		iTween.MoveTo(gameObject,args);
	}
	
	public void Move_Out()
	{
		Hashtable args = new Hashtable();
		args.Add("y",-0.5f);
		args.Add("easeType",iTween.EaseType.easeOutElastic);
		args.Add("time",3f);
		iTween.MoveTo(gameObject,args);
		// The object is destroyed 1.6 s after the call, while the 3 s tween is still running.
		Destroy(gameObject,1.6f);
		
	}

}
