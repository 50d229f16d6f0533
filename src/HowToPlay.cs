/*
 * Shows a paged how-to-play panel over the game the first time a player plays, and pauses time
 * while the panel is open. FirstTimePlaying arms the panel from GameGlobals, and OnGUI then draws
 * it each frame until the exit button is released. Releasing it resumes time, clears the
 * GameGlobals flag and stores FirstPlay = 1 in PlayerPrefs, so the panel stays hidden on later
 * runs. The layout scales to the screen from fixed reference sizes. The page art depends on
 * whether the game runs on Android or iPhone and, there, on the control scheme read at Start.
 */
using UnityEngine;
using System.Collections;

public class HowToPlay : MonoBehaviour
{

    public Texture2D settingsWindow;
    public Texture2D howToPlayWindow;
    public Texture2D howToPlay_tablet_Page1;
    public Texture2D howtoplay_tablet_tilt_page2;
    public Texture2D howtoplay_tablet_touch_page2;
    public Texture2D howToPlayPage3;
    public Texture2D howToPlayNext;
    public Texture2D howToPlayNextDown;
    public Texture2D howToPlayPrev;
    public Texture2D howToPlayPrevDown;
    public Texture2D howToPlayBrowser1;
    public Texture2D howToPlayBrowser2;
    public Texture2D goButton;
    public Texture2D goButtonDown;
    public Texture2D settingsExit;
    public Texture2D settingsExitDown;

    public bool isFirstTimePlaying = true;
    private float scale;

    /// <summary>
    /// Current page of the panel. The next and previous buttons move it between 1 and 2.
    /// </summary>
    int contentPage = 1;

    /// <summary>
    /// Captured once at Start, so a later change to Globals.controls does not switch the page-2
    /// image.
    /// </summary>
    string selectedControlScheme;

    /// <summary>
    /// Set while a ShowHelp or HideHelp tween runs, so a second call during that half second
    /// returns without starting another tween.
    /// </summary>
    bool menuTransition = false;
    Transform settingsTransform;

    static HowToPlay m_Instance = null;

    /// <summary>
    /// Returns the scene's HowToPlay. On first access it searches the scene, and if none is found
    /// it creates a GameObject with the component, so callers get an instance even when none was
    /// placed.
    /// </summary>
    public static HowToPlay Instance
    {
        get
        {
            if (m_Instance == null)
            {

                m_Instance = (HowToPlay)FindObjectOfType(typeof(HowToPlay));

            }

            if (m_Instance == null)
            {
                GameObject inst = new GameObject("HowToPlay");
                m_Instance = inst.AddComponent<HowToPlay>();
            }

            return m_Instance;
        }

    }

    void Start()
    {
        selectedControlScheme = Globals.controls;

    }

    public void FirstTimePlaying()
    {
        // This only arms the panel; OnGUI still hides it once PlayerPrefs holds FirstPlay = 1.
        if (GameGlobals.Instance.firstTimePlaying)
        {
            showHowToPlay = true;

        }
    }

    bool showHowToPlay = false;

    void OnGUI()
    {

        // A depth of -1 draws this panel above GUI drawn at depth 0, such as the camera skip
        // buttons.
        GUI.depth = -1;

        if (showHowToPlay && PlayerPrefs.GetInt("FirstPlay") != 1)
        {

            // Time stays frozen for as long as the panel is drawn, and only the exit button sets
            // it back to 1.
            Time.timeScale = 0.0f;
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);

            float iHeight;
            float iWidth;
            // In landscape the window fits the screen height against a reference height of 2457.6;
            // in portrait it fits the screen width against 1536. The other side follows
            // settingsWindow's aspect ratio. At 1920×1080, scale is about 0.44 and the window is
            // about 664 pixels high.
            if (Screen.width > Screen.height)
            {
                scale = Screen.height / 2457.6f;
                iHeight = 1512 * scale;
                iWidth = (((float)settingsWindow.width / settingsWindow.height) * iHeight);
            }
            else
            {
                scale = Screen.width / 1536f;
                iWidth = 1427 * scale;
                iHeight = ((float)settingsWindow.height / settingsWindow.width) * iWidth;
            }

            float offset = (Screen.width - iWidth) / 2;

            // The window is centred vertically on howToPlayWindow's own scaled height and then
            // raised by 200 reference units.
            Rect windowRect = new Rect(offset, Screen.height / 2f - (howToPlayWindow.height / 2f) * scale - (200 * scale), iWidth, iHeight);
            GUI.DrawTexture(windowRect, howToPlayWindow);

            // Converts 1512-unit reference sizes to screen pixels. In landscape it equals scale;
            // in portrait it follows from the height derived from the aspect ratio.
            float correctionScale = (windowRect.height / 1512);

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {


                Debug.Log("on handheld device");

                //Hilfe Texte, je nach Content Page: 


                float contentWidth = 0.882f * windowRect.width;
                // On handhelds the content fills 88.2% of the window width, inset 5.9% from the
                // left, and starts 130 reference units below the window's top.
                float contentHeight = 0.749f * windowRect.height - 50 * scale;

                float contentX = windowRect.xMin + 0.059f * windowRect.width;
                float contentY = windowRect.yMin + 130 * (windowRect.height / 1512);
                Rect contentRect0 = new Rect(contentX, contentY, contentWidth, contentHeight);

                // Each button is about 43.7% of the window wide and 13% high. The 43 and 38
                // offsets are in howToPlayWindow texture pixels, converted by the ratio of drawn
                // size to texture size.
                float btnWidth = windowRect.width * (0.43658024f);
                float btnHeight = windowRect.height * (0.12962963f);

                float btnPrevX = windowRect.xMin + 43 * (windowRect.width / howToPlayWindow.width);
                float btnNextX = windowRect.xMax - 43 * (windowRect.width / howToPlayWindow.width) - btnWidth;
                float btnY = windowRect.yMax - 38 * (windowRect.height / howToPlayWindow.height) - btnHeight;



                Rect btnNextRect = new Rect(btnNextX, btnY, btnWidth, btnHeight);
                Rect btnPrevRect = new Rect(btnPrevX, btnY, btnWidth, btnHeight);


                //Inhalt der HowToPlay-Box

                if (contentPage == 1)
                {
                    GUI.DrawTexture(contentRect0, howToPlay_tablet_Page1);

                    // RepeatButton is true while the button is held, so the pressed image shows
                    // during the hold and the page changes only on the frame the left button is
                    // released.
                    if (GUI.RepeatButton(btnNextRect, string.Empty, GUIStyle.none))
                    {
                        GUI.DrawTexture(btnNextRect, howToPlayNextDown);

                        if (Input.GetMouseButtonUp(0))
                        {
                            contentPage++;
                        }
                    }
                    else
                    {
                        GUI.DrawTexture(btnNextRect, howToPlayNext);
                    }

                }
                else if (contentPage == 2)
                {
                    // Any scheme other than "Tilt", including null, shows the touch version of
                    // page 2.
                    if (selectedControlScheme == "Tilt")
                        GUI.DrawTexture(contentRect0, howtoplay_tablet_tilt_page2);
                    else
                        GUI.DrawTexture(contentRect0, howtoplay_tablet_touch_page2);

                    if (GUI.RepeatButton(btnPrevRect, string.Empty, GUIStyle.none))
                    {
                        GUI.DrawTexture(btnPrevRect, howToPlayPrevDown);

                        if (Input.GetMouseButtonUp(0))
                        {
                            contentPage--;
                        }
                    }
                    else
                    {
                        GUI.DrawTexture(btnPrevRect, howToPlayPrev);
                    }
                }
            }


            else
            {
                Debug.Log("webversion");

                //Hilfe Texte, je nach Content Page: 


                float contentWidth = 0.931f * windowRect.width;
                float contentHeight = 0.749f * windowRect.height - 50 * scale;

                // The browser layout is wider, at 93.1% of the window with a 3.5% inset, but keeps
                // the same vertical placement and buttons as the handheld layout.
                float contentX = windowRect.xMin + 0.035f * windowRect.width;
                float contentY = windowRect.yMin + 130 * (windowRect.height / 1512);
                Rect contentRect0 = new Rect(contentX, contentY, contentWidth, contentHeight);

                float btnWidth = windowRect.width * (0.43658024f);
                float btnHeight = windowRect.height * (0.12962963f);

                float btnPrevX = windowRect.xMin + 43 * (windowRect.width / howToPlayWindow.width);
                float btnNextX = windowRect.xMax - 43 * (windowRect.width / howToPlayWindow.width) - btnWidth;
                float btnY = windowRect.yMax - 38 * (windowRect.height / howToPlayWindow.height) - btnHeight;



                Rect btnNextRect = new Rect(btnNextX, btnY, btnWidth, btnHeight);
                Rect btnPrevRect = new Rect(btnPrevX, btnY, btnWidth, btnHeight);


                //Inhalt der HowToPlay-Box

                if (contentPage == 1)
                {
                    Debug.Log("content page 1");
                    GUI.DrawTexture(contentRect0, howToPlayBrowser1);
                    if (GUI.RepeatButton(btnNextRect, string.Empty, GUIStyle.none))
                    {
                        GUI.DrawTexture(btnNextRect, howToPlayNextDown);

                        if (Input.GetMouseButtonUp(0))
                        {
                            contentPage++;
                        }
                    }
                    else
                    {
                        GUI.DrawTexture(btnNextRect, howToPlayNext);
                    }

                }

                else if (contentPage == 2)
                {

                    Debug.Log("content page 2");
                    GUI.DrawTexture(contentRect0, howToPlayBrowser2);
                    if (GUI.RepeatButton(btnPrevRect, string.Empty, GUIStyle.none))
                    {
                        GUI.DrawTexture(btnPrevRect, howToPlayPrevDown);

                        if (Input.GetMouseButtonUp(0))
                        {
                            contentPage--;
                        }
                    }
                    else
                    {
                        GUI.DrawTexture(btnPrevRect, howToPlayPrev);
                    }
                }
                else Debug.Log("content page now existing");
            }


            // The exit button is 1.4 times its texture size in reference units. It starts one
            // texture width left of the window's right edge and about half a width plus 10 above
            // its top, so it overhangs the corner.
            Rect exitButtonRect = new Rect(windowRect.xMax - (settingsExit.width) * correctionScale, windowRect.yMin - ((settingsExit.width / 2f) + 10) * correctionScale, ((settingsExit.width) * 1.4f) * correctionScale, ((settingsExit.height) * 1.4f) * correctionScale);

            if (GUI.RepeatButton(exitButtonRect, string.Empty, GUIStyle.none))
            {
                GUI.DrawTexture(exitButtonRect, settingsExitDown);
                if (Input.GetMouseButtonUp(0))
                {

                    AudioPlayer.Instance.Play("CarSelect");
                    // HideHelp's WaitForSeconds counts scaled time, so its half-second wait can
                    // only elapse because timeScale is reset to 1 right after.
                    StartCoroutine(HideHelp());
                    Time.timeScale = 1.0f;
                    showHowToPlay = false;
                    // Once FirstPlay holds 1, the check in OnGUI keeps the panel hidden even if
                    // showHowToPlay is set true again.
                    if (!PlayerPrefs.HasKey("FirstPlay"))
                    {
                        PlayerPrefs.SetInt("FirstPlay", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("FirstPlay", 1);
                    }
                    GameGlobals.Instance.showHowToPlay = false;
                }
            }
            else
            {
                GUI.DrawTexture(exitButtonRect, settingsExit);
            }

        }

    }


    IEnumerator ShowHelp()
    {

        // Returns at once while another transition is running, so a show and a hide never drive
        // the helper transform at the same time.
        if (menuTransition)
        {
            yield break;
        }
        menuTransition = true;

        // The helper transform is created on first use and reused by both transitions.
        if (settingsTransform == null)
            settingsTransform = new GameObject("SettingsTransformHelper").transform;
        // The helper starts at a y equal to the screen height and bounces down to y 0 over half a
        // second.
        settingsTransform.position = new Vector3(0f, Screen.height, 0f);

        Hashtable ht = new Hashtable();
        ht.Add("y", 0);

        ht.Add("time", 0.5f);
        ht.Add("easeType", iTween.EaseType.easeOutBounce);
        iTween.MoveTo(settingsTransform.gameObject, ht);
        yield return new WaitForSeconds(0.5f);
        menuTransition = false;
    }

    IEnumerator HideHelp()
    {
        if (menuTransition)
        {
            yield break;
        }
        menuTransition = true;

        if (settingsTransform == null)
            settingsTransform = new GameObject("SettingsTransformHelper").transform;

        Hashtable ht = new Hashtable();
        // Moves the helper to 50 units past the screen height, easing out over the same half
        // second.
        ht.Add("y", Screen.height + 50);

        ht.Add("time", 0.5f);
        ht.Add("easeType", iTween.EaseType.easeOutQuart);
        iTween.MoveTo(settingsTransform.gameObject, ht);
        // The flag is cleared only after the tween's duration, so a new transition can begin from
        // here on.
        yield return new WaitForSeconds(0.5f);
        menuTransition = false;
    }

}
