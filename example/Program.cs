// The host example: does the engine's part for the game's scripts. It registers the scenes that
// Scenes.cs builds, starts one, and reads one command a line from standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Arguments are read in pairs, such as "--size 800x600" or "--scene 2". A last argument
    /// without a value is skipped, and an unknown flag ends the program with exit code 2. Scene 0,
    /// the menu, is loaded when no scene is given.
    /// </summary>
    static int Main(string[] args)
    {
        int scene = 0;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string value = args[i + 1];
            switch (args[i])
            {
                case "--size":
                    // "800x600" splits into [800, 600], and the resolution is set windowed.
                    int[] size = value.Split('x').Select(int.Parse).ToArray();
                    Screen.SetResolution(size[0], size[1], false);
                    break;
                case "--platform": Application.platform = Enum.Parse<RuntimePlatform>(value); break;
                case "--prefs": PlayerPrefs.FilePath = value; break;
                case "--scene": scene = int.Parse(value); break;
                default: Console.Error.WriteLine("unknown argument " + args[i]); return 2;
            }
        }
        Scenes.Register();
        Engine.Load(scene);
        string line;
        // Input stops at end of input or once the game asks to quit. Anything after '#' is
        // dropped, so "frames 10 # wait" runs "frames 10", and a blank or comment-only line is
        // skipped.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string command = line.Split('#')[0].Trim();
            if (command.Length > 0) Run(command.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
        // The player writes its prefs when it ends.
        PlayerPrefs.Save();
        return 0;
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // Host commands take pixels from the top-left, as GUI rects; Unity's mouse is y up.
    static Vector2 ScreenPoint(string x, string y) { return new Vector2(Number(x), Screen.height - Number(y)); }

    static void Frames(int n)
    {
        // This stops early once a quit is requested, so later commands do not run frames after it.
        for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
    }

    static void Run(string[] c)
    {
        switch (c[0])
        {
            case "frames": Frames(int.Parse(c[1])); break;
            // Seconds are counted at 60 frames each, so "seconds 1.5" runs 90 frames.
            case "seconds": Frames((int)Math.Round(Number(c[1]) * 60)); break;
            case "mouse": Input.mousePosition = ScreenPoint(c[1], c[2]); break;
            case "press": Input.SetMouseButton(0, true); break;
            case "release": Input.SetMouseButton(0, false); break;
            // The press and the release each get their own frame, so scripts see the button go
            // down and come up in separate frames.
            case "click":
                Input.mousePosition = ScreenPoint(c[1], c[2]);
                Input.SetMouseButton(0, true);
                Frames(1);
                Input.SetMouseButton(0, false);
                Frames(1);
                break;
            // The key is released without a further frame, so scripts see it come up on the next
            // frame that runs.
            case "key":
                Input.SetKey(Enum.Parse<KeyCode>(c[1]), true);
                Frames(1);
                Input.SetKey(Enum.Parse<KeyCode>(c[1]), false);
                break;
            case "hold": Input.SetKey(Enum.Parse<KeyCode>(c[1]), true); break;
            case "let": Input.SetKey(Enum.Parse<KeyCode>(c[1]), false); break;
            case "touch": Input.SetTouch(ScreenPoint(c[1], c[2])); break;
            case "lift": Input.SetTouch(null); break;
            // Only x varies; y stays 0 and z stays -1.
            case "tilt": Input.acceleration = new Vector3(Number(c[1]), 0, -1); break;
            case "fullscreen":
                // With no size, the current one is kept and only full screen is toggled. Otherwise
                // the toggle happens at the given WxH.
                int[] size = c.Length > 1 ? c[1].Split('x').Select(int.Parse).ToArray() : new[] { Screen.width, Screen.height };
                Screen.SetResolution(size[0], size[1], !Screen.fullScreen);
                break;
            case "pause": Engine.SendToAll("OnApplicationPause", true); break;
            case "resume": Engine.SendToAll("OnApplicationPause", false); break;
            case "screen": View("screen", Engine.LastScreen.Select(Shorten)); break;
            case "scene": View("scene", Engine.Live().Where(g => g.activeInHierarchy).Select(Describe)); break;
            case "prefs": View("prefs", PlayerPrefs.Dump()); break;
            case "sounds": View("sounds", Engine.TakeSounds()); break;
            default: Console.WriteLine("unknown command " + c[0]); break;
        }
    }

    static void View(string name, System.Collections.Generic.IEnumerable<string> lines)
    {
        Console.WriteLine(name + ":");
        foreach (string l in lines) Console.WriteLine("  " + l);
    }

    // Long texts (the terms) are cut to their start; the rect after them is kept.
    static string Shorten(string line)
    {
        // The last '" (' marks where a quoted text ends and its rect begins.
        int end = line.LastIndexOf("\" (");
        // A line over 120 characters keeps its first 117, then "...". It is followed by the tail
        // from '" (' when that lies past 117, otherwise by a lone closing quote. For example, a
        // 200-character line with '" (' at 180 becomes 117 + 3 + 20 characters.
        return line.Length > 120 ? line.Substring(0, 117) + "..." + (end > 117 ? line.Substring(end) : "\"") : line;
    }

    static string Describe(GameObject go)
    {
        Vector3 p = go.transform.position;
        string text = string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.00}, {2:0.00}, {3:0.00})", Engine.PathOf(go.transform), p.x, p.y, p.z);
        if (go.renderer != null && !go.renderer.enabled) text += " off"; // a renderer that is switched off
        if (go.GetComponent<Projector>() != null) text += " projects " + go.transform.forward + " top " + go.transform.up; // where a projector throws its image
        Camera cam = Camera.main;
        if (cam == null) return text;
        Vector3 s = cam.WorldToScreenPoint(p);
        // Only a point in front of the camera (z > 0) and inside the screen gets screen
        // coordinates. Its y is flipped back to top-left pixels, the same frame the mouse, click
        // and touch commands take.
        if (s.z <= 0 || s.x < 0 || s.x > Screen.width || s.y < 0 || s.y > Screen.height) return text;
        return text + string.Format(CultureInfo.InvariantCulture, " screen ({0:0}, {1:0})", s.x, Screen.height - s.y);
    }
}
