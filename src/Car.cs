/*
 * The base of the player's car and the ghost. HandleMotor drives the car through its rigidbody: the
 * engine RPM follows the accelerator toward maxRPM, rising at most maxRPMIncrease a step, the gear
 * turns it into a wheel speed, and the motor pushes the car along its forward toward that speed. Steering turns the car about its up axis,
 * more as it moves faster. The upgrades bought on the scoreboard for the chosen car are read when
 * the car wakes: runtime lengthens MAX_WINDUP_TIME, speed raises the top RPM, traction the steering.
 */
using UnityEngine;

public class Car : MonoBehaviour {
	// Wheel anchors; WindUp copies their local positions for its edge checks.
	public Transform wheelFL;
	public Transform wheelFR;
	public Transform wheelBL;
	public Transform wheelBR;

	// Wind-ups left in this level.
	public int spring_Powers = 3;

	// Seconds of drive left, set by the wind-up and drained while racing.
	public float windupTime;
	public float MAX_WINDUP_TIME = 10.0f;

	// Player steering in the range -1 to 1, and the share of it that reaches the wheels.
	public float steerInput;
	public float steerPercentage = 70.0f;
	public float maxSteerAngle = 10.0f;

	public bool flying;

	// Gear 0 is neutral; in the others the wheels turn at RPM / (ratio * rpmPerSpeed) units a second.
	public float[] gearRatios = { 0.0f, 2.2f, 1.6f, 1.2f, 1.0f };
	public float rpmPerSpeed = 100.0f;
	public float enginePower = 200.0f;
	public int CurrentGear;
	public float MotorRPM;

	public float maxRPMNormal = 3000.0f;
	public float maxRPMBoost = 4500.0f;
	public float normalMaxRPMIncrease = 20.0f;
	public float boostRPMIncrease = 80.0f;
	public float maxRPM;
	public float maxRPMIncrease;
	public bool boosting;

	// Seconds the motor has pulled on the current wind-up; zero while it idles.
	public float timer;

	// The steer and accel that HandleMotor last applied, for RecordRoute.
	public float appliedSteer;
	public float appliedAccel;

	internal Transform _transform;

	public Vector3 relativeVelocity {
		get { return _transform.InverseTransformDirection(rigidbody.velocity); }
	}

	void Awake () {
		_transform = transform;

		string carName = Globals.selectedCar == 1 ? "BlueCarUpgrade" : "RedCarUpgrade";
		MAX_WINDUP_TIME += 2.0f * PlayerPrefs.GetInt(carName + "runtimeLevel");
		float speedFactor = 1.0f + 0.1f * PlayerPrefs.GetInt(carName + "speedLevel");
		maxRPMNormal *= speedFactor;
		maxRPMBoost *= speedFactor;
		steerPercentage += 10.0f * PlayerPrefs.GetInt(carName + "tractionLevel");

		maxRPM = maxRPMNormal;
		maxRPMIncrease = normalMaxRPMIncrease;
	}

	public void HandleMotor (float steer, float accel) {
		appliedSteer = steer;
		appliedAccel = accel;

		float targetRPM = accel * maxRPM;
		MotorRPM = Mathf.Min(targetRPM, MotorRPM + maxRPMIncrease);

		if (accel > 0.0f) {
			timer += Time.fixedDeltaTime;
		}
		else {
			timer = 0.0f;
		}

		Check_Is_Grounded();
		// Past the finish line the motor stops, so FinishLine's braking brings the car to rest.
		if (flying || rigidbody.isKinematic || GameGlobals.Instance.didCompleteLevel)
			return;

		if (CurrentGear > 0) {
			float ratio = gearRatios[CurrentGear];
			float wheelSpeed = MotorRPM / (ratio * rpmPerSpeed);
			rigidbody.AddForce(_transform.forward * enginePower * ratio * Mathf.Max(0.0f, wheelSpeed - relativeVelocity.z));
		}

		// Bicycle model: the turn rate grows with the forward speed and the wheel angle.
		float wheelBase = Mathf.Max(0.5f, Mathf.Abs(wheelFL.localPosition.z - wheelBL.localPosition.z));
		float wheelAngle = Mathf.Clamp(steer, -1.0f, 1.0f) * maxSteerAngle;
		float yawRate = relativeVelocity.z * Mathf.Tan(wheelAngle * Mathf.Deg2Rad) / wheelBase * Mathf.Rad2Deg;
		Quaternion turn = Quaternion.AngleAxis(yawRate * Time.fixedDeltaTime, _transform.up);
		_transform.rotation = turn * _transform.rotation;
		rigidbody.velocity = turn * rigidbody.velocity;
	}

	public void ShiftUp () {
		if (CurrentGear < gearRatios.Length - 1) {
			Shift(CurrentGear + 1);
		}
	}

	public void ShiftDown () {
		if (CurrentGear > 0) {
			Shift(CurrentGear - 1);
		}
	}

	// The engine speed follows the wheels through the new ratio.
	void Shift (int gear) {
		if (CurrentGear > 0 && gear > 0) {
			MotorRPM *= gearRatios[gear] / gearRatios[CurrentGear];
		}
		CurrentGear = gear;
	}

	public void Check_Is_Grounded () {
		int notCar = ~((1 << LayerMask.NameToLayer("Car")) | (1 << LayerMask.NameToLayer("Collectible")) | (1 << LayerMask.NameToLayer("BoostZone")));
		flying = !Physics.Raycast(_transform.position + _transform.up * 0.5f, -_transform.up, 1.0f, notCar);
	}

	public void Do_Brake (float amount) {
		Vector3 velocity = rigidbody.velocity;
		rigidbody.velocity = velocity.normalized * Mathf.Max(0.0f, velocity.magnitude - amount);
	}

	public virtual void Add_Boost (float boostAmount) {
		windupTime += boostAmount;
	}

	public virtual void Start_Race () {
		GameGlobals.Instance.isRacing = true;
	}
}
