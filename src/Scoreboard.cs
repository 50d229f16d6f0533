/*
 * Runs the end-of-level scoreboard as an immediate-mode GUI. When enabled, it either tallies the
 * run (collected stars, spring powers and a time bonus) or shows a did-not-finish panel. It then
 * lets the player spend upgrade points on three per-car upgrades and choose what to load next.
 * OnEnable starts a drop-in tween and the Count_Points coroutine, whose flags and counters OnGUI
 * reads every frame to reveal each bonus in turn. Count_Points writes the level's best score, the
 * Car2Unlocked flag and the next-level unlock to PlayerPrefs, and Upgrade spends
 * Globals.upgradePoints and raises the per-car level keys. menuMode picks the screen: 0 is the
 * tally, 1 the upgrades, 2 not finished, and -1 drops the board content after the final button.
 */
using UnityEngine;
using System.Collections;
public class Scoreboard : MonoBehaviour
{

	/// <summary>
	/// Gates the 0.4 s pauses in Count_Points. OnGUI sets it true on every frame of menu mode 0,
	/// and leaving the tally sets it false, so any later counting skips those waits.
	/// </summary>
	private bool onScoreboard = true;

	public Texture2D nextButton, nextButtonDown;
	public Texture2D scoreboardBackground,scoreboardBackgroundNotFinishedBlue, scoreboardBackgroundNotFinishedRed;
	public Texture2D homeButton, homeButtonDown;
	public Texture2D [] numbers;
	public Texture2D colon, gear, equalSign;
	public Texture2D [] orangeNumbers;
	public Texture2D orangeColon,orangeGear,orangeEqualSign,orangePlusSign;
	public Texture2D car1Tex, car2Tex, carUnlockedTex;
	public Texture2D upgradeButton,upgradeButtonInactive,upgradeButtonDown,fullyUpgradedButton;
	public Texture2D replayButton,replayButtonDown,selectTrackButton,selectTrackButtonDown;
	public Texture2D upgradeToken, upgradeFrame,scoreWindow,upgradeWindow;
	public Texture2D finalCelebrationTex;

	/// <summary>
	/// Per-slot copies of the button textures, so one upgrade button can change look (pressed,
	/// inactive or fully upgraded) without touching the other two. Filled in Start.
	/// </summary>
	Texture2D[] upgradeButtons,upgradeButtonsDown,fullyUpgradedButtons;

	/// <summary>
	/// Tally shown in menu mode 0. Count_Points raises it one step at a time toward earnedThisLevel
	/// and stops at 999, so the three digit textures stay in range. It is never reset, so the
	/// second Count_Points call credits this same total.
	/// </summary>
	int earnedStars = 0;
	/// <summary>
	/// Set once the earned stars have been credited to Globals.upgradePoints, so a repeated
	/// Count_Points call cannot credit them twice.
	/// </summary>
	private bool counted = false;
	/// <summary>
	/// carPopup and finalCelebration are the layers OnGUI is showing now. The two shouldShow flags
	/// are set during counting and acted on only when the player leaves the upgrade screen.
	/// </summary>
	private bool carPopup = false;
	private bool shouldShowCarPopup = false;
	private bool finalCelebration = false;
	private bool shouldShowFinalCelebration = false;
	private int earnedThisLevel;
	
	private float height;
	private float width;
	private float homeButtonHeight;
	private float homeButtonWidth;
	private float heightAspect;
	private float carButtonHeight;
	private float carButtonWidth;
	private float carUnlockButtonHeight;
	private float upgradeButtonHeight;
	private float upgradeButtonWidth;
	private float replayButtonHeight;
	private float replayButtonWidth;
	private float numberHeight;
	private float numberWidth;
	private float upgradeNumberWidth;
	private float upgradeNumberHeight;
	private float tokenHeight;
	private float tokenWidth;
	private float finalCelebrationWidth;
	private float finalCelebrationHeight;
	private float dnfWidth;
	private float dnfHeight;
	private Rect scoreboardRect;
	private Rect dnfRect;
	private Rect homeButtonRect;
	private Rect carRect;
	private Rect upgradeButtonRect;
	private Rect replayButtonRect;
	private Rect selectTrackRect;
	private Rect number100Rect;
	private Rect number10Rect;
	private Rect number1Rect;
	private Rect upgradeRect1;
	private Rect upgradeRect2;
	private Rect upgradeRect3;
	private Rect tractionRect1;
	private Rect tractionRect2;
	private Rect tractionRect3;
	private Rect runtimeRect1;
	private Rect runtimeRect2;
	private Rect runtimeRect3;
	private Rect speedRect1;
	private Rect speedRect2;
	private Rect speedRect3;
	private Rect upgradeNumber1s;
	private Rect upgradeNumber10s;
	private Rect upgradeNumber100s;
	private Rect upgradeButton1;
	private Rect upgradeButton2;
	private Rect upgradeButton3;
	private Rect time1;
	private Rect time2;
	private Rect time3;
	private Rect time4;
	private Rect time5;
	private Rect time6;
	private Rect time7;
	private Rect time8;
	private Rect time9;
	private Rect time10;
	private Rect time11;
	private Rect springpower1;
	private Rect springpower2;
	private Rect springpower3;
	private Rect springpower4;
	private Rect springpower5;
	private Rect cogwheels1;
	private Rect cogwheels3;
	private Rect cogwheels4;
	private Rect cogwheels5;
	private Transform tweener;
	private Transform frameTweener;
	private Transform tweenerUnlock;

	/// <summary>
	/// Stays 1 unless the board had to be narrowed to fit the screen width, in which case it is
	/// screen width divided by natural board width. The hand-placed design offsets of the tally
	/// rows are multiplied by it.
	/// </summary>
	float extraScaling = 1.0f;

	/// <summary>
	/// Every size and the three per-slot texture arrays used by OnGUI are set up here.
	/// Calculate_GUI reads the width and height of the assigned button, car, number and
	/// not-finished textures, so those fields must be assigned.
	/// </summary>
	void Start () {
		counted = false;
		Calculate_GUI();
		upgradeButtons = new Texture2D[3];
		upgradeButtons[0] = upgradeButton;
		upgradeButtons[1] = upgradeButton;
		upgradeButtons[2] = upgradeButton;

		upgradeButtonsDown = new Texture2D[3];
		upgradeButtonsDown[0] = upgradeButtonDown;
		upgradeButtonsDown[1] = upgradeButtonDown;
		upgradeButtonsDown[2] = upgradeButtonDown;

		fullyUpgradedButtons = new Texture2D[3];
		fullyUpgradedButtons[0] = fullyUpgradedButton;
		fullyUpgradedButtons[1] = fullyUpgradedButton;
		fullyUpgradedButtons[2] = fullyUpgradedButton;

	}

	/// <summary>
	/// Maps scene index to level data with fixed offsets. For loaded scene 5 it reads key "Score
	/// 3", compares it with levelUnlockPoints[4] and, if reached, stores 1 under "Level 4". When
	/// the scene index is past numberOfLevels or past the end of levelUnlockPoints (the second test
	/// also keeps the array index in range), it instead flags the final celebration for the upgrade
	/// screen's exit.
	/// </summary>
	void Unlock_Next_Level()
	{
		if(Globals.numberOfLevels > Application.loadedLevel-1 &&Application.loadedLevel-1 < Globals.levelUnlockPoints.Length)
			{
			// Update_Top_Score runs just before this in Count_Points, so the key normally exists
			// and already includes the current run.
			if(PlayerPrefs.HasKey("Score "+(Application.loadedLevel-2).ToString()))
			{
				int score = PlayerPrefs.GetInt("Score "+(Application.loadedLevel-2).ToString()) ;
				
				if(score >= Globals.levelUnlockPoints [Application.loadedLevel-1]) 
				{
					PlayerPrefs.SetInt("Level "+(Application.loadedLevel-1).ToString(),1);
					PlayerPrefs.Save(); 
				}
			}
			}else{
				shouldShowFinalCelebration = true;
			}
		}
	/// <summary>
	/// Fits a board whose width is 0.7396 times its height: the full screen height in landscape,
	/// 75% of it in portrait. If that is still wider than the screen, width is clamped and height
	/// recomputed. For example, 720×1600 gives height 1200 and width 887.6, so extraScaling becomes
	/// 0.811, width 720 and height 973.4. Most other sizes are fractions of height, with widths
	/// taken from their texture's aspect ratio.
	/// </summary>
	public void Calculate_GUI()
	{
		if(Screen.height > Screen.width)
		{
			height = Screen.height*0.75f;
		}else{
			height = Screen.height;
		}
		width = height*0.73964804f;
		// heightAspect converts design pixels measured on a 2048-high layout into screen pixels;
		// OnGUI multiplies its fixed offsets by it.
		heightAspect = (float)Screen.height / 2048;
		if(width > Screen.width)
		{
			extraScaling = Screen.width/width;

			width = Screen.width;
			height = width/0.73964804f;
			
			heightAspect = (float)Screen.width / 1536;
		}
		homeButtonHeight = height / 9.86f*1.2f;
		homeButtonWidth = homeButtonHeight *homeButton.width/homeButton.height;
		replayButtonHeight = height / 9.86f;
		replayButtonWidth = replayButtonHeight *replayButton.width/replayButton.height*1.5352324f *1.1f;
		heightAspect = (float)Screen.height / 2048;
		carButtonHeight = height / 3;
		carButtonWidth = carButtonHeight * car1Tex.width / car1Tex.height;
		tokenHeight = height / 14.31f;
		upgradeButtonHeight = height / 8.782f;
		numberHeight = height / 10.557f;
		
		numberWidth = numberHeight * numbers[0].width / numbers[0].height;
		
		upgradeNumberWidth = numberWidth * 0.4f * 1.015f;
		upgradeNumberHeight = numberHeight *0.4f*1.43f;
		upgradeButtonWidth = upgradeButtonHeight * upgradeButton.width / upgradeButton.height;
		tokenWidth = height / 14.31f;
		// The not-finished board, the car popup and the final celebration all share this size,
		// taken from the blue not-finished texture's aspect ratio at full board width.
		finalCelebrationWidth = width;
		finalCelebrationHeight = width * scoreboardBackgroundNotFinishedBlue.height/scoreboardBackgroundNotFinishedBlue.width;
		dnfWidth = width;
		dnfHeight = width * scoreboardBackgroundNotFinishedBlue.height/scoreboardBackgroundNotFinishedBlue.width;
	}

	/// <summary>
	/// Price of the next traction, runtime and speed upgrade for the selected car, in that index
	/// order. -1 marks a maxed upgrade, which OnGUI and Upgrade treat as not purchasable.
	/// </summary>
	private int[] upgradeCost = new int[3];
	private bool scoreCounting = true;
	/// <summary>
	/// calculatedCogs, calculatedTime and calculatedSpringPowers are switched on by Count_Points
	/// one after another. OnGUI draws each orange bonus only once its flag is set, which gives the
	/// staggered reveal.
	/// </summary>
	private
	bool calculatedCogs = false;
	bool calculatedTime = false;
	bool calculatedSpringPowers = false;
	/// <summary>
	/// Becomes true at the end of the tally and is what makes the Next button appear in menu mode
	/// 0.
	/// </summary>
	private bool doneCounting = false;
	private int timeConvertedToStars = 0;


	/// <summary>
	/// Reads each upgrade level of the selected car (selectedCar 1 uses the "BlueCarUpgrade"
	/// prefix, any other value "RedCarUpgrade") and maps it to a price. Level 0 costs 50, 1 costs
	/// 150, 2 costs 300, and 3 or more gives -1. A missing key is created with value 0 but is not
	/// saved here.
	/// </summary>
	void Get_Upgrade_Cost()
	{
		int level = 0;
		string carSelect;
		if(Globals.selectedCar == 1) { carSelect = "BlueCarUpgrade";}else{ carSelect = "RedCarUpgrade";}

		for(int i = 0; i < 3; i++)
		{

			if(i == 0)
			{
				if(PlayerPrefs.HasKey(carSelect+"tractionLevel"))
				{
					level = PlayerPrefs.GetInt(carSelect+"tractionLevel");
				}else
				{
					PlayerPrefs.SetInt(carSelect+"tractionLevel",0);
				}
				if(level == 0) { upgradeCost[i] = 50;}else if(level == 1) { upgradeCost[i] = 150;}else if(level == 2){ upgradeCost[i] = 300;}else { upgradeCost[i] = -1;	}
			}else if(i == 1)
			{
				if(PlayerPrefs.HasKey(carSelect+"runtimeLevel"))
				{
					level = PlayerPrefs.GetInt(carSelect+"runtimeLevel");
				}else
				{
					PlayerPrefs.SetInt(carSelect+"runtimeLevel",0);
				}

				if(level == 0) { upgradeCost[i] = 50;}else if(level == 1) { upgradeCost[i] = 150;}else if(level == 2){ upgradeCost[i] = 300;}else { upgradeCost[i] = -1;	}
			}else{
				if(PlayerPrefs.HasKey(carSelect+"speedLevel"))
				{
					level = PlayerPrefs.GetInt(carSelect+"speedLevel");
				}else
				{
					PlayerPrefs.SetInt(carSelect+"speedLevel",0);
				}

				if(level == 0) { upgradeCost[i] = 50;}else if(level == 1) { upgradeCost[i] = 150;}else if(level == 2){ upgradeCost[i] = 300;}else { upgradeCost[i] = -1;	}
			}
		}
	}

	/// <summary>
	/// Index 0 is traction, 1 runtime, and any other value speed. The purchase happens only when
	/// the price is not -1 and fits Globals.upgradePoints; for example, 200 points and a 150 price
	/// leave 50. The display copy is synced, the per-car level key is raised by one, and levels and
	/// prices are reread so OnGUI shows the next price at once. Prefs are then saved.
	/// </summary>
	void Upgrade(int upgrade)
	{
		if(upgradeCost[upgrade] <= Globals.upgradePoints && upgradeCost[upgrade] != -1 )
		{
			ELNERENAnalytics.LogEvent ("Upgrade done");
			
			// Shows the pressed texture in this slot; UpAgain puts the normal one back after half
			// a second.
			upgradeButtons [upgrade] = upgradeButtonDown;
			StartCoroutine (UpAgain (upgrade));
			
			Globals.upgradePoints -= upgradeCost [upgrade];
			upgradePoints = Globals.upgradePoints;

			string carSelect;
			if (Globals.selectedCar == 1) {
				carSelect = "BlueCarUpgrade";
			} else {
					carSelect = "RedCarUpgrade";
			}
			if (upgrade == 0) {
				PlayerPrefs.SetInt (carSelect + "tractionLevel", PlayerPrefs.GetInt (carSelect + "tractionLevel") + 1);
			} else if (upgrade == 1) {
				PlayerPrefs.SetInt (carSelect + "runtimeLevel", PlayerPrefs.GetInt (carSelect + "runtimeLevel") + 1);
			} else {
				PlayerPrefs.SetInt (carSelect + "speedLevel", PlayerPrefs.GetInt (carSelect + "speedLevel") + 1);
			}

			Get_Upgrades();
			Get_Upgrade_Cost();
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Restores the normal texture for the slot half a second after a purchase. OnGUI's pricing
	/// loop also rewrites each slot every frame.
	/// </summary>
	IEnumerator UpAgain (int index)
	{
		yield return new WaitForSeconds (0.5f);
		upgradeButtons [index] = upgradeButton;
	}

	/// <summary>
	/// Tweens frameTweener's y over 0.5 s to the vertical gap between the first upgrade row and row
	/// 1 or 2. Position 0, or any other value, moves it back to 0. The prices are then refreshed.
	/// </summary>
	void Move_Frame(int position)
	{
		Hashtable args = new Hashtable();
		float scale = 0;

		if(position == 1) {scale = upgradeRect2.y - upgradeRect1.y;}else if(position == 2){ scale = upgradeRect3.y - upgradeRect1.y;}

		args.Add("y",scale);
		
		args.Add("time",0.5f);
		args.Add("easeType",iTween.EaseType.easeInOutSine);
		iTween.MoveTo( frameTweener.gameObject, args );

		Get_Upgrade_Cost();
	}
	/// <summary>
	/// Runs each time the scoreboard is enabled. A completed level starts the tally coroutine;
	/// otherwise menuMode 2 shows the not-finished panel. It needs a BlurEffect on the main camera.
	/// The tweener is a bare GameObject used only as an animated number: it is reset to
	/// Screen.height and bounced to 0 in one second, and OnGUI offsets the board by its y so the
	/// board slides into place.
	/// </summary>
	void OnEnable()
	{
		if(GameGlobals.Instance.didCompleteLevel)
		{
			StartCoroutine(Count_Points());
		}else
		{
			menuMode = 2;
		}
		
		Camera.main.GetComponent<BlurEffect>().enabled = true;

		// Created only once, so re-enabling reuses the same object instead of adding another.
		if(tweener == null)
		{
					tweener = new GameObject("ScoreboardTweener").transform;
		}
		tweener.position = new Vector3(0, Screen.height, 0);

		Hashtable args = new Hashtable();

		args.Add ("y", 0);
		args.Add ("time", 1.0f);
		args.Add ("easeType", iTween.EaseType.easeOutBounce);
		
		iTween.MoveTo (tweener.gameObject, args);

		if(frameTweener == null)
		{
			frameTweener = new GameObject("UpgradeFrameTweener").transform;
		}
		frameTweener.position = new Vector3(0, 0, 0);
		// Only completed runs load levels and prices, because menu mode 2 has no path to the
		// upgrade screen.
		if (GameGlobals.Instance.didCompleteLevel) {
			Get_Upgrades ();
			Get_Upgrade_Cost();
		}
		
	}
	/// <summary>
	/// After a 0.5 s pause, adds one to the displayed upgrade points per star collected this run,
	/// with a sound and 0.05 s between steps. It changes only the display copy, not
	/// Globals.upgradePoints.
	/// </summary>
	IEnumerator Update_Upgrade_Counter()
	{
		yield return new WaitForSeconds(0.5f);
		for(int i = 0; i < IngameUIManager.Instance.number_Of_Stars; i++)
		{
			upgradePoints ++;
			AudioPlayer.Instance.Play("Pickup");
			yield return new WaitForSeconds(0.05f);
		}
	}

	/// <summary>
	/// Copies the selected car's three upgrade levels from PlayerPrefs into fields for the token
	/// display. A missing key leaves the field's previous value, which is 0 until first set.
	/// </summary>
	void Get_Upgrades()
	{
		string carSelect;
		if(Globals.selectedCar == 1) { carSelect = "BlueCarUpgrade"; } else { carSelect = "RedCarUpgrade";}
		if(PlayerPrefs.HasKey(carSelect+"tractionLevel"))
		{
			tractionLevel = PlayerPrefs.GetInt(carSelect+"tractionLevel");
		}

		if(PlayerPrefs.HasKey(carSelect+"speedLevel"))
		{
			speedLevel = PlayerPrefs.GetInt(carSelect+"speedLevel");
		}
		if(PlayerPrefs.HasKey(carSelect+"runtimeLevel"))
		{
			runtimeLevel= PlayerPrefs.GetInt(carSelect+"runtimeLevel");
		}
	}
	
	/// <summary>
	/// Display copy of the upgrade points, animated upward by Count_Points and clamped to 999 in
	/// OnGUI so its hundreds digit stays within 0–9.
	/// </summary>
	private int upgradePoints;
	private Rect upgradeFieldRect;
	private int tractionLevel;
	private int runtimeLevel;
	private int speedLevel;
	/// <summary>
	/// Draws one of three layers per GUI event. The car-unlocked popup or the final celebration
	/// each return early and hide everything else; otherwise the board is drawn, with content
	/// chosen by menuMode. Rects are rebuilt on every call from the Calculate_GUI sizes and the
	/// tweener positions, so they follow the animations.
	/// </summary>
	void OnGUI()
    { 
	    if(carPopup)
	    {
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
			Rect unlockRect;

			if(Screen.height > Screen.width)
			{
				// Both overlays take their vertical position from tweenerUnlock, which
				// ShowCarUnlocked or ShowEnd animates. In portrait the overlay's top sits at that
				// y; in landscape its centre does.
				unlockRect = new Rect(Screen.width/2 - dnfWidth/2 , tweenerUnlock.position.y, dnfWidth, dnfHeight);
			}else{
				unlockRect = new Rect(Screen.width/2f - width/2 , tweenerUnlock.position.y - dnfHeight/2, dnfWidth, dnfHeight);
			}

	     	GUI.DrawTexture(unlockRect, carUnlockedTex);

			Rect selectTrackRect = new Rect(unlockRect.center.x - replayButtonWidth/2, unlockRect.yMax - replayButtonHeight - 30*heightAspect, replayButtonWidth, replayButtonHeight);

			// Every button here uses the same pattern. RepeatButton with GUIStyle.none is
			// invisible and reports true while held over the rect, and the pressed texture is
			// drawn then. The action fires only on the frame Input.GetMouseButtonUp(0) sees the
			// release, so releasing outside the rect does nothing.
			if(GUI.RepeatButton(selectTrackRect, string.Empty, GUIStyle.none))
			{
				GUI.DrawTexture(selectTrackRect, selectTrackButtonDown);
				if(Input.GetMouseButtonUp(0))
				{
					LevelLoader.Instance.LoadLevel ("LevelSelection");
					carPopup = false;
				}
			}else{
				GUI.DrawTexture(selectTrackRect, selectTrackButton);
			}

			return;
		}


		if(finalCelebration)
		{
			Rect finalCelebrationRect;
			
			if(Screen.height > Screen.width)
			{
				finalCelebrationRect = new Rect(Screen.width/2 - finalCelebrationWidth/2 , tweenerUnlock.position.y, finalCelebrationWidth, finalCelebrationHeight);
			}else{
				finalCelebrationRect =  new Rect(Screen.width/2f - width/2 , tweenerUnlock.position.y - finalCelebrationHeight/2, finalCelebrationWidth, finalCelebrationHeight);
			}

			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);

			GUI.DrawTexture(finalCelebrationRect, finalCelebrationTex);
			
			Rect selectTrackRect = new Rect(finalCelebrationRect.center.x - replayButtonWidth/2, finalCelebrationRect.yMax - replayButtonHeight - 18*heightAspect, replayButtonWidth, replayButtonHeight);
			
			if(GUI.RepeatButton(selectTrackRect, string.Empty, GUIStyle.none))
			{
				GUI.DrawTexture(selectTrackRect, selectTrackButtonDown);
				if(Input.GetMouseButtonUp(0))
				{
					LevelLoader.Instance.LoadLevel ("LevelSelection");
					finalCelebration = false;
				}
			}else{
				GUI.DrawTexture(selectTrackRect, selectTrackButton);
			}
			
			return;
		}


		// A lower GUI.depth draws in front of other OnGUI scripts, keeping the board above other
		// UI.
		GUI.depth = -20000;
		
		// These unprefixed keys are not the per-car keys that Get_Upgrades and Get_Upgrade_Cost
		// read, so they do not change the levels shown here.
		PlayerPrefs.SetInt("tractionLevel",1);
		
		PlayerPrefs.SetInt("speedLevel",2);

		
		if(Screen.height > Screen.width)
		{
			if( menuMode == 2){
				// Subtracting tweener.position.y makes the board start one screen height above its
				// resting place and drop in as the tween reaches 0. In portrait the top comes to
				// rest at 12.5% of the screen height; the full board in landscape comes to rest at
				// 0.
				scoreboardRect = new Rect(Screen.width/2f - width/2, Screen.height*0.125f - tweener.position.y, dnfWidth, dnfHeight);
			}else{
				scoreboardRect = new Rect(Screen.width/2f - width/2, Screen.height*0.125f - tweener.position.y, width, height);
			}
		}else{
			if( menuMode == 2){
				scoreboardRect = new Rect(Screen.width/2f - width/2, Screen.height*0.125f - tweener.position.y, dnfWidth, dnfHeight);
			}else{
				scoreboardRect = new Rect(Screen.width/2f - width/2, 0 - tweener.position.y, width, height);
			}
		}
		

		
			// Full-screen empty box drawn first, behind every panel.
			GUI.Box(new Rect(0,0, Screen.width, Screen.height), string.Empty);

		if(menuMode == 2)
		{
			if(Screen.height > Screen.width)
			{
				// In portrait the not-finished panel adds the tween offset instead, so it rises
				// from below the screen.
				dnfRect = new Rect(Screen.width/2 - dnfWidth/2 , tweener.position.y + 400 *heightAspect, dnfWidth, dnfHeight);
			}else{
				dnfRect = new Rect(Screen.width/2f - width/2 , 0 - tweener.position.y + 300 *heightAspect, dnfWidth, dnfHeight);
			}

			if(Globals.selectedCar == 1)
			{
				GUI.DrawTexture(dnfRect, scoreboardBackgroundNotFinishedBlue);
			}else{
				GUI.DrawTexture(dnfRect, scoreboardBackgroundNotFinishedRed);
			}
		}else  if(menuMode != -1){
			GUI.DrawTexture(scoreboardRect, scoreboardBackground);
		}
	
		if(menuMode == 2)
			{
				// The home button sits 42 design pixels below the top-left corner of whichever
				// panel is showing.
				homeButtonRect = new Rect(dnfRect.xMin + homeButtonWidth *0.2f, dnfRect.yMin + 42*heightAspect, homeButtonWidth * 1.4804688f, homeButtonHeight *0.76171875f);
				}else{
				homeButtonRect = new Rect(scoreboardRect.xMin + homeButtonWidth *0.2f, scoreboardRect.yMin + 42*heightAspect, homeButtonWidth * 1.4804688f, homeButtonHeight *0.76171875f);
			}

			if(GUI.RepeatButton(homeButtonRect, string.Empty, GUIStyle.none))
			{
				GUI.DrawTexture(homeButtonRect, homeButtonDown);
				if(Input.GetMouseButtonUp(0))
				{
					AudioPlayer.Instance.Play("CarSelect");
					
					// Clearing onScoreboard makes any tally still running skip its remaining
					// pauses.
					onScoreboard = false;
					LevelLoader.Instance.LoadLevel(0);
				}
			}else{
				GUI.DrawTexture(homeButtonRect, homeButton);
			}

			if(menuMode == 2)
		{
			Rect selectTrackRect = new Rect(dnfRect.center.x - replayButtonWidth/2, dnfRect.yMax - replayButtonHeight - 18*heightAspect, replayButtonWidth, replayButtonHeight);
			
			if(GUI.RepeatButton(selectTrackRect, string.Empty, GUIStyle.none))
			{
				GUI.DrawTexture(selectTrackRect, selectTrackButtonDown);
				if(Input.GetMouseButtonUp(0))
				{
					LevelLoader.Instance.LoadLevel ("LevelSelection");
				}
					
			}else{
				GUI.DrawTexture(selectTrackRect, selectTrackButton);
			}
		}
		
		
	    // Replay and select-track sit side by side just above the board's bottom edge, left and
	    // right of its centre, with a small gap.
	    replayButtonRect = new Rect(scoreboardRect.center.x - replayButtonWidth *1.02f, scoreboardRect.yMax - replayButtonHeight*1.17f, replayButtonWidth, replayButtonHeight);
		selectTrackRect = new Rect(scoreboardRect.center.x + replayButtonWidth *0.02f, scoreboardRect.yMax - replayButtonHeight*1.17f, replayButtonWidth, replayButtonHeight);

		
		if(menuMode == 0)
		{
			// Next appears only after Count_Points has finished the tally. Pressing it switches to
			// the upgrade screen and calls Count_Points again, which now skips the tally and
			// credits the stars.
			if(doneCounting)
			{
				if(GUI.RepeatButton(selectTrackRect, string.Empty, GUIStyle.none))
				{
					GUI.DrawTexture(selectTrackRect, nextButtonDown);
					if(Input.GetMouseButtonUp(0))
					{
						if(menuMode == 0)
						{
							menuMode = 1;
							
							onScoreboard = false;
							StartCoroutine(Count_Points());
						}else{
							LevelLoader.Instance.LoadLevel ("LevelSelection");
						}
					}
					
				}else{
					GUI.DrawTexture(selectTrackRect, nextButton);
				}
			}
		}else if(menuMode == 1)
		{
			if(GUI.RepeatButton(replayButtonRect, string.Empty, GUIStyle.none))
			{
				GUI.DrawTexture(replayButtonRect, replayButtonDown);
				if(Input.GetMouseButtonUp(0))
				{
					LevelLoader.Instance.LoadLevel (Application.loadedLevel);
				}
			}else{
				GUI.DrawTexture(replayButtonRect, replayButton);
			}
			
			if(GUI.RepeatButton(selectTrackRect, string.Empty, GUIStyle.none))
			
			{
				GUI.DrawTexture(selectTrackRect, selectTrackButtonDown);
				if(Input.GetMouseButtonUp(0))
				{
					if(menuMode == 0)
					{
						menuMode = 1;
						onScoreboard = false;

					}else{
						// Leaving the upgrade screen shows the final celebration first, otherwise
						// the car popup, otherwise loads level selection. Setting menuMode to -1
						// then drops the board background and the mode 0 and 1 content.
						if(shouldShowFinalCelebration)
						{
							ShowEnd (true);
						}else if(shouldShowCarPopup)
						{
						ShowCarUnlocked ();
						}else{
						LevelLoader.Instance.LoadLevel ("LevelSelection");
				
						}
						menuMode = -1;
					}
				}
			}else{
				GUI.DrawTexture(selectTrackRect, selectTrackButton);
			}
			
	      }

			// Three-digit counter near the board's bottom left. Hundreds is n/100, tens
			// (n%100)/10, and ones n%10 (the ones expression reduces to that), so 437 draws 4, 3,
			// 7. Values must stay at or below 999 and numbers needs ten entries.
			number100Rect = new Rect(scoreboardRect.xMin + numberWidth - 25, scoreboardRect.yMax - numberHeight*3.1f, numberWidth, numberHeight*1.35f);
			if(upgradePoints >999) { upgradePoints = 999; }
			number10Rect = new Rect(number100Rect.xMax, number100Rect.yMin, numberWidth, number100Rect.height);
			number1Rect = new Rect(number10Rect.xMax, number100Rect.yMin, numberWidth, number100Rect.height);
			
			if(menuMode == 0)
			{
				GUI.DrawTexture(number100Rect, numbers[earnedStars /100]);
				GUI.DrawTexture(number1Rect, numbers[(-1*(earnedStars /100)*100+ earnedStars) %10]);
				GUI.DrawTexture(number10Rect, numbers[(earnedStars %100)/10]);
				                
				onScoreboard = true;
				
				if(Screen.height > Screen.width)
				{
					// The score or upgrade window is 94.7% of the board's width, centred
					// horizontally. It is 39.6% of the board's height, and its top is pulled up by
					// a fixed design offset (206.25 in portrait, 275 in landscape).
					upgradeFieldRect = new Rect(scoreboardRect.center.x -(scoreboardRect.width * 0.947f/2) , scoreboardRect.yMin + scoreboardRect.height *
					                            0.396f - 206.25f*heightAspect, scoreboardRect.width * 0.947f, scoreboardRect.height * 0.396f);}else{
						                            upgradeFieldRect = new Rect(scoreboardRect.center.x -(scoreboardRect.width * 0.947f/2) , scoreboardRect.yMin + scoreboardRect.height *
						                                                        0.396f - 275*heightAspect, scoreboardRect.width * 0.947f, scoreboardRect.height * 0.396f);
					                            }


					// Layout of the tally rows. cogwheels1 anchors the top row, spring powers sit
					// 265 design pixels below it and the time 530 below it; portrait multiplies
					// offsets and sizes by 0.75 (130 × 0.75 = 97.5). The left column holds plain
					// digits, while time9 fixes the right column where the orange "+N" bonuses go
					// for all three rows.
					if(Screen.height > Screen.width){

						cogwheels1= new Rect (upgradeFieldRect.xMin + 300 * heightAspect*extraScaling *0.75f, upgradeFieldRect.center.y - 247.5f*heightAspect*extraScaling, 97.5f*heightAspect *0.67f*extraScaling, 137.25f * heightAspect *0.67f*extraScaling);
						time1 = new Rect(upgradeFieldRect.xMin + 300 * heightAspect*extraScaling*0.75f,  cogwheels1.yMin + 530f * heightAspect*extraScaling *0.75f,97.5f*heightAspect *0.67f*extraScaling, 137.25f * heightAspect*0.67f*extraScaling);
						springpower1 = new Rect (cogwheels1.xMin, cogwheels1.yMin + 265f * heightAspect*extraScaling*0.75f, cogwheels1.width, cogwheels1.height);
						time9 = new Rect(scoreboardRect.xMax - 380f * heightAspect *0.75f, time1.yMin, time1.width, time1.height);
						
					}else{
						cogwheels1= new Rect (upgradeFieldRect.xMin + 300 * heightAspect*extraScaling, upgradeFieldRect.center.y - 330f*heightAspect*extraScaling, 130*heightAspect *0.67f*extraScaling, 183f * heightAspect *0.67f*extraScaling);
						time1 = new Rect(upgradeFieldRect.xMin + 300 * heightAspect*extraScaling,  cogwheels1.yMin + 530f * heightAspect*extraScaling,130*heightAspect *0.67f*extraScaling, 183f * heightAspect*0.67f*extraScaling);
						springpower1 = new Rect (cogwheels1.xMin, cogwheels1.yMin + 265f * heightAspect*extraScaling, cogwheels1.width, cogwheels1.height);
						time9 = new Rect(scoreboardRect.xMax - 380f * heightAspect, time1.yMin, time1.width, time1.height);
					}
					GUI.DrawTexture(upgradeFieldRect, scoreWindow);

			
				
				carRect = new Rect(scoreboardRect.xMax - (carButtonWidth*0.9355f - 20 *heightAspect *extraScaling)*0.8f, scoreboardRect.yMin + 20 * heightAspect, carButtonWidth *0.9355f*0.75f, carButtonHeight*1.1484f *0.8f);
				
				if(Globals.selectedCar == 1)	{
					GUI.DrawTexture(carRect, car1Tex);}
				else{ 
					GUI.DrawTexture(carRect, car2Tex);}
				
				
				// The time is laid out left to right as two digits, a narrower colon, two digits,
				// a colon and two digits. The bonus digits time10 and time11 start 15 design
				// pixels right of time9.
				time2 = new Rect(time1.xMax, time1.yMin, time1.width, time1.height);
				time3 = new Rect(time2.xMax, time1.yMin, 64*heightAspect *0.67f, time2.height);
				time4 = new Rect(time3.xMax, time1.yMin, time1.width, time1.height);
				time5 = new Rect(time4.xMax, time1.yMin, time1.width, time1.height);
				time6 = new Rect(time5.xMax, time1.yMin, time3.width, time3.height);
				time7 = new Rect(time6.xMax, time1.yMin, time1.width, time1.height);
				time8 = new Rect(time7.xMax, time1.yMin, time1.width, time1.height);
				time10 = new Rect (time9.xMax + 15*heightAspect*extraScaling, time1.yMin, time1.width, time1.height);
				time11 = new Rect (time10.xMax, time1.yMin, time1.width, time1.height);		
			
			
					springpower2 = new Rect(springpower1.xMax, springpower1.yMin, time1.width, time1.height);
					
					springpower3 = new Rect(time9.xMin, springpower1.yMin, time9.width, time9.height);
					
					
					springpower4 = new Rect(springpower3.xMax + 15*heightAspect*extraScaling, springpower1.yMin, time1.width, time1.height);
					springpower5 = new Rect(springpower4.xMax, springpower1.yMin, time1.width, time1.height);
				
					
					cogwheels3 = new Rect(time9.xMin, cogwheels1.yMin, time9.width, time9.height);
					
					
					cogwheels4 = new Rect(cogwheels3.xMax + 15*heightAspect*extraScaling, cogwheels1.yMin, time1.width, time1.height);
					cogwheels5 = new Rect(cogwheels4.xMax, cogwheels1.yMin, time1.width, time1.height);

					// number_Of_Stars is clamped in place on the shared IngameUIManager into 0–99,
					// so the /10 and %10 lookups below index orangeNumbers within 0–9.
					if(IngameUIManager.Instance.number_Of_Stars <0)
					{
						Debug.LogError("NOOOO!!!!");
						IngameUIManager.Instance.number_Of_Stars = 0;
					}
			if(IngameUIManager.Instance.number_Of_Stars > 99)
			{
				IngameUIManager.Instance.number_Of_Stars = 99;
			}

			// A bonus's tens digit is drawn only when nonzero, so 7 shows as "7", not "07"; the
			// ones digit is always drawn. The cog row has no plus sign.
			if(calculatedCogs){
				if(IngameUIManager.Instance.number_Of_Stars/10 > 0)
				{
					GUI.DrawTexture(cogwheels4, orangeNumbers[IngameUIManager.Instance.number_Of_Stars/10]);
				}
				GUI.DrawTexture(cogwheels5, orangeNumbers[IngameUIManager.Instance.number_Of_Stars%10]);

			}

			if(springPower_Stars > 99 ) { springPower_Stars = 99;}
							// Raw spring-power count, drawn as two plain digits.
							GUI.DrawTexture(springpower1, numbers[GameGlobals.Instance.car.spring_Powers/10]);
							GUI.DrawTexture(springpower2, numbers[GameGlobals.Instance.car.spring_Powers%10]);

				if( calculatedSpringPowers){


					GUI.DrawTexture(springpower3, orangePlusSign);
					if(springPower_Stars/10 > 0)
					{
						GUI.DrawTexture(springpower4, orangeNumbers[springPower_Stars/10]);
					}
					GUI.DrawTexture(springpower5, orangeNumbers[springPower_Stars%10]);
				}

				// Count_Points split each of the three values from Get_Formatted_Time into tens
				// and ones; time[0] is drawn leftmost.
				GUI.DrawTexture(time1, numbers[time3Tens]);
				GUI.DrawTexture(time2, numbers[time3Ones]);
				GUI.DrawTexture(time3, colon);
				GUI.DrawTexture(time4, numbers[time2Tens]);
				GUI.DrawTexture(time5, numbers[time2Ones]);
				GUI.DrawTexture(time6, colon);
				GUI.DrawTexture(time7, numbers[time1Tens]);
				GUI.DrawTexture(time8, numbers[time1Ones]);
			if(calculatedTime)
			{


				GUI.DrawTexture(time9, orangePlusSign);
				if(timeConvertedToStars/10 > 0) 
				{
					GUI.DrawTexture(time10, orangeNumbers[timeConvertedToStars/10]);
					
				}
				GUI.DrawTexture(time11, orangeNumbers[timeConvertedToStars%10]);
				
			}       
			}else if(menuMode == 1)
			{
				// The upgrade screen shows the animated upgradePoints here instead of the tally.
				GUI.DrawTexture(number100Rect, numbers[upgradePoints /100]);
				GUI.DrawTexture(number1Rect, numbers[(-1*(upgradePoints /100)*100 + upgradePoints) %10]);
				GUI.DrawTexture(number10Rect, numbers[(upgradePoints %100)/10]);
					
					
					GUIStyle upgradeButtonStyle = new GUIStyle();
					upgradeButtonStyle.normal.background = upgradeButton;
					upgradeButtonStyle.hover.background = upgradeButtonDown;
					
					
					if(Screen.height > Screen.width)
					{
						upgradeFieldRect = new Rect(scoreboardRect.center.x -(scoreboardRect.width * 0.947f/2) , scoreboardRect.yMin + scoreboardRect.height *
						                            0.396f - 206.25f*heightAspect, scoreboardRect.width * 0.947f, scoreboardRect.height * 0.396f);}else{
							                            upgradeFieldRect = new Rect(scoreboardRect.center.x -(scoreboardRect.width * 0.947f/2) , scoreboardRect.yMin + scoreboardRect.height *
							                                                        0.396f - 275*heightAspect, scoreboardRect.width * 0.947f, scoreboardRect.height * 0.396f);
						                            }

					if(Screen.height > Screen.width){
						// Three upgrade buttons stacked at the board's right edge, each 1.3 times
						// the base width, with a gap of 10% of a button height. The portrait and
						// landscape branches compute the same rects.
						upgradeButton1 = new Rect (scoreboardRect.xMax - upgradeButtonWidth*1.1f*1.3f,upgradeFieldRect.yMin + upgradeButtonHeight*0.15f, upgradeButtonWidth*1.3f, upgradeButtonHeight);
						upgradeButton2 = new Rect (upgradeButton1.xMin,upgradeButton1.yMax + 0.1f*upgradeButtonHeight , upgradeButtonWidth*1.3f, upgradeButtonHeight);
						upgradeButton3 = new Rect (upgradeButton1.xMin,upgradeButton2.yMax + 0.1f*upgradeButtonHeight, upgradeButtonWidth*1.3f, upgradeButtonHeight);
					}else{
						upgradeButton1 = new Rect (scoreboardRect.xMax - upgradeButtonWidth*1.1f*1.3f,upgradeFieldRect.yMin + upgradeButtonHeight*0.15f, upgradeButtonWidth*1.3f, upgradeButtonHeight);
						upgradeButton2 = new Rect (upgradeButton1.xMin,upgradeButton1.yMax + 0.1f*upgradeButtonHeight, upgradeButtonWidth*1.3f, upgradeButtonHeight);
						upgradeButton3 = new Rect (upgradeButton1.xMin,upgradeButton2.yMax + 0.1f*upgradeButtonHeight, upgradeButtonWidth*1.3f, upgradeButtonHeight);
					}

					GUI.DrawTexture(upgradeFieldRect, upgradeWindow);

					carRect = new Rect(scoreboardRect.xMax - (carButtonWidth*0.9355f - 20 *heightAspect *extraScaling)*0.8f, scoreboardRect.yMin + 20 * heightAspect, carButtonWidth *0.9355f*0.75f, carButtonHeight*1.1484f *0.8f);
					
					if(Globals.selectedCar == 1)	{
						GUI.DrawTexture(carRect, car1Tex);}
					else{
						GUI.DrawTexture(carRect, car2Tex);}
					
					
					// Up to three tokens per row mark the bought levels. Columns start at -3.14,
					// -1.91 and -0.72 token widths from the board centre. The traction, runtime
					// and speed rows sit 0.5, 2.35 and 4.17 token heights below the window top.
					if(tractionLevel >0)
					{
						
						tractionRect1 = new Rect(scoreboardRect.center.x + tokenWidth * -3.14f, upgradeFieldRect.yMin + tokenHeight * 0.5f, tokenWidth, tokenHeight);
						GUI.DrawTexture(tractionRect1, upgradeToken);
						
					}
					
					
					
					if(tractionLevel > 1)
					{
						
						tractionRect2 = new Rect(scoreboardRect.center.x + (tokenWidth * -3.14f) + tokenWidth*1.23f, upgradeFieldRect.yMin + tokenHeight * 0.5f, tokenWidth, tokenHeight);
						GUI.DrawTexture(tractionRect2, upgradeToken);
						
					}
					
					
					if(tractionLevel > 2)
					{
						
						tractionRect3 = new Rect(scoreboardRect.center.x + (tokenWidth * -3.14f) + tokenWidth*2.42f, upgradeFieldRect.yMin + tokenHeight * 0.5f, tokenWidth, tokenHeight);
						GUI.DrawTexture(tractionRect3, upgradeToken);
						
					}
					
					
					if(runtimeLevel >0)
					{
						
						runtimeRect1 = new Rect(scoreboardRect.center.x + tokenWidth * -3.14f, upgradeFieldRect.yMin + tokenHeight * 2.35f, tokenWidth, tokenHeight);
						GUI.DrawTexture(runtimeRect1, upgradeToken);
						
					}
					
					
					
					if(runtimeLevel > 1)
					{
						
						runtimeRect2 = new Rect(scoreboardRect.center.x + (tokenWidth * -3.14f) + tokenWidth*1.23f, upgradeFieldRect.yMin + tokenHeight * 2.35f, tokenWidth, tokenHeight);
						GUI.DrawTexture(runtimeRect2, upgradeToken);
						
					}
					
					
					if(runtimeLevel > 2)
					{
						
						runtimeRect3 = new Rect(scoreboardRect.center.x + (tokenWidth * -3.14f) + tokenWidth*2.42f, upgradeFieldRect.yMin + tokenHeight * 2.35f, tokenWidth, tokenHeight);
						GUI.DrawTexture(runtimeRect3, upgradeToken);
						
					}
					
					
					if(speedLevel >0)
					{
						
						speedRect1 = new Rect(scoreboardRect.center.x + tokenWidth * -3.14f, upgradeFieldRect.yMin + tokenHeight * 4.17f, tokenWidth, tokenHeight);
						GUI.DrawTexture(speedRect1, upgradeToken);
						
					}
					
					
					
					if(speedLevel > 1)
					{
						
						speedRect2 = new Rect(scoreboardRect.center.x + (tokenWidth * -3.14f) + tokenWidth*1.23f, upgradeFieldRect.yMin + tokenHeight * 4.17f, tokenWidth, tokenHeight);
						GUI.DrawTexture(speedRect2, upgradeToken);
						
					}
					
					
					if(speedLevel > 2)
					{
						
						speedRect3 = new Rect(scoreboardRect.center.x + (tokenWidth * -3.14f) + tokenWidth*2.42f, upgradeFieldRect.yMin + tokenHeight * 4.17f, tokenWidth, tokenHeight);
						GUI.DrawTexture(speedRect3, upgradeToken);
						
					}
					
					
					if(GUI.RepeatButton(upgradeButton1,string.Empty, GUIStyle.none))
					{
						// A maxed upgrade (-1) ignores presses and keeps its slot texture.
						if(upgradeCost[0] != -1)
						{
							GUI.DrawTexture(upgradeButton1, upgradeButtonsDown[0]);
							if(Input.GetMouseButtonUp(0))
							{
								Upgrade(0);
							}
						}else{
							GUI.DrawTexture(upgradeButton1, upgradeButtons[0]);
						}
						
					}else{
						GUI.DrawTexture(upgradeButton1, upgradeButtons[0]);
					}
					
					
					if(GUI.RepeatButton(upgradeButton2,string.Empty, GUIStyle.none))
						
					{
						if(upgradeCost[1] != -1)
						{
							GUI.DrawTexture(upgradeButton2, upgradeButtonsDown[1]);
							if(Input.GetMouseButtonUp(0))
							{
								Upgrade(1);
							}
						}else{
							GUI.DrawTexture(upgradeButton2, upgradeButtons[1]);
						}
					}else{
						GUI.DrawTexture(upgradeButton2, upgradeButtons[1]);
					}
					
					if(GUI.RepeatButton(upgradeButton3,string.Empty, GUIStyle.none))
					{
						if(upgradeCost[2] != -1)
						{
							GUI.DrawTexture(upgradeButton3, upgradeButtonsDown[2]);
							if(Input.GetMouseButtonUp(0))
							{
								Upgrade(2);
							}
						}else{
							GUI.DrawTexture(upgradeButton3, upgradeButtons[2]);
						}
					}else{
						GUI.DrawTexture(upgradeButton3, upgradeButtons[2]);
					}
					
					
					// Prices each button. Digits are centred vertically on the matching button,
					// and because all three buttons share xMin, button 1's centre gives the x for
					// every row. An unaffordable price is tinted red and gets the inactive
					// texture; an affordable one is drawn in black with the normal texture; a
					// maxed one gets the fully-upgraded texture and no digits. The buttons were
					// already drawn this frame, so a texture change shows on the next frame.
					for(int i = 0; i < 3; i++)
					{
						float height;
						if(i == 0)
						{
							height = upgradeButton1.center.y - upgradeNumberHeight*0.5f;
						}else if(i ==1)
						{
							height = upgradeButton2.center.y - upgradeNumberHeight*0.5f;
						}else{
							height = upgradeButton3.center.y - upgradeNumberHeight*0.5f;
						}
						upgradeNumber1s = new Rect(upgradeButton1.center.x - upgradeNumberWidth*1.5f,  height, upgradeNumberWidth, upgradeNumberHeight);
						upgradeNumber10s = new Rect(upgradeButton1.center.x - upgradeNumberWidth*2.4f,  height, upgradeNumberWidth, upgradeNumberHeight);
						upgradeNumber100s = new Rect(upgradeButton1.center.x - upgradeNumberWidth*3.3f,  height, upgradeNumberWidth, upgradeNumberHeight);
						
						if(Globals.upgradePoints < upgradeCost[i])
						{
							upgradeButtons[i] = upgradeButtonInactive;
							GUI.color = new Color(1,0.2f, 0.2f,1);
						}else{
							upgradeButtons[i] = upgradeButton;
							GUI.color = Color.black;		
						}
						int num1, num10, num100;
						if(upgradeCost[i] == -1)
						{
							num1 = 0; num10 = 0; num100 = 0;
						}else{
							// Splits the price into digits: 150 gives num100 = 1, num10 = (150 -
							// 100)/10 = 5, and num1 = 150 - (100 + 50) = 0.
							num100 = upgradeCost[i]/100;
							num10 = (upgradeCost[i] - num100*100)/10;
							num1 = upgradeCost[i] -(num100*100 + num10*10);
						}
						
						if(upgradeCost[i] == -1)
						{
							upgradeButtons[i] = fullyUpgradedButton;
						}else{
							
							GUI.DrawTexture(upgradeNumber1s, numbers[num1]);
							GUI.DrawTexture(upgradeNumber10s, numbers[num10]);
							GUI.DrawTexture(upgradeNumber100s, numbers[num100]);
						}
					}
				}
	}
	private int pointTens;
	private int pointOnes;
	private int time3Tens;
	private int time3Ones;
	private int time2Tens;
	private int time2Ones;
	private int time1Tens;
	private int time1Ones;
	/// <summary>
	/// Spring-power bonus of 5 per spring power, set in Count_Points and capped at 99 when drawn.
	/// </summary>
	private int springPower_Stars = 0;
	/// <summary>
	/// Scales all thresholds in Get_Time_Converted_To_Stars; at 0.5 the cut-offs are 30, 22.5, 15,
	/// 10 and 5.
	/// </summary>
	public float timeToPointsScale = 0.5f;
	private int menuMode = 0 ;
	/// <summary>
	/// Runs twice. The first call, while scoreCounting is still true, snapshots the points, splits
	/// the time and computes the bonuses. It then reveals cogs, spring powers and the time bonus in
	/// turn, with 0.4 s pauses and a sound while onScoreboard is true. For example, 12 stars, 3
	/// spring powers (bonus 15) and a time bonus of 10 give earnedThisLevel 37. The second call,
	/// from Next with menuMode 1, credits earnedStars once.
	/// </summary>
	IEnumerator Count_Points()
	{
		if(scoreCounting)
		{
			scoreCounting = false;
			upgradePoints = Globals.upgradePoints;
			springPower_Stars = 5*GameGlobals.Instance.car.spring_Powers;

			earnedThisLevel = 0;

			int [] time = IngameUIManager.Instance.Get_Formatted_Time();

			time3Tens = time[0]/10;
			time3Ones = time[0] % 10;
			
			time2Tens = time[1]/10;
			time2Ones = time[1] % 10;
			
			time1Tens = time[2]/10;
			time1Ones = time[2] % 10;

			// Computed before the timer is clamped below, so a negative timer value already lands
			// in the fastest band (30).
			timeConvertedToStars = Get_Time_Converted_To_Stars();

			if(IngameUIManager.Instance.timer < 0)
			{
				IngameUIManager.Instance.timer = 0;
			}
			
			if(onScoreboard )
			{
				yield return new WaitForSeconds(0.4f);
				AudioPlayer.Instance.Play("Pickup");
			}
			
			
			if(onScoreboard )
			{
			yield return new WaitForSeconds(0.4f);
				AudioPlayer.Instance.Play("Pickup");
			}

			calculatedCogs = true;
			if(onScoreboard )
			{
			yield return new WaitForSeconds(0.4f);
				AudioPlayer.Instance.Play("Pickup");
			}
			earnedThisLevel += IngameUIManager.Instance.number_Of_Stars;
			calculatedSpringPowers = true;
			if(onScoreboard )
			{
			yield return new WaitForSeconds(0.4f);
				AudioPlayer.Instance.Play("Pickup");
			}
			earnedThisLevel += springPower_Stars;
			
			calculatedTime = true;


			if(timeConvertedToStars > 0)
			{
				if(onScoreboard ) { yield return new WaitForSeconds(0.4f); }
				AudioPlayer.Instance.Play("Pickup");
				earnedThisLevel += timeConvertedToStars;
			}
			// The top score must be stored before Unlock_Next_Level reads it back from
			// PlayerPrefs.
			Update_Top_Score(earnedThisLevel);
			Check_If_Should_Unlock_Red_Car();
			Unlock_Next_Level();

			// Counts up one step per 0.01 s with a sound, stopping at 999; doneCounting is set
			// only after this loop.
			for(int i = 0; i < earnedThisLevel; i++)
			{
				earnedStars ++;
				if(earnedStars >= 999)
				{
					break;
				}
				AudioPlayer.Instance.Play("Pickup");
				yield return new WaitForSeconds(0.01f);

			}
			
			doneCounting = true;
		}
		if(menuMode == 1 && !counted && doneCounting)
		{
			counted = true;
			onScoreboard = false;

			// Adds earnedStars one at a time and stops at 999, so 990 points plus 20 stars ends at
			// 999. Starting at 999 or more, the first step already passes 999, and the clamp below
			// brings it back. The global total is set before the wait, so the count-up that
			// follows only animates the display copy.
			int hackUpgradePoints = Globals.upgradePoints;
			for(int i = 0; i < earnedStars; i++)
			{
				hackUpgradePoints++;
				if(hackUpgradePoints >= 999)
				{
					break;
				}
			}
			Globals.upgradePoints = hackUpgradePoints;
			if(Globals.upgradePoints > 999)
			{
				Globals.upgradePoints = 999;
			}
			yield return new WaitForSeconds(0.4f);
			
			for(int i = 0; i < earnedStars; i++)
			{
				upgradePoints ++;
				if(upgradePoints >= 999)
				{
					break;
				}
				AudioPlayer.Instance.Play("Pickup");
				yield return new WaitForSeconds(0.01f);
			}
		}
	}

	/// <summary>
	/// The parameter shadows the field, so the 99 clamp affects only the stored score, not the
	/// tally. Keeps the best score per level under "Score " + (scene index − 2) and saves; for
	/// example, scene 3 writes "Score 1", and a lower result leaves it unchanged.
	/// </summary>
	void Update_Top_Score(int earnedThisLevel)
	{
		if(earnedThisLevel > 99)
		{
			earnedThisLevel = 99;
		}

		string scoreString = "Score "+(Application.loadedLevel-2).ToString();


		if(PlayerPrefs.HasKey(scoreString))
		{
			

			if(earnedThisLevel > PlayerPrefs.GetInt(scoreString))
			{
				PlayerPrefs.SetInt(scoreString, earnedThisLevel);
			}
		}else{
		
			PlayerPrefs.SetInt(scoreString, earnedThisLevel);
		}
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Does nothing once "Car2Unlocked" is 1. Otherwise it adds this run's stars to
	/// "Cogs_Towards_Unlock", but the unlock depends only on Globals.GetTotalTopScore reaching
	/// Globals.pointsToUnlockCar2. When it does, the flag is stored and the popup is queued for
	/// when the upgrade screen is left. Nothing is saved here.
	/// </summary>
	void Check_If_Should_Unlock_Red_Car()
	{
		if(PlayerPrefs.GetInt("Car2Unlocked") == 1)
		{
			return;
		}

		if(!PlayerPrefs.HasKey("Cogs_Towards_Unlock"))
		{
			PlayerPrefs.SetInt("Cogs_Towards_Unlock",0);
		}

		int previousCogCount = PlayerPrefs.GetInt("Cogs_Towards_Unlock");
		int earnedCogs = previousCogCount + IngameUIManager.Instance.number_Of_Stars;


		if(Globals.GetTotalTopScore() >= Globals.pointsToUnlockCar2)
		{
			PlayerPrefs.SetInt("Car2Unlocked", 1);
			shouldShowCarPopup = true;
		}

		PlayerPrefs.SetInt("Cogs_Towards_Unlock", earnedCogs);
	}

	/// <summary>
	/// Turns on the popup layer and bounces tweenerUnlock from Screen.height to y = Screen.width/4
	/// over 1.5 s; OnGUI reads that y to place the popup.
	/// </summary>
	void ShowCarUnlocked()
	{
		carPopup = true;
		Hashtable args = new Hashtable();
		
		
		args.Add ("x", Screen.width/2);
		args.Add ("y", Screen.width/4);
		
		args.Add ("time", 1.5f);
		args.Add ("easeType", iTween.EaseType.easeOutBounce);
		if(tweenerUnlock == null)
		{
			tweenerUnlock = new GameObject("CarUnlockedTweener").transform;
		}
		tweenerUnlock.position = new Vector3(0, Screen.height, 0);
		iTween.MoveTo (tweenerUnlock.gameObject, args);
	}

	/// <summary>
	/// Same tween as ShowCarUnlocked, reusing the same tweener object, but the layer it turns on is
	/// the final celebration, and only when final is true.
	/// </summary>
	void ShowEnd(bool final = false)
	{
		finalCelebration = final;


		Hashtable args = new Hashtable();
		
		
		args.Add ("x", Screen.width/2);
		args.Add ("y", Screen.width/4);
		
		args.Add ("time", 1.5f);
		args.Add ("easeType", iTween.EaseType.easeOutBounce);
		if(tweenerUnlock == null)
		{
			tweenerUnlock = new GameObject("CarUnlockedTweener").transform;
		}
		tweenerUnlock.position = new Vector3(0, Screen.height, 0); 
		iTween.MoveTo (tweenerUnlock.gameObject, args);
	}

	/// <summary>
	/// Faster results earn more: the timer is compared against 60, 45, 30, 20 and 10 times
	/// timeToPointsScale. With the default 0.5, a timer of 12 is not above 30, 22.5 or 15 but is
	/// above 10, so it returns 15; anything at or below 5 returns 30.
	/// </summary>
	int Get_Time_Converted_To_Stars()
	{
		float time = IngameUIManager.Instance.timer;
		if(time > 60 * timeToPointsScale) { return 0;}
		else if(time > 45 * timeToPointsScale) {return 5;}
		else if(time > 30 * timeToPointsScale){ return 10;}
		else if(time > 20 * timeToPointsScale) { return 15;}
		else if(time > 10 * timeToPointsScale){ return 20;}
		else { 	return 30; }
	}
	/// <summary>
	/// The index must lie within numbers; no range check is done.
	/// </summary>
	Texture2D Number_To_Texture (int number)
	{
		return numbers[number];
	}
}
