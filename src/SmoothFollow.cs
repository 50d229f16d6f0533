/*
 * Places the camera behind and above the target every frame, facing the way the target is
 * travelling, and then looks at it. With smooth on, heading, height and position each ease toward
 * their goals at their own damping rates. With smooth off, the camera snaps to the goal.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	public Transform target;
	public bool smooth;
	
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public float distanceDampening = 5.0f;

	void LateUpdate () {
	
		float wantedRotationAngle;
		// Below 0.01 speed the direction of travel means nothing, so the camera keeps its current
		// heading.
		if (target.rigidbody.velocity.magnitude < 0.01f) {
				wantedRotationAngle = transform.eulerAngles.y;
		} else {
				// Adding the target's forward to its velocity pulls the heading toward where the
				// car faces, so during a sideways skid the camera still stays partly behind the
				// nose.
				wantedRotationAngle = Quaternion.LookRotation (target.rigidbody.velocity + target.transform.forward).eulerAngles.y;
		}


		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		if (smooth) {
				// The lerp factor is damping times frame time. At 3.0 and 60 fps, the angle closes
				// about 5% of the remaining gap each frame.
				currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
				currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		} else {
				currentRotationAngle = wantedRotationAngle;
				currentHeight = wantedHeight;
		}
		
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		Vector3 pos = target.position;
		Vector3 rigidPos = pos;
		// The goal is distance units behind the target along the heading alone, so the target's
		// pitch is ignored, and its height is replaced by the damped height.
		rigidPos -= currentRotation * Vector3.forward * distance;
	
	rigidPos.y = currentHeight;

	if (smooth) {
				transform.position = Vector3.Lerp(transform.position, rigidPos, Time.deltaTime * distanceDampening);
		} else {
			transform.position = rigidPos;
		}

	
		// It always aims at the target's pivot, so the camera's downward tilt comes only from the
		// height difference.
		transform.LookAt (pos);
	}
}
