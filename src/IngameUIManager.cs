using UnityEngine;
using System;

public class IngameUIManager : MonoBehaviour {

    public Texture2D present;
    public Texture2D star;
    public Texture2D hourglass;

    public Font font;


    GUITexture starGuiTexture;

    GUITexture presentGuiTexture;
    GUIText presentText;

    TextMesh starText;

    GUITexture hourglassGuiTexture;
    TextMesh timeText;

    internal int number_Of_Stars = 0;
    internal int number_Of_Presents = 0;

    internal float timer = 0f;
    internal bool timerStarted;

    static IngameUIManager m_Instance = null;

    public static IngameUIManager Instance {
        get {
            if (m_Instance == null) {
                m_Instance = (IngameUIManager)FindObjectOfType (typeof(IngameUIManager));

                if (m_Instance == null) {
                    GameObject inst = new GameObject ("IngameUIManager");
                    m_Instance = inst.AddComponent<IngameUIManager> ();
                }
            }
            return m_Instance;
        }
    }

    public void Add_Star (int points)
    {
        number_Of_Stars += points;
    }

    public void Add_Present ()
    {
        number_Of_Presents ++;
    }
	
	// Update is called once per frame
	void Update () {

        if (!timerStarted) return;

        timer += Time.deltaTime;
	
	}

    //function that returns the Timer in the defined format
    public int[] Get_Formatted_Time ()
    {
        //everything gets converted into Int32 Format
        int seconds = Convert.ToInt32(Mathf.Floor(timer));
        //calculate the minutes
        int minutes = seconds/60;
        //Stores just the left over seconds
		seconds = seconds%60;

		//millisecond is calculated with the above calculated timer
		int milliseconds = Convert.ToInt32(timer*1000);
		//calculate the hundredths of a second
		milliseconds = milliseconds % 1000;
		milliseconds = milliseconds / 10;


		int[] public_timer = new int[3];
		public_timer[0] = minutes;
		public_timer[1] = seconds;
		public_timer[2] = milliseconds;
        
        //return an array 
        return public_timer;
    }
}
