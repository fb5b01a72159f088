// The loop of the engine stand-in (not an engine type): it holds the one static world, runs frames
// (Start, FixedUpdate with the physics step, Update, Invoke, coroutines, LateUpdate, OnGUI, end of frame),
// destroys at the end of the frame and loads scenes from the table that the host fills.
// The host (start program or a test) drives it through the public members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Length of one frame and of one fixed step, in seconds at time scale 1.</summary>
        public const float FrameStep = 0.02f;

        /// <summary>Scene table: Application.LoadLevel(name) runs the builder stored under name.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        /// <summary>Set by Application.Quit; the host's loop ends on it.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Folder of Application.persistentDataPath; a test may point it elsewhere.</summary>
        public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "standin-persistent");

        /// <summary>The game's Resources folder that Resources.Load reads.</summary>
        public static string ResourcesPath = FindResources();

        /// <summary>Clears stand-in state kept outside the objects (input, physics settings, plug-ins).</summary>
        internal static event Action Resetting;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<Action> nextFrame = new List<Action>();
        static string levelToLoad;
        static float fixedAccumulator;

        class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
            public float rate;
        }

        static string FindResources()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            {
                string candidate = Path.Combine(d.FullName, "003_Assets", "Resources");
                if (Directory.Exists(candidate)) return candidate;
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "003_Assets", "Resources");
        }

        /// <summary>Empties the world and sets time, input and settings back to their start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) go.destroyed = true;
            foreach (MonoBehaviour b in behaviours) b.destroyed = true;
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            toDestroy.Clear();
            nextFrame.Clear();
            Scenes.Clear();
            levelToLoad = null;
            fixedAccumulator = 0f;
            QuitRequested = false;
            Application.loadedLevelName = "";
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            if (Resetting != null) Resetting();
        }

        /// <summary>Presses a key (or mouse button, KeyCode.Mouse0 + n) for the next frame; it is released at the one after.</summary>
        public static void Press(KeyCode key)
        {
            Input.down.Add(key);
            Input.held.Add(key);
        }

        /// <summary>Sets the touches of the next frame.</summary>
        public static void Touches(params Touch[] touches) { Input.touches.AddRange(touches); }

        /// <summary>Runs frames until the count is reached or Application.Quit is called.</summary>
        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void RunSeconds(float seconds) { Run(Mathf.CeilToInt(seconds / FrameStep - 0.001f)); }

        /// <summary>One frame of the loop.</summary>
        public static void Frame()
        {
            // Every frame here lasts exactly FrameStep before time scaling, so time moves in even
            // steps. In Unity, a frame's length follows the real time the frame took.
            float dt = FrameStep * Time.timeScale;
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameStep;
            Time.realtimeSinceStartup += FrameStep;
            Time.time += dt;
            Time.frameDelta = dt;

            Action[] arrived = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action message in arrived) message();
            RunStarts();
            fixedAccumulator += dt;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Call("FixedUpdate");
                foreach (GameObject go in objects.ToArray())
                {
                    if (!go.activeInHierarchy) continue;
                    foreach (Component c in go.components.ToArray()) if (c) c.EngineFixedStep();
                }
                Resume(c => c.waitFor is WaitForFixedUpdate);
                Time.inFixedStep = false;
                RunStarts();
            }
            Call("Update");
            RunInvokes();
            Resume(c => c.waitFor == null ? c.resumeAt < Time.frameCount
                : c.waitFor is WaitForSeconds ? Time.time >= c.resumeAt
                : c.waitFor is Coroutine ? ((Coroutine)c.waitFor).done
                : !(c.waitFor is WaitForFixedUpdate || c.waitFor is WaitForEndOfFrame) && c.resumeAt < Time.frameCount);
            Call("LateUpdate");
            // OnGUI runs once per frame here. Unity calls it several times a frame, once for each
            // GUI event such as layout and repaint.
            Call("OnGUI");
            Resume(c => c.waitFor is WaitForEndOfFrame);
            EndOfFrame();
            Input.EndFrame();
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.live || b.started || !b) continue;
                b.started = true;
                IEnumerator routine = Messages.Call(b, "Start", null) as IEnumerator;
                if (routine != null) StartCoroutine(b, routine, "Start");
            }
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.live && b.started && b) Messages.Call(b, message, null);
            }
        }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> pair in toDestroy.ToArray())
            {
                if (pair.Value > Time.time) continue;
                toDestroy.Remove(pair);
                DestroyNow(pair.Key);
            }
            if (levelToLoad == null) return;
            string level = levelToLoad;
            levelToLoad = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (go && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            }
            Application.loadedLevelName = level;
            Action build;
            if (Scenes.TryGetValue(level, out build)) build();
            else Debug.LogError("Level '" + level + "' couldn't be loaded because it is not in the scene table");
        }

        internal static void LoadLevel(string name) { levelToLoad = name; }

        /// <summary>Runs the action at the start of the next frame, as a message from outside the engine arrives.</summary>
        internal static void NextFrame(Action message) { nextFrame.Add(message); }

        internal static IEnumerable<GameObject> Objects() { return objects.ToArray(); }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Register(MonoBehaviour b) { behaviours.Add(b); }

        internal static void Activate(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Messages.Call(b, "Awake", null);
                if (!b || !b.gameObject.activeInHierarchy) return;
            }
            if (b.enabled && !b.live)
            {
                b.live = true;
                Messages.Call(b, "OnEnable", null);
            }
        }

        internal static void Deactivate(MonoBehaviour b, bool objectInactive)
        {
            if (objectInactive) StopCoroutines(b, c => true);
            if (!b.live) return;
            b.live = false;
            Messages.Call(b, "OnDisable", null);
        }

        internal static void ScheduleDestroy(Object obj, float at)
        {
            toDestroy.Add(new KeyValuePair<Object, float>(obj, at));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> subtree = go.Subtree();
                subtree.Reverse();
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (GameObject g in subtree)
                {
                    foreach (Component c in g.components.ToArray()) DestroyComponent(c);
                    objects.Remove(g);
                    g.destroyed = true;
                }
                return;
            }
            Component component = obj as Component;
            // Destroying a Transform is silently ignored here. Unity logs an error saying the
            // Transform can't be destroyed and the game object should be destroyed instead.
            if (component is Transform) return;
            if (component != null)
            {
                component.gameObject.components.Remove(component);
                DestroyComponent(component);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                Deactivate(b, true);
                if (b.awoken) Messages.Call(b, "OnDestroy", null);
                behaviours.Remove(b);
                invokes.RemoveAll(i => i.owner == b);
            }
            c.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            object current = c.routine.Current;
            c.resumeAt = Time.frameCount;
            if (current is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)current).seconds;
            if (current is IEnumerator) current = StartCoroutine(c.owner, (IEnumerator)current, null);
            c.waitFor = current;
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || !coroutines.Contains(c)) continue;
                if (!c.owner) { c.done = true; coroutines.Remove(c); continue; }
                if (ready(c)) Step(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner != owner || !which(c)) continue;
                c.done = true;
                coroutines.Remove(c);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new PendingInvoke { owner = owner, method = method, at = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (PendingInvoke i in invokes.OrderBy(i => i.at).ToArray())
            {
                if (i.at > Time.time || !invokes.Contains(i)) continue;
                if (i.rate > 0f) i.at += i.rate;
                else invokes.Remove(i);
                if (i.owner) Messages.Call(i.owner, i.method, null);
            }
        }

        /// <summary>Delivers Application.Quit's message to every live behaviour.</summary>
        internal static void Quit()
        {
            QuitRequested = true;
            Call("OnApplicationQuit");
        }
    }
}
