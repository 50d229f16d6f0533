/*
 * Holds one car snapshot: pose, velocity, throttle, steering and gear.
 */
using UnityEngine;

public struct CarPoint
{
	public Vector3 pos;
	public Quaternion rot;
	public Vector3 vel;
	public float accel;
	public float steer;
	public int gear;
}
