/*
 * Turns player input into car.steerInput in the range −1 to 1. Start picks one handler for the
 * platform: arrow keys on desktop, and on iPhone or Android either touch position or the
 * accelerometer, depending on Globals.controls. The chosen handler is stored in a delegate that
 * Update calls every frame. Each handler returns early outside a race, leaving the last steer
 * value unchanged.
 */
using UnityEngine;

public class TiltControl : MonoBehaviour {
		public GUIText tiltText;

		private Car car;
		private Transform _transform;
		private float half_width;

		void Start () {
				_transform = transform;
				// The car must be the direct parent of this object.
				car = _transform.parent.GetComponent<Car>();

				if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android) {
						Update_Tilt = new Update_Tilt_Delegate(Desktop_Update);
				} else {
						if (Globals.controls == "Touch") {
								Update_Tilt = new Update_Tilt_Delegate(Touch_Screen_Update);
						} else {
								Update_Tilt = new Update_Tilt_Delegate(Accelerometer_Update);
						}
				}

				// Half the screen width is captured only once, so after a resize the touch split
				// stays at the old midpoint.
				half_width = Screen.width/2f;
		}
	
	private delegate void Update_Tilt_Delegate();
	private Update_Tilt_Delegate Update_Tilt;
	
	// Update is called once per frame
	void Update () {
			Update_Tilt();
	}

		void Desktop_Update(){
				if (!GameGlobals.Instance.isRacing) {
						return;
				}
				car.steerInput = 0f;
				if (Input.GetKey (KeyCode.LeftArrow)) {
						car.steerInput = -1;
				}

				// With both arrows held, the right arrow wins because it is checked last.
				if (Input.GetKey (KeyCode.RightArrow)) {
						car.steerInput = 1;
				}
		}

		void Accelerometer_Update(){
				if (!GameGlobals.Instance.isRacing) {
						return;
				}
				car.steerInput = 0f;
				// Tilt within ±0.1 counts as centred. Beyond that, steering is 1.5 times the tilt,
				// capped at 1. Example: x = 0.4 gives 0.6, and x = 0.8 gives 1.2, which is capped
				// to 1.
				if (Input.acceleration.x < -.1f) {
						car.steerInput = -1.5f * Mathf.Abs(Input.acceleration.x);
						if (car.steerInput < -1) {
								car.steerInput = -1f;
						}
				} else if (Input.acceleration.x > .1f){
						car.steerInput = 1.5f * Mathf.Abs(Input.acceleration.x);
						if (car.steerInput > 1) {
								car.steerInput = 1f;
						}
				} else {
						car.steerInput = 0f;
				}
		}

		void Touch_Screen_Update(){
				if (!GameGlobals.Instance.isRacing) {
						return;
				}
				
				car.steerInput = 0f;
				if (Input.touches.Length > 0) {
						// Only the first touch is read.
						float pos = Input.GetTouch(0).position.x;
						
						// The left half of the screen maps to −1..0 and the right half to 0..1,
						// with 0 at the centre. Example: on a 1000-pixel-wide screen, x = 250
						// gives 250/500 − 1 = −0.5, and x = 900 gives (900 − 500)/500 = 0.8.
						if (pos < half_width) {
								float touchPoint = pos / half_width;
								touchPoint -= 1;
								car.steerInput = touchPoint;
						} else {
								float touchPoint = pos - half_width;
								touchPoint /= half_width;
								car.steerInput = touchPoint;
						}
				}
		}

}
