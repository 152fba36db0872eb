// Headless player for the engine stand-in: runs scene builders and frames in game time, sends the
// MonoBehaviour messages by reflection, runs coroutines and Invoke, destroys at the end of the frame and
// replaces scenes at the end of the frame. Used by the host and the tests.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        internal sealed class InvokeCall
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double at;
            internal int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Component> held = new List<Component>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, AsyncOperation>> additive = new List<KeyValuePair<string, AsyncOperation>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static string pendingLevel;
        static bool quitPending, anyDestroyed;

        /// <summary>Game time of one frame (at timeScale 1).</summary>
        public static float FrameTime = 1f / 30f;
        public static bool IsQuit { get; private set; }
        static bool InFrame { get; set; }
        /// <summary>True while a scene builder runs: Awake/OnEnable wait and go out in creation order after it.</summary>
        public static bool BuildingScene { get; private set; }
        public static string LoadedLevel { get; private set; } = "";

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

        /// <summary>Replaces the scene now (objects kept by DontDestroyOnLoad stay).</summary>
        public static void LoadScene(string name) { Build(name, true); }

        internal static void RequestLoad(string name) { pendingLevel = name; }

        internal static AsyncOperation RequestAdditive(string name)
        {
            var op = new AsyncOperation();
            additive.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        // Builds the scene; replace first destroys the root objects not kept by DontDestroyOnLoad.
        static void Build(string name, bool replace)
        {
            Action builder;
            if (!scenes.TryGetValue(name, out builder)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered"); return; }
            if (replace) { DestroyRoots(false); LoadedLevel = name; }
            BuildingScene = true;
            try { builder(); }
            finally { BuildingScene = false; }
            Component[] list = held.ToArray();
            held.Clear();
            Array.Sort(list, (a, b) => a.GetInstanceID().CompareTo(b.GetInstanceID()));
            foreach (Component c in list) { c.held = false; Activate(c); }
        }

        /// <summary>Objects active in the hierarchy, in creation order.</summary>
        public static List<GameObject> ActiveObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject g in objects) if (g.activeInHierarchy) list.Add(g);
            return list;
        }

        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();

        /// <summary>The key is down for the next frame only.</summary>
        public static void PressKey(KeyCode key) { keys.Add(key); }

        /// <summary>One touch that begins in the next frame.</summary>
        public static void Touch(Vector2 screenPos)
        {
            touches.Add(new Touch { position = screenPos, phase = TouchPhase.Began });
        }

        /// <summary>Runs frames until that many seconds have passed (unscaled; Time.timeScale speeds game time up).</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4); n > 0 && !IsQuit; n--) Step();
        }

        /// <summary>One frame: input, Start, fixed steps, Update, Invoke, coroutines, LateUpdate,
        /// end of frame, destroys, scene loads.</summary>
        public static void Step()
        {
            if (IsQuit) return;
            InFrame = true;
            try
            {
                Time.BeginFrame(FrameTime);
                Input.BeginFrame(keys, touches);
                keys.Clear();
                touches.Clear();
                // During a frame components are only added (removed at its end): those past count came in this pass.
                int count = components.Count;
                for (int i = 0; i < count; i++)
                {
                    Component c = components[i];
                    if (c.destroyed || !c.enabledSent || c.started) continue;
                    c.started = true;
                    c.update = FindMethod(c.GetType(), "Update", Type.EmptyTypes);
                    c.lateUpdate = FindMethod(c.GetType(), "LateUpdate", Type.EmptyTypes);
                    // Start is called like any other message, so an IEnumerator Start builds its
                    // iterator and drops it, and its body never runs; Unity runs such a Start as a
                    // coroutine.
                    Send(c, "Start");
                }
                for (int n = 0; Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-6; n++)
                {
                    if (n == 10) { Time.fixedNow = Time.now; break; }
                    Time.fixedNow += Time.fixedDeltaTime;
                    Time.fixedStep++;
                    Time.inFixed = true;
                    // A fixed step here only resumes coroutines that wait on WaitForFixedUpdate;
                    // no FixedUpdate message is sent to components, unlike Unity, which calls
                    // FixedUpdate on every enabled behaviour in each step.
                    try { Resume(Coroutine.Wait.Fixed); }
                    finally { Time.inFixed = false; }
                }
                Message(false);
                RunInvokes();
                Resume(Coroutine.Wait.Frame);
                Resume(Coroutine.Wait.Seconds);
                Message(true);
                Resume(Coroutine.Wait.EndOfFrame);
                FlushDestroy();
                for (int guard = 0; guard < 8 && (pendingLevel != null || additive.Count > 0); guard++)
                {
                    string level = pendingLevel;
                    pendingLevel = null;
                    if (level != null) LoadScene(level);
                    var adds = additive.ToArray();
                    additive.Clear();
                    foreach (var a in adds) { Build(a.Key, false); a.Value.isDone = true; }
                    FlushDestroy();
                }
                coroutines.RemoveAll(co => co.done);
                if (anyDestroyed)
                {
                    anyDestroyed = false;
                    objects.RemoveAll(g => g.destroyed);
                    components.RemoveAll(c => c.destroyed);
                }
            }
            finally
            {
                Input.EndFrame();
                InFrame = false;
            }
            if (quitPending) Quit();
        }

        // Update or LateUpdate, to the components there at its start that have it.
        static void Message(bool late)
        {
            int count = components.Count;
            for (int i = 0; i < count; i++)
            {
                Component c = components[i];
                MethodInfo m = late ? c.lateUpdate : c.update;
                if (m != null && !c.destroyed && c.started && c.enabledSent) Call(m, c, null);
            }
        }

        static void Resume(Coroutine.Wait phase)
        {
            foreach (Coroutine co in coroutines.ToArray()) if (co.Ready(phase)) co.Advance();
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in invokes.ToArray())
            {
                if (call.owner.destroyed) { invokes.Remove(call); continue; }
                if (call.frame >= Time.frameCount || Time.now + 1e-6 < call.at) continue;
                invokes.Remove(call);
                MethodInfo m = FindMethod(call.owner.GetType(), call.method, Type.EmptyTypes);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called."); continue; }
                Call(m, call.owner, null);
            }
        }

        /// <summary>Application.Quit: OnApplicationQuit to every object, then they are destroyed and PlayerPrefs saved.</summary>
        public static void Quit()
        {
            if (IsQuit) return;
            if (InFrame) { quitPending = true; return; }
            quitPending = false;
            foreach (Component c in components.ToArray()) if (!c.destroyed && c.awoken) Send(c, "OnApplicationQuit");
            DestroyRoots(true);
            PlayerPrefs.Save();
            IsQuit = true;
        }

        /// <summary>Drops every object (each then equals null), scene, coroutine, the PlayerPrefs cache,
        /// input, time and random state: a fresh start for the next program in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            held.Clear(); scenes.Clear(); additive.Clear(); keys.Clear(); touches.Clear();
            pendingLevel = null;
            quitPending = anyDestroyed = IsQuit = InFrame = BuildingScene = false;
            LoadedLevel = "";
            Time.Reset();
            Input.EndFrame();
            PlayerPrefs.Drop();
            Resources.Drop();
            Random.InitState(0);
        }

        // ---- life cycle ----

        internal static void Activate(Component c)
        {
            if (BuildingScene)
            {
                if (!c.held) { c.held = true; held.Add(c); }
                return;
            }
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
                if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            }
            if (!c.enabledSent && c.IsEnabled)
            {
                c.enabledSent = true;
                Send(c, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject root, bool active)
        {
            var list = new List<Component>();
            foreach (GameObject g in root.Tree()) if (!active || g.activeInHierarchy) list.AddRange(g.components);
            foreach (Component c in list)
            {
                if (active) Activate(c);
                else Deactivate(c);
            }
        }

        internal static void Deactivate(Component c)
        {
            if (c.enabledSent)
            {
                c.enabledSent = false;
                Send(c, "OnDisable");
            }
            if (c is MonoBehaviour mb && !c.gameObject.activeInHierarchy) Coroutine.StopAll(mb);
        }

        static void DestroyRoots(bool all)
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && (object)g.transform.parent == null && (all || !g.keepOnLoad)) DestroyNow(g);
        }

        static void FlushDestroy()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            anyDestroyed = true;
            if (obj is GameObject go)
            {
                List<GameObject> tree = go.Tree();
                if (go.activeInHierarchy) ActiveChanged(go, false);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray()) if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) Drop(c);
                }
                go.transform.Link(null);
            }
            else if (obj is Transform)
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component comp)
            {
                Deactivate(comp);
                if (comp.awoken) Send(comp, "OnDestroy");
                Drop(comp);
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        static void Drop(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) Coroutine.StopAll(mb);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, Type[] args)
        {
            var key = (type, name, args.Length);
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                m = t.GetMethod(name, flags, null, args, null);
            return methods[key] = m;
        }

        static void Send(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message, Type.EmptyTypes);
            if (m != null) Call(m, c, null);
        }

        // An exception in a message is logged and the frame goes on, as in Unity.
        static void Call(MethodInfo m, object target, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }
    }
}
