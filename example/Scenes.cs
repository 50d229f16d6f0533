// The host example's scenes, built in code where the editor would load them: each script placed
// where its code expects it and wired through its fields. Art is a blank placeholder named after
// the field it fills.
using System;
using System.Reflection;
using UnityEngine;

static partial class Scenes
{
    public const int LevelCount = 3;

    public static void Register()
    {
        Engine.AddScene(0, "Menu", Menu);
        Engine.AddScene(1, "LevelSelection", LevelSelection);
        for (int i = 0; i < LevelCount; i++)
        {
            int level = i;
            Engine.AddScene(level + 2, "Level" + level, () => Level(level));
        }
    }

    // Fills every empty art field of a script (textures, arrays of them, fonts, sounds, skins,
    // materials) with a blank placeholder named after the field; arrays get `length` entries.
    public static T Art<T>(T script, int length = 10) where T : Component
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(script) != null) continue;
            if (f.FieldType == typeof(Texture2D)) f.SetValue(script, Blank(f.Name));
            else if (f.FieldType == typeof(Texture2D[])) f.SetValue(script, Blanks(f.Name, length));
            else if (f.FieldType == typeof(Font)) f.SetValue(script, new Font { name = f.Name });
            else if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip(f.Name, 1f));
            else if (f.FieldType == typeof(GUISkin)) f.SetValue(script, new GUISkin { name = f.Name });
            else if (f.FieldType == typeof(Material)) f.SetValue(script, new Material { name = f.Name });
        }
        return script;
    }

    public static Texture2D Blank(string name) { return new Texture2D(256, 256) { name = name }; }

    public static Texture2D[] Blanks(string name, int length)
    {
        var array = new Texture2D[length];
        for (int i = 0; i < length; i++) array[i] = Blank(name + "[" + i + "]");
        return array;
    }

    static GameObject Make(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = position;
        return go;
    }

    static Camera MainCamera()
    {
        GameObject go = Make("Main Camera", null, new Vector3(0, 3, -8));
        go.tag = "MainCamera";
        return go.AddComponent<Camera>();
    }

    static void Music(string clip)
    {
        AudioSource music = Make("MenuMusic").AddComponent<AudioSource>();
        music.clip = new AudioClip(clip, 30f);
        music.loop = true;
        music.playOnAwake = false; // MenuMusic starts it, unless the music is off
        music.gameObject.AddComponent<MenuMusic>();
    }

    static void Menu()
    {
        MainCamera();
        MainMenu menu = Make("MainMenu").AddComponent<MainMenu>();
        // The windows in the proportions their layout scales by (1427 wide, 1932 and 1512 high).
        menu.settingsWindow = new Texture2D(1427, 1932) { name = "settingsWindow" };
        menu.howToPlayWindow = new Texture2D(1427, 1512) { name = "howToPlayWindow" };
        Art(menu);
        menu.restarter = Engine.Template(() => Make("Restarter"));
        menu.restarter.AddComponent<Restarter>();
        GameObject terms = Make("TermsText");
        terms.AddComponent<GUIText>().enabled = false;
        menu.termsText = terms;
        Music("menuMusic");
        Make("AndroidRestart").AddComponent<AndroidRestart>();
    }

    static void LevelSelection()
    {
        MainCamera();
        SelectLevel select = Make("SelectLevel").AddComponent<SelectLevel>();
        select.levels = Blanks("levels", LevelCount);
        // Wide enough for the five digits placed 270 units in from its left edge.
        select.totalScoreBox = new Texture2D(640, 256) { name = "totalScoreBox" };
        Art(select);
        Music("menuMusic");
        Make("AndroidRestart").AddComponent<AndroidRestart>();
    }
}
