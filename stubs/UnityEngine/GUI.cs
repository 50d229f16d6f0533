// Stand-in for the Unity engine (not the real engine): the immediate-mode GUI, GUILayout, styles
// and skins, and the GUIText/GUITexture components; what is drawn is recorded as the screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum FilterMode { Point, Bilinear, Trilinear }

    public static class GUI
    {
        // A scroll view or layout area: where its rects start on the screen, what of it is
        // visible (null: no clip), and its layout cursor and size.
        internal sealed class Frame
        {
            public Vector2 offset;
            public Rect? clip;
            public float cursor;
            public float width;
            public float height;
        }

        static readonly GUISkin defaultSkin = new GUISkin();
        // Set when a button has taken this frame's mouse-up: as with Unity's Event.Use, the
        // buttons after it no longer see it.
        static bool mouseUpUsed;
        internal static readonly Stack<Frame> frames = new Stack<Frame>();

        /// <summary>
        /// Scripts may set depth, but nothing here reads it: OnGUI always runs in object order. In
        /// Unity, depth orders the GUI of different scripts.
        /// </summary>
        public static int depth;
        public static GUISkin skin = defaultSkin;
        /// <summary>
        /// The recorded screen ignores color and backgroundColor, whereas Unity tints the controls
        /// drawn after they are set.
        /// </summary>
        public static Color color = Color.white;
        public static Color backgroundColor = Color.white;

        internal static Frame Current { get { return frames.Peek(); } }

        internal static void BeginFrame()
        {
            frames.Clear();
            frames.Push(new Frame { width = Screen.width, height = Screen.height });
            depth = 0;
            mouseUpUsed = false;
            skin = defaultSkin;
            color = Color.white;
            backgroundColor = Color.white;
        }

        internal static void EndFrame()
        {
            int h = Screen.height;
            foreach (GameObject go in Engine.Live().Where(g => g.activeInHierarchy))
            {
                Vector3 p = go.transform.position;
                foreach (Behaviour b in go.components.OfType<Behaviour>().Where(c => c.enabled && !c.destroyed))
                {
                    if (b is GUITexture t && t.texture != null)
                    {
                        Rect inset = t.pixelInset;
                        var r = new Rect(p.x * Screen.width + inset.x, 0f, inset.width, inset.height);
                        r.y = h - (p.y * h + inset.y + inset.height);
                        Engine.drawing.Add("guitexture " + t.texture.name + " " + Engine.Describe(r));
                    }
                    else if (b is GUIText g)
                        Engine.drawing.Add(string.Format("guitext {0} ({1:0}, {2:0})", Quote(g.text),
                            p.x * Screen.width + g.pixelOffset.x, h - (p.y * h + g.pixelOffset.y)));
                }
            }
        }

        internal static string Quote(string text) { return "\"" + (text ?? "").Replace("\n", "\\n") + "\""; }

        // The rect on the screen, and whether any of it is visible in the current scroll view.
        internal static bool Place(Rect rect, out Rect screen)
        {
            Frame f = Current;
            screen = new Rect(rect.x + f.offset.x, rect.y + f.offset.y, rect.width, rect.height);
            if (f.clip == null) return true;
            Rect c = f.clip.Value;
            return screen.xMax > c.xMin && screen.xMin < c.xMax && screen.yMax > c.yMin && screen.yMin < c.yMax;
        }

        internal static void Record(string what, Rect rect)
        {
            if (Place(rect, out Rect screen)) Engine.drawing.Add(what + " " + Engine.Describe(screen));
        }

        // The mouse in GUI coordinates (y down) inside the rect and the visible part of the view.
        static bool MouseIn(Rect rect)
        {
            Vector3 m = Input.mousePosition;
            var p = new Vector2(m.x, Screen.height - m.y);
            Place(rect, out Rect screen);
            Rect? clip = Current.clip;
            return screen.Contains(p) && (clip == null || clip.Value.Contains(p));
        }

        public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }

        // The rect is recorded as given: the texture is drawn inside it whatever the scale mode.
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
        {
            if (image != null) Record("texture " + image.name, position);
        }

        public static bool Button(Rect position, string text) { return Button(position, text, skin.GetStyle("button")); }

        /// <summary>
        /// The style has no effect on what is recorded, so every style gives the same line. Unity
        /// draws the button with that style's backgrounds and font.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            RecordText(position, text);
            return Clicked(position);
        }

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            DrawTexture(position, image);
            return Clicked(position);
        }

        public static bool RepeatButton(Rect position, string text, GUIStyle style)
        {
            RecordText(position, text);
            return MouseIn(position) && Input.GetMouseButton(0) || Clicked(position);
        }

        public static bool RepeatButton(Rect position, Texture image, GUIStyle style)
        {
            DrawTexture(position, image);
            return MouseIn(position) && Input.GetMouseButton(0) || Clicked(position);
        }

        static bool Clicked(Rect position)
        {
            if (mouseUpUsed || !Input.GetMouseButtonUp(0) || !MouseIn(position)) return false;
            return mouseUpUsed = true;
        }

        static void RecordText(Rect position, string text)
        {
            if (!string.IsNullOrEmpty(text)) Record("button " + Quote(text), position);
        }

        /// <summary>
        /// Only the rect is recorded and the text is dropped, whereas Unity draws the text inside
        /// the box.
        /// </summary>
        public static void Box(Rect position, string text) { Record("box", position); }

        public static void Label(Rect position, string text) { Record("label " + Quote(text), position); }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0f, Mathf.Max(0f, viewRect.width - position.width));
            scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0f, Mathf.Max(0f, viewRect.height - position.height));
            Push(position, scrollPosition);
            return scrollPosition;
        }

        public static void EndScrollView() { Pop(); }

        // Opens a view at the rect (in the current frame) whose content is moved by -scroll.
        internal static void Push(Rect position, Vector2 scroll)
        {
            Frame f = Current;
            var screen = new Rect(position.x + f.offset.x, position.y + f.offset.y, position.width, position.height);
            Rect clip = screen;
            if (f.clip != null)
            {
                Rect c = f.clip.Value;
                clip = new Rect(Mathf.Max(c.xMin, screen.xMin), Mathf.Max(c.yMin, screen.yMin), 0f, 0f);
                clip.xMax = Mathf.Max(clip.xMin, Mathf.Min(c.xMax, screen.xMax));
                clip.yMax = Mathf.Max(clip.yMin, Mathf.Min(c.yMax, screen.yMax));
            }
            frames.Push(new Frame { offset = screen.position - scroll, clip = clip, width = position.width, height = position.height });
        }

        internal static void Pop()
        {
            if (frames.Count > 1) frames.Pop();
        }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect)
        {
            GUI.Frame f = GUI.Current;
            GUI.frames.Push(new GUI.Frame { offset = f.offset + screenRect.position, clip = f.clip, width = screenRect.width, height = screenRect.height });
        }

        public static void EndArea() { GUI.Pop(); }

        // The view takes the given size (else the rest of the area) at the layout cursor.
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            GUI.Frame f = GUI.Current;
            float width = f.width, height = f.height - f.cursor;
            foreach (GUILayoutOption o in options)
            {
                if (o.isWidth) width = o.value;
                else height = o.value;
            }
            scrollPosition = new Vector2(Mathf.Max(0f, scrollPosition.x), Mathf.Max(0f, scrollPosition.y));
            var position = new Rect(0f, f.cursor, width, height);
            f.cursor += height;
            GUI.Push(position, scrollPosition);
            return scrollPosition;
        }

        public static void EndScrollView() { GUI.Pop(); }

        // A label as wide as its frame and as high as its lines (wrapped at about half the font
        // size per character when the style wraps).
        public static void Label(string text, GUIStyle style)
        {
            GUI.Frame f = GUI.Current;
            float size = style.fontSize > 0 ? style.fontSize : 13f;
            int perLine = Math.Max(1, (int)(f.width / (size * 0.5f)));
            int lines = (text ?? "").Split('\n').Sum(l => style.wordWrap ? Math.Max(1, (l.Length + perLine - 1) / perLine) : 1);
            var rect = new Rect(0f, f.cursor, f.width, lines * size * 1.25f);
            f.cursor += rect.height;
            GUI.Record("label " + GUI.Quote(text), rect);
        }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption { isWidth = true, value = width }; }

        public static GUILayoutOption Height(float height) { return new GUILayoutOption { isWidth = false, value = height }; }
    }

    public sealed class GUILayoutOption
    {
        internal bool isWidth;
        internal float value;
    }

    public static class GUIUtility
    {
        // Nothing is rotated in the record.
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
    }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public static readonly GUIStyle none = new GUIStyle();

        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public TextAnchor alignment;
        public Font font;
        public int fontSize;
        public bool wordWrap;
    }

    public class GUISkin : Object
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

        public GUIStyle GetStyle(string styleName)
        {
            // Any name yields a style: an unknown one is created empty on first request and then
            // kept. Unity's skins come with built-in styles and report a name they do not have.
            if (!styles.TryGetValue(styleName, out GUIStyle style)) styles[styleName] = style = new GUIStyle();
            return style;
        }
    }

    public class GUIText : Behaviour
    {
        Material textMaterial;
        public string text = "";
        public Vector2 pixelOffset;
        public Font font;
        public Color color = Color.white;

        public Material material
        {
            get { return textMaterial ?? (textMaterial = new Material()); }
            set { textMaterial = value; }
        }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }
}
