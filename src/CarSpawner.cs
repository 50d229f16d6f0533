/*
 * Replaces the car placed in a loaded level with the selected car prefab, carrying over its
 * spring_Powers, retargeting the FollowCam and destroying the placeholder.
 */
using UnityEngine;
using System.Collections;

public class CarSpawner : MonoBehaviour {
	public GameObject car1;
	public GameObject car2;
	
	void Awake () {
		if(Globals.musicOn==-1) 
			gameObject.GetComponent<AudioSource>().Stop ();
	}
	
	void OnLevelWasLoaded () {
		StartCoroutine(Spawn_Car());
	}
	
	IEnumerator Spawn_Car () {
		Car carInLevel = GameGlobals.Instance.car;
		int springPowers = carInLevel.spring_Powers;
		// The placeholder's values are read before the yield, so they are still available after it
		// is destroyed.
		Vector3 pos = carInLevel.transform.position;
		Quaternion rot = carInLevel.transform.rotation;
		GameObject go;
		if(Globals.selectedCar==1) {
			go = (GameObject)Instantiate(car1,pos,rot);
		}
		else {
			// Car 2 spawns one unit above the placeholder.
			go = (GameObject)Instantiate(car2,pos+Vector3.up,rot);
		}		
		yield return null;	
		
		go.GetComponent<Car>().spring_Powers = springPowers;
		if (Camera.main != null) {
			Camera.main.GetComponent<FollowCam>().target = go.transform;
		}		
		Destroy (carInLevel.gameObject);
	}
}
