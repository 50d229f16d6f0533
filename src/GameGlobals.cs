/*
 * Shared scene-wide state. It is a lazily created singleton holding the race-phase flags that the
 * camera, zones and finish logic read and write, plus a cached lookup of the scene's Car.
 */
using UnityEngine;

public class GameGlobals : MonoBehaviour {
		private static GameGlobals m_Instance;

		private Car m_Car;
		
		/// <summary>
		/// On first access, always creates its own object rather than searching the scene.
		/// </summary>
		public static GameGlobals Instance {
				get { 
						if ( m_Instance == null) {
								m_Instance = (new GameObject("GameGlobals")).AddComponent<GameGlobals>();
						}
						
						return m_Instance;
				}
		}

		/// <summary>
		/// The first Car found is cached. If that car is destroyed, the next access searches again.
		/// </summary>
		public Car car {
				get {
						if  (m_Car == null) {
								m_Car = (Car)FindObjectOfType(typeof(Car));
						}

						return m_Car;
				}
		}

		public bool isRacing;
		public bool isWindingUp;
		public bool didCompleteLevel;
		public bool failedLevel;

		public bool firstTimePlaying = true;
		public bool showHowToPlay = true;
}
