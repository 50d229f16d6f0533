/*
 * Shows the end-of-level results. On the first enable it places the star and present counts beside
 * their icons, computes and saves the score, slides the panel in, fades the three texts in one
 * after another, then slides the repair sign in. Later enables only fade the texts in. Update
 * turns clicks into scene loads, or into a switch to the repair screen, where it hands over
 * control by disabling itself.
 */
using UnityEngine;
using System.Collections;

public class ScoreScreen : MonoBehaviour {
	public GameObject textStars;
	public GameObject textPresents;
	public GameObject textScore;
	public GameObject repairSign;
	public GameObject homeButton;
	public GameObject repairScreen;
	public GameObject levelSelect;
	public GameObject menu;
	public GameObject replay;
	
	/// <summary>
	/// Set only at the end of Show_Score, so re-enabling before the sequence finishes runs the
	/// whole sequence again.
	/// </summary>
	bool shownOnce;
	
	void OnEnable () {
		if(!shownOnce)StartCoroutine(Show_Score());
		else Turn_On();
	}
	
	void Turn_On(){
		Color colorEnd = new Color(0.3f,0.4f,0.4f,1.0f);
		iTween.ColorTo(textStars, colorEnd, 0.5f);
		iTween.ColorTo(textPresents, colorEnd, 0.5f);
		iTween.ColorTo(textScore, colorEnd, 0.5f);
	}
	
	IEnumerator Show_Score(){
		// The icon's on-screen width and height come from converting its renderer bounds' corners
		// to screen points; the star text goes two-thirds of that width right of the icon's
		// centre.
		Transform star = transform.FindChild("Stars");
		Vector3 pos = Camera.main.WorldToScreenPoint(star.position);
		float width = Mathf.Abs(Camera.main.WorldToScreenPoint(star.renderer.bounds.min).x - Camera.main.WorldToScreenPoint(star.renderer.bounds.max).x);
		float height = Mathf.Abs(Camera.main.WorldToScreenPoint(star.renderer.bounds.min).y - Camera.main.WorldToScreenPoint(star.renderer.bounds.max).y);
		Vector2 pos2 = new Vector2(pos.x + width *0.6667f, pos.y + Screen.height - height/2);
		textStars.guiText.pixelOffset = pos2;
		textStars.guiText.text = IngameUIManager.Instance.number_Of_Stars.ToString();
		
		renderer.enabled=true;
		
		Transform present = transform.FindChild("Presents");
		pos = Camera.main.WorldToScreenPoint(present.position);
		width = Mathf.Abs(Camera.main.WorldToScreenPoint(present.renderer.bounds.min).x - Camera.main.WorldToScreenPoint(present.renderer.bounds.max).x);
		height = Mathf.Abs(Camera.main.WorldToScreenPoint(present.renderer.bounds.min).y - Camera.main.WorldToScreenPoint(present.renderer.bounds.max).y);
		pos2 = new Vector2(pos.x + width, Screen.height + pos.y - height/2);
		// Reuses the star text's y so both counts sit on one line.
		textPresents.guiText.pixelOffset = new Vector2(pos2.x, textStars.guiText.pixelOffset.y);
		textPresents.guiText.text = IngameUIManager.Instance.number_Of_Presents.ToString();
		
		Hashtable ht = new Hashtable();
		ht.Add("x",0);
		ht.Add("y",0);
		ht.Add("z",0.5f);
		ht.Add("isLocal",true);
		ht.Add("easeType",iTween.EaseType.easeOutExpo);
		ht.Add("time",1.0f);
		// Calculate_Score also saves the best score, so it runs once per showing.
		textScore.guiText.text = Calculate_Score();
		// Slides the panel to local (0, 0, 0.5) over one second; the later 0.9 s waits start each
		// 0.75 s fade shortly before the previous one ends.
		iTween.MoveTo(gameObject, ht);
		
		yield return new WaitForSeconds(1.0f);
		
		Color colorEnd = new Color(0.3f,0.4f,0.4f,1.0f);
		iTween.ColorTo(textStars, colorEnd, 0.75f);
		
		yield return new WaitForSeconds(0.9f);
		iTween.ColorTo(textPresents, colorEnd, 0.75f);
		
		yield return new WaitForSeconds(0.9f);
		iTween.ColorTo(textScore, colorEnd, 0.75f);
		
		yield return new WaitForSeconds(0.9f);
		ht = new Hashtable();
		ht.Add("x",0);
		ht.Add("y",0.05f);
		ht.Add("z",0.67f);
		ht.Add("isLocal",true);
		ht.Add("easeType",iTween.EaseType.easeOutExpo);
		ht.Add("time",0.75f);
		iTween.MoveTo(repairSign, ht);
		
		shownOnce = true;
	}
	
	string Calculate_Score(){
		int finalScore = IngameUIManager.Instance.number_Of_Stars *100;
		finalScore += IngameUIManager.Instance.number_Of_Presents *250;
		// Time bonus of 25 points per whole second under 60. Example: 3 stars, 1 present and a
		// timer of 42.7 give 300 + 250 + (int)17.3 * 25 = 300 + 250 + 425 = 975.
		finalScore += ((int)(60f - IngameUIManager.Instance.timer )) *25;
		// Saved only when there is no best yet or this score beats it; the returned text is this
		// run's score either way.
		string levelName = "Score "+Globals.currentLevel;
		if(PlayerPrefs.HasKey(levelName)){
			if(finalScore > PlayerPrefs.GetInt(levelName)) PlayerPrefs.SetInt(levelName, finalScore);
		}else{
			PlayerPrefs.SetInt(levelName, finalScore);
		}
		
		return finalScore.ToString();
	}
	
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			Ray ray =  Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			// Only the first collider hit, in this order, is acted on; 50 is the ray length.
			if(homeButton.collider.Raycast(ray, out hit, 50)){
				LevelLoader.Instance.LoadLevel(0);
			}else if(replay.collider.Raycast(ray, out hit, 50)){
				// Reloads the current scene by its index.
				LevelLoader.Instance.LoadLevel(Application.loadedLevel);
			}else if(levelSelect.collider.Raycast(ray, out hit, 50)){
				LevelLoader.Instance.LoadLevel("LevelSelection");
			}else if(menu.collider.Raycast(ray, out hit, 50)){
				LevelLoader.Instance.LoadLevel("Menu");
			}else if(repairSign.collider.Raycast(ray, out hit, 50)){
				Switch_To_Repair_Menu();
			}
				
		}
	}
	
	void Switch_To_Repair_Menu(){
		Color colorEnd = new Color(0.0f,0.0f,0.0f,0.0f);
		iTween.ColorTo(textScore, colorEnd, 0.25f);
		iTween.ColorTo(textStars, colorEnd, 0.25f);
		iTween.ColorTo(textPresents, colorEnd, 0.25f);
		
		Hashtable ht = new Hashtable();
		// Moves this panel to local y -1 and the repair screen to y 0, swapping them; enabled =
		// false stops this Update from handling clicks while UpgradeScreen takes over.
		ht.Add("y",1f*-1);
		ht.Add("isLocal",true);
		ht.Add("easeType",iTween.EaseType.easeOutExpo);
		iTween.MoveTo(gameObject, ht);
		
		ht = new Hashtable();
		ht.Add("y",0f);
		ht.Add("isLocal",true);
		ht.Add("easeType",iTween.EaseType.easeOutExpo);
		iTween.MoveTo(repairScreen, ht);
		
		enabled = false;
		repairScreen.GetComponent<UpgradeScreen>().enabled =true;
	}
	
}
