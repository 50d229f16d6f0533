/*
 * Shows a pause overlay with resume, restart and home buttons. The menu is reached through a
 * lazily found or created singleton. Pause toggles the paused flag together with Time.timeScale.
 * Calculate_GUI lays out the rectangles once from screen size and texture sizes. OnGUI draws the
 * overlay only while paused, and each button's action fires on the frame the left mouse button is
 * released over it.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public Texture2D background;
    public Texture2D restart;
    public Texture2D restartDown;
    public Texture2D resume;
    public Texture2D resumeDown;
    public Texture2D home;
    public Texture2D homeDown;

	
	private static PauseMenu m_Instance = null;
	/// <summary>
	/// Looks up an existing PauseMenu in the scene on first access. If none exists, it creates a
	/// new GameObject and adds a PauseMenu to it, so callers never get null.
	/// </summary>
	public static PauseMenu Instance
	{
	    get{
	        if (m_Instance == null)
	        {
	            m_Instance = (PauseMenu)FindObjectOfType(typeof(PauseMenu));
	        }
			if (m_Instance == null)
			{
				GameObject go = new GameObject("PauseMenu");
				m_Instance = go.AddComponent<PauseMenu>();
			}
	        return m_Instance;
	    }
	}	
	
	
	public bool isPaused=false;
	
	Rect backgroundRect;
	
	Rect resumeRect;
	Rect replayRect;
	Rect homeRect;
	
    void Start()
	{
        Calculate_GUI();
	}
	
	
	/// <summary>
	/// Acts as a toggle rather than a one-way pause: a second call restores timeScale to 1 and
	/// clears the flag.
	/// </summary>
	public void Pause()
    {
		if(!isPaused)
        {
            Time.timeScale=0;
            isPaused=true;
        }
        else
        {
            Time.timeScale=1;
            isPaused=false;
        }
    }

    public void Calculate_GUI()
    {
        float scale;
		// Scales from height against a 1536-pixel reference in landscape or 2048 in portrait. For
		// example, a 768-high landscape screen gives 0.5.
		if(Screen.width>Screen.height)
		{
		 scale  = Screen.height/1536f;
		}
		else
		{
		 scale  = Screen.height/2048f;	
		}
		
		float width = background.width*scale;
		float height = background.height*scale;
		// This reduces to resume.width*scale*1.2, so the button is widened 20% beyond its scaled
		// texture.
		float buttonWidth = (((float)resume.width)/background.width)*width*1.2f;
		float buttonHeight = ((float)resume.height)/background.height*height;
		
		backgroundRect = new Rect(Screen.width/2f - width/2f,Screen.height/2f - height/2f,width,height);
		
		// The three buttons share an x centred on the background. They sit at 35%, 55% and 75%
		// down its height, each drawn at 70% of the scaled button height.
		resumeRect = new Rect(backgroundRect.center.x-buttonWidth/2f,backgroundRect.yMin+backgroundRect.height*0.35f-buttonHeight*0.5f,buttonWidth,buttonHeight*0.7f);
		replayRect = new Rect(backgroundRect.center.x-buttonWidth/2f,backgroundRect.yMin+backgroundRect.height*0.55f-buttonHeight*0.5f,buttonWidth,buttonHeight*0.7f);
		homeRect = new Rect(backgroundRect.center.x-buttonWidth/2f,backgroundRect.yMin+backgroundRect.height*0.75f-buttonHeight*0.5f,buttonWidth,buttonHeight*0.7f);
    }

    void OnGUI()
    {

        // Lower depth draws on top, so -1 places this menu above the HUD, which uses depth 0.
        GUI.depth = -1; //In front of other GUI Elements

        if(isPaused)
        {			
            //Draws a box across the entire screen so that the player cannot click on any in game buttons
            GUI.Box( new Rect(0, 0, Screen.width, Screen.height), string.Empty );

            GUI.DrawTexture(backgroundRect,background);


            // RepeatButton reports true every frame the button is held, so the pressed texture
            // shows while held. The action waits for the mouse-up frame.
            if (GUI.RepeatButton(resumeRect, string.Empty, GUIStyle.none) == true)
            {
                GUI.DrawTexture(resumeRect,resumeDown);
                if(Input.GetMouseButtonUp(0))
                {
                    isPaused=false;
                    Time.timeScale = 1f;
                }
            }
            else
            {
                GUI.DrawTexture(resumeRect,resume);
            }

            if (GUI.RepeatButton(replayRect, string.Empty, GUIStyle.none) == true)
            {
                GUI.DrawTexture(replayRect,restartDown);
                if(Input.GetMouseButtonUp(0))
                {
                    GUI.DrawTexture(replayRect,restartDown);
                    // timeScale is reset before loading so the reloaded scene does not start
                    // frozen.
                    Time.timeScale = 1f;
                    LevelLoader.Instance.LoadLevel(Application.loadedLevel);
                }

            }
            else
            {
                GUI.DrawTexture(replayRect,restart);
            }

            if (GUI.RepeatButton(homeRect, string.Empty, GUIStyle.none) == true)
            {
                GUI.DrawTexture(homeRect,homeDown);
                if(Input.GetMouseButtonUp(0))
                {
                    Time.timeScale = 1f;
                    // Level 0 is loaded as the home screen.
                    LevelLoader.Instance.LoadLevel(0);
                }
            }
            else
            {
                GUI.DrawTexture(homeRect,home);
            }


        }
    }

}
