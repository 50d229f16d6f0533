/*
 * Chase camera for the car. Init, called from Start or again with a new target and look point,
 * eases the camera over about a second to a start pose taken from WindUp's curves. After that,
 * LateUpdate moves an invisible dummy transform and copies its pose to the camera. Shared
 * GameGlobals flags choose the mode: a trailing follow while racing, a circling orbit after a
 * failed level, and a front-right close-up after completion, where liftCar suppresses the normal
 * look-at. Each frame ends with a raycast from the target to the dummy, and a hit moves the camera
 * to the hit point on the next frame.
 */
using UnityEngine;
using System.Collections;

public class FollowCam : MonoBehaviour {
		public Material transparentMaterial;
		public Transform target;
		public float targetHeight = 1.7f;
		public float distance = 5.0f;
		public float maxDistance = 20;
		public float minDistance = .6f;
		public float xSpeed = 200.0f;
		public float ySpeed = 200.0f;
		public int yMinLimit = -80;
		public int yMaxLimit = 80;
		public int zoomRate = 40;
		public float rotationDampening = 3.0f;
		public float zoomDampening = 5.0f;
		public LayerMask collisionLayers = -1;
		
		/// <summary>
		/// xDeg holds yaw and yDeg holds pitch. LateUpdate rebuilds both from the target every
		/// frame.
		/// </summary>
		float xDeg = 0.0f;
		float yDeg = 0.0f;
		float desiredDistance = 0.0f;
		Vector3 velocity = Vector3.zero;
		public Transform lookTarget;
		Transform _transform;
		public bool smooth;
		Vector3 collisionPos = Vector3.zero;
		internal Transform dummyTransform;
		bool collided;
		Vector3 position;
		Vector3 correctedPosition;

		/// <summary>
		/// True while the start transition runs. LateUpdate does nothing until it clears.
		/// </summary>
		internal bool initializing;

		Vector3 completedCamPos;
		/// <summary>
		/// Set by the end-of-level modes. Once it is true, the racing and pre-race look-at calls
		/// are skipped, so the dummy keeps the orientation those modes gave it. Init clears it.
		/// </summary>
		public bool liftCar;

		public Vector3 panCenter;
		private Car car;

		void Start() {
				Init(null, null);
		}

		/// <summary>
		/// Either argument may be null to keep the current target or look point. The target must
		/// carry a Car component. The dummy is created only once, so repeated Init calls reuse it.
		/// </summary>
		public void Init(Transform _target, Transform _startPoint) {
				initializing = true;
				liftCar = false;
				
				if (dummyTransform == null) {
						dummyTransform = new GameObject ("Camera Dummy").transform;
				}
				
				if (_target != null) {
						target = _target;
				}
				if (_startPoint != null) {
						lookTarget = _startPoint;
				}
				
				_transform = transform;
				car = target.GetComponent<Car> ();
				
				// These are seeded from the camera's current rotation, but LateUpdate overwrites
				// both before they are used.
				Vector3 angles = _transform.eulerAngles;
				xDeg = angles.x;
				yDeg = angles.y;
				
				desiredDistance = distance;
				
				if (lookTarget == null) {
						lookTarget = target;
				}
				StartCoroutine (Camera_Transition ());
		}

		/// <summary>
		/// Returns 0.75 times width minus width scaled by the screen's width/height ratio. Example:
		/// width 100 on a 1920×1080 screen gives 75 − 177.8 = −102.8.
		/// </summary>
		float Get_Aspect_Dif(float width) {
				float dif = 0.75F * width - ((float) Screen.width / Screen.height) * width;
				
				return dif;
		}


		/// <summary>
		/// Casts from the target toward the dummy over exactly the distance between them, against
		/// collisionLayers. A hit records a point moved 0.2 along the camera's forward. LateUpdate
		/// applies it on the next frame, so the correction always lags by one frame.
		/// </summary>
		void Do_Collision_Check() {
				// Check if we're colliding with anything, if so move the camera away so we aren't colliding
				float distanceFromTarget = Vector3.Distance(dummyTransform.position, target.position);
				// A zero distance would give an empty ray, so the check is skipped and the
				// previous collided value stays.
				if (distanceFromTarget <= 0) {
						return;
				}
				
				Vector3 ray = dummyTransform.position - target.position;
				RaycastHit rayHit;
				if (Physics.Raycast(target.position, ray, out rayHit, distanceFromTarget, collisionLayers)) {
						collided = true;
						collisionPos = rayHit.point + transform.forward * 0.2f;
				} else {
						collided = false;
				}
		}

		IEnumerator Camera_Transition(){
				// Evaluating both curves at 0 gives the wind-up start pose: wD units behind the
				// target and wH above it. Subtracting the negative y offset is what places the
				// point above.
				float wH = WindUp.Instance.cameraHeightCurve.Evaluate(0);
				float wD = WindUp.Instance.cameraWidthCurve.Evaluate(0);
				position = target.position - (target.forward * wD + new Vector3(0, -wH, 0));
				Vector3 startPos = _transform.position;
				// i accumulates frame time, so the move takes about one second at any frame rate.
				// The final step can stop just short of the exact goal.
				for (float i = 0; i < 1; i += Time.deltaTime) {
						_transform.position = Vector3.Lerp (startPos, position, i);
						// The camera aims at a point one unit behind the look target, measured
						// along the car's forward.
						_transform.LookAt (lookTarget.position - car.transform.forward);
						yield return null;
				}
				if (WindUp.Instance.dummyTransform2 == null) {
						Debug.Log ("NUUUUUULLLLLL " + Time.time);
				} else {
						// When the transition ends, the target position is handed to WindUp's own
						// dummy before LateUpdate takes over.
						WindUp.Instance.dummyTransform2.position = target.position;
				}
				initializing = false;
		}
		/// <summary>
		/// Wraps the angle once by 360 and then clamps it. Example: −370 becomes −10, which is then
		/// clamped to [min, max].
		/// </summary>
		static float ClampAngle(float angle, float min, float max) {
				if (angle < -360)
						angle += 360;
				if (angle > 360)
						angle -= 360;
				return Mathf.Clamp (angle, min, max);
		}

        void LateUpdate() {
                if (initializing) {
                        return;
                }

                // Yaw always follows the target's heading and pitch is forced to zero, so the
                // camera sits level behind the car.
                xDeg = 0f;
                yDeg = 0f;
                xDeg = target.eulerAngles.y;

                Quaternion rotation = Quaternion.Euler(yDeg, xDeg, 0);

                if (!target) {
                        return;
                }

                desiredDistance = distance;
                // Example: a distance of 25 with maxDistance 20 becomes 20, and a distance of 0.3
                // with minDistance 0.6 becomes 0.6.
                desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
                Vector3 vector = new Vector3(0.0f, -targetHeight, 0.0f);

                position = target.position - (dummyTransform.rotation * target.forward * desiredDistance + vector);
                // The goal is desiredDistance behind the target along its yaw, and targetHeight
                // above it because the subtracted offset carries −targetHeight in y.
                position = target.position - (rotation * Vector3.forward * desiredDistance + vector);

                panCenter = new Vector3(target.position.x, target.position.y, target.position.z);
                if (smooth) {
                        // Failed-level mode: the dummy orbits the target at 50 degrees per second,
                        // and targetHeight grows by 2 per second for as long as this branch runs.
                        if (GameGlobals.Instance.failedLevel && !GameGlobals.Instance.didCompleteLevel) {
                            dummyTransform.RotateAround(panCenter, Vector3.up, 50f * Time.deltaTime);
                            targetHeight += Time.deltaTime * 2f;
                            liftCar = true;
                        } else if (GameGlobals.Instance.didCompleteLevel) {
                                // Completion mode: the goal is 2.3 units ahead of the car, 1.3 to
                                // its right and 1.2 up, all in the car's own axes, so the camera
                                // swings round to face the car from the front-right.
                                Vector3 behindCar = car.transform.forward * 2.3f;
                                Vector3 rightOfCar = car.transform.right * 1.3f;
                                Vector3 aboveCar = car.transform.up * 1.2f;
                                Vector3 direction = behindCar + rightOfCar + aboveCar;

                                completedCamPos = car.transform.position + direction;
                                // Each frame closes 1.5 times frame time of the remaining gap,
                                // about 2.5% per frame at 60 fps.
                                dummyTransform.position = Vector3.Slerp (dummyTransform.position, completedCamPos, Time.deltaTime * 1.5f);
                                dummyTransform.LookAt (new Vector3 (target.localPosition.x, target.localPosition.y, target.localPosition.z));
                    
                                liftCar = true;
                        } else {
                                // The smooth time is zoomDampening times frame time, so the +50
                                // that FinishLine adds makes the follow much lazier. The velocity
                                // field has to persist between frames for SmoothDamp to work.
                                dummyTransform.position = Vector3.SmoothDamp (dummyTransform.position, position, ref velocity, Time.deltaTime * zoomDampening);
                        }
                } else {
                        dummyTransform.position = position;
                }

                // While racing, the dummy faces the look target directly. Otherwise it faces a
                // point one unit behind the look target along the car's forward.
                if (GameGlobals.Instance.isRacing) {
                        if (!liftCar) {
                                dummyTransform.LookAt (lookTarget.position);
                        }
                } else {
                        if (!liftCar) {
                                dummyTransform.LookAt (lookTarget.position - car.transform.forward);
                        }
                }

                // A hit from last frame's check overrides the dummy: the camera jumps to the hit
                // point and aims itself. It uses the same look rules, except that a failed level
                // also aims straight at the look target.
                if (collided) {
                        _transform.position = collisionPos;
                        if (GameGlobals.Instance.isRacing) {
                                _transform.LookAt (lookTarget.position);
                        } else if (GameGlobals.Instance.failedLevel) {
                                _transform.LookAt (lookTarget.position);
                        } else {
                                _transform.LookAt (lookTarget.position - car.transform.forward);
                        }
        
                } else {
                        _transform.position = dummyTransform.position;
                        _transform.rotation = dummyTransform.rotation;
                    
                }
                
                // This runs after the camera has been placed, so its result takes effect on the
                // next frame.
                Do_Collision_Check();
        }
}
