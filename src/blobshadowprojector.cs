/*
 * Holds a blob-shadow projector at a fixed height above its parent, pointing straight down. Its
 * top edge is aligned with the parent's forward, so the shadow turns with the parent.
 */
using UnityEngine;

public class blobshadowprojector : MonoBehaviour {
		Transform target;
	// Use this for initialization
	void Start () {
			target = transform.parent;
			transform.GetComponent<Projector>().fieldOfView = 22.0f;
	}
	
	// Update is called once per frame
	void Update () {
			transform.position = target.position + (Vector3.up * 8.246965f);
			transform.rotation = Quaternion.LookRotation(-Vector3.up, target.forward);
	}
}
