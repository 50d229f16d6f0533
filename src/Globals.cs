/*
 * Holds game-wide state in static fields and keeps saved settings in PlayerPrefs. Each property
 * getter writes its default under its key the first time it is read, so later reads and the setter
 * all share one stored value. upgradePoints picks its key from selectedCar, so selectedCar must be
 * set first to read or write the right car's points.
 */
using UnityEngine;

public class Globals : MonoBehaviour {
	public static int musicSource = -1;
	public static int currentLevel = 2;
	public static int selectedCar = 1;
	public static int pointsToUnlockCar2=100;
	
	/// <summary>
	/// Ten entries, at indices 0 to 9.
	/// </summary>
	public static int[] levelUnlockPoints= new int[10]{0,20,20,30,35,40,40,40,45,60};
	public static int numberOfLevels;
	
	public static GameObject restarter;
	
	
	public static int showHelp{
		get{
			if(!PlayerPrefs.HasKey("ShowSteeringHelp")) {
				Debug.Log("showHelp::SetInt = 1");
				PlayerPrefs.SetInt("ShowSteeringHelp", 1);
			}
			return PlayerPrefs.GetInt("ShowSteeringHelp");
		}
		set{
			PlayerPrefs.SetInt("ShowSteeringHelp", value);
		}		
	}
	
	public static string controls{
		get{
			if(!PlayerPrefs.HasKey("ControlScheme")){
				PlayerPrefs.SetString("ControlScheme", "Tilt");
			}
			return PlayerPrefs.GetString("ControlScheme");
		}
		set{
			PlayerPrefs.SetString("ControlScheme", value);
		}
	}
	
	public static int musicOn{
		get{
			if(!PlayerPrefs.HasKey("Racer_MusicOn")) PlayerPrefs.SetInt("Racer_MusicOn", 1);
			return PlayerPrefs.GetInt("Racer_MusicOn");
		}
		set{
			PlayerPrefs.SetInt("Racer_MusicOn", value);
		}
	}
	
	public static int fxOn{
		get{
			if(!PlayerPrefs.HasKey("Racer_FxOn")) PlayerPrefs.SetInt("Racer_FxOn", 1);
			return PlayerPrefs.GetInt("Racer_FxOn");
		}
		set{
			PlayerPrefs.SetInt("Racer_FxOn", value);
		}
	}
	
	public static int upgradePoints{
		get{
			// A selectedCar of 0 maps to the Car1 key; any other value, including the default 1,
			// maps to the Car2 key.
			if(selectedCar == 0){
				if(!PlayerPrefs.HasKey("Car1UpgradePoints")) {
					PlayerPrefs.SetInt("Car1UpgradePoints", 0);
				}
				return PlayerPrefs.GetInt("Car1UpgradePoints");
			}else{
				if(!PlayerPrefs.HasKey("Car2UpgradePoints")) PlayerPrefs.SetInt("Car2UpgradePoints", 0);
				return PlayerPrefs.GetInt("Car2UpgradePoints");
			}
		}
		set{
			if(selectedCar == 0) PlayerPrefs.SetInt("Car1UpgradePoints", value);
			else PlayerPrefs.SetInt("Car2UpgradePoints", value);
		}
	}
	
	/// <summary>
	/// Sums the saved best scores for indices 0 to numberOfLevels-1; while numberOfLevels is 0 the
	/// loop does not run and the result is 0.
	/// </summary>
	public static int GetTotalTopScore(){
		int totalScore=0;
		
		for(int i=0; i<numberOfLevels; i++){
			totalScore += GetTopScore(i);
		}
		
		return totalScore;
	}
	
	static int GetTopScore(int level){
		string levelName = "Score "+level;
		
		// Unlike the properties, a missing key is not written here; it simply counts as 0.
		if(PlayerPrefs.HasKey(levelName)){
			return PlayerPrefs.GetInt(levelName);
		}else return 0;
	}
}
