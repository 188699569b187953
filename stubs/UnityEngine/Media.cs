// Stand-in for Unity's cameras, renderers, sound, animation and particles (Unity itself can't be
// had here): no pixels and no sound, but their state is real. A sound plays for its clip's
// length and is printed on standard error through Debug.Log (its name, samples and peak), an
// animation clip runs for its length, calls its events by SendMessage and stops, a particle
// system plays for its duration.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float depth;

        public static Camera main
        {
            get
            {
                GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
                return g == null ? null : g.GetComponent<Camera>();
            }
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public Color GetColor(string property)
        {
            Color c;
            return m_colors.TryGetValue(property, out c) ? c : Color.white;
        }

        public void SetColor(string property, Color c) { m_colors[property] = c; }

        public void SetTextureOffset(string property, Vector2 offset) { m_offsets[property] = offset; }
    }

    public class Renderer : Component
    {
        [NonSerialized] private Material m_material;

        public bool enabled = true;

        public Material material
        {
            get { return m_material ?? (m_material = new Material()); }
            set { m_material = value; }
        }
    }

    public enum AudioType { UNKNOWN = 0, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

    /// <summary>A sound: its samples are kept, so its length is real.</summary>
    public class AudioClip : Object
    {
        private float[] m_data;
        private int m_channels = 1;
        private int m_frequency = 44100;

        public AudioClip() { m_data = new float[0]; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool is3D, bool stream)
        {
            return new AudioClip { name = name, m_data = new float[lengthSamples * channels], m_channels = channels, m_frequency = frequency };
        }

        /// <summary>A silent clip of that many seconds, for the host.</summary>
        public static AudioClip Silent(string name, float seconds)
        {
            return Create(name, (int)(seconds * 100), 1, 100, false, false);
        }

        public float length { get { return m_data.Length / (float)m_channels / m_frequency; } }
        public int samples { get { return m_data.Length / m_channels; } }
        public int channels { get { return m_channels; } }
        public int frequency { get { return m_frequency; } }
        public bool isReadyToPlay { get { return true; } }

        /// <summary>The loudest sample, as a magnitude.</summary>
        internal float peak
        {
            get
            {
                float p = 0f;
                foreach (float f in m_data) p = Math.Max(p, Math.Abs(f));
                return p;
            }
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            Array.Copy(m_data, offsetSamples * m_channels, data, 0, Math.Min(data.Length, m_data.Length - offsetSamples * m_channels));
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, m_data, offsetSamples * m_channels, Math.Min(data.Length, m_data.Length - offsetSamples * m_channels));
            return true;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] private float m_left;
        [NonSerialized] private readonly List<float> m_oneShots = new List<float>();
        [NonSerialized] private bool m_paused;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public int priority = 128;

        /// <summary>Every clip that was started, for a reader of what was heard.</summary>
        [NonSerialized] public readonly List<AudioClip> played = new List<AudioClip>();

        public bool isPlaying { get { return (m_left > 0f && !m_paused) || m_oneShots.Count > 0; } }
        public float time;

        public void Play()
        {
            m_paused = false;
            if (clip == null) return;
            Heard(clip);
            m_left = clip.length > 0f ? clip.length : Engine.FrameTime;
        }

        /// <summary>
        /// The delay is ignored and the clip starts at once. Unity waits that many samples before
        /// starting the sound.
        /// </summary>
        public void Play(ulong delay) { Play(); }

        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }

        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            if (c == null) return;
            Heard(c);
            m_oneShots.Add(c.length > 0f ? c.length : Engine.FrameTime);
        }

        private void Heard(AudioClip c)
        {
            played.Add(c);
            Debug.Log("[audio] " + c.name + ", " + c.samples + " samples, peak " + c.peak.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
        }

        public void Stop()
        {
            m_left = 0f;
            m_paused = false;
            m_oneShots.Clear();
        }

        public void Pause() { m_paused = true; }

        internal override void Tick(float deltaTime)
        {
            // The deltaTime argument is not used: each tick advances sounds by Engine.FrameTime.
            // Pitch never changes the pace here, whereas Unity plays a clip faster or slower with
            // pitch.
            float dt = Engine.FrameTime;
            if (m_left > 0f && !m_paused)
            {
                m_left -= dt;
                time = clip == null ? 0f : clip.length - m_left;
                if (m_left <= 0f && loop && clip != null) m_left = clip.length;
            }
            for (int i = m_oneShots.Count - 1; i >= 0; i--)
            {
                m_oneShots[i] -= dt;
                if (m_oneShots[i] <= 0f) m_oneShots.RemoveAt(i);
            }
        }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class AnimationEvent
    {
        public string functionName;
        public float time;
        public string stringParameter;
        public int intParameter;
        public float floatParameter;
    }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
        public List<AnimationEvent> events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent e) { events.Add(e); }
    }

    public class AnimationState
    {
        internal AnimationClip m_clip;

        public string name { get { return m_clip.name; } }
        public AnimationClip clip { get { return m_clip; } }
        public float length { get { return m_clip.length; } }
        public float time;
        public float speed = 1f;
        public bool enabled;
        public WrapMode wrapMode;
    }

    /// <summary>Legacy animation: clips by name; the playing one runs for its length and calls
    /// its events on its object's scripts.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public List<AnimationClip> clips = new List<AnimationClip>();
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        [NonSerialized] private readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

        private AnimationState State(string name)
        {
            AnimationState s;
            if (m_states.TryGetValue(name, out s)) return s;
            AnimationClip c = clips.Find(x => x != null && x.name == name);
            if (c == null && clip != null && clip.name == name) c = clip;
            if (c == null) return null;
            s = new AnimationState { m_clip = c, wrapMode = c.wrapMode };
            m_states[name] = s;
            return s;
        }

        public AnimationState this[string name] { get { return State(name); } }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = State(name);
            return s == null ? null : s.m_clip;
        }

        public bool isPlaying { get { foreach (AnimationState s in m_states.Values) if (s.enabled) return true; return false; } }

        public bool IsPlaying(string name)
        {
            AnimationState s;
            return m_states.TryGetValue(name, out s) && s.enabled;
        }

        public bool Play() { return clip != null && Play(clip.name); }

        public bool Play(string name)
        {
            AnimationState s = State(name);
            if (s == null) return false;
            foreach (AnimationState other in m_states.Values) other.enabled = false;
            s.time = 0f;
            s.enabled = true;
            return true;
        }

        public bool Play(AnimationPlayMode mode) { return Play(); }

        public void Stop()
        {
            foreach (AnimationState s in m_states.Values) { s.enabled = false; s.time = 0f; }
        }

        public void Stop(string name)
        {
            AnimationState s;
            if (m_states.TryGetValue(name, out s)) { s.enabled = false; s.time = 0f; }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (AnimationClip c in clips) State(c.name);
            return new List<AnimationState>(m_states.Values).GetEnumerator();
        }

        /// <summary>The event's parameter of the type that the receiving method takes, as Unity passes it.</summary>
        private object EventArgument(AnimationEvent e)
        {
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
            {
                System.Reflection.MethodInfo m = Engine.FindMethod(b.GetType(), e.functionName, 1);
                if (m == null) continue;
                Type t = m.GetParameters()[0].ParameterType;
                return t == typeof(int) ? e.intParameter : t == typeof(float) ? e.floatParameter : t == typeof(AnimationEvent) ? e : (object)e.stringParameter;
            }
            return null;
        }

        internal override void Tick(float deltaTime)
        {
            foreach (AnimationState s in new List<AnimationState>(m_states.Values))
            {
                if (!s.enabled) continue;
                float from = s.time;
                s.time += deltaTime * s.speed;
                foreach (AnimationEvent e in s.m_clip.events.ToArray())
                {
                    if (e.time >= from && e.time < s.time || (e.time >= s.length && s.time >= s.length && from < s.length))
                    {
                        gameObject.SendMessage(e.functionName, EventArgument(e), SendMessageOptions.DontRequireReceiver);
                    }
                }
                if (s.time >= s.length)
                {
                    WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                    if (w == WrapMode.Loop || w == WrapMode.PingPong) s.time -= s.length > 0 ? s.length : s.time;
                    else if (w != WrapMode.ClampForever) s.enabled = false;
                }
            }
        }
    }

    public enum AnimationPlayMode { Stop = 0, Queue = 1, Mix = 2 }

    public class ParticleSystem : Component
    {
        [NonSerialized] private float m_left;

        public float duration = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public float playbackSpeed = 1f;
        public float startDelay;
        public float startSize = 1f;

        public bool isPlaying { get { return m_left > 0f || (loop && m_looping); } }
        [NonSerialized] private bool m_looping;

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            m_left = startDelay + duration;
            m_looping = true;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false);
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            m_left = 0f;
            m_looping = false;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Stop(false);
        }

        /// <summary>
        /// This does nothing, since no particles are kept, so there are none to remove as Unity's
        /// Clear does.
        /// </summary>
        public void Clear() { }

        internal override void Tick(float deltaTime)
        {
            if (m_left > 0f) m_left -= deltaTime * playbackSpeed;
        }
    }

    /// <summary>A web fetch. No network here: an address is read from the setting GAME_WWW_ROOT
    /// (a local folder or a local server) when it is set; otherwise it fails.</summary>
    public class WWW
    {
        private readonly string m_url;
        private byte[] m_bytes;
        private string m_error;
        private bool m_done;

        public WWW(string url)
        {
            m_url = url;
            // The fetch runs to completion inside the constructor, so isDone is already true when
            // the constructor returns. Unity's WWW downloads in the background and sets isDone
            // later.
            Fetch();
        }

        private void Fetch()
        {
            try
            {
                m_bytes = WebSource.Fetch(m_url);
            }
            catch (Exception e)
            {
                m_error = e.Message;
            }
            m_done = true;
        }

        public string url { get { return m_url; } }
        public bool isDone { get { return m_done; } }
        public string error { get { return m_error; } }
        public byte[] bytes { get { return m_bytes; } }
        public string text { get { return m_bytes == null ? "" : System.Text.Encoding.UTF8.GetString(m_bytes); } }

        /// <summary>
        /// threeD, stream and audioType are not passed on, so WebSource.DecodeAudio gets only the
        /// bytes. Unity uses audioType to choose how to decode the data.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) { return WebSource.DecodeAudio(m_bytes); }
    }
}
