/*
 * Runs a level-select menu drawn with immediate-mode GUI: a home button, a total score of up to
 * five digits, a vertically scrolling list of level buttons, and a race button that loads the
 * chosen level. Start creates a one-pixel translucent texture and starts a coroutine that moves a
 * tween object whose position OnGUI reads as a pulsing size offset for the selected entry. Start
 * then calls Recalculate_GUI_Stuff to lay out rects from a screen-derived scale factor, and sums
 * the top scores. Update moves scrollPosition from touch or mouse drags with decaying inertia, and
 * OnGUI feeds that value into the scroll view. Unlock flags and top scores live in PlayerPrefs
 * under string keys. selectedLevel is a list index plus 2, and that offset value is what gets
 * passed to LevelLoader.LoadLevel.
 */
using System.Collections;
using UnityEngine;

public class SelectLevel : MonoBehaviour
{
    public GUISkin skinScrollbar;
    public Texture2D[] levels;
    public Texture2D greyStar;
    private Rect[] leftStarLeft;
    public Texture2D goldStar;
    private Rect[] leftStarRight;
    private Rect[] LeftStarMiddle;
    public Texture2D homeButton;
    public Texture2D homeButtonDown;
    public Texture2D totalScoreBox;
    public Texture2D selectLevel;
    public Texture2D levelButton;
    public Texture2D lockTex;
    public Texture2D menu_background;
    public Texture2D menu_background_wide;
    public Texture2D raceButton;
    public Texture2D raceButtonDown;
    /// <summary>
    /// Vertical offset of the level list in GUI pixels. Do_Touch_Scroll clamps it to 0..scrollMax,
    /// and OnGUI writes it back from the scroll view, so drag input and the scrollbar move the same
    /// value.
    /// </summary>
    private float scrollPosition;
    public float spacing = 10f;
    private Texture2D blackTex;
    private Texture2D orangeTex;
    private bool loadingLevel;
    private Rect[] levelButtons;
    private Rect[] rectsLeft;
    private Rect[] rectsRight;
    /// <summary>
    /// Stored as list index plus 2: Select_Level writes index + 2, and OnGUI compares selectedLevel
    /// - 2 with each entry. Start overwrites the initial 2 with Globals.currentLevel.
    /// </summary>
    private int selectedLevel = 2;
    private string loadString = "Loading";
    private Rect[] rightStarLeft;
    private Rect[] rightStarMiddle;
    private Rect[] rightStarRight;
    private Rect[] lockLeft;
    private Rect[] lockRight;
    public Vector2 raceButtonSize = new Vector2(788f, 195f);
    private Rect home;
    private Rect raceRect;
    /// <summary>
    /// Per-level unlock snapshot filled only in Recalculate_GUI_Stuff. OnGUI uses it to choose
    /// between the lock overlay and the top-score badge.
    /// </summary>
    private bool[] levelUnlocked;
    private Rect totalScoreRect;
    private Rect scoreOneRect;
    private Rect scoreTenRect;
    private Rect scoreHundredRect;
    private Rect scoreThousandRect;
    private Rect scoreTenThousandRect;
    private int totalScore;
    private int tenThousand;
    private int thousand;
    private int hundreds;
    private int tens;
    private int ones;
    /// <summary>
    /// Holds the last pointer Y on the mouse path, but the last touch deltaPosition.y on the touch
    /// path.
    /// </summary>
    private float prevY;
    private float deltaY;
    /// <summary>
    /// Set to the bottom edge of the last level row. It is both the upper clamp for scrollPosition
    /// and the height of the scroll view's content rect.
    /// </summary>
    private float scrollMax;
    private float deltaScroll;
    private float scrollVelocity;
    /// <summary>
    /// Seconds over which the release velocity is lerped down to zero.
    /// </summary>
    private float inertiaDuration = 1.25f;
    private float timeTouchPhaseEnded;
    public Texture2D[] numbers;
    public Texture2D cogWheel;
    public Texture2D colon;
    /// <summary>
    /// Its transform.position is not used as a world location. OnGUI reads x and y as pixel growth
    /// for the selected button, and Button_Sizer animates them.
    /// </summary>
    private GameObject tweener;
    /// <summary>
    /// Ratio of the screen to a reference layout (2048 tall in landscape, 1536 wide in portrait).
    /// Most hard-coded pixel sizes are multiplied by it.
    /// </summary>
    private float scaleFactor;
    private float scrollviewBegin;
    /// <summary>
    /// Despite its name, this value is passed as the height of the scroll view rect.
    /// </summary>
    private float scrollviewEnd;

    private void Update()
    {
        // Update runs once per frame, whereas OnGUI can run several times per frame. Applying drag
        // deltas here therefore moves the list once per frame.
        this.Do_Touch_Scroll();
    }

    /// <summary>
    /// On iPhone and Android the first touch drags the list, and lifting it starts inertia. On
    /// other platforms the left mouse button does the same. Both paths end by clamping
    /// scrollPosition to 0..scrollMax.
    /// </summary>
    private void Do_Touch_Scroll()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    // A new touch resets the accumulated drag and the velocity, so touching the
                    // screen stops any running inertia.
                    this.prevY = touch.deltaPosition.y;
                    this.deltaScroll = 0f;
                    this.scrollVelocity = 0f;
                }
                else if (touch.phase == TouchPhase.Moved)
                {
                    // deltaScroll accumulates frame-to-frame changes of the touch delta, while
                    // scrollPosition moves by the raw delta. Dragging upward (touch y grows
                    // upward) raises the offset, so the list follows the finger because GUI y
                    // grows downward.
                    this.deltaScroll += touch.deltaPosition.y - this.prevY;
                    this.prevY = touch.deltaPosition.y;
                    this.scrollPosition += touch.deltaPosition.y;
                }
                else if (touch.phase == TouchPhase.Ended)
                {
                    // The release velocity is the accumulated drag divided by the last frame's
                    // time. For example, deltaScroll 12 over 0.02 s gives 600 px/s.
                    this.scrollVelocity = this.deltaScroll / touch.deltaTime;
                    this.timeTouchPhaseEnded = Time.time;
                }
            }
            else if (this.scrollVelocity != 0f)
            {
                // Progress is 0 at release and reaches 1 after inertiaDuration seconds. Lerp
                // clamps its t, so the velocity falls linearly to 0 and stays there. Example: 600
                // px/s, 0.625 s after release, gives progress 0.5 and a velocity of 300, moving
                // 300 * deltaTime pixels.
                float inertiaProgress = (Time.time - this.timeTouchPhaseEnded) / this.inertiaDuration;
                float inertiaVelocity = Mathf.Lerp(this.scrollVelocity, 0f, inertiaProgress);
                this.scrollPosition += inertiaVelocity * Time.deltaTime;
                // The velocity flag clears once progress reaches 1.25, which is about 1.56 s after
                // release. From progress 1 onward the lerped velocity is already zero.
                if (inertiaProgress >= this.inertiaDuration)
                {
                    this.scrollVelocity = 0f;
                }
            }
            // Reaching scrollMax zeroes the velocity so inertia stops. At 0 the velocity is kept,
            // and each frame's movement is clamped back.
            if (this.scrollPosition < 0f)
            {
                this.scrollPosition = 0f;
            }
            else if (this.scrollPosition > this.scrollMax)
            {
                this.scrollVelocity = 0f;
                this.scrollPosition = this.scrollMax;
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                this.prevY = Input.mousePosition.y;
                this.deltaY = 0f;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // Only the last held frame's delta is used. A final 8 px move at about 0.0167 s
                // per frame gives roughly 480 px/s.
                this.scrollVelocity = this.deltaY / Time.deltaTime;
                this.timeTouchPhaseEnded = Time.time;
            }
            else if (Input.GetMouseButton(0))
            {
                // deltaY is reset on button-down and updated every held frame, so it always holds
                // the latest single-frame movement.
                this.deltaY = Input.mousePosition.y - this.prevY;
                this.prevY = Input.mousePosition.y;
                this.scrollPosition += this.deltaY;
            }
            else if (this.scrollVelocity != 0f)
            {
                float inertiaProgress = (Time.time - this.timeTouchPhaseEnded) / this.inertiaDuration;
                float inertiaVelocity = Mathf.Lerp(this.scrollVelocity, 0f, inertiaProgress);
                this.scrollPosition += inertiaVelocity * Time.deltaTime;
                if (inertiaProgress >= this.inertiaDuration)
                {
                    this.scrollVelocity = 0f;
                }
            }
            // Unlike the touch path, hitting scrollMax here leaves scrollVelocity set. The
            // remaining inertia keeps being clamped until it expires.
            if (this.scrollPosition < 0f)
            {
                this.scrollPosition = 0f;
            }
            else if (this.scrollPosition > this.scrollMax)
            {
                this.scrollPosition = this.scrollMax;
            }
        }
    }

    /// <summary>
    /// Draws from back to front: background, home button, score box, scrolling level list, race
    /// button, then the loading label. The home and score rects are rebuilt on every call, while
    /// the level and race rects come from Recalculate_GUI_Stuff.
    /// </summary>
    private void OnGUI()
    {
        GUI.depth = 0;
        // Portrait fits the tall background inside the screen. Landscape stretches the wide
        // background over the whole screen.
        if (Screen.height > Screen.width)
        {
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), this.menu_background, ScaleMode.ScaleToFit);
        }
        else
        {
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), this.menu_background_wide);
        }
        this.home = new Rect(25f * this.scaleFactor, 25f * this.scaleFactor, this.homeButton.width * this.scaleFactor * 1.4804688f, this.homeButton.height * this.scaleFactor * 0.7647059f);
        // RepeatButton returns true while the button is held, so the pressed texture shows during
        // the hold. The action fires only on the event where the mouse is released over the
        // button.
        if (GUI.RepeatButton(this.home, string.Empty, GUIStyle.none))
        {
            GUI.DrawTexture(this.home, this.homeButtonDown);
            if (Input.GetMouseButtonUp(0))
            {
                AudioPlayer.Instance.Play("CarSelect");
                LevelLoader.Instance.LoadLevel(0);
            }
        }
        else
        {
            GUI.DrawTexture(this.home, this.homeButton);
        }
        // Anchored 25 scaled pixels from the top-right corner, with its height matched to the
        // scaled home button.
        this.totalScoreRect = new Rect(Screen.width - this.totalScoreBox.width * this.scaleFactor * 0.916f - 25f * this.scaleFactor, 25f * this.scaleFactor, this.totalScoreBox.width * this.scaleFactor * 0.916f, this.homeButton.height * this.scaleFactor * 0.7647059f);
        GUI.DrawTexture(this.totalScoreRect, this.totalScoreBox);
        // Five equal digit cells run left to right, starting 270 scaled pixels into the box. Each
        // is a tenth of the box width (times 1.015) wide and is vertically centred on the box.
        this.scoreTenThousandRect = new Rect(this.totalScoreRect.xMin + 270f * this.scaleFactor, this.totalScoreRect.center.y - this.totalScoreRect.height / 2.5f * 1.43f / 2f, this.totalScoreRect.width / 10f * 1.015f, this.totalScoreRect.height / 2.5f * 1.43f);
        this.scoreThousandRect = new Rect(this.scoreTenThousandRect.xMax, this.scoreTenThousandRect.yMin, this.scoreTenThousandRect.width, this.scoreTenThousandRect.height);
        this.scoreHundredRect = new Rect(this.scoreThousandRect.xMax, this.scoreTenThousandRect.yMin, this.scoreTenThousandRect.width, this.scoreTenThousandRect.height);
        this.scoreTenRect = new Rect(this.scoreHundredRect.xMax, this.scoreTenThousandRect.yMin, this.scoreTenThousandRect.width, this.scoreTenThousandRect.height);
        this.scoreOneRect = new Rect(this.scoreTenRect.xMax, this.scoreTenThousandRect.yMin, this.scoreTenThousandRect.width, this.scoreTenThousandRect.height);
        // Splits totalScore into decimal digits. For example, 4072 gives 0, 4, 0, 7, 2. numbers is
        // indexed by digit value, so it holds one texture per digit 0-9.
        this.tenThousand = this.totalScore / 10000;
        this.thousand = (this.totalScore - this.tenThousand * 10000) / 1000;
        this.hundreds = (this.totalScore - this.tenThousand * 10000 - this.thousand * 1000) / 100;
        this.tens = (this.totalScore - this.tenThousand * 10000 - this.thousand * 1000 - this.hundreds * 100) / 10;
        this.ones = (this.totalScore - this.tenThousand * 10000 - this.thousand * 1000 - this.hundreds * 100) % 10;
        // Leading zeros are suppressed by starting at the highest non-zero digit, while the cells
        // stay right-aligned. A total of 0 reaches the last branch and draws a single 0.
        if (this.tenThousand > 0)
        {
            GUI.DrawTexture(this.scoreTenThousandRect, this.numbers[this.tenThousand]);
            GUI.DrawTexture(this.scoreThousandRect, this.numbers[this.thousand]);
            GUI.DrawTexture(this.scoreHundredRect, this.numbers[this.hundreds]);
            GUI.DrawTexture(this.scoreTenRect, this.numbers[this.tens]);
            GUI.DrawTexture(this.scoreOneRect, this.numbers[this.ones]);
        }
        else if (this.thousand > 0)
        {
            GUI.DrawTexture(this.scoreThousandRect, this.numbers[this.thousand]);
            GUI.DrawTexture(this.scoreHundredRect, this.numbers[this.hundreds]);
            GUI.DrawTexture(this.scoreTenRect, this.numbers[this.tens]);
            GUI.DrawTexture(this.scoreOneRect, this.numbers[this.ones]);
        }
        else if (this.hundreds > 0)
        {
            GUI.DrawTexture(this.scoreHundredRect, this.numbers[this.hundreds]);
            GUI.DrawTexture(this.scoreTenRect, this.numbers[this.tens]);
            GUI.DrawTexture(this.scoreOneRect, this.numbers[this.ones]);
        }
        else if (this.tens > 0)
        {
            GUI.DrawTexture(this.scoreTenRect, this.numbers[this.tens]);
            GUI.DrawTexture(this.scoreOneRect, this.numbers[this.ones]);
        }
        else if (this.ones >= 0)
        {
            GUI.DrawTexture(this.scoreOneRect, this.numbers[this.ones]);
        }
        GUI.skin = this.skinScrollbar;
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            // The content rect has zero width and scrollMax height. Passing scrollPosition in and
            // reading .y back keeps scrollbar drags and Do_Touch_Scroll in sync.
            this.scrollPosition = GUI.BeginScrollView(new Rect(10f, this.scrollviewBegin, Screen.width - 20, this.scrollviewEnd), new Vector2(0f, this.scrollPosition), new Rect(0f, 0f, 0f, this.scrollMax)).y;
        }
        else
        {
            this.scrollPosition = GUI.BeginScrollView(new Rect(10f, this.scrollviewBegin, Screen.width - 20, this.scrollviewEnd), new Vector2(0f, this.scrollPosition), new Rect(0f, 0f, 0f, this.scrollMax)).y;
        }
        // These assignments edit styles on the skin assigned just above. This is what gives the
        // loading label at the end a centred, translucent black background.
        GUI.skin.GetStyle("Label").normal.background = this.blackTex;
        GUI.skin.GetStyle("Label").alignment = TextAnchor.MiddleCenter;
        GUI.backgroundColor = new Color(1f, 0.4f, 0.067f, 1f);
        float digitScale;
        float rightMargin;
        float selectedRightMargin;
        if (Screen.width > Screen.height)
        {
            // Digit size is measured against a 2048 reference: 70% of the height ratio in
            // landscape, the width ratio in portrait. The right margins are the same in both
            // cases.
            digitScale = Screen.height / 2048f * 0.7f;
            rightMargin = 0.07f;
            selectedRightMargin = 0.08f;
        }
        else
        {
            digitScale = Screen.width / 2048f;
            rightMargin = 0.07f;
            selectedRightMargin = 0.08f;
        }
        // Digit cells are 130x183 reference pixels, and the cog cell is 183x183, all multiplied by
        // digitScale.
        float digitWidth = 130f * digitScale;
        float digitHeight = 183f * digitScale;
        float cogWidth = 183f * digitScale;
        for (int i = 0; i < this.levels.Length; i++)
        {
            float digitY = this.levelButtons[i].center.y - digitHeight * 0.5f;
            // Every entry except the selected one is drawn at its resting size with a click area.
            // The selected entry is drawn enlarged and has no button.
            if (this.selectedLevel - 2 != i)
            {
                // A missing thumbnail is replaced in the array itself by entry 0, so the
                // substitution persists.
                if (this.levels[i] == null)
                {
                    this.levels[i] = this.levels[0];
                }
                GUI.DrawTexture(this.levelButtons[i], this.levels[i]);
                if (GUI.Button(this.levelButtons[i], string.Empty, GUIStyle.none))
                {
                    AudioPlayer.Instance.Play("CarSelect");
                    // Unlock is re-read from PlayerPrefs here, not taken from levelUnlocked. A
                    // locked level only plays the sound.
                    if (this.Get_Level_Unlock_Status(i))
                    {
                        this.Select_Level(i);
                    }
                }
                // A locked entry gets the lock overlay plus a two-digit unlock cost, which starts
                // one digit width right of the button's centre.
                if (!this.levelUnlocked[i])
                {
                    Rect unlockTensRect = new Rect(this.levelButtons[i].center.x + digitWidth, digitY, digitWidth, digitHeight);
                    Rect unlockOnesRect = new Rect(unlockTensRect.xMax, digitY, digitWidth, digitHeight);
                    GUI.DrawTexture(this.levelButtons[i], this.lockTex);
                    // Guards the index into Globals.levelUnlockPoints. Values 0-99 map onto the
                    // tens and ones textures.
                    if (i < Globals.numberOfLevels)
                    {
                        GUI.DrawTexture(unlockTensRect, this.numbers[Globals.levelUnlockPoints[i] / 10]);
                        GUI.DrawTexture(unlockOnesRect, this.numbers[Globals.levelUnlockPoints[i] % 10]);
                    }
                }
                else
                {
                    // The badge is right-aligned: a cog then two digit cells, ending 7% of the
                    // button width before its right edge, over a translucent black strip.
                    Rect cogRect = new Rect(this.levelButtons[i].xMax - cogWidth - digitWidth - digitWidth - rightMargin * this.levelButtons[i].width, digitY, cogWidth, digitHeight);
                    Rect topScoreTensRect = new Rect(cogRect.xMax, digitY, digitWidth, digitHeight);
                    Rect topScoreOnesRect = new Rect(topScoreTensRect.xMax, digitY, digitWidth, digitHeight);
                    Rect topScoreBackgroundRect = new Rect(cogRect.xMin, cogRect.yMin, topScoreOnesRect.xMax - cogRect.xMin, digitHeight);
                    GUI.DrawTexture(topScoreBackgroundRect, this.blackTex);
                    GUI.DrawTexture(topScoreTensRect, this.numbers[this.Get_Top_Score(i) / 10]);
                    GUI.DrawTexture(topScoreOnesRect, this.numbers[this.Get_Top_Score(i) % 10]);
                    GUI.DrawTexture(cogRect, this.cogWheel);
                }
            }
            else
            {
                // The selected button grows by the tweener's x and y and shifts left and up by
                // half of each, so it stays centred. For example, x = 50 widens it by 50 and moves
                // it 25 left.
                GUI.DrawTexture(new Rect(this.levelButtons[i].x - this.tweener.transform.position.x / 2f, this.levelButtons[i].yMin - this.tweener.transform.position.y / 2f, this.levelButtons[i].width + this.tweener.transform.position.x, this.levelButtons[i].height + this.tweener.transform.position.y), this.levels[i]);
                digitY = this.levelButtons[i].center.y - digitHeight * 0.5f;
                // Badge cells grow by the tweener's x in both width and height, and rise by half
                // its y.
                float grownDigitWidth = digitWidth + this.tweener.transform.position.x;
                float grownDigitHeight = digitHeight + this.tweener.transform.position.x;
                float grownCogWidth = cogWidth + this.tweener.transform.position.x;
                float grownDigitY = digitY - this.tweener.transform.position.y * 0.5f;
                // The left edge is computed from the unenlarged cell widths and an 8% margin, then
                // pulled left by half the x growth.
                Rect cogRect = new Rect(this.levelButtons[i].xMax - cogWidth - digitWidth - digitWidth - selectedRightMargin * this.levelButtons[i].width - this.tweener.transform.position.x * 0.5f, grownDigitY, grownCogWidth, grownDigitHeight);
                Rect topScoreTensRect = new Rect(cogRect.xMax - this.tweener.transform.position.x * 0.5f, grownDigitY, grownDigitWidth, grownDigitHeight);
                Rect topScoreOnesRect = new Rect(topScoreTensRect.xMax - this.tweener.transform.position.x * 0.5f, grownDigitY, grownDigitWidth, grownDigitHeight);
                Rect topScoreBackgroundRect = new Rect(cogRect.xMin, cogRect.yMin, topScoreOnesRect.xMax - cogRect.xMin, grownDigitHeight);
                GUI.DrawTexture(topScoreBackgroundRect, this.blackTex);
                GUI.DrawTexture(cogRect, this.cogWheel);
                GUI.DrawTexture(topScoreTensRect, this.numbers[this.Get_Top_Score(i) / 10]);
                GUI.DrawTexture(topScoreOnesRect, this.numbers[this.Get_Top_Score(i) % 10]);
            }
        }
        // The race button is drawn after the scroll view ends, so it stays fixed on screen while
        // the list scrolls.
        GUI.EndScrollView();
        if (GUI.RepeatButton(this.raceRect, string.Empty, GUIStyle.none))
        {
            GUI.DrawTexture(this.raceRect, this.raceButtonDown);
            if (Input.GetMouseButtonUp(0))
            {
                // loadingLevel latches on the first release, so later releases cannot start a
                // second load. Select_Level also ignores picks from then on.
                if (this.loadingLevel)
                {
                    return;
                }
                this.loadingLevel = true;
                // Replacing the up texture keeps the button looking pressed while the load runs.
                this.raceButton = this.raceButtonDown;
                AudioPlayer.Instance.Play("CarSelect");
                // Globals.currentLevel receives the offset value, the same form Start reads back
                // into selectedLevel. The analytics event logs the plain list index.
                Globals.currentLevel = this.selectedLevel;
                STFAnalytics.LogEvent("Loading level " + (this.selectedLevel - 2));
                LevelLoader.Instance.LoadLevel(this.selectedLevel);
            }
        }
        else
        {
            GUI.DrawTexture(this.raceRect, this.raceButton);
        }
        // The loading text is drawn in a fixed 100x30 box centred on screen.
        if (this.loadingLevel)
        {
            GUI.Label(new Rect(Screen.width / 2f - 50f, Screen.height / 2f - 15f, 100f, 30f), this.loadString);
        }
    }

    /// <summary>
    /// Reads the key "Score " plus the list index, and returns 0 for a level with no stored score
    /// without writing anything.
    /// </summary>
    private int Get_Top_Score(int level)
    {
        string key = "Score " + level;
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetInt(key);
        }
        return 0;
    }

    /// <summary>
    /// This coroutine loops for the component's lifetime. It tweens tweener to (50, about 17.5)
    /// scaled pixels, then back to 0, each over 0.33 s. Each wait matches the tween time, so one
    /// tween finishes before the next starts and the selected entry pulses.
    /// </summary>
    private IEnumerator Button_Sizer()
    {
        Hashtable tweenParams = new Hashtable();
        tweenParams.Add("x", 0);
        tweenParams.Add("y", 0);
        tweenParams.Add("time", 0.33f);
        tweenParams.Add("easeType", iTween.EaseType.easeInOutSine);
        // StartCoroutine runs this method up to its first yield at once. As a result, tweener
        // exists before Start continues and before OnGUI reads its transform.
        this.tweener = new GameObject();
        this.tweener.transform.position = new Vector3(0f, 0f, 0f);
        while (true)
        {
            tweenParams["x"] = 50f * this.scaleFactor;
            tweenParams["y"] = 50f * this.scaleFactor * 0.3501805f;
            iTween.MoveTo(this.tweener, tweenParams);
            yield return new WaitForSeconds(0.33f);
            tweenParams["x"] = 0;
            tweenParams["y"] = 0;
            iTween.MoveTo(this.tweener, tweenParams);
            yield return new WaitForSeconds(0.33f);
        }
    }

    /// <summary>
    /// Ignored while loading. Otherwise it stores index + 2, but only if PlayerPrefs marks the
    /// level unlocked.
    /// </summary>
    private void Select_Level(int index)
    {
        if (this.loadingLevel)
        {
            return;
        }
        if (this.Get_Level_Unlock_Status(index))
        {
            AudioPlayer.Instance.Play("CarSelect");
            this.selectedLevel = index + 2;
        }
    }

    /// <summary>
    /// Reads the key "Level N Rating" and returns 0 when that key is absent.
    /// </summary>
    private int Get_Level_Rating(int level)
    {
        if (PlayerPrefs.HasKey("Level " + level + " Rating"))
        {
            return PlayerPrefs.GetInt("Level " + level + " Rating");
        }
        return 0;
    }

    /// <summary>
    /// Chooses scaleFactor as height/2048 in landscape or width/1536 in portrait, so a 1536x2048
    /// portrait screen gives 1. Each row is 388 scaled pixels tall with a 33 gap, plus 25 unscaled
    /// pixels at the top. Row i sits at 421 * scale * i + 25; at scale 0.5, row 2 is at 446.
    /// </summary>
    public void Recalculate_GUI_Stuff()
    {
        if (Screen.width > Screen.height)
        {
            this.scaleFactor = Screen.height / 2048f;
        }
        else
        {
            this.scaleFactor = Screen.width / 1536f;
        }
        this.scrollviewBegin = 240f * this.scaleFactor;
        // Height of the visible list: the screen height minus the race button area (195 + 100),
        // the top offset and a further 40, all scaled.
        this.scrollviewEnd = Screen.height - 195f * this.scaleFactor - 100f * this.scaleFactor - this.scrollviewBegin - 40f * this.scaleFactor;
        for (int i = 0; i < this.levels.Length; i++)
        {
            this.levelButtons[i] = new Rect(Screen.width / 2f - 554f * this.scaleFactor, 388f * this.scaleFactor * i + 33f * this.scaleFactor * i + 25f, 1108f * this.scaleFactor, 388f * this.scaleFactor);
        }
        this.levelUnlocked = new bool[this.levels.Length];
        // Publishes the level count to Globals. OnGUI checks this count before indexing
        // levelUnlockPoints.
        Globals.numberOfLevels = this.levels.Length;
        // Calling Get_Level_Unlock_Status also writes a default key for each level not yet stored.
        for (int j = 0; j < this.levelUnlocked.Length; j++)
        {
            this.levelUnlocked[j] = this.Get_Level_Unlock_Status(j);
        }
        // The race button is 70% of its texture size scaled, centred horizontally, with its bottom
        // 100 scaled pixels above the screen bottom.
        this.raceRect = new Rect(Screen.width / 2f - this.raceButton.width / 2f * this.scaleFactor * 0.7f, Screen.height - this.raceButton.height * this.scaleFactor * 0.7f - 100f * this.scaleFactor, this.raceButton.width * this.scaleFactor * 0.7f, this.raceButton.height * this.scaleFactor * 0.7f);
        // Reads the last row, so at least one level must exist. Both levelButtons and levels must
        // already be sized.
        this.scrollMax = this.levelButtons[this.levelButtons.Length - 1].yMax;
    }

    /// <summary>
    /// Order matters: levelButtons is allocated before Recalculate_GUI_Stuff fills it, and the
    /// coroutine creates tweener before OnGUI uses it. totalScore is summed once here and is not
    /// refreshed later.
    /// </summary>
    private void Start()
    {
        this.totalScore = 0;
        this.selectedLevel = Globals.currentLevel;
        this.levelButtons = new Rect[this.levels.Length];
        // A 1x1 black pixel at 50% alpha. DrawTexture stretches it behind the score badges and the
        // loading label.
        this.blackTex = new Texture2D(1, 1);
        this.blackTex.SetPixel(0, 0, new Color(0f, 0f, 0f, 0.5f));
        this.blackTex.Apply();
        this.orangeTex = new Texture2D(1, 1);
        this.orangeTex.SetPixel(0, 0, new Color(0f, 0f, 0f, 0.5f));
        this.orangeTex.Apply();
        base.StartCoroutine(this.Button_Sizer());
        this.Recalculate_GUI_Stuff();
        for (int i = 0; i < this.levels.Length; i++)
        {
            this.totalScore += this.Get_Top_Score(i);
        }
    }

    /// <summary>
    /// A "Level N" key holding 1 means unlocked, and any other stored value reads as locked. A
    /// missing key is created as 0, except level 0, whose key is set to 1 on every call.
    /// </summary>
    private bool Get_Level_Unlock_Status(int index)
    {
        PlayerPrefs.SetInt("Level 0", 1);
        string key = "Level " + index;
        if (PlayerPrefs.HasKey(key))
        {
            if (PlayerPrefs.GetInt(key) == 1)
            {
                return true;
            }
            return false;
        }
        else
        {
            if (index == 0)
            {
                PlayerPrefs.SetInt(key, 1);
                return true;
            }
            PlayerPrefs.SetInt(key, 0);
            return false;
        }
    }

    /// <summary>
    /// Maps a list index to a fixed name. Several indices share one name, and any index outside
    /// 0-13 returns "Menu".
    /// </summary>
    private string Get_Level_Name(int index)
    {
        switch (index)
        {
            case 0:
                return "arena_m_13";
            case 1:
                return "arena_m_15";
            case 2:
                return "arena_m_14";
            case 3:
                return "arena_m_11";
            case 4:
                return "arena_m_12";
            case 5:
                return "Actionlevel_Bounty_v2";
            case 6:
                return "arena_m_05_v2";
            case 7:
                return "arena_m_01_v2";
            case 8:
                return "arena_m_02_v2";
            case 9:
                return "arena_m_010_v2";
            case 10:
                return "arena_m_010_v2";
            case 11:
                return "arena_m_010_v2";
            case 12:
                return "arena_m_010_v2";
            case 13:
                return "arena_m_010_v2";
            default:
                return "Menu";
        }
    }
}
