// Stand-in for the Unity player loop (Unity itself can't be had here): it keeps the scene's
// objects, calls the scripts' messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable,
// OnDestroy, OnApplicationPause, OnApplicationQuit), runs coroutines, destroys at frame end and
// loads the scenes and prefabs that the host registers. One frame is 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        private static readonly List<GameObject> s_roots = new List<GameObject>();
        private static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Func<GameObject>> s_prefabBuilders = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
        private static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        private static int s_building;
        private static int s_buildingAsset;
        private static string s_pendingLevel;
        private static readonly List<Action> s_nextFrame = new List<Action>();

        /// <summary>The screen: texts that the host prints, alerts, opened addresses.</summary>
        public static TextWriter Output = Console.Out;

        /// <summary>What the game logs through Debug.</summary>
        public static TextWriter Log = Console.Error;

        /// <summary>Exceptions thrown by the scripts' messages and coroutines, logged as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static bool QuitRequested { get; internal set; }

        #region Scenes and prefabs
        /// <summary>Registers the builder of a scene that Application.LoadLevel(name) loads.</summary>
        public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

        /// <summary>Registers the builder of a prefab that Resources.Load(path) returns.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            s_prefabBuilders[path] = build;
            s_prefabs.Remove(path);
        }

        internal static GameObject LoadPrefab(string path)
        {
            GameObject g;
            if (s_prefabs.TryGetValue(path, out g) && !Object.IsNull(g)) return g;
            Func<GameObject> build;
            if (!s_prefabBuilders.TryGetValue(path, out build)) return null;
            g = Asset(build);
            s_prefabs[path] = g;
            return g;
        }

        /// <summary>Builds an asset, such as a prefab: its objects are outside the scene, and no
        /// message is sent to their scripts until a copy is instantiated.</summary>
        public static GameObject Asset(Func<GameObject> build)
        {
            s_buildingAsset++;
            try { return build(); }
            finally { s_buildingAsset--; }
        }

        /// <summary>Builds objects as a scene file would hold them: their scripts awake when the
        /// build ends, after every field has been set.</summary>
        public static T Build<T>(Func<T> build)
        {
            s_building++;
            try { return build(); }
            finally
            {
                if (--s_building == 0) AwakenAll();
            }
        }

        public static void Build(Action build) { Build<object>(() => { build(); return null; }); }

        /// <summary>Loads a scene now: every object not kept by DontDestroyOnLoad is destroyed.</summary>
        public static void LoadScene(string name)
        {
            Action build;
            if (!s_scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded");
                return;
            }
            foreach (GameObject g in s_roots.ToArray())
            {
                if (!g.m_keep) DestroyNow(g);
            }
            Application.s_loadedLevelName = name;
            Time.s_levelLoadTime = Time.time;
            Build(build);
        }

        internal static void RequestLevel(string name) { s_pendingLevel = name; }

        /// <summary>Runs an answer of a service at the start of the next frame, as a plugin's
        /// callback arrives after the call that asked for it has returned.</summary>
        public static void NextFrame(Action a) { s_nextFrame.Add(a); }
        #endregion

        #region Frames
        /// <summary>Runs one frame: Start, Update, coroutines, animation, LateUpdate, then the
        /// destroys and the level load that the frame asked for.</summary>
        public static void Step()
        {
            Time.s_frameCount++;
            // Each frame adds exactly 1/60 s times timeScale to the game time, so deltaTime never
            // varies; in Unity it is the measured length of the last frame.
            Time.s_deltaTime = FrameTime * Time.timeScale;
            Time.s_time += Time.s_deltaTime;
            Time.s_realtime += FrameTime;
            Action[] later = s_nextFrame.ToArray();
            s_nextFrame.Clear();
            foreach (Action a in later) a();

            List<MonoBehaviour> all = Behaviours();
            foreach (MonoBehaviour b in all)
            {
                if (!b.m_started && IsRunning(b))
                {
                    b.m_started = true;
                    object r = Call(b, "Start", null);
                    if (r is IEnumerator e) StartCoroutine(b, e, null);
                }
            }
            foreach (MonoBehaviour b in all) if (b.m_started && IsRunning(b)) Call(b, "Update", null);
            foreach (MonoBehaviour b in all)
            {
                if (Object.IsNull(b) || !b.m_gameObject.activeInHierarchy) continue;
                foreach (Coroutine c in b.m_coroutines.ToArray()) Advance(c);
            }
            foreach (GameObject g in AllObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.m_components.ToArray())
                {
                    if (!Object.IsNull(c) && (!(c is Behaviour bh) || bh.m_enabled)) c.Tick(Time.s_deltaTime);
                }
            }
            foreach (MonoBehaviour b in all) if (b.m_started && IsRunning(b)) Call(b, "LateUpdate", null);

            foreach (KeyValuePair<Object, float> d in s_destroyQueue.ToArray())
            {
                if (d.Value <= Time.time)
                {
                    s_destroyQueue.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            if (s_pendingLevel != null)
            {
                string level = s_pendingLevel;
                s_pendingLevel = null;
                LoadScene(level);
            }
            Input.EndFrame();
        }

        /// <summary>Runs frames for that many seconds of real time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>The phone pauses the game (OnApplicationPause).</summary>
        public static void Pause(bool paused) { SendToAll("OnApplicationPause", paused); }

        /// <summary>The player leaves the game for another app and comes back.</summary>
        public static void LeaveAndComeBack()
        {
            Pause(true);
            Pause(false);
        }

        /// <summary>The program ends: OnApplicationQuit, and PlayerPrefs are written.</summary>
        public static void Quit()
        {
            // Only OnApplicationQuit is sent before the prefs are written; Unity, on quitting,
            // also destroys every object, so its scripts get OnDisable and OnDestroy, which this
            // method does not call.
            SendToAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        private static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour b in Behaviours()) if (!Object.IsNull(b) && b.m_gameObject.activeInHierarchy) Call(b, message, arg);
        }

        /// <summary>Forgets every object, the time, the input and the cached PlayerPrefs, for a new start.</summary>
        public static void Reset()
        {
            foreach (GameObject g in s_roots.ToArray()) MarkDestroyed(g.transform);
            s_roots.Clear();
            s_prefabs.Clear();
            s_destroyQueue.Clear();
            s_pendingLevel = null;
            s_nextFrame.Clear();
            s_building = 0;
            s_buildingAsset = 0;
            Errors.Clear();
            QuitRequested = false;
            Time.Reset();
            Input.EndFrame();
            PlayerPrefs.s_values = null;
            Random.s_random = Random.NewRandom();
            Application.s_loadedLevelName = "";
            RenderSettings.Reset();
        }

        private static bool IsRunning(MonoBehaviour b)
        {
            return !Object.IsNull(b) && b.m_enabled && b.m_awoken && b.m_gameObject.activeInHierarchy;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject g in AllObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.m_components) if (c is MonoBehaviour b) all.Add(b);
            }
            return all;
        }

        /// <summary>Every object of the scene, in hierarchy order.</summary>
        public static List<GameObject> AllObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject g in s_roots.ToArray()) Walk(g.transform, all);
            return all;
        }

        private static void Walk(Transform t, List<GameObject> all)
        {
            all.Add(t.m_gameObject);
            foreach (Transform c in t.m_children) Walk(c, all);
        }

        #endregion

        #region Life cycle
        internal static void Register(GameObject g)
        {
            if (s_buildingAsset > 0)
            {
                g.m_isAsset = true;
                return;
            }
            s_roots.Add(g);
        }

        internal static void AddRoot(GameObject g) { if (!g.m_isAsset && !s_roots.Contains(g)) s_roots.Add(g); }

        internal static void RemoveRoot(GameObject g) { s_roots.Remove(g); }

        internal static void ComponentAdded(Component c)
        {
            if (c.m_gameObject.m_isAsset || s_building > 0) return;
            if (c is MonoBehaviour b && c.m_gameObject.activeInHierarchy) Awaken(b);
        }

        internal static void ActiveChanged(GameObject g, bool wasActive)
        {
            if (g.m_isAsset || s_building > 0) return;
            bool now = g.activeInHierarchy;
            if (now == wasActive) return;
            List<GameObject> tree = new List<GameObject>();
            Walk(g.transform, tree);
            foreach (GameObject o in tree)
            {
                foreach (Component c in o.m_components.ToArray())
                {
                    if (!(c is MonoBehaviour b)) continue;
                    if (now && o.activeInHierarchy) Awaken(b);
                    else if (!now) Disable(b, true);
                }
            }
        }

        internal static void EnabledChanged(Behaviour bh)
        {
            if (!(bh is MonoBehaviour b) || !b.m_awoken || !b.m_gameObject.activeInHierarchy || s_building > 0) return;
            if (b.m_enabled) Enable(b);
            else Disable(b, false);
        }

        private static void AwakenAll()
        {
            foreach (GameObject g in AllObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.m_components.ToArray()) if (c is MonoBehaviour b) Awaken(b);
            }
        }

        private static void Awaken(MonoBehaviour b)
        {
            if (!b.m_awoken)
            {
                b.m_awoken = true;
                Call(b, "Awake", null);
            }
            if (b.m_enabled) Enable(b);
        }

        private static void Enable(MonoBehaviour b)
        {
            if (b.m_onEnabled || Object.IsNull(b) || !b.m_gameObject.activeInHierarchy) return;
            b.m_onEnabled = true;
            Call(b, "OnEnable", null);
        }

        private static void Disable(MonoBehaviour b, bool stopCoroutines)
        {
            if (stopCoroutines) b.StopAllCoroutines();
            if (!b.m_onEnabled) return;
            b.m_onEnabled = false;
            Call(b, "OnDisable", null);
        }

        internal static void QueueDestroy(Object o, float delay) { s_destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + delay)); }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject g)
            {
                List<GameObject> tree = new List<GameObject>();
                Walk(g.transform, tree);
                foreach (GameObject t in tree)
                {
                    foreach (Component c in t.m_components.ToArray()) if (c is MonoBehaviour b) Disable(b, true);
                }
                foreach (GameObject t in tree)
                {
                    foreach (Component c in t.m_components.ToArray())
                    {
                        if (c is MonoBehaviour b && b.m_awoken && !b.m_destroyed) Call(b, "OnDestroy", null);
                    }
                }
                Transform tr = g.transform;
                if (tr.m_parent != null) tr.m_parent.m_children.Remove(tr);
                tr.m_parent = null;
                s_roots.Remove(g);
                MarkDestroyed(tr);
            }
            else if (o is Component c && !(o is Transform))
            {
                if (c is MonoBehaviour b)
                {
                    Disable(b, true);
                    if (b.m_awoken) Call(b, "OnDestroy", null);
                }
                c.m_gameObject.m_components.Remove(c);
                c.m_destroyed = true;
            }
            else
            {
                // A Transform also lands here and is only marked destroyed, with no message; Unity
                // refuses to destroy a Transform and logs an error that names the GameObject.
                o.m_destroyed = true;
            }
        }

        private static void MarkDestroyed(Transform t)
        {
            t.m_gameObject.m_destroyed = true;
            foreach (Component c in t.m_gameObject.m_components)
            {
                c.m_destroyed = true;
                if (c is MonoBehaviour b) b.m_coroutines.Clear();
            }
            foreach (Transform c in t.m_children) MarkDestroyed(c);
        }
        #endregion

        #region Messages
        /// <summary>Finds a message method by name on the script's class or its bases, any access.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo m;
            if (s_methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
            {
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (candidate.Name == name && candidate.GetParameters().Length == argCount)
                    {
                        m = candidate;
                        break;
                    }
                }
            }
            s_methods[key] = m;
            return m;
        }

        /// <summary>Calls a message if the script has it; an exception is logged as Unity does.</summary>
        internal static object Call(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 1) ?? FindMethod(b.GetType(), name, 0);
            if (m == null) return null;
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        /// <summary>SendMessage's lookup: true when the script had the method.</summary>
        internal static bool CallMessage(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = arg != null ? FindMethod(b.GetType(), name, 1) ?? FindMethod(b.GetType(), name, 0) : FindMethod(b.GetType(), name, 0) ?? FindMethod(b.GetType(), name, 1);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e) StartCoroutine(b, e, null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
            return true;
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogException(e);
        }

        internal static IEnumerator InvokeLater(MonoBehaviour b, string name, float time)
        {
            // With a delay of zero or less, the method runs at once, inside the StartCoroutine
            // call that asked for it; Unity's Invoke never calls back inside the call and waits
            // for its own later pass.
            if (time > 0) yield return new WaitForSeconds(time);
            CallMessage(b, name, null);
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine, methodName);
            owner.m_coroutines.Add(c);
            Advance(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            while (!c.m_done)
            {
                if (c.m_wait is Coroutine inner && !inner.m_done) return;
                if (c.m_wait is WWW www && !www.isDone) return;
                if (c.m_resumeFrame > Time.frameCount || c.m_resumeTime > Time.time) return;
                c.m_wait = null;
                IEnumerator top = c.m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    c.Stop();
                    return;
                }
                if (c.m_done) return;
                if (!more)
                {
                    c.m_stack.Pop();
                    if (c.m_stack.Count == 0) c.Stop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.m_stack.Push(nested);
                    continue;
                }
                c.m_resumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds ws) c.m_resumeTime = Time.time + ws.m_Seconds;
                else if (y is Coroutine || y is WWW) c.m_wait = y;
                return;
            }
        }
        #endregion
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>
    /// Advance has no case for this type, so a coroutine that yields it resumes on the next frame
    /// after Update, as with yield null; Unity resumes it at the end of the same frame, after
    /// rendering.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal readonly string m_methodName;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal int m_resumeFrame;
        internal float m_resumeTime;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_owner = owner;
            m_routine = routine;
            m_methodName = methodName;
            m_stack.Push(routine);
        }

        internal void Stop()
        {
            m_done = true;
            m_owner.m_coroutines.Remove(this);
        }
    }
}
