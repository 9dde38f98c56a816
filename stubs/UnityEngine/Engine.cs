// Stand-in for the Unity engine: the host side that the start and the tests drive (player loop, scenes, keys, prefabs, errors).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double resumeAt;
            public readonly Coroutine handle = new Coroutine();
        }

        public const float FrameTime = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> scripts = new List<Component>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object target, double at)> doomed = new List<(Object, double)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static string sceneToLoad;
        static int lastId;
        static double time;

        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested;
        public static string SceneName { get; private set; } = "";

        /// <summary>The scene's live objects, prefab assets left out.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed && !o.IsPrefab);

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Clears the scene, the coroutines, the keys and the errors; prefabs stay.</summary>
        public static void Reset()
        {
            foreach (var o in Objects.ToList()) Kill(o);
            routines.Clear();
            doomed.Clear();
            pressed.Clear();
            Errors.Clear();
            sceneToLoad = null;
            QuitRequested = false;
        }

        /// <summary>Destroys every scene object and builds the named scene at once.</summary>
        public static void StartScene(string name)
        {
            foreach (var o in Objects.ToList()) Kill(o);
            routines.Clear();
            doomed.Clear();
            SceneName = name;
            Console.WriteLine("scene: " + name);
            scenes[name]();
        }

        /// <summary>A prefab asset is not in the scene: no Start or Update, not found, kept across scene loads.</summary>
        public static void MarkPrefab(GameObject prefab) => prefab.prefab = true;

        /// <summary>The key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);

        public static void RunSeconds(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) RunFrame();
        }

        public static void RunFrame()
        {
            time += FrameTime;
            keysDown.Clear();
            keysDown.UnionWith(pressed);
            pressed.Clear();
            foreach (var c in Live())
            {
                if (c.started || !c.gameObject.activeInHierarchy) continue;
                c.started = true;
                Send(c, "Start");
            }
            // Only started scripts update, so one list serves both passes.
            var started = Live().Where(c => c.started).ToList();
            // FixedUpdate runs exactly once per frame, with each frame a fixed 0.02 seconds. Unity
            // runs it zero or more times per frame, depending on elapsed time.
            foreach (var c in started) if (c.gameObject.activeInHierarchy) Send(c, "FixedUpdate");
            foreach (var c in started) if (c.gameObject.activeInHierarchy) Send(c, "Update");
            foreach (var r in routines.ToList())
            {
                // A coroutine here stops only when its owner is destroyed. Unity also stops an
                // object's coroutines when that object is deactivated.
                if (!r.owner) routines.Remove(r);
                else if (time + 1e-6 >= r.resumeAt && !(r.steps.Current is Coroutine c && !c.done)) Step(r);
            }
            foreach (var d in doomed.ToList())
            {
                if (d.at > time + 1e-6) continue;
                doomed.Remove(d);
                if (d.target) Kill(d.target);
            }
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                StartScene(name);
            }
            objects.RemoveAll(o => o.destroyed);
            scripts.RemoveAll(c => c.destroyed);
        }

        /// <summary>Prints a script's exception as an error line and records it, as Unity's console does.</summary>
        public static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            string where = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim() ?? "";
            string line = $"error: {e.GetType().Name}: {e.Message} {where}";
            Console.WriteLine(line);
            Errors.Add(line);
        }

        internal static int Register(GameObject o)
        {
            objects.Add(o);
            return ++lastId;
        }

        internal static void Register(Component c)
        {
            // Only Start, Update and FixedUpdate are ever sent. Unity also calls Awake and
            // OnEnable when a component is added, but this stub sends neither.
            if (Message(c.GetType(), "Start") != null || Message(c.GetType(), "Update") != null || Message(c.GetType(), "FixedUpdate") != null)
                scripts.Add(c);
        }

        internal static T Find<T>() where T : Object
        {
            foreach (var o in Objects)
                if (o.activeInHierarchy && o.GetComponent<T>() is T found) return found;
            return null;
        }

        internal static void Destroy(Object target, float delay)
        {
            if (target) doomed.Add((target, time + delay));
        }

        internal static void LoadScene(string name) => sceneToLoad = name;

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Step(r);
            return r.handle;
        }

        static IEnumerable<Component> Live() => scripts.Where(c => !c.destroyed && !c.gameObject.IsPrefab).ToList();

        static MethodInfo Message(Type type, string name)
        {
            if (!messages.TryGetValue((type, name), out var m))
                messages[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return m;
        }

        static void Send(Component c, string message)
        {
            try { Message(c.GetType(), message)?.Invoke(c, null); }
            catch (Exception e) { Report(e); }
        }

        // Runs a coroutine up to its next yield: null waits a frame, WaitForSeconds waits simulated time,
        // a Coroutine waits until that one has finished.
        static void Step(Routine r)
        {
            try
            {
                if (!r.steps.MoveNext())
                {
                    r.handle.done = true;
                    routines.Remove(r);
                    return;
                }
            }
            catch (Exception e)
            {
                routines.Remove(r);
                Report(e);
                return;
            }
            // Any yielded value other than WaitForSeconds or an unfinished Coroutine is treated as
            // a one-frame wait. Unity instead waits on a CustomYieldInstruction until keepWaiting
            // is false.
            r.resumeAt = time + (r.steps.Current is WaitForSeconds w ? w.seconds : FrameTime);
        }

        static void Kill(Object target)
        {
            if (target is GameObject go)
            {
                go.transform.parentTransform?.children.Remove(go.transform);
                go.transform.parentTransform = null;
                KillTree(go);
            }
            else
            {
                target.destroyed = true;
                if (target is Component c) c.gameObject.components.Remove(c);
            }
        }

        static void KillTree(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children) KillTree(child.gameObject);
        }
    }
}
