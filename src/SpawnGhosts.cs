/*
 * Each DoSpawn reads the current recording position. From the second call onward, it also spawns a
 * ghost copy that replays the span between the previous call's position and this one.
 */
using UnityEngine;

public class SpawnGhosts : MonoBehaviour {
		public GhostCar original;
		public RecordRoute record;
		private int lastSaved = -1;

		private void Spawn(int startStamp, int endStamp){
				GhostCar c = (GhostCar)Instantiate(original);
				c.Activate(startStamp, endStamp);
		}

		public void DoSpawn(){
				int pos = record.GetPos();
				if (lastSaved >= 0){
						Spawn(lastSaved, pos);
				}
				lastSaved = pos;
		}
}
