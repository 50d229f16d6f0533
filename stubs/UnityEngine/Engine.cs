// Stand-in for the Unity engine (not the real engine): the frame loop, scenes, messages and
// coroutines, and the host's side of them (what the host example registers, runs and reads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Where everything the game logs, loads, opens and plays is printed.
        public static Action<string> Print = Console.WriteLine;
        public static bool QuitRequested;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static List<GameObject> pendingWake;
        static int? pendingLevel;
        static float fixedClock;
        internal static int frameCount;
        internal static bool BuildingTemplate;
        internal static readonly List<string> drawing = new List<string>();
        internal static readonly List<string> sounds = new List<string>();

        public static IReadOnlyList<string> LastScreen { get; private set; } = new List<string>();

        public static void AddScene(int index, string name, Action build) { scenes[index] = (name, build); }

        internal static bool BuildingScene { get { return pendingWake != null; } }

        // Builds objects that stay out of the scene (prefabs): no messages, not found by the finds.
        public static T Template<T>(Func<T> build)
        {
            bool outer = BuildingTemplate;
            BuildingTemplate = true;
            try { return build(); }
            finally { BuildingTemplate = outer; }
        }

        // The first scene, as the player (or the editor) opens it: no OnLevelWasLoaded.
        public static void Load(int level) { LoadNow(level, false); }

        public static IEnumerable<GameObject> Live() { return objects.Where(o => !o.destroyed).ToArray(); }

        public static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

        public static string Describe(Rect r) { return string.Format("({0:0}, {1:0}, {2:0}, {3:0})", r.x, r.y, r.width, r.height); }

        // Sounds started since the last call.
        public static string[] TakeSounds()
        {
            string[] s = sounds.ToArray();
            sounds.Clear();
            return s;
        }

        public static void Frame()
        {
            frameCount++;
            // Every frame lasts exactly 1/60 s of game time, scaled by timeScale, unlike Unity,
            // where deltaTime comes from the measured duration of the last frame.
            Time.deltaTime = Time.frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            StartScripts();
            fixedClock += Time.deltaTime;
            while (fixedClock >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedClock -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            StartScripts();
            Broadcast("Update");
            foreach (Coroutine c in coroutines.ToArray()) Step(c);
            coroutines.RemoveAll(c => c.done);
            Broadcast("LateUpdate");
            drawing.Clear();
            GUI.BeginFrame();
            for (int i = 0; i < objects.Count; i++)
                foreach (Behaviour b in Scripts(objects[i])) Send(b, "OnGUI");
            GUI.EndFrame();
            LastScreen = drawing.ToList();
            DestroyDue();
            Input.EndFrame();
            if (pendingLevel.HasValue)
            {
                int level = pendingLevel.Value;
                pendingLevel = null;
                LoadNow(level, true);
            }
        }

        // Sends a message such as OnApplicationPause to every enabled script.
        public static void SendToAll(string message, object arg)
        {
            foreach (GameObject go in Live())
                foreach (Behaviour b in Scripts(go)) Send(b, message, arg);
        }

        internal static void RequestLoad(int level) { pendingLevel = level; }

        internal static int SceneIndex(string name)
        {
            foreach (var s in scenes)
                if (s.Value.name == name) return s.Key;
            throw new ArgumentException("no scene named " + name);
        }

        static void LoadNow(int level, bool announce)
        {
            foreach (GameObject go in Live())
                if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            Application.loadedLevel = level;
            Application.loadedLevelName = scenes[level].name;
            Print("load: " + level + " " + scenes[level].name);
            pendingWake = new List<GameObject>();
            scenes[level].build();
            List<GameObject> built = pendingWake;
            pendingWake = null;
            Wake(built);
            if (!announce) return;
            foreach (GameObject go in Live())
                foreach (Behaviour b in Scripts(go)) Send(b, "OnLevelWasLoaded", level);
        }

        internal static void Register(GameObject go)
        {
            if (!go.template) objects.Add(go);
        }

        // Awake and OnEnable; while a scene is built they wait until the whole scene is made.
        internal static void Wake(IEnumerable<GameObject> gos)
        {
            if (pendingWake != null)
            {
                pendingWake.AddRange(gos);
                return;
            }
            foreach (GameObject go in gos.ToArray())
            {
                if (go.awake || go.template || go.destroyed || !go.activeInHierarchy) continue;
                go.awake = true;
                foreach (Component c in go.components.ToArray()) WakeComponent(c);
            }
        }

        internal static void WakeComponent(Component c)
        {
            if (pendingWake != null || !c.gameObject.activeInHierarchy) return;
            Send(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.destroyed) Send(c, "OnEnable");
        }

        internal static void Disable(GameObject go)
        {
            foreach (Transform t in go.transform.Tree())
                foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>())
                    if (b.enabled && t.gameObject.awake) Send(b, "OnDisable");
        }

        static IEnumerable<Behaviour> Scripts(GameObject go)
        {
            if (go.destroyed || !go.awake || !go.activeInHierarchy) return Enumerable.Empty<Behaviour>();
            return go.components.OfType<Behaviour>().Where(b => b.enabled).ToArray();
        }

        static void StartScripts()
        {
            foreach (GameObject go in objects.ToArray())
                foreach (Behaviour b in Scripts(go))
                    if (b is MonoBehaviour m && !m.started && !m.destroyed)
                    {
                        m.started = true;
                        Send(m, "Start");
                    }
        }

        static void Broadcast(string message)
        {
            foreach (GameObject go in objects.ToArray())
                foreach (Behaviour b in Scripts(go))
                    if (!(b is MonoBehaviour m) || m.started) Send(b, message);
        }

        // Sends a message to every script of a game object, enabled or not, as Unity does for
        // physics messages.
        internal static void SendToObject(GameObject go, string message, object arg)
        {
            if (go.destroyed || !go.awake) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Send(c, message, arg);
        }

        // Finds the method by name on the class and its bases, at any access level, with or
        // without its parameter. A message that returns IEnumerator runs as a coroutine.
        internal static object Send(Component target, string message, params object[] args)
        {
            object result = Call(target, message, args);
            if (result is IEnumerator e && target is MonoBehaviour m) return StartCoroutine(m, e, message);
            return result;
        }

        internal static object Call(Component target, string message, params object[] args)
        {
            MethodInfo method = Find(target.GetType(), message, args.Length) ?? (args.Length > 0 ? Find(target.GetType(), message, 0) : null);
            if (method == null) return null;
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException ex)
            {
                Report(ex.InnerException);
                return null;
            }
        }

        static MethodInfo Find(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[key] = found;
        }

        static void Report(Exception ex)
        {
            Print("error: " + ex.GetType().Name + ": " + ex.Message + " at " + ex.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            var c = new Coroutine { owner = owner, methodName = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (Object)owner && c.methodName == name) c.done = true;
        }

        static void Step(Coroutine c)
        {
            if (c.done) return;
            if (c.owner.destroyed) { c.done = true; return; }
            if (c.steppedFrame == frameCount || !c.owner.gameObject.activeInHierarchy) return;
            if (c.waitFor != null && !c.waitFor.done) return;
            if (Time.time < c.resumeAt) return;
            c.waitFor = null;
            Advance(c);
        }

        static void Advance(Coroutine c)
        {
            c.steppedFrame = frameCount;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Report(ex); more = false; c.stack.Clear(); c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (current is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                else if (current is Coroutine other) c.waitFor = other;
                return;
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) destroyQueue.Add((obj, Time.time + t));
        }

        static void DestroyDue()
        {
            while (true)
            {
                var due = destroyQueue.Where(d => d.at <= Time.time).ToList();
                if (due.Count == 0) return;
                destroyQueue.RemoveAll(d => d.at <= Time.time);
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                Transform[] tree = go.transform.Tree().ToArray();
                foreach (Transform t in tree)
                    foreach (Component c in t.gameObject.components.ToArray()) Retire(c);
                foreach (Transform t in tree)
                {
                    t.gameObject.destroyed = true;
                    t.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                go.transform.SetParentLocal(null);
            }
            else if (obj is Transform) DestroyNow(((Component)obj).gameObject);
            else if (obj is Component comp)
            {
                Retire(comp);
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        static void Retire(Component c)
        {
            if (c.destroyed || c is Transform) return;
            if (c.gameObject.awake && c.gameObject.activeInHierarchy)
            {
                if (c is Behaviour b && b.enabled) Call(c, "OnDisable");
                Call(c, "OnDestroy");
            }
            c.destroyed = true;
        }
    }

    public static class Time
    {
        internal const float frameTime = 1f / 60f;
        internal static bool inFixedStep;
        static float frameDelta;

        public static float time { get; internal set; }
        /// <summary>
        /// This value is fixed at 0.02 and has no setter, unlike Unity, where fixedDeltaTime
        /// defaults to 0.02 but can be assigned.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale { get; set; } = 1f;

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
            internal set { frameDelta = value; }
        }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, IPhonePlayer, Android }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        /// <summary>
        /// This always gives false in this stub; in Unity it reports whether the game runs in the
        /// web player.
        /// </summary>
        public static bool isWebPlayer { get { return false; } }

        public static void LoadLevel(int level) { Engine.RequestLoad(level); }
        /// <summary>
        /// An unknown name makes SceneIndex throw ArgumentException here, whereas Unity logs an
        /// error and loads nothing.
        /// </summary>
        public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name)); }
        /// <summary>
        /// Both async overloads return nothing and only queue the same deferred load as LoadLevel.
        /// Unity's LoadLevelAsync returns an AsyncOperation and loads the scene in the background.
        /// </summary>
        public static void LoadLevelAsync(int level) { LoadLevel(level); }
        public static void LoadLevelAsync(string name) { LoadLevel(name); }

        /// <summary>
        /// In this stub, Quit only prints and raises QuitRequested, and frames keep running until
        /// the host stops calling Frame. In a Unity player, Quit closes the application.
        /// </summary>
        public static void Quit()
        {
            Engine.Print("quit");
            Engine.QuitRequested = true;
        }

        /// <summary>
        /// The URL is only printed, whereas Unity opens it with the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("open: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("log: " + message); }
        public static void LogError(object message) { Engine.Print("error: " + message); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 768;
        public static int height { get; private set; } = 1024;
        public static bool fullScreen { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size takes effect at once, so code later in the same frame already sees it.
            // Unity applies a resolution change only after the current frame ends.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
}
