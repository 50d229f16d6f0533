// Stand-in for the Unity engine (not the real engine): sound clips and sources that play for the
// clip's length (nothing is heard; each start is recorded for the host), and Resources.Load.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// Unity gives clips no public constructor, so they come from assets or AudioClip.Create.
        /// In this stub a clip is only a name and a length in seconds.
        /// </summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        bool clipPlaying;
        float clipLeft;
        float oneShotLeft;
        string started;
        int startedFrame = -1;

        public bool isPlaying { get { return clipPlaying || oneShotLeft > 0f; } }

        public void Play()
        {
            if (clip == null) return;
            clipPlaying = true;
            clipLeft = clip.length;
            started = Record(clip);
            startedFrame = Engine.frameCount;
        }

        // A start stopped within its own frame is never heard, so it leaves no record.
        public void Stop()
        {
            if (clipPlaying && startedFrame == Engine.frameCount) Engine.sounds.Remove(started);
            clipPlaying = false;
            oneShotLeft = 0f;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            oneShotLeft = Mathf.Max(oneShotLeft, clip.length);
            Record(clip);
        }

        string Record(AudioClip started)
        {
            string record = started.name + " on " + Engine.PathOf(transform);
            Engine.sounds.Add(record);
            return record;
        }

        internal override void ResetEngineState()
        {
            startedFrame = -1;
            Stop();
        }

        void Awake()
        {
            if (playOnAwake && clip != null) Play();
        }

        void Update()
        {
            if (clipPlaying && !loop)
            {
                clipLeft -= Time.deltaTime;
                if (clipLeft <= 0f) clipPlaying = false;
            }
            oneShotLeft = Mathf.Max(0f, oneShotLeft - Time.deltaTime);
        }
    }

    public static class Resources
    {
        // Reads Resources/<path>.* beside the program: a WAV gives an AudioClip, a PNG a Texture2D.
        public static Object Load(string path)
        {
            // Unlike Unity, which loads assets packed into the build, this reads loose files
            // beside the program. It keeps only a WAV's length or a PNG's size, so the texture
            // holds no picture.
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            foreach (string file in Directory.GetFiles(dir, name + ".*").OrderBy(f => f))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                if (ext == ".wav") return new AudioClip(name, WavLength(File.ReadAllBytes(file)));
                if (ext == ".png")
                {
                    byte[] b = File.ReadAllBytes(file);
                    return new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) { name = name };
                }
            }
            return null;
        }

        static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

        // Seconds of sound: the data chunk's size over the format chunk's byte rate.
        static float WavLength(byte[] b)
        {
            int byteRate = 0, dataSize = 0;
            for (int at = 12; at + 8 <= b.Length; )
            {
                string id = System.Text.Encoding.ASCII.GetString(b, at, 4);
                int size = BitConverter.ToInt32(b, at + 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(b, at + 16);
                else if (id == "data") dataSize = size;
                at += 8 + size + (size & 1);
            }
            return byteRate > 0 ? (float)dataSize / byteRate : 0f;
        }
    }
}
