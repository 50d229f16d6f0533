/*
 * An invisible trigger volume: at start it removes its own renderers and those of its children,
 * and it reports itself to WindUp every time something enters.
 */
using UnityEngine;

public class ForbiddenArea : MonoBehaviour {
	void Start(){
		Renderer[] renderer = gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer child in renderer){
			DestroyObject(child);
		}
	}

	void OnTriggerEnter(){
		WindUp.Instance.Add_Forbidden_Area (this);
	}

	void OnTriggerExit(){
	}
}
