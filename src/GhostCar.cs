/*
 * Replays a recorded run from a RecordRoute. Activate places the ghost at the start stamp. Each
 * physics step then reads the next CarPoint, snaps position, rotation and velocity to it, and
 * feeds its steer, accel and gear to the motor until endPos is passed.
 */
using UnityEngine;

public class GhostCar : Car {
	public RecordRoute playback;
	public int playbackPos;
	public int endPos;


	
	public void Activate(int startStamp, int endStamp){
		playbackPos = startStamp;
		endPos = endStamp;
		
		if (playback.IsValid(playbackPos)){
			CarPoint car_position = playback.GetHistory(playbackPos);
			transform.localPosition = car_position.pos;
			transform.localRotation = car_position.rot;
		}else{
			// An invalid start stamp removes the ghost at once.
			Destroy (gameObject);
		}
		
	}
	
	void FixedUpdate () {
		
		if (playback==null)
			return;
		
		float curSteer = 0.0f;
		float curAccel = 0.0f;
		int curGear = CurrentGear;

		
		
		//remove the ghost if it has finished playback
		if (playbackPos > endPos){
			Destroy (gameObject);
			return;
		}

		//get the history from the point thats been recorded
		CarPoint car_position = playback.GetHistory(playbackPos++);					
		// immediately update position/rotation of the car
		curSteer = car_position.steer;
		curAccel = car_position.accel;
		curGear = car_position.gear;
		
		transform.localPosition = car_position.pos;
		transform.localRotation = car_position.rot;
		
		rigidbody.velocity = car_position.vel;
		
		// One shift per step moves the gear toward the recorded one.
		if (curGear > CurrentGear) {
			ShiftUp ();		
		}
		else if (curGear < CurrentGear) {
			ShiftDown ();
		}
		
		HandleMotor (curSteer, curAccel);
		
	}
	

	
	
}
