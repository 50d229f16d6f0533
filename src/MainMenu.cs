/*
 * Draws and drives the title screen through Unity's immediate-mode GUI. Each OnGUI call paints the
 * background and then, depending on a set of flags, one of three views: the car picker with its
 * go, help and settings buttons; a settings window with audio, control-scheme and legal options
 * plus a scrollable terms text; or a two-page how-to-play window. Rectangles are rebuilt on every
 * call from Screen.width and Screen.height, while the menu's scale is set in Calculate_GUI_Stuff
 * from a 1536 by 2048 design size. Choices are written straight into the shared Globals fields
 * and, for some, into PlayerPrefs. The Show and Hide coroutines switch views with a half-second
 * iTween move and block each other through menuTransition, while Button_Sizer pulses a helper
 * object whose position grows the selected car button.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour 
{
	public Texture2D		menu_background;
	public Texture2D		menu_background_wide;
	public Texture2D 		logo;
	public Texture2D		carButton1Idle;
	public Texture2D		carButton2Locked;
	public Texture2D		carButton2Idle;
	public Texture2D		buttonLocked;
	public Texture2D		optionsButton;
	public Texture2D		optionsButtonDown;
	public Texture2D		helpButton;
	public Texture2D		helpButtonDown;
	public Texture2D		selectedFrame;
	
	public Texture2D		settingsWindow;
	public Texture2D		settingsMusic;
	public Texture2D		settingsMusicDown;
	public Texture2D		settingsFx;
	public Texture2D		settingsFxDown;
	public Texture2D		settingsReset;
	public Texture2D		settingsOn;
	public Texture2D		settingsOff;
	public Texture2D		settingsExit;
	public Texture2D		settingsExitDown;
	public Texture2D		settingsTilt;
	public Texture2D		settingsTiltDown;
	public Texture2D		settingsTouch;
	public Texture2D		settingsTouchDown;
	
	public Texture2D		howToPlayWindow;
	public Texture2D		howToPlay_tablet_Page1;
	public Texture2D		howtoplay_tablet_tilt_page2;
	public Texture2D		howtoplay_tablet_touch_page2;
	public Texture2D		howToPlayPage3;
	public Texture2D		howToPlayNext;
	public Texture2D		howToPlayNextDown;
	public Texture2D		howToPlayPrev;
	public Texture2D		howToPlayPrevDown;
	public Texture2D		howToPlayBrowser1;
	public Texture2D		howToPlayBrowser2;
	
	Texture2D 				car1Tex;
	Texture2D				car2Tex;
	
	public Texture2D		goButton;
	public Texture2D		goButtonDown;
	public Texture2D		cookieBtn;
	public Texture2D		cookieBtnDown;
	public Texture2D		termsBtn;
	public Texture2D		termsBtnDown;
	public Texture2D		privacyBtn;
	public Texture2D		privacyBtnDown;
	
	public Texture2D[]		numbers;
	
	public GameObject		restarter;
	public GameObject		termsText;
	
	public Font				termsFont;
	public Font				termsFontDevices;
	
	// Scaling vars
	private Matrix4x4 guiMatrix;
	/// <summary>
	/// Size of each car button in screen pixels. It stays zero until Calculate_GUI_Stuff runs at
	/// the end of Start.
	/// </summary>
	Vector2 carButtonSize = new Vector2(0, 0);
	Vector2 carMinSize;
	Vector2 carMaxSize;
	/// <summary>
	/// Screen flags read by OnGUI: menuShown draws the car picker, settingsShown the settings
	/// window, and termsShown swaps the settings contents for the terms text. menuTransition blocks
	/// a second Show or Hide coroutine while one is running.
	/// </summary>
	bool menuShown = true;
	bool settingsShown = false;
	bool termsShown = false;
	bool menuTransition = false;
	/// <summary>
	/// Helper object that the Show and Hide coroutines tween. They recreate it if it has been
	/// destroyed.
	/// </summary>
	Transform settingsTransform;
	/// <summary>
	/// Rectangles of the go, help and settings buttons from the last menu layout.
	/// Check_Buttons_Below tests the pointer against them, so they keep their previous values while
	/// the menu is hidden.
	/// </summary>
	Rect goRect;
	Rect helpRect;
	Rect settingsRect;
	
	/// <summary>
	/// Local copy of the control scheme, seeded from Globals.controls and updated along with it by
	/// the tilt and touch buttons. It decides which option is highlighted and which second help
	/// page is shown.
	/// </summary>
	string selectedControlScheme;
	
	/// <summary>
	/// Scroll offset of the terms text, kept between OnGUI calls.
	/// </summary>
	public Vector2 scrollPosition;
	/// <summary>
	/// Drag-scroll state for the terms text. A lastMouseY of zero means no drag is in progress, and
	/// mouseYDiff is the pointer movement since the previous held call.
	/// </summary>
	float lastMouseY = 0;
	float mouseYDiff = 0;
	/// <summary>
	/// Time the current drag started, used to tell a quick flick (under 0.3 s) from a slow drag.
	/// </summary>
	float lastButtonDownTime = 0;
	/// <summary>
	/// Flick scrolling: while swipeDir is 1 or -1, each OnGUI call moves the text by scrollAmount
	/// pixels and lowers scrollAmount by one. At zero the flick ends and scrollAmount resets to 40.
	/// </summary>
	float scrollAmount = 30;
	float swipeDir = 0;
	/// <summary>
	/// How-to-play page, 1 or 2. The next and prev buttons step it, and closing the help window
	/// does not reset it.
	/// </summary>
	int contentPage = 1;
	/// <summary>
	/// When true, the terms text is drawn at font size 16 instead of the font's own size.
	/// </summary>
	bool bHalfFont;
	/// <summary>
	/// Menu scale fitted to the 1536 by 2048 design, set by Calculate_GUI_Stuff.
	/// </summary>
	float scale;
	/// <summary>
	/// Object moved back and forth by Button_Sizer. Its x and y position are added to the selected
	/// car button's width and height.
	/// </summary>
	GameObject tweener;
	bool car2Unlocked;
	bool helpShown;
	/// <summary>
	/// Full terms-of-use text, assigned to the termsText object and drawn in the settings window's
	/// scroll view when termsShown is set.
	/// </summary>
	string termsString = 
	 "Terms of Use for Apps (Apple or Google Play) - Effective 1/1/2013\n\n" +
	 "--INTRODUCTION--\n" +
	 "LEGO System A/S, Sample Street 1, DK-0000 Sampletown, CVR no. 00000000  (\"FENVODOR\") and any and all entities that control, are controlled by, or are affiliated or under common control with, FENVODOR are collectively referred to herein as \"we\", \"us\" or \"our\".\n" +
	 "By using any FENVODOR App or by clicking a box that states that you accept or agree to these terms, you signify your agreement to these terms of use. If you do not agree to these terms of use, you may not use the FENVODOR App. Without limiting the generality of the foregoing, you acknowledge that such consideration includes your use of the FENVODOR App and receipt of data, materials and information available at or through the FENVODOR App.\n" +
	 "You agree that your use of the FENVODOR App is subject to the Usage Rules set forth in Apple's then-current App Store Terms of Service or in Google Play's then-current Terms of Service.\n" +
	 "You can contact FENVODOR by writing a letter to LEGO Company Ltd., 1 Example Road, Exampletown EX1 1AA, Great Britain, or by phone +440000000000.\n\n" +
	 
	 "--DATA COLLECTION--\n" +
	 "Generally FENVODOR is guided by the following principles when processing personal identifiable data:\n" +
	 "1. We will only collect personal identifiable data for specific and specified purposes; \n" +
	 "2. We will not use personal identifiable data for purposes other than that for which the data was collected, except as stated herein, or with prior consent; \n" +
	 "3. We will not transfer (sell, share, make available, etc.) personal identifiable data to third parties or across borders, except as stated herein, with prior consent or required by law; \n" +
	 "4. We will seek to verify and/or update personal identifiable data periodically,  \n" +
	 "5. We will accept requests for amendments of personal identifiable data; \n" +
	 "6. We will apply high technical standards to make our processing of personal identifiable data secure; \n" +
	 "7. Except when stated herein, we will not store personal identifiable data in an identifiable form longer than it is necessary to accomplish its purpose, or as is required by law.\n" +
	 "Any third parties acting on behalf of FENVODOR is bound by the same rules and principles as FENVODOR.\n" +
	 "Our Privacy Policy and Cookie Policy is an integrated part of these terms and can be accessed at: http://aboutus.toys.example/en-us/legal-notice/Privacy-Policy/.\n" +
	 "Personal identifiable data collected online from children under the age of 13:\n" +
	 "When a child under the age of 13 (or such higher age as may be determined by local law; in the following, the age 13 is used as the common denominator for easy reference) contacts FENVODOR online, we will collect that child's email address and the e-mail address of the child's parent or guardian. We will use the child's e-mail address only for the purpose for which it was collected, and we will use the e-mail address of the parents or guardians only to provide notification or where required, obtain consent regarding the child's interaction with us, and to provide notification of the types and uses of personal data collected, if and as required by law.\n" +
	 "As a parent or guardian of a child under the age of 13 from whom we have collected personal data, you have the right to review and have deleted such personal data, and to refuse to permit further collection or use of such personal data. If you wish to review or delete personal identifiable data concerning your child, please contact FENVODOR.\n" +
	 "We cannot and will not establish conditions that will require or encourage children to disclose personal data over and above what is reasonably necessary to participate in any activity features.\n" +
	 "As a matter of child safety all interactive services at FENVODOR available to a child under the age of 13 are pre-moderated, monitored and pre-screened.\n\n" +
	 
	 "--USE OF CONTENT--\n" +
	 "All information, materials, functions and other content (\"Content\") contained on the FENVODOR App are our copyrighted property or the copyrighted property of our licensors or licensees. All trademarks, service marks, trade names, and trade dresses are proprietary to us and/or our licensors or licensees. We may terminate your further access to the FENVODOR App or change the FENVODOR App or delete content or features in any way, at any time and for any reason or no reason.\n\n" +
	 
	 "--ACCOUNTS--\n" +
	 "Some services on the FENVODOR App permit or require you to create an LEGO ID account to participate or to secure additional benefits. You agree to provide, maintain and update true, accurate, current and complete information about yourself as prompted by our registration processes (the \"Registration Data\"). You are not allowed to impersonate any person or entity or misrepresent your identity or affiliation with any person or entity, including using another person's username, password or other account information, or another person's name, likeness, voice, image or photograph. You also agree to promptly notify us of any unauthorized use of your username, password, LEGO ID account, or any other breach of security that you become aware of involving or relating to the FENVODOR App. In addition, you agree to exit from your LEGO ID account at the end of each session. \n" +
	 "We may suspend or terminate your LEGO ID account and your ability to use any FENVODOR App or portion thereof in case of failure to comply with these terms of use or any special terms related to a particular service, for infringing copyright, or for any other reason whatsoever.\n\n" +
	 
	 "--APPLE OR GOOGLE PLAY--\n" +
	 "You acknowledge that these terms of use are concluded between you and us only, and not with Apple, Inc. (\"Apple\") or Google, Inc. (\"Google Play\"). We, and not Apple or Google Play, are solely responsible for the FENVODOR App and the services and Content available thereon.\n" +
	 "The parties agree that Apple or Google Play have no obligation to provide maintenance and support services with respect to the FENVODOR App.\n" +
	 "To the maximum extent permitted by applicable law, Apple or Google Play will have no warranty obligation whatsoever with respect to the FENVODOR App.\n" +
	 "You agree that we, and not Apple or Google Play, are responsible for addressing any claims by you or any third party relating to the FENVODOR App or your possession and/or use of the FENVODOR App, including, but not limited to: (i) product liability claims; (ii) any claim that the FENVODOR App fails to conform to any applicable legal or regulatory requirement; and (iii) claims arising under consumer protection or similar legislation.\n" +
	 "You agree that we, and not Apple or Google Play, are responsible for the investigation, defense, settlement and discharge of any third party intellectual property infringement claim related to the FENVODOR App or your possession and use of the FENVODOR App.\n" +
	 "You represent and warrant that (i) you are not located in a country that is subject to a U.S. Government embargo, or that has been designated by the U.S. Government as a \"terrorist supporting\" country; and (ii) you are not listed on any U.S. Government list of prohibited or restricted parties.\n" +
	 "You agree to comply with all applicable third party terms of agreement when using the FENVODOR App (e.g., you must not be in violation of your wireless data service terms of agreement when using the FENVODOR App).\n" +
	 "The parties agree that Apple, Google Play and their subsidiaries are third party beneficiaries to the terms of use applicable to the FENVODOR App. Upon your acceptance of the terms of use, Apple and Google Play will have the right (and will be deemed to have accepted the right) to enforce the terms of use against you as a third party beneficiary thereof.\n\n" +
	 
	 "--INDEMNIFICATION--\n" +
	 "You are responsible for maintaining the confidentiality of your username(s), password(s), and your account(s), as well as all activities that occur under your account(s). You hereby agree to indemnify, defend, and hold us, our licensors, licensees, distributors, agents, representatives and other authorized users, and each of the foregoing entities' respective resellers, distributors, service providers and suppliers, and all of the foregoing entities' respective officers, directors, owners, employees, agents, representatives and assigns (collectively, the \"Indemnified Parties\") harmless from and against any and all losses, damages, liabilities and costs (including settlement costs and any legal or other fees and expenses for investigating or defending any actions or threatened actions) incurred by the indemnified Parties in connection with any claim arising out of any breach by you of these terms of use or claims arising from your use of the FENVODOR App and/or your account(s). You shall use your best efforts to cooperate with us in the defense of any claim. We reserve the right, at our own expense, to employ separate counsel and assume the exclusive defense and control of any matter otherwise subject to indemnification by you.\n\n" +
	 
	 "--JURISDICTIONAL AND VENUE ISSUES--\n" +
	 "These terms of use are governed by and construed in accordance with the laws of Denmark, without giving effect to any principles of conflicts of law. You agree that any action at law or in equity arising out of or relating to these terms of use or the FENVODOR App must be filed, and that venue properly lies, only in Denmark, and you hereby consent and submit to the personal jurisdiction of such courts for the purposes of litigating any such action. We make no representation that Content on any FENVODOR App is appropriate or available for use in any particular location. Those who choose to access a FENVODOR App do so on their own initiative and are responsible for compliance with all applicable laws including any applicable local laws.\n\n" +
	 
	 "--AMENDMENT--\n" +
	 "At any time, we may amend these terms of use (including by modification, deletion and/or addition of any portion thereof). If we make a material amendment to these terms of use, we will notify you of such amendment by sending you an e-mail at the last e-mail address that you provided us, and/or by posting notice of such amendment on the web sites covered by these terms of use or via the relevant App store or App itself. Any such amendment to these terms of use will be effective thirty (30) calendar days following either our dispatch of an e-mail notice to you or our posting of notice of the changes on the web sites. Please note that, at all times, you are responsible for updating your personal information to provide us your current e-mail address. In the event that the last e-mail address that you have provided us is not valid, or for any other reason is not capable of delivering to you the notice described above, our dispatch of the e-mail containing such notice will nonetheless constitute effective notice of any amendment described in the notice.";
			 
	// End Scaling vars
	
	// Use this for initialization
	void Start () 
	{
		// Opens an analytics session on startup. On the web player a second session is opened with
		// a different pair of arguments.
		STFAnalytics.StartSession ("ANALYTICS_API_KEY_PLACEHOLDER");
		
		if(Application.isWebPlayer)
		{
			STFAnalytics.StartSession("UA-XXXXXXXX-X", "127.0.0.1");
		}
		
		// Globals.restarter is shared across scene loads, so the restarter prefab is instantiated
		// only when the field is still empty. Later loads find it set and skip the copy.
		if (Globals.restarter == null)
		{
			Instantiate(restarter);
			Globals.restarter = restarter;
		}
		
		selectedControlScheme = Globals.controls;
		// Car 2 is selected by default. If car 2 is still locked, SetCarTextures drops the choice
		// back to car 1 on the first OnGUI call.
		Globals.selectedCar = 2;
		
		// The helper starts far off-screen until ShowSettings or ShowHelp moves it.
		settingsTransform = new GameObject("SettingsTransformHelper").transform;
		settingsTransform.position = new Vector3(0, 1e+09f, 0);
				
		// StartCoroutine runs Button_Sizer up to its first yield right away. That means tweener
		// exists before the first OnGUI call reads its position.
		StartCoroutine(Button_Sizer());
		
		// Check if car2 should be unlocked
		IsCar2Unlocked();
		
		// Must run before the first OnGUI call, which sizes the car buttons from carButtonSize and
		// scale.
		Calculate_GUI_Stuff();
	}
	
	/// <summary>
	/// Sets the scale from the screen size against the design size and derives the car button size
	/// from it. In landscape the height is divided by 2048, in portrait the width by 1536. For
	/// example, a 2048 by 1536 screen gives 1536 / 2048 = 0.75 and a 900 by 450 button, while a
	/// 1536 by 2048 screen gives 1 and a 1200 by 600 button.
	/// </summary>
	public void Calculate_GUI_Stuff()
	{
		float aspect_width = Screen.width / 1536.0f;
		float aspect_height = Screen.height / 2048.0f;

		if(Screen.width > Screen.height)
		{
			scale = Screen.height / 2048.0f;
		}
		else
		{
			scale = Screen.width / 1536.0f;
		}
		
		carButtonSize = new Vector2(1200 * scale, 600 * scale);
	}
	
	/// <summary>
	/// Pulses the selected car button for as long as the coroutine runs. Every 0.33 s the helper is
	/// tweened to (50*scale, 100*scale) and back to the origin with a sine ease. The target is
	/// rebuilt each cycle from scale, so a later Calculate_GUI_Stuff call changes the pulse size.
	/// </summary>
	IEnumerator Button_Sizer()
	{
		Hashtable ht = new Hashtable();
		ht.Add("x", 0);
		ht.Add("y", 0);
		ht.Add("time", 0.33f);
		ht.Add("easeType", iTween.EaseType.easeInOutSine);
		tweener = new GameObject();
		tweener.transform.position = new Vector3(0,0,0);
		while(true)
		{
			ht["x"] = 50*scale;
			ht["y"] = 50*scale*2;
			iTween.MoveTo(tweener, ht);
			yield return new WaitForSeconds(0.33f);
			ht["x"] = 0;
			ht["y"] = 0;
			iTween.MoveTo(tweener, ht);
			yield return new WaitForSeconds(0.33f);
		}
	}
	
	/// <summary>
	/// Sets car2Unlocked only when the stored flag exists and equals 1. Otherwise the field keeps
	/// its default false, and this method never clears it.
	/// </summary>
	void IsCar2Unlocked()
	{
		if(PlayerPrefs.HasKey("Car2Unlocked") && PlayerPrefs.GetInt("Car2Unlocked") == 1)
		{
			car2Unlocked = true;
		}
		
	}
	
	/// <summary>
	/// Runs at the start of every OnGUI call. It chooses the car 2 texture by lock state and forces
	/// the selection back to car 1 while car 2 is locked.
	/// </summary>
	void SetCarTextures()
	{
		
		if(car2Unlocked)
		{
			car2Tex = carButton2Idle;
		}
		else
		{
			car2Tex = carButton2Locked;
		}
		
		car1Tex = carButton1Idle;
		
		if(Globals.selectedCar == 2 && !car2Unlocked)
		{
			Globals.selectedCar = 1;
		}
		
	}
	
	/// <summary>
	/// Immediate-mode draw and input pass, which Unity calls more than once per frame for layout
	/// and events. The background is drawn first, then the menu, then the settings window or, when
	/// that is closed, the help window. During a transition, when two flags are set at once, the
	/// later layer paints over the menu.
	/// </summary>
	void OnGUI()
	{
		GUI.depth = 0;
		
		SetCarTextures();
		// Portrait uses the tall background, cropped to fill the screen. Landscape stretches the
		// wide background over the whole screen, since DrawTexture defaults to StretchToFill.
		if(Screen.height > Screen.width)
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), menu_background, ScaleMode.ScaleAndCrop);
		}
		else
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), menu_background_wide);
		}
		
		if (menuShown)
		{	
			Vector2 size;
			Vector2 pos;
			// Both car buttons are centred horizontally, and car 2 starts 50*scale above the
			// bottom of car 1, so the two overlap. At scale 1 on a 1536 by 2048 screen, car 1 is
			// at (168, 594) and car 2 at (168, 1144), each 1200 by 600.
			Rect car1Rect = new Rect(Screen.width/2-carButtonSize.x/2, Screen.height / 2 - carButtonSize.x / 2 + 170 * scale, carButtonSize.x, carButtonSize.y);
			Rect car2Rect = new Rect(Screen.width/2-carButtonSize.x/2, car1Rect.yMax-50 * scale, carButtonSize.x, carButtonSize.y);					
		
			Rect logorect = new Rect(Screen.width/2 - logo.width*scale/2,100*scale,logo.width*scale, logo.height*1.05f*scale);
			GUI.DrawTexture(logorect, logo);
			
			// The go button is drawn at 70 percent of its texture size at menu scale, centred and
			// 100*scale above the bottom. The settings and help buttons are squares with the go
			// button's height, placed flush against its left and right sides.
			size = new Vector2(goButton.width*scale*0.7f, goButton.height*scale*0.7f);
			pos = new Vector2((float)Screen.width/2 - size.x/2, Screen.height - size.y - 100*scale);
			goRect = new Rect(pos.x, pos.y, size.x, size.y);
			
			settingsRect = new Rect(goRect.xMin-goRect.height,goRect.yMin, goRect.height, goRect.height);
			
			helpRect = new Rect(goRect.xMax,goRect.yMin, goRect.height, goRect.height);
			
			// The selected car is drawn and handled last so it lies on top of the overlap. Its
			// rectangle grows by the tweener offset and shifts back by half of it, so it stays
			// centred as it pulses.
			if(Globals.selectedCar == 1)
			{
				car1Rect = new Rect(car1Rect.x - tweener.transform.position.x/2, car1Rect.y-tweener.transform.position.y/2, car1Rect.width + tweener.transform.position.x, car1Rect.height + tweener.transform.position.y);
				GUI.DrawTexture(car2Rect, car2Tex);
				// A press on car 2 changes the selection only if car 2 is unlocked and the pointer
				// is not over the go, settings or help button. When Check_Buttons_Below finds one
				// of those under the pointer, it runs that button's action itself.
				if(GUI.Button(car2Rect, string.Empty, GUIStyle.none) && !Check_Buttons_Below() && car2Unlocked)
				{	
					Globals.selectedCar = 2;
					AudioPlayer.Instance.Play("CarSelect");
					STFAnalytics.LogEvent("Selecting red car");
				}
				
				// ScaleToFit keeps the car image's aspect ratio inside the pulsing rectangle.
				GUI.DrawTexture(car1Rect, car1Tex, ScaleMode.ScaleToFit);
				
				if(GUI.Button(car1Rect, string.Empty, GUIStyle.none))
				{
					AudioPlayer.Instance.Play("CarSelect");
					Globals.selectedCar = 1;
				}
				
			}
			else
			{
				// Same centred pulse as in the other branch, applied to car 2.
				car2Rect = new Rect(car2Rect.x - tweener.transform.position.x/2, car2Rect.y-tweener.transform.position.y/2, car2Rect.width + tweener.transform.position.x, car2Rect.height + tweener.transform.position.y);
				
				GUI.DrawTexture(car1Rect, car1Tex, ScaleMode.ScaleToFit);
				
				if(GUI.Button(car1Rect, string.Empty, GUIStyle.none))
				{
					AudioPlayer.Instance.Play("CarSelect");
					Globals.selectedCar = 1;
				}
				
				GUI.DrawTexture(car2Rect, car2Tex, ScaleMode.ScaleToFit);
				if(GUI.Button(car2Rect, string.Empty, GUIStyle.none) && !Check_Buttons_Below() && car2Unlocked)
				{
					Globals.selectedCar = 2;
					AudioPlayer.Instance.Play("CarSelect");
					STFAnalytics.LogEvent("Selecting red car");
				}
				
			}
			
				
			// While car 2 is locked, the points needed to unlock it are drawn as three digit
			// images over car 2, starting two digit widths left of its centre.
			if(!car2Unlocked)
			{
				float scrWidth = 130*scale*0.8f;
				float scrHeight = 183*scale*0.8f;
				Rect number = new Rect(car2Rect.center.x - 2.0f*scrWidth, car2Rect.center.y - scrHeight*0.5f ,scrWidth, scrHeight);
				Rect number2 = new Rect(number.xMax,number.y,scrWidth, scrHeight);
				Rect number3 = new Rect(number2.xMax,number.y,scrWidth, scrHeight);
				// Splits the value into hundreds, tens and units, so 250 gives 2, 5 and 0. Each
				// digit indexes numbers, so this holds for values 0 to 999 with ten images in the
				// array.
				int firstDigit = Globals.pointsToUnlockCar2/100;
				int secondDigit = (Globals.pointsToUnlockCar2 - firstDigit*100)/10;
				int thirdDigit = (Globals.pointsToUnlockCar2 - firstDigit*100)%10;
				GUI.DrawTexture(number,numbers[firstDigit]);
				GUI.DrawTexture(number2,numbers[secondDigit]);
				GUI.DrawTexture(number3,numbers[thirdDigit]);
			}
			
			// RepeatButton returns true on every call while the button is held, and the pressed
			// texture is drawn meanwhile. The action runs only on the call where the left button
			// is released, so a press counts on release.
			if(GUI.RepeatButton(goRect, goButtonDown, GUIStyle.none))
			{	
				if(Input.GetMouseButtonUp(0))
				{
					LevelLoader.Instance.LoadLevel("LevelSelection");
				}
			}
			else
			{
				GUI.DrawTexture(goRect, goButton);
			}
			
			if(GUI.RepeatButton(helpRect, helpButtonDown, GUIStyle.none))
			{	
				if(Input.GetMouseButtonUp(0))
				{
					Help_Button_Clicked();
				}
			}
			else
			{
				GUI.DrawTexture(helpRect, helpButton);
			}
			
			if(GUI.RepeatButton(settingsRect, optionsButtonDown, GUIStyle.none))
			{	
				if(Input.GetMouseButtonUp(0))
				{
					Settings_Button_Clicked();
				}
			}
			else
			{
				GUI.DrawTexture(settingsRect, optionsButton);
			}

		}
		// Draws a full-screen box behind the settings window.
		if(settingsShown)
		{	
			GUI.Box(new Rect(0f, 0f, Screen.width, Screen.height), string.Empty);
			
			float setWindowHeight;
			float setWindowWidth;
			float scale; // the window's own, so the menu keeps its scale
			// Landscape sizes the window to 1932 design units high with scale = height / 2457.6.
			// Portrait sizes it to 1427 units wide with scale = width / 1536. The other side
			// follows the window texture's aspect ratio. On a 2048 by 1536 screen, scale is 0.625
			// and the window is 1207.5 high.
			if(Screen.width > Screen.height)
			{
				scale = Screen.height/2457.6f;
				setWindowHeight = 1932*scale;
				setWindowWidth = ((float)settingsWindow.width/settingsWindow.height)*setWindowHeight;
			}
			else
			{
				scale = Screen.width/1536.0f;
				setWindowWidth = 1427f*scale;
				setWindowHeight = ((float)settingsWindow.height/settingsWindow.width)*setWindowWidth;
			}
			
			
			float setWindowX = (Screen.width - setWindowWidth) * 0.5f;
			Rect settingsRect = new Rect(setWindowX, Screen.height/2f-settingsWindow.height/2*scale, setWindowWidth, setWindowHeight);
			// settingsScale converts the window's 1932-unit design coordinates to pixels, and
			// every offset inside the window is multiplied by it.
			float settingsScale = settingsRect.height / 1932.0f;
			if(!termsShown)
			{
				
				GUI.DrawTexture(settingsRect, settingsWindow);
				
				// Button sizes are fixed fractions of the window, so they stay in proportion to
				// the window art.
				float musicWidth = 0.8878767f * settingsRect.width;
				float musicHeight = 0.101449275f * settingsRect.height;
				float buttonHeight = 0.08074534f * settingsRect.height;	
				
				float distY;
				float offsetY = 170;
				// Vertical positions are design units below the window top, each reduced by
				// offsetY. Music sits at 870, effects at 1095, terms 230 below effects at 1325,
				// privacy at 1515 and cookie at 1705, with the tilt and touch pair at 230.
				distY = (1040-offsetY)*settingsScale;
				Rect musicRect = new Rect(settingsRect.center.x - musicWidth*0.5f, settingsRect.yMin + distY, musicWidth, musicHeight);
				
				if(GUI.RepeatButton(musicRect, string.Empty, GUIStyle.none))
				{	
					GUI.DrawTexture(musicRect, settingsMusicDown);
					if(Input.GetMouseButtonUp(0))
					{
						AudioPlayer.Instance.Play("CarSelect");
						// musicOn toggles between -1 and 1, and any value other than -1 turns it
						// to -1. The on badge below shows only for exactly 1.
						if(Globals.musicOn == -1)
						{
							Globals.musicOn = 1;
						}
						else
						{
							Globals.musicOn = -1;
						}
					}
				}
				else
				{			
					GUI.DrawTexture(musicRect, settingsMusic);
				}
				
				// Add on button
				float onWidth = 0.10161177f * settingsRect.width;
				float onHeight = 0.08281574f * settingsRect.height;
				
				// The on or off badge sits inside the right end of the row, 60 design units from
				// its edge and 20 below its top.
				if(Globals.musicOn == 1)
				{
					GUI.DrawTexture(new Rect(musicRect.x+musicRect.width - onWidth - 60*settingsScale, musicRect.yMin+20*settingsScale, onWidth, onHeight), settingsOn);
				}
				else
				{
					GUI.DrawTexture(new Rect(musicRect.x+musicRect.width - onWidth - 60*settingsScale, musicRect.yMin+20*settingsScale, onWidth, onHeight), settingsOff);
				}
				
				float distY2 = (1265-offsetY)*settingsScale;
				Rect fxRect = new Rect(musicRect.x, settingsRect.yMin + distY2, musicRect.width, musicRect.height);
				
				// Same toggle as the music row, with the sound played after the flip.
				if(GUI.RepeatButton(fxRect, string.Empty, GUIStyle.none))
				{	
					GUI.DrawTexture(fxRect, settingsFxDown);
					if(Input.GetMouseButtonUp(0))
					{
						if(Globals.fxOn == -1)
						{
							Globals.fxOn = 1;
						}
						else
						{
							Globals.fxOn = -1;
						}
						
						AudioPlayer.Instance.Play("CarSelect");
					}
				}
				else
				{			
					GUI.DrawTexture(fxRect, settingsFx);
				}
				
				if(Globals.fxOn == 1)
				{
					GUI.DrawTexture(new Rect(fxRect.x+fxRect.width - onWidth - 60*settingsScale, fxRect.yMin+20*settingsScale, onWidth, onHeight), settingsOn);
				}
				else
				{
					GUI.DrawTexture(new Rect(fxRect.x+fxRect.width - onWidth - 60*settingsScale, fxRect.yMin+20*settingsScale, onWidth, onHeight), settingsOff);
				}
				
				float distY3 = 230*settingsScale+distY2;
								
				distY3 = 230*settingsScale+distY2;
				// Releasing over this row switches the window to the terms view from the next call
				// on.
				Rect termsRect = new Rect(settingsRect.center.x - musicWidth*0.5f, settingsRect.yMin + distY3, musicWidth, buttonHeight);
				
				if(GUI.RepeatButton(termsRect, string.Empty, GUIStyle.none))
				{	
					GUI.DrawTexture(termsRect, termsBtn);
					if(Input.GetMouseButtonUp(0))
					{
						AudioPlayer.Instance.Play("CarSelect");
						termsShown = true;
					}
				}
				else
				{			
					GUI.DrawTexture(termsRect, termsBtnDown);
				}
				
				
				float distY4 = 190*settingsScale+distY3;
				distY4 = 190*settingsScale+distY3;
				// The privacy and cookie rows open external pages in the browser on release.
				Rect privacyRect = new Rect(settingsRect.center.x - musicWidth*0.5f, settingsRect.yMin + distY4, musicWidth, buttonHeight);
				
				if(GUI.RepeatButton(privacyRect, string.Empty, GUIStyle.none))
				{	
					GUI.DrawTexture(privacyRect, privacyBtn);
					if(Input.GetMouseButtonUp(0))
					{
						AudioPlayer.Instance.Play("CarSelect");
												
						Application.OpenURL("http://www.toys.example/en-us/go/7/privacy");
					}
				}
				else
				{			
					GUI.DrawTexture(privacyRect, privacyBtnDown);
				}
				
				
				float distY5 = 190*settingsScale+distY4;
				distY5 = 190*settingsScale+distY4;
				Rect cookieRect = new Rect(settingsRect.center.x - musicWidth*0.5f, settingsRect.yMin + distY5, musicWidth, buttonHeight);
				
				if(GUI.RepeatButton(cookieRect, string.Empty, GUIStyle.none))
				{	
					GUI.DrawTexture(cookieRect, cookieBtn);
					if(Input.GetMouseButtonUp(0))
					{
						AudioPlayer.Instance.Play("CarSelect");
												
						Application.OpenURL("http://www.toys.example/en-us/go/7/cookie");
					}
				}
				else
				{			
					GUI.DrawTexture(cookieRect, cookieBtnDown);
				}
				
				// The tilt and touch buttons share one row, aligned to the music row's left and
				// right edges, each about 42 percent of the window wide.
				float btnWidth = 0.42256483f * settingsRect.width;
				float btnHeight = 0.31935817f * settingsRect.height;
				
				float distY6 = (400 - offsetY)*settingsScale;
				Rect tiltRect = new Rect(musicRect.xMin, settingsRect.yMin + distY6, btnWidth, btnHeight);
				
				if(GUI.RepeatButton(tiltRect, string.Empty, GUIStyle.none))
				{	
					GUI.DrawTexture(tiltRect, settingsTiltDown);
					if(Input.GetMouseButtonUp(0))
					{
						AudioPlayer.Instance.Play("CarSelect");
						// Choosing a scheme updates both the shared and the local copy and sets
						// ShowSteeringHelp in PlayerPrefs, whichever scheme was active before.
						Globals.controls = "Tilt";
						selectedControlScheme = "Tilt";
						PlayerPrefs.SetInt("ShowSteeringHelp", 1);
					}
				}
				else
				{			
					GUI.DrawTexture(tiltRect, settingsTilt);
				}
				
				Rect touchRect = new Rect(musicRect.xMax-btnWidth, settingsRect.yMin + distY6, btnWidth, btnHeight);
				
				if(GUI.RepeatButton(touchRect, string.Empty, GUIStyle.none))
				{	
					GUI.DrawTexture(touchRect, settingsTouchDown);
					if(Input.GetMouseButtonUp(0))
					{
						AudioPlayer.Instance.Play("CarSelect");
						Globals.controls = "Touch";
						selectedControlScheme = "Touch";
						PlayerPrefs.SetInt("ShowSteeringHelp", 1);
					}
				}
				else
				{			
					GUI.DrawTexture(touchRect, settingsTouch);
				}
				// Only the active scheme gets the on badge, placed inside its button's top-right
				// corner. Any value other than Tilt marks touch.
				if(selectedControlScheme == "Tilt")
				{
					GUI.DrawTexture(new Rect(tiltRect.xMax - onWidth*1.05f, tiltRect.yMin+onHeight*0.1f, onWidth, onHeight), settingsOn);
				}
				else
				{
					GUI.DrawTexture(new Rect(touchRect.xMax - onWidth*1.05f, touchRect.yMin+onHeight*0.1f, onWidth, onHeight), settingsOn);
				}
				
				// The close button hangs off the window's top-right corner. Its left edge is one
				// texture width in from the right side, it rises half a width plus 10 units above
				// the top, and it is drawn at 1.4 times the texture size.
				Rect settingsExitRect = new Rect(settingsRect.xMax-settingsExit.width*settingsScale, settingsRect.yMin - (settingsExit.width*0.5f+10)*settingsScale, settingsExit.width*1.4f*settingsScale, settingsExit.height*1.4f*settingsScale);
				if(GUI.RepeatButton(settingsExitRect, string.Empty, GUIStyle.none))
				{	
					GUI.DrawTexture(settingsExitRect, settingsExitDown);
					if(Input.GetMouseButtonUp(0))
					{
						AudioPlayer.Instance.Play("CarSelect");
						// Closing goes through HideSettings, so the menu reappears at once and
						// settingsShown clears after the tween.
						StartCoroutine(HideSettings());
					}
				}
				else
				{
					GUI.DrawTexture(settingsExitRect, settingsExit);
				}
			}
			else
			{
				// The terms view recomputes the same window rectangle. settingsScale, taken from
				// the first rectangle, still matches it.
				if(Screen.width > Screen.height)
				{
					scale = Screen.height/2457.6f;
					setWindowHeight = 1932*scale;
					setWindowWidth = ((float)settingsWindow.width/settingsWindow.height)*setWindowHeight;
				}
				else
				{
					scale = Screen.width/1536.0f;
					setWindowWidth = 1427f*scale;
					setWindowHeight = ((float)settingsWindow.height/settingsWindow.width)*setWindowWidth;
				}
			
			
				setWindowX = (Screen.width - setWindowWidth) * 0.5f;
				
				settingsRect = new Rect(setWindowX, Screen.height/2f-settingsWindow.height/2*scale, setWindowWidth, setWindowHeight);
				GUI.DrawTexture(settingsRect, settingsWindow);
			
				// Same close-button placement as in the settings view, but pressing it returns to
				// the settings contents instead of closing the window.
				Rect settingsExit2 = new Rect(settingsRect.xMax-settingsExit.width*settingsScale, 
				settingsRect.yMin - (settingsExit.width*0.5f+10)*settingsScale, 
				settingsExit.width*1.4f*settingsScale,
				settingsExit.height*1.4f*settingsScale);
			
				// A new style is built on each call, with word wrap so the long text fits the
				// scroll view's width.
				GUIStyle termsStyle = new GUIStyle();
				termsStyle.wordWrap = true;
				termsStyle.font = termsFontDevices;
				if(bHalfFont)
				{
					termsStyle.fontSize = 16;
				}
				// The text area is inset 60 design units on each side and starts 220 units below
				// the window top. The scroll view inside it is 360 units shorter than the window.
				GUILayout.BeginArea(new Rect(setWindowX + 60*settingsScale, 
					settingsRect.yMin + 220 * settingsScale, 
					settingsRect.width-120*settingsScale, 
					settingsRect.height - 220*settingsScale));
				scrollPosition = GUILayout.BeginScrollView (scrollPosition,
					GUILayout.Width (setWindowWidth - 120*settingsScale), 
				    GUILayout.Height (setWindowHeight - 360*settingsScale));
				
				// The text is routed through termsText's GUIText component before being drawn as a
				// layout label.
				termsText.guiText.text = termsString;
				GUILayout.Label (termsText.guiText.text, termsStyle);
				
				GUILayout.EndScrollView ();
				GUILayout.EndArea ();
				Rect termsRect = new Rect(setWindowX + 60*settingsScale, 
					settingsRect.yMin + 220 * settingsScale, 
					settingsRect.width-120*settingsScale, 
					settingsRect.height - 220*settingsScale);
				
				// While the pointer is held over the text area, this invisible button turns its
				// vertical movement into scrolling.
				if(GUI.RepeatButton(termsRect, string.Empty, GUIStyle.none))
				{	
					// A zero lastMouseY marks the first held call of a drag. That call records the
					// start position and time, so its difference is zero.
					if(lastMouseY == 0)
					{
						lastMouseY = Input.mousePosition.y;
						lastButtonDownTime = Time.time;
					}
					// Input y grows upwards while scroll y grows downwards. Dragging up by 10
					// pixels therefore raises scrollPosition.y by 10 and moves the text up with
					// the finger.
					mouseYDiff = Input.mousePosition.y - lastMouseY;
					lastMouseY = Input.mousePosition.y;
					
					if(Input.GetMouseButtonUp(0))
					{
						// A release less than 0.3 s after the press counts as a flick if the last
						// movement exceeded 5 pixels either way, setting swipeDir to 1 or -1. A
						// quick release with less movement sets it to 0, and a slower release
						// leaves it as it was.
						if(Time.time - lastButtonDownTime < 0.3f)
						{
							if(mouseYDiff > 5.0f)
							{
								swipeDir = 1;
							}
							else if(mouseYDiff < -5.0f)
							{
								swipeDir = -1;
							}
							else
							{
								swipeDir = 0;
							}
						}
						
						// Releasing ends the drag, so the next press starts a new one.
						lastMouseY = 0.0f;
					}
					
					// Direct drag scrolling pauses while a flick is running.
					if(swipeDir == 0)
					{
						scrollPosition.y += mouseYDiff;
					}
				}
				// Converts the pointer to GUI coordinates (Screen.height - y) and ends any drag
				// once the pointer leaves the text area. A later press inside then does not jump
				// by the distance travelled outside.
				if(Screen.height - Input.mousePosition.y > termsRect.yMax ||
					Screen.height - Input.mousePosition.y < termsRect.yMin ||
					Input.mousePosition.x > termsRect.xMax ||
					Input.mousePosition.x < termsRect.xMin)
		        {
					lastMouseY = 0;
		        }
				
				// Each call adds a shrinking step. The first flick moves 30 + 29 + ... + 1 = 465
				// pixels, and later flicks start from 40 and move 820 pixels.
				if(swipeDir != 0)
				{
					scrollPosition.y += scrollAmount * swipeDir;
					scrollAmount -= 1;
					if(scrollAmount <= 0)
					{
						swipeDir = 0;
						scrollAmount = 40;
					}
				}
				
				if(GUI.RepeatButton(settingsExit2, string.Empty, GUIStyle.none))
				{	
					GUI.DrawTexture(settingsExit2, settingsExitDown);
					if(Input.GetMouseButtonUp(0))
					{
						AudioPlayer.Instance.Play("CarSelect");
						termsShown = false;
					}
				}
				else
				{
					GUI.DrawTexture(settingsExit2, settingsExit);
				}
				
			}
		}
		else 
		{	
			// Help Page
			if (helpShown) {
				
				// The help window shows only while the settings window is closed, since it sits in
				// the else branch of settingsShown.
				GUI.Box (new Rect (0f, 0f, Screen.width, Screen.height), string.Empty);
				float helpWindowHeight;
				float helpWindowWidth;
				float scale; // the window's own, so the menu keeps its scale
				// Same sizing as the settings window, but 1512 design units high in landscape. The
				// window is then lifted 200*scale above the centre.
				if (Screen.width > Screen.height) {
					scale = Screen.height / 2457.6f;
					helpWindowHeight = 1512 * scale;
					helpWindowWidth = ((float)howToPlayWindow.width / howToPlayWindow.height) * helpWindowHeight;
				} else {
					scale = Screen.width / 1536.0f;
					helpWindowWidth = 1427f * scale;
					helpWindowHeight = ((float)howToPlayWindow.height / howToPlayWindow.width) * helpWindowWidth;
				}
				
				
				float helpWindowX = (Screen.width - helpWindowWidth) * 0.5f;
				
				Rect helpRect = new Rect (helpWindowX, Screen.height / 2f - howToPlayWindow.height / 2f * scale - 200f * scale, helpWindowWidth, helpWindowHeight);

				
				GUI.DrawTexture (helpRect, howToPlayWindow);
				// helpWindowScale maps the 1512-unit design space to pixels for the close button.
				float helpWindowScale = helpRect.height / 1512.0f;
				
				// iPhone and Android builds show the tablet pages, with the second page chosen by
				// the control scheme. Other platforms show the two browser pages with a wider
				// content area.
				if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
				{
					float contentWidth = helpRect.width*0.882f;
					float contentHeight = helpRect.height*0.749f - 50f*scale;

					float contentX = helpRect.xMin + (helpRect.width*0.059f);
					float contentY = helpRect.yMin + (130f*(helpRect.height/1512.0f));
					Rect contentRect = new Rect(contentX, contentY, contentWidth, contentHeight);
					float nextButtonWidth = helpRect.width * 0.43658024f;
					float nextButtonHeight = helpRect.height * 0.12962963f;
					// Next and prev share a row 38 window-texture pixels above the bottom and 43
					// pixels in from each side, each about 44 percent of the window wide. Prev is
					// on the left, next on the right.
					float nextButtonX1 = helpRect.xMin + (43f*(helpRect.width/howToPlayWindow.width));
					float nextButtonX2 = helpRect.xMax - (43f*(helpRect.width/howToPlayWindow.width)) - nextButtonWidth;
					float nextButtonY = helpRect.yMax - (38f*(helpRect.height/howToPlayWindow.height)) - nextButtonHeight;
					Rect nextButtonRect = new Rect(nextButtonX2,nextButtonY,nextButtonWidth,nextButtonHeight);
					Rect prevButtonRect = new Rect(nextButtonX1,nextButtonY,nextButtonWidth,nextButtonHeight);
					
					// Page 1 offers only next and page 2 only prev, so contentPage stays at 1 or
					// 2.
					if(contentPage == 1)
					{
						GUI.DrawTexture(contentRect, howToPlay_tablet_Page1);
						if(GUI.RepeatButton(nextButtonRect, string.Empty, GUIStyle.none))
						{	
							GUI.DrawTexture(nextButtonRect, howToPlayNextDown);
							if(Input.GetMouseButtonUp(0))
							{
								contentPage += 1;
							}
						}
						else
						{
							GUI.DrawTexture(nextButtonRect, howToPlayNext);
						}
					}
					else if(contentPage == 2)
					{
						if(selectedControlScheme == "Tilt")
						{
							GUI.DrawTexture(contentRect, howtoplay_tablet_tilt_page2);
						}
						else
						{
							GUI.DrawTexture(contentRect, howtoplay_tablet_touch_page2);
						}
						if(GUI.RepeatButton(prevButtonRect, string.Empty, GUIStyle.none))
						{	
							GUI.DrawTexture(prevButtonRect, howToPlayPrevDown);
							if(Input.GetMouseButtonUp(0))
							{
								contentPage -= 1;
							}
						}
						else
						{
							GUI.DrawTexture(prevButtonRect, howToPlayPrev);
						}
					}
				}
				else
				{
					// Browser layout: the content takes 93.1 percent of the width with a 3.5
					// percent left margin, against 88.2 and 5.9 percent on mobile.
					float contentWidth = helpRect.width*0.931f;
					float contentHeight = helpRect.height*0.749f - 50f*scale;

					float contentX = helpRect.xMin + (helpRect.width*0.035f);
					float contentY = helpRect.yMin + (130f*(helpRect.height/1512.0f));
					Rect contentRect = new Rect(contentX, contentY, contentWidth, contentHeight);
					float nextButtonWidth = helpRect.width * 0.43658024f;
					float nextButtonHeight = helpRect.height * 0.12962963f;
					float nextButtonX1 = helpRect.xMin + (43f*(helpRect.width/howToPlayWindow.width));
					float nextButtonX2 = helpRect.xMax - (43f*(helpRect.width/howToPlayWindow.width)) - nextButtonWidth;
					float nextButtonY = helpRect.yMax - (38f*(helpRect.height/howToPlayWindow.height)) - nextButtonHeight;
					Rect nextButtonRect = new Rect(nextButtonX2,nextButtonY,nextButtonWidth,nextButtonHeight);
					Rect prevButtonRect = new Rect(nextButtonX1,nextButtonY,nextButtonWidth,nextButtonHeight);
					
					if(contentPage == 1)
					{
						GUI.DrawTexture(contentRect, howToPlayBrowser1);
						if(GUI.RepeatButton(nextButtonRect, string.Empty, GUIStyle.none))
						{	
							GUI.DrawTexture(nextButtonRect, howToPlayNextDown);
							if(Input.GetMouseButtonUp(0))
							{
								contentPage += 1;
							}
						}
						else
						{
							GUI.DrawTexture(nextButtonRect, howToPlayNext);
						}
					}
					else if(contentPage == 2)
					{
						GUI.DrawTexture(contentRect, howToPlayBrowser2);
						if(GUI.RepeatButton(prevButtonRect, string.Empty, GUIStyle.none))
						{	
							GUI.DrawTexture(prevButtonRect, howToPlayPrevDown);
							if(Input.GetMouseButtonUp(0))
							{
								contentPage -= 1;
							}
						}
						else
						{
							GUI.DrawTexture(prevButtonRect, howToPlayPrev);
						}
					}
				}
				
				
				// Close button for the help window, placed like the settings one but scaled by
				// helpWindowScale.
				Rect settingsRect3 = new Rect(helpRect.xMax-settingsExit.width*helpWindowScale, 
					helpRect.yMin - (settingsExit.width*0.5f+10)*helpWindowScale, 
					settingsExit.width*1.4f*helpWindowScale,
					settingsExit.height*1.4f*helpWindowScale);
				if(GUI.RepeatButton(settingsRect3, string.Empty, GUIStyle.none))
				{	
					GUI.DrawTexture(settingsRect3, settingsExitDown);
					if(Input.GetMouseButtonUp(0))
					{
						AudioPlayer.Instance.Play("CarSelect");
						StartCoroutine(HideHelp());
					}
				}
				else
				{
					GUI.DrawTexture(settingsRect3, settingsExit);
				}

			}

		}
	}
	
	/// <summary>
	/// Toggles the settings window. The coroutine it starts returns at once if another transition
	/// is still running.
	/// </summary>
	void Settings_Button_Clicked()
	{
		if(!settingsShown)
		{
			StartCoroutine(ShowSettings());
		}
		else
		{
			StartCoroutine(HideSettings());
		}
	}
	
	/// <summary>
	/// Toggles the help window, under the same transition guard as settings.
	/// </summary>
	void Help_Button_Clicked()
	{
		if(!helpShown)
		{
			StartCoroutine(ShowHelp());
		}
		else
		{
			StartCoroutine(HideHelp());
		}
		
	}
	
	/// <summary>
	/// Checks, in GUI coordinates, whether the pointer is over the go, settings or help button from
	/// the last menu layout. If it is, the method performs that button's action and returns true.
	/// The order go, settings, help decides which one wins if they overlap.
	/// </summary>
	bool Check_Buttons_Below()
	{
		Vector2 checkPos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		if(goRect.Contains(checkPos))
		{
			LevelLoader.Instance.LoadLevel("LevelSelection");
			return true;
		}
		else if(settingsRect.Contains(checkPos))
		{
			Settings_Button_Clicked();
			return true;
		}
		else if(helpRect.Contains(checkPos))
		{
			Help_Button_Clicked();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Deletes the stored music and effects settings, upgrade points, ratings for levels 0 to 9,
	/// level entries 1 to 9 and the score, then plays the select sound.
	/// </summary>
	void ResetAll()
	{
		PlayerPrefs.DeleteKey("Racer_MusicOn");
		PlayerPrefs.DeleteKey("Racer_FxOn");
		
		PlayerPrefs.DeleteKey("UpgradePoints");
		PlayerPrefs.DeleteKey("Level 0 Rating");
		PlayerPrefs.DeleteKey("Level 1 Rating");
		PlayerPrefs.DeleteKey("Level 2 Rating");
		PlayerPrefs.DeleteKey("Level 3 Rating");
		PlayerPrefs.DeleteKey("Level 4 Rating");
		PlayerPrefs.DeleteKey("Level 5 Rating");
		PlayerPrefs.DeleteKey("Level 6 Rating");
		PlayerPrefs.DeleteKey("Level 7 Rating");
		PlayerPrefs.DeleteKey("Level 8 Rating");
		PlayerPrefs.DeleteKey("Level 9 Rating");
		PlayerPrefs.DeleteKey("Level 1");
		PlayerPrefs.DeleteKey("Level 2");
		PlayerPrefs.DeleteKey("Level 3");
		PlayerPrefs.DeleteKey("Level 4");
		PlayerPrefs.DeleteKey("Level 5");
		PlayerPrefs.DeleteKey("Level 6");
		PlayerPrefs.DeleteKey("Level 7");
		PlayerPrefs.DeleteKey("Level 8");
		PlayerPrefs.DeleteKey("Level 9");
		PlayerPrefs.DeleteKey("Score");
		AudioPlayer.Instance.Play("CarSelect");
	}
	
	/// <summary>
	/// Close transition: menuShown is set at once so the menu draws under the closing window. The
	/// helper is then tweened below the screen over 0.5 s, and only after that are settingsShown
	/// and the guard cleared.
	/// </summary>
	IEnumerator HideSettings()
	{
		// Returning at once while another transition runs means a second tap within the 0.5 s is
		// ignored rather than queued.
		if(menuTransition)
		{
			yield break;
		}
		menuTransition = true;
		menuShown = true;
		if(settingsTransform == null)
		{
			settingsTransform = new GameObject("SettingsTransformHelper").transform;
		}
		
		Hashtable ht = new Hashtable();
		ht.Add("y", Screen.height + 50);
		ht.Add("time", 0.5f);
		ht.Add("easeType", iTween.EaseType.easeOutQuart);
		iTween.MoveTo(settingsTransform.gameObject, ht);
		yield return new WaitForSeconds(0.5f);
		settingsShown = false;
		menuTransition = false;
	}
	
	/// <summary>
	/// Same sequence as HideSettings, ending by clearing helpShown.
	/// </summary>
	IEnumerator HideHelp()
	{
		if(menuTransition)
		{
			yield break;
		}
		menuTransition = true;
		menuShown = true;
		if(settingsTransform == null)
		{
			settingsTransform = new GameObject("SettingsTransformHelper").transform;
		}
		
		Hashtable ht = new Hashtable();
		ht.Add("y", Screen.height + 50);
		ht.Add("time", 0.5f);
		ht.Add("easeType", iTween.EaseType.easeOutQuart);
		iTween.MoveTo(settingsTransform.gameObject, ht);
		yield return new WaitForSeconds(0.5f);
		helpShown = false;
		menuTransition = false;
	}
	
	
	/// <summary>
	/// Open transition: settingsShown is set at once, and the helper is placed at screen height and
	/// bounced up to 0 over 0.5 s. Then menuShown is cleared, so the menu stops drawing and taking
	/// input.
	/// </summary>
	IEnumerator ShowSettings()
	{
		if(menuTransition)
		{
			yield break;
		}
		menuTransition = true;
		settingsShown = true;
		if(settingsTransform == null)
		{
			settingsTransform = new GameObject("SettingsTransformHelper").transform;
		}
		
		settingsTransform.position = new Vector3(0,Screen.height,0);
		
		Hashtable ht = new Hashtable();
		ht.Add("y", 0);
		ht.Add("time", 0.5f);
		ht.Add("easeType", iTween.EaseType.easeOutBounce);
		iTween.MoveTo(settingsTransform.gameObject, ht);
		yield return new WaitForSeconds(0.5f);
		menuShown = false;
		menuTransition = false;
	}
	
	/// <summary>
	/// Same sequence as ShowSettings, for the help window.
	/// </summary>
	IEnumerator ShowHelp()
	{
		if(menuTransition)
		{
			yield break;
		}
		menuTransition = true;
		helpShown = true;
		if(settingsTransform == null)
		{
			settingsTransform = new GameObject("SettingsTransformHelper").transform;
		}
		
		settingsTransform.position = new Vector3(0,Screen.height,0);
		
		Hashtable ht = new Hashtable();
		ht.Add("y", 0);
		ht.Add("time", 0.5f);
		ht.Add("easeType", iTween.EaseType.easeOutBounce);
		iTween.MoveTo(settingsTransform.gameObject, ht);
		yield return new WaitForSeconds(0.5f);
		menuShown = false;
		menuTransition = false;
	}

	/// <summary>
	/// Returns 0.75 times width minus width times the screen's width-to-height ratio. Width 100 on
	/// a 1080 by 1920 screen gives 75 - 56.25 = 18.75, and a 1536 by 2048 screen gives 0.
	/// </summary>
	float Get_Aspect_Dif(float width)
	{
		float diff = 0.75f * width - ((float)Screen.width / Screen.height) * width;
		return diff;
	}
	
		
}
