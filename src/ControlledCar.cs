/*
 * Drives the player's car from a countdown of boost time. Each frame windupTime drains, sets the
 * accelerator in four steps and picks gears, while FixedUpdate applies the motor and watches for a
 * flip. Add_Boost refills the countdown and briefly raises the RPM cap. The race ends when the car
 * is slow with no boost for a second, or stays flipped and nearly still for two.
 */
using UnityEngine;
using System.Collections;

public class ControlledCar : Car {
	// Variables used for Flipped car respawn
	// in seconds
	float resetTimer;


	float steer;
	float accel;
	
	// Automatic gear shifting being used?
	public bool automatic = true;
	
	// Car's engine RPM must be above this value for gear shifting
	// to be enabled. 
	public float shiftDownRPM = 1500.0f;
	public float shiftUpRPM = 2700.0f;
	
	// Time spent stopped after the boost has run out
	float respawndelayTimer;

	// Add more boost
	public override void Add_Boost (float boostAmount) {
		// While timer is below windupTime the new amount stacks; otherwise it replaces the old
		// one. Totals past MAX_WINDUP_TIME are capped at it plus 0.02.
		if (timer < windupTime) {
			windupTime += boostAmount;
		}
		else {
			windupTime = boostAmount;
		}

		if (windupTime > MAX_WINDUP_TIME) {
			windupTime = MAX_WINDUP_TIME + 0.02f;
		}
		StartCoroutine(Increase_Acceleration ());
	}
	
	/// <summary>
	/// Raises the RPM cap and its growth rate for 0.2 seconds, then restores the normal values,
	/// even if another boost is still running.
	/// </summary>
	IEnumerator Increase_Acceleration () {
		maxRPM = maxRPMBoost;
		maxRPMIncrease = boostRPMIncrease;
		boosting = true;
		yield return new WaitForSeconds(0.2f);
		boosting = false;
		maxRPM = maxRPMNormal;
		maxRPMIncrease = normalMaxRPMIncrease;
	}

	public override void Start_Race () {
		// The engine sound plays at 0.1 volume when effects are on and is muted otherwise.
		if(Globals.fxOn==1)
			audio.volume = 0.1f;
		else
			audio.volume = 0.0f;
		GameGlobals.Instance.isRacing = true;

		// Make sure the max windup time can only be reached after
		// the race has started
		if (windupTime > MAX_WINDUP_TIME) {
			windupTime = MAX_WINDUP_TIME + 0.02f;
		}
	}



	void Update () {
		// Dont do anything unless the car is racing (time is running)
		if (!GameGlobals.Instance.isRacing) {
			// Before the race starts, only grounding is checked, and boost does not drain.
			Check_Is_Grounded ();
			return;
		}

		if (windupTime > 0.0f) {
			// Reduce the remaining boost time
			windupTime -= Time.deltaTime;
		}

		if( flying == true )
			return;
			
		float velMag = rigidbody.velocity.magnitude;
		
		// Stall rule: at a speed of 3 or less with no boost left, time accumulates, and more than
		// one second ends the race; any faster frame resets the count.
		if (velMag <= 3.0f) {			
			if (windupTime <= 0.0f) {
				respawndelayTimer += Time.deltaTime;
				
				if (respawndelayTimer > 1.0f) {
					respawndelayTimer = 0.0f;
					FinishLine.Instance.Finished();
					GameGlobals.Instance.isRacing = false;
					return;				
				}
			}						
		}
		else {
			respawndelayTimer = 0.0f;
		}
		
		
		// Keep steering amount between the min and max steering angle
		maxSteerAngle = Mathf.Lerp(10.0f, 0.5f, relativeVelocity.z / 80.0f);
		
		steer = steerInput * (steerPercentage / 100.0f );
		
		// Determine how much accelerator to use depending on how much
		// boost time remains.
		if (windupTime > MAX_WINDUP_TIME*0.75f) {
			// Bands by remaining boost: with MAX_WINDUP_TIME 10 and 6 left, 6 is above 5 but not
			// above 7.5, giving 0.9.
			accel = 1.0f;
		}
		else if (windupTime > MAX_WINDUP_TIME*0.5f) {
			accel = 0.9f;
		}
		else if (windupTime > MAX_WINDUP_TIME*0.25f) {
			accel = 0.8f;
		}
		else if (windupTime > 0.0f) {
			accel = 0.7f;
		}
		else {
			accel = 0.0f;
		}

		if( CurrentGear == 1 && accel < 0.0f ) {
			ShiftDown();
		}
		else if( CurrentGear == 0 && accel > 0.0f ) {
			ShiftUp();
		}
		else if(MotorRPM > shiftUpRPM && accel > 0.0f) {
			ShiftUp();
		}
		else if(MotorRPM < shiftDownRPM && CurrentGear > 1) {
			ShiftDown();
		}
		
	}	

	void FixedUpdate () {
		HandleMotor (steer, accel);
		
		// Check if the car is flipped; if it stays flipped and still for
		// 2 seconds the race ends.
		Check_If_Car_Is_Flipped ();
	}
	
	public void liftCar(){

	}


	
	void Check_If_Car_Is_Flipped () {
		// If the game isnt running then we dont care if the car is upsidedown (race complete)


		if (!GameGlobals.Instance.isRacing)
			return;
		
		// Check the car rotation in relation to the playing field
		// if the z angle is between 70 and 270 degrees the car is
		// considered upside down.
		bool max = (gameObject.transform.localEulerAngles.z <= 70.0f);
		
		// Upright means a local z angle of 0 to 70 or 270 to 360 degrees; anything between, for
		// example 180, counts as flipped.
		bool min = (gameObject.transform.localEulerAngles.z >= 270.0f);
		
		if ( !max && !min ) {

			// Incur penalty only when the car is not moving. Prevents it if the
			// user is in the process of flipping it back up with no velocity.
			float velMag = rigidbody.velocity.magnitude;
			
			// Counted in fixed steps, so more than two seconds flipped at a speed of 5 or less
			// calls DeductTime.
			if (velMag <= 5.0f) {			
				resetTimer += Time.fixedDeltaTime;
			}
			else {
				resetTimer = 0.0f;	
			}
		}
		else {		
			resetTimer = 0.0f;
		}
		
		if (resetTimer > 2.0f) {
			DeductTime();
		}
	}
	
	
	/// <summary>
	/// Zeroes the boost and ends the race the same way a stall does.
	/// </summary>
	void DeductTime () {
		windupTime = 0.0f;
		FinishLine.Instance.Finished();
		GameGlobals.Instance.isRacing = false;
	}
		
}
