/*
 * Draws the in-game HUD with OnGUI: a two-digit star count, a timer split into three two-digit
 * fields, the spring power, a spring meter with lights, and a pause button. Start reads the saved
 * upgrade levels to choose the meter tier, then computes every rectangle once through
 * Calculate_GUI. OnGUI reads live values each frame from IngameUIManager and GameGlobals' car.
 * Digits are drawn as textures indexed from the numbers array, and the pause button forwards to
 * PauseMenu.
 */
using UnityEngine;

/*
 * The InGame GUI renders points, time, and spring power on the in-game screen.
 * */
public class PointCounter : MonoBehaviour 
{
    private static PointCounter m_Instance = null;
    /// <summary>
    /// Only searches the scene and caches the result; unlike PauseMenu, it returns null when no
    /// PointCounter exists.
    /// </summary>
    public static PointCounter Instance
    {
        get{
            if (m_Instance == null)
            {
                m_Instance = (PointCounter)FindObjectOfType(typeof(PointCounter));
            }    
            return m_Instance;
        }
    }

//In-Game HUD pieces
    public Texture2D pointAndTimeCounter;
    public Texture2D springCounter;
    /// <summary>
    /// One meter texture per upgrade tier, indexed by springOMeterMaxLevel, which ranges from 0 to
    /// 6.
    /// </summary>
    public Texture2D[] springOMeters;
    public Texture2D springOMeter;

//Fonts and Numbers located on HUD
    public Font font;
    public Texture2D[] numbers;
    public Texture2D colon;
    /// <summary>
    /// One texture per lit count: springLights[n-1] shows n lights.
    /// </summary>
    public Texture2D[] springLights;

    public Texture2D pauseButton;
    public Texture2D pauseButtonDown;
	
	Car car;
	float scale;
	
	Rect pointAndTimeRect;
	Rect springOMeterRect;
	
	Rect tenRect;
	Rect oneRect;
	
	Rect minuteTenRect;
	Rect minuteOneRect;
	Rect colon1Rect;
	Rect secondsTenRect;
	Rect secondsOneRect;
	Rect colon2Rect;
	Rect fractionTenRect;
	Rect fractionOneRect;
	
	Rect springPowerTens;
    Rect springPowerOnes;
	
	Rect springCounterRect;
	Rect springOMeterRect2;
	
	Rect pauseButtonRect;
	
	/// <summary>
	/// Sum of the saved runtime and speed upgrade levels, capped at 6, set once in Start.
	/// </summary>
	int springOMeterMaxLevel;
	
    public void Calculate_GUI()
    {
        // Scale comes from width against a 2560 reference in landscape or 1536 in portrait. For
        // example, a 1280-wide landscape screen gives 0.5.
        if(Screen.width>Screen.height)
        {
            scale=(float)Screen.width/2560;
        }
        else
        {
            scale=(float)Screen.width/1536;
        }
		
// Point And Time Counter
        float width = scale*pointAndTimeCounter.width;
		// Height follows the texture's aspect ratio, so the panel is not stretched.
		float height = width*((float)pointAndTimeCounter.height/pointAndTimeCounter.width);
		
		pointAndTimeRect = new Rect((-30)*scale,0,width,height);
		
// Spring O Meter
		width = scale * springOMeters[0].width;
		
		// The meter is a square of the scaled meter width. It hangs 50 scaled pixels past the
		// right edge and 90 above the top.
		springOMeterRect = new Rect(Screen.width-width+50*scale,-90*scale,width,width);
		
// Spring Counter
		
		float springCounterWidth = scale*springCounter.width;
		float springCounterHeight = springCounterWidth*((float)springCounter.height/springCounter.width);
		
        // 130x183 is the base digit size. Star digits are drawn at half size, and timer digits
        // below at one third. Each following rect chains off the previous one's xMax.
        tenRect =new Rect(175*scale,215*scale,130*scale * 0.5f,183*scale*0.5f);
        oneRect =new Rect(tenRect.xMax,tenRect.yMin,tenRect.width, tenRect.height);

        minuteTenRect=new Rect(175*scale,55*scale,130*scale*0.33f,183*scale*0.33f);
        minuteOneRect=new Rect(minuteTenRect.xMax,minuteTenRect.yMin,minuteTenRect.width,minuteTenRect.height);
        // Colons use a 64-pixel base width at the same one-third scale as the timer digits.
        colon1Rect=new Rect(minuteOneRect.xMax,minuteOneRect.yMin,64*scale*0.33f,minuteOneRect.height);
        secondsTenRect=new Rect(colon1Rect.xMax,colon1Rect.yMin,minuteTenRect.width,minuteTenRect.height);
        secondsOneRect=new Rect(secondsTenRect.xMax,secondsTenRect.yMin,minuteTenRect.width,minuteTenRect.height);
        colon2Rect=new Rect(secondsOneRect.xMax,minuteOneRect.yMin,64*scale*0.33f,minuteOneRect.height);
        fractionTenRect=new Rect(colon2Rect.xMax,minuteOneRect.yMin,minuteOneRect.width,minuteOneRect.height);
        fractionOneRect=new Rect(fractionTenRect.xMax,minuteOneRect.yMin,minuteOneRect.width,minuteOneRect.height);
		
		springPowerTens=new Rect(springOMeterRect.xMin-75*scale,60*scale,130*scale*0.5f,183*scale*0.5f);
        springPowerOnes=new Rect(springPowerTens.xMax,springPowerTens.yMin,springPowerTens.width,springPowerTens.height);
		
		
		springCounterRect=new Rect(springOMeterRect.xMin-springCounterWidth+150f*scale,0,springCounterWidth,springCounterHeight);
		
		// The inner light area is the meter size divided by 1.85 and offset by width/3.7, which is
		// half of that size, so it stays centred in the meter.
		springOMeterRect2=new Rect(springOMeterRect.center.x-springOMeterRect.width/3.7f,springOMeterRect.center.y-springOMeterRect.height/3.7f,springOMeterRect.width/1.85f,springOMeterRect.height/1.85f);
		
		float pauseButtonWidth = scale*pauseButton.width;
		float pauseButtonHeight = scale*pauseButton.height;
		// The pause button is anchored near the meter's lower right corner.
		pauseButtonRect = new Rect(springOMeterRect.xMax-pauseButtonWidth-40*scale,springOMeterRect.yMax-40f*scale,pauseButtonWidth,pauseButtonHeight);		
    }

    void OnGUI()
    {
        GUI.depth=0;		
		// Without a main camera, nothing is drawn this frame.
		if(Camera.main==null)
		    return;


        //Back Panel
        GUI.DrawTexture(pointAndTimeRect,pointAndTimeCounter);

        //Star COunter        
		int onesI = IngameUIManager.Instance.number_Of_Stars%10;
		// Splits the star count into digits: 37 gives ones 7 and tens 3.
		int tensI = ((IngameUIManager.Instance.number_Of_Stars-onesI)/10);
		
		GUI.DrawTexture(tenRect,numbers[tensI]);
        GUI.DrawTexture(oneRect,numbers[onesI]);

        //Time Counter
		int[] time = IngameUIManager.Instance.Get_Formatted_Time();
		// Each of the three timer values is split into tens (/10) and ones (%10). For example, 5
		// minutes draws 0 then 5.
		GUI.DrawTexture(minuteTenRect,numbers[time[0]/10]);
		GUI.DrawTexture(minuteOneRect,numbers[time[0]%10]);
		GUI.DrawTexture(colon1Rect,colon);
		GUI.DrawTexture(secondsTenRect,numbers[time[1]/10]);
		GUI.DrawTexture(secondsOneRect,numbers[time[1]%10]);
		GUI.DrawTexture(colon2Rect,colon);
		GUI.DrawTexture(fractionTenRect,numbers[time[2]/10]);
        GUI.DrawTexture(fractionOneRect,numbers[time[2]%10]);
		
		GUI.DrawTexture(springCounterRect,springCounter);

		
        //Spring Meter Power
        int power = GameGlobals.Instance.car.spring_Powers;
		GUI.DrawTexture(springPowerTens,numbers[power/10]);
		GUI.DrawTexture(springPowerOnes,numbers[power%10]);

		//Spring Meter
		GUI.DrawTexture(springOMeterRect,springOMeters[springOMeterMaxLevel]);
        
        
        int maxLights=10;
        // Light count grows by two per tier: tier 0 gives 10 lights and tier 6 gives 22.
        switch(springOMeterMaxLevel)
        {
            case 1:
                maxLights=12;
                break;
            case 2:
                maxLights=14;
                break;
            case 3:
                maxLights=16;
                break;
            case 4:
                maxLights=18;
                break;
            case 5:
                maxLights=20;
                break;
            case 6:
                maxLights=22;
                break;
        }
        
        // The fraction of the maximum windup is scaled to the light count. For example, tier 2
        // with half the maximum windup gives 7 lights, drawn as springLights[6].
        float fraction = GameGlobals.Instance.car.windupTime/GameGlobals.Instance.car.MAX_WINDUP_TIME;
        float litLights = fraction*maxLights;
		
		litLights = Mathf.Round (litLights);
		// Clamps the count so a windup above the maximum cannot index past the tier's light count.
		if(litLights > maxLights)
        {
            litLights=maxLights; 
        }

        // Zero lit lights draws no light texture, since index -1 would be invalid.
        if(litLights>0)
		    GUI.DrawTexture(springOMeterRect2, springLights[((int)litLights)-1]);
		
        if(PauseMenu.Instance.isPaused)
        {
            // The pressed texture shows while paused, and either branch toggles the pause through
            // PauseMenu.
            if (GUI.Button(pauseButtonRect, pauseButtonDown, GUIStyle.none) == true)
            {
                PauseMenu.Instance.Pause();
            }            
        }
        else
        {
		    if (GUI.Button(pauseButtonRect, pauseButton, GUIStyle.none) == true)
            {
                PauseMenu.Instance.Pause();
            }
        }

    }
	
	int GetSpringOMeterMaxLevel()
	{
		string carName;
		// Only selectedCar 1 reads the blue car's upgrade keys; every other value uses the red
		// car's keys.
		if(Globals.selectedCar == 1)
		{
			carName="BlueCarUpgrade";    		
		}
		else
		{
			carName="RedCarUpgrade";    
		}

		
		int runtimeLevel;
        // A missing PlayerPrefs key counts as level 0.
        if(PlayerPrefs.HasKey(carName + "runtimeLevel"))
        {
            runtimeLevel=PlayerPrefs.GetInt(carName + "runtimeLevel");
        }
        else
        {
            runtimeLevel=0;
        }
        
        int speedlevel;
        if(PlayerPrefs.HasKey(carName + "speedLevel"))
        {
            speedlevel=PlayerPrefs.GetInt(carName + "speedLevel");
        }
        else
        {
            speedlevel=0;
        }
        
        return Mathf.Min(runtimeLevel+speedlevel,6);        
    
	}
	
	
	public void Position()
    {
        ScreenSpaceAligner sSpace =(ScreenSpaceAligner)FindObjectOfType(typeof(ScreenSpaceAligner));
        // Derives a negative unit from ScreenSpaceAligner's pixelSize and a quarter of the screen
        // width. The transform is then offset from the left edge in world units by 3.5 of these
        // units in x and 2.5 in depth.
        float textureSize = -0.1f*sSpace.pixelSize * Screen.width/4f;
        
        
        float xPos = -Screen.width/2f*sSpace.pixelSize - textureSize*3.5f;
        float yPos = 0;
        base.transform.localPosition = new Vector3(xPos,yPos,0.5f + textureSize*2.5f);
    }
	
	void Start()
	{
		// The tier must be read before the first OnGUI, because the meter texture and light count
		// depend on it.
		springOMeterMaxLevel = GetSpringOMeterMaxLevel();
        Calculate_GUI();
	}
	
}
