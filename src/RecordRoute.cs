/*
 * Records the scene's car during a race: each physics step adds a CarPoint with its pose, velocity,
 * the steer and accel it last applied and its gear. The car is looked up through GameGlobals, so
 * the recording goes on after CarSpawner swaps the car. GhostCar replays the points.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecordRoute : MonoBehaviour {
	private List<CarPoint> history = new List<CarPoint>();

	void FixedUpdate () {
		Car car = GameGlobals.Instance.car;
		if (!GameGlobals.Instance.isRacing || car == null)
			return;

		CarPoint point = new CarPoint();
		point.pos = car.transform.position;
		point.rot = car.transform.rotation;
		point.vel = car.rigidbody.velocity;
		point.accel = car.appliedAccel;
		point.steer = car.appliedSteer;
		point.gear = car.CurrentGear;
		history.Add(point);
	}

	// The number of points recorded so far.
	public int GetPos () {
		return history.Count;
	}

	public bool IsValid (int index) {
		return index >= 0 && index < history.Count;
	}

	public CarPoint GetHistory (int index) {
		return history[index];
	}
}
