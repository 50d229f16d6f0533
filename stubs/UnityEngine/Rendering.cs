// Stand-in for the Unity engine (not the real engine): renderers, text meshes, lines and projectors
// that hold their values (nothing is drawn), and an Animation that plays its clip's time.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material rendererMaterial;
        public bool enabled = true;

        public Material material
        {
            get
            {
                if (rendererMaterial == null) rendererMaterial = new Material();
                return rendererMaterial;
            }
            set { rendererMaterial = value; }
        }

        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] positions = new Vector3[0];
        internal float startWidth = 1f;
        internal float endWidth = 1f;

        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Projector : Behaviour
    {
        public float fieldOfView = 60f;
    }

    public class AnimationClip : Object
    {
        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }

    public class AnimationState
    {
        internal readonly AnimationClip clip;
        public float speed = 1f;
        public float time;

        internal AnimationState(AnimationClip clip) { this.clip = clip; }

        public string name { get { return clip.name; } }
        public float length { get { return clip.length; } }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        AnimationState state;
        bool playing;

        public bool isPlaying { get { return playing; } }

        public AnimationState this[string name] { get { return clip != null && clip.name == name ? State() : null; } }

        AnimationState State()
        {
            if (state == null || state.clip != clip) state = new AnimationState(clip);
            return state;
        }

        // Plays from the state's current time at its speed.
        public void Play() { playing = clip != null; }

        internal override void ResetEngineState()
        {
            state = null;
            playing = false;
        }

        // Unity starts an automatic clip as the object comes alive, before any script's Start
        // (the engine sends Start to scripts only).
        void Awake()
        {
            if (playAutomatically) Play();
        }

        void Update()
        {
            if (!playing) return;
            AnimationState s = State();
            s.time += s.speed * Time.deltaTime;
            if (s.time > s.length || s.time < 0f)
            {
                s.time = Mathf.Clamp(s.time, 0f, s.length);
                playing = false;
            }
        }
    }
}
