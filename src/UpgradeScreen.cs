/*
 * Runs an upgrade screen where mouse clicks on 3D collider fields spend Globals.upgradePoints on
 * upgrades for the current car, stored in PlayerPrefs. The nine fields form three chains, 0-2, 3-5
 * and 6-8. A field can be picked only if its predecessor is owned or picked, and dropping a pick
 * also drops the picked field after it. Picks stay in selectedUpgrades until the continue button
 * runs Exit, which saves them, slides this screen away, brings in and enables the sibling
 * ScoreScreen, and disables this component. The points text fades in on enable and out on disable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpgradeScreen : MonoBehaviour
{
    public Transform[] upgrade_Fields;
    public Transform continueButton;
    public Transform home_Button;
    public Texture2D tex_Upgrade;
    public Texture2D tex_Blank;
    public Texture2D tex_Selected;
    public GUIText points_GUI_Text;
    private List<int> selectedUpgrades;

    private void Start()
    {
        this.Turn_On_Font();
        // Every Start sets the points to 3, replacing any leftover balance.
        Globals.upgradePoints = 3;
        this.Init_Upgrade_Fields();
    }

    private void OnEnable()
    {
        this.Turn_On_Font();
    }

    private void OnDisable()
    {
        this.Turn_Off_Font();
    }

    private void Turn_On_Font()
    {
        // Keeps the font material's RGB and tweens only its alpha to 1 over one second.
        Color color = this.points_GUI_Text.font.material.color;
        color = new Color(color.r, color.g, color.b, 1f);
        iTween.ColorTo(this.points_GUI_Text.gameObject, color, 1f);
    }

    private void OnApplicationQuit()
    {
        this.points_GUI_Text.font.material.color = new Color(0f, 0f, 0f, 0f);
    }

    private void Turn_Off_Font()
    {
        Color color = this.points_GUI_Text.font.material.color;
        color = new Color(color.r, color.g, color.b, 0f);
        iTween.ColorTo(this.points_GUI_Text.gameObject, color, 0.25f);
    }

    private void Update()
    {
        this.points_GUI_Text.text = "points: " + Globals.upgradePoints;
        // One click can hit several fields, and each hit field not yet owned toggles through
        // Select_Upgrade. The continue button is checked before the home button and returns early.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit raycastHit;
            for (int i = 0; i < this.upgrade_Fields.Length; i++)
            {
                if (this.upgrade_Fields[i].collider.Raycast(ray, out raycastHit, 50f))
                {
                    if (this.Has_Upgrade(i))
                    {
                        continue;
                    }
                    this.Select_Upgrade(i);
                }
            }
            if (this.continueButton.collider.Raycast(ray, out raycastHit, 50f))
            {
                this.Exit();
                return;
            }
            if (this.home_Button.collider.Raycast(ray, out raycastHit, 50f))
            {
                Debug.Log("Loading Level 0");
                LevelLoader.Instance.LoadLevel(0);
            }
        }
    }

    private void OnGUI()
    {
        GUI.depth = 0;
        if (GUI.Button(new Rect(Screen.width - 110, 10f, 100f, 30f), "Reset points"))
        {
            // Clears all nine saved upgrades for the current car along with the pending picks,
            // then restores 3 points.
            for (int i = 0; i < 9; i++)
            {
                this.upgrade_Fields[i].renderer.material.mainTexture = this.tex_Blank;
                string key = "Car" + Globals.selectedCar + "-Upgrade-" + i;
                PlayerPrefs.SetInt(key, 0);
            }
            if (this.selectedUpgrades != null)
            {
                this.selectedUpgrades.Clear();
            }
            Globals.upgradePoints = 3;
        }
    }

    private void Exit()
    {
        this.Turn_Off_Font();
        if (this.selectedUpgrades != null)
        {
            // Only here are the picks saved as owned (value 1) and shown with the upgrade texture.
            foreach (int upgrade in this.selectedUpgrades)
            {
                string key = "Car" + Globals.selectedCar + "-Upgrade-" + upgrade;
                PlayerPrefs.SetInt(key, 1);
                this.upgrade_Fields[upgrade].renderer.material.mainTexture = this.tex_Upgrade;
            }
        }
        // Slides this screen to local y 1 over 1 s while ScoreScreen slides to local y 0 over 0.75
        // s.
        Hashtable tweenParams = new Hashtable();
        tweenParams.Add("y", 1);
        tweenParams.Add("easyType", iTween.EaseType.easeOutExpo);
        tweenParams.Add("time", 1f);
        tweenParams.Add("isLocal", true);
        iTween.MoveTo(base.gameObject, tweenParams);
        Hashtable scoreScreenTweenParams = new Hashtable();
        scoreScreenTweenParams.Add("y", 0);
        scoreScreenTweenParams.Add("easyType", iTween.EaseType.easeOutExpo);
        scoreScreenTweenParams.Add("time", 0.75f);
        scoreScreenTweenParams.Add("isLocal", true);
        iTween.MoveTo(base.transform.parent.FindChild("ScoreScreen").gameObject, scoreScreenTweenParams);
        base.transform.parent.FindChild("ScoreScreen").GetComponent<ScoreScreen>().enabled = true;
        if (this.selectedUpgrades != null)
        {
            this.selectedUpgrades.Clear();
        }
        base.enabled = false;
    }

    /// <summary>
    /// Toggles a pick. Dropping a pick refunds a point and recursively drops the next picked field
    /// in its chain (2, 5 and 8 end the chains). With 3, 4 and 5 picked, dropping 3 drops all three
    /// and refunds 3 points.
    /// </summary>
    private void Select_Upgrade(int index)
    {
        if (this.selectedUpgrades == null)
        {
            this.selectedUpgrades = new List<int>();
        }
        if (this.selectedUpgrades.Contains(index))
        {
            this.selectedUpgrades.Remove(index);
            this.upgrade_Fields[index].renderer.material.mainTexture = this.tex_Blank;
            Globals.upgradePoints++;
            if (index != 2 && index != 5 && index != 8 && this.selectedUpgrades.Contains(index + 1))
            {
                this.Select_Upgrade(index + 1);
            }
            return;
        }
        if (Globals.upgradePoints > 0)
        {
            // Chain starts 0, 3 and 6 need no predecessor. Every other field needs field index - 1
            // to be owned or already picked.
            if (index != 0 && index != 3 && index != 6)
            {
                Debug.Log(index);
                if (!this.Has_Upgrade(index - 1) && !this.selectedUpgrades.Contains(index - 1))
                {
                    return;
                }
            }
            this.selectedUpgrades.Add(index);
            this.upgrade_Fields[index].renderer.material.mainTexture = this.tex_Selected;
            Globals.upgradePoints--;
        }
    }

    private void Init_Upgrade_Fields()
    {
        for (int i = 0; i < 9; i++)
        {
            if (this.Has_Upgrade(i))
            {
                this.upgrade_Fields[i].renderer.material.mainTexture = this.tex_Upgrade;
            }
            else
            {
                this.upgrade_Fields[i].renderer.material.mainTexture = this.tex_Blank;
            }
        }
    }

    /// <summary>
    /// The key is "Car" plus selectedCar, "-Upgrade-" and the index. Only a stored 1 counts as
    /// owned, and a missing key is written as 0.
    /// </summary>
    private bool Has_Upgrade(int index)
    {
        string key = "Car" + Globals.selectedCar + "-Upgrade-" + index;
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
            PlayerPrefs.SetInt(key, 0);
            return false;
        }
    }
}
