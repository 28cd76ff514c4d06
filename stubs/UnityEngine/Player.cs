// Stand-in for the Unity player: runs the loop in fixed steps of game time, loads scenes through
// the builders that the host registers per scene path, sends Unity's messages by reflection, and
// stands in for the input devices and the screen (one command a line, see Commands.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static partial class Player
    {
        /// <summary>
        /// Each Frame advances game time by this fixed step and sends FixedUpdate exactly once
        /// before Update, whereas Unity runs Update once per rendered frame and FixedUpdate zero or
        /// more times to keep its own step.
        /// </summary>
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<ScriptableObject> Assets = new List<ScriptableObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Behaviour> startQueue = new List<Behaviour>();
        static readonly List<(float time, Action action)> timers = new List<(float, Action)>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static int sceneHandle;

        /// <summary>Called each frame after the coroutines (DOTween's stand-in hooks in here).</summary>
        public static event Action Updating;
        /// <summary>Exceptions that a message or event threw; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static TextWriter Out = System.Console.Out;
        public static TextWriter Log = System.Console.Error;
        public static bool Quit { get; internal set; }
        internal static bool Loading;
        internal static Scene ActiveScene;
        internal static Scene SceneForNewObjects => ActiveScene;

        class InvokeEntry { public MonoBehaviour target; public string method; public float time, rate; }

        /// <summary>Registers the builder that makes what the scene at that path holds.</summary>
        public static void RegisterScene(string path, Action builder) => builders[path] = builder;

        /// <summary>Forgets every object, asset and registration: a fresh player (tests).</summary>
        public static void Reset()
        {
            Objects.Clear(); Assets.Clear(); builders.Clear(); destroyQueue.Clear(); startQueue.Clear();
            timers.Clear(); invokes.Clear(); Exceptions.Clear(); Coroutines.Clear(); Resources.Clear();
            pendingScene = null; Quit = false; Loading = false; ActiveScene = default; touching.Clear();
            Time.Reset(); ResetHooks?.Invoke();
        }

        /// <summary>Stand-in parts with state of their own (tweens, input) clear it here on Reset.</summary>
        public static event Action ResetHooks;

        /// <summary>Marks a GameObject as a prefab: a template outside the world that Instantiate copies.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.isAsset = true;
            return go;
        }

        internal static void RequestScene(string path) => pendingScene = path;

        /// <summary>Loads a scene at once: unloads what is not DontDestroyOnLoad, then builds it.</summary>
        public static void LoadScene(string path)
        {
            pendingScene = null;
            if (!builders.TryGetValue(path, out Action build))
            {
                Debug.LogError($"Scene '{path}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject g in Objects.Where(g => !g.transform.parent && !g.persistent && !g.isAsset).ToList())
                DestroyNow(g);
            ActiveScene = new Scene(path, ++sceneHandle);
            Loading = true;
            try { build(); }
            finally { Loading = false; }
            foreach (GameObject g in Objects.Where(g => !g.transform.parent && g.sceneValue.handle == ActiveScene.handle).ToList())
                Activate(g);
            SceneManager.RaiseLoaded(ActiveScene);
        }

        /// <summary>Runs the loop for that long in game time.</summary>
        public static void Wait(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames && !Quit; i++) Frame();
        }

        public static void Frame()
        {
            Time.Advance(FrameTime);
            RunStarts();
            Broadcast("FixedUpdate");
            ReportContacts();
            Broadcast("Update");
            Coroutines.Step(false);
            RunTimers();
            Updating?.Invoke();
            Broadcast("LateUpdate");
            Coroutines.Step(true);
            FlushDestroys();
            if (pendingScene != null) LoadScene(pendingScene);
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                var batch = startQueue.ToList();
                startQueue.Clear();
                foreach (Behaviour b in batch)
                {
                    if (!b || b.started || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    object r = Send(b, "Start");
                    if (r is System.Collections.IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (GameObject g in Objects.ToList())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToList())
                    if (c is Behaviour b && b.started && b.enabledValue && !b.destroyed && g.activeInHierarchy)
                        Send(b, message);
            }
        }

        internal static void Schedule(float delay, Action action) => timers.Add((Time.time + delay, action));

        static void RunTimers()
        {
            foreach (var t in timers.Where(t => t.time <= Time.time).ToList())
            {
                timers.Remove(t);
                Guard(t.action);
            }
            foreach (InvokeEntry e in invokes.Where(e => e.time <= Time.time).ToList())
            {
                if (!e.target) { invokes.Remove(e); continue; }
                if (e.rate < 0) invokes.Remove(e); else e.time += Math.Max(e.rate, FrameTime);
                if (e.target.isActiveAndEnabled) Send(e.target, e.method);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate) =>
            invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + time, rate = rate });

        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            invokes.RemoveAll(e => e.target == target && (method == null || e.method == method));

        internal static bool IsInvoking(MonoBehaviour target, string method) =>
            invokes.Any(e => e.target == target && (method == null || e.method == method));

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Report(e); }
        }

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Exceptions.Add(e);
            Log.WriteLine($"[exception] {e.GetType().Name}: {e.Message}\n{e.StackTrace}");
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        /// <summary>Sends a Unity message (a method found by name, private too).</summary>
        internal static object Send(object target, string message, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), message);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (Exception e) { Report(e); return null; }
        }

        /// <summary>Awake and OnEnable for the components of an object and its active children.</summary>
        internal static void Activate(GameObject go, Component only = null)
        {
            if (Loading || !go.activeInHierarchy) return;
            foreach (Component c in (only != null ? new List<Component> { only } : go.components.ToList()))
            {
                if (!(c is Behaviour b) || b.destroyed) continue;
                if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
                if (b.enabledValue && !b.onEnabled && go.activeInHierarchy && !b.destroyed)
                {
                    b.onEnabled = true;
                    Send(b, "OnEnable");
                    if (!b.started) startQueue.Add(b);
                }
            }
            if (only != null) return;
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelfValue) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            if (Loading) return;
            foreach (Component c in go.components.ToList())
                if (c is Behaviour b) Disable(b);
            foreach (Transform child in go.transform.children.ToList())
                Deactivate(child.gameObject);
            foreach (Component c in go.components)
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.onEnabled) return;
            b.onEnabled = false;
            Send(b, "OnDisable");
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (obj.pendingDestroy) return;
            obj.pendingDestroy = true;
            destroyQueue.Add(obj);
        }

        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Deactivate(go);
                    foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                    foreach (Component c in go.components.ToList()) DestroyComponent(c);
                    go.transform.parentValue?.children.Remove(go.transform);
                    go.destroyed = true;
                    Objects.Remove(go);
                    break;
                // Destroying a Transform destroys its whole GameObject here, whereas Unity
                // refuses, logs an error and leaves the object as it was.
                case Transform t:
                    DestroyNow(t.gameObject);
                    break;
                case Component c:
                    if (c is Behaviour b && b.gameObject.activeInHierarchy) Disable(b);
                    DestroyComponent(c);
                    c.gameObjectValue.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    if (obj is ScriptableObject so) { Send(so, "OnDisable"); Send(so, "OnDestroy"); Assets.Remove(so); }
                    break;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b && b.awoken) Send(b, "OnDestroy");
            if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); CancelInvoke(mb, null); }
            c.destroyed = true;
        }

        /// <summary>Ends the game: OnApplicationQuit on every object, then the loop stops.</summary>
        public static void QuitGame()
        {
            if (Quit) return;
            foreach (GameObject g in Objects.Where(g => g.inWorld).ToList())
                foreach (Component c in g.components.ToList())
                    if (c is Behaviour) Send(c, "OnApplicationQuit");
            Quit = true;
        }

        /// <summary>True if the object's name, or its path A/B ending with the given path, is that name.</summary>
        internal static bool Matches(GameObject g, string path)
        {
            string[] parts = path.Split('/');
            Transform t = g.transform;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (!t || t.gameObject.name != parts[i]) return false;
            return true;
        }

        internal static IEnumerable<GameObject> Roots() =>
            Objects.Where(g => !g.transform.parent && g.inWorld).OrderBy(g => g.persistent ? 1 : 0);
    }
}
