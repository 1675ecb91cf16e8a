// Stand-in of the Unity engine's player loop: scenes built in code, the script lifecycle, Invoke,
// coroutines, timed Destroy and falling rigidbodies, and the host's handles (load, run, keys,
// pause, tap) that the example and the tests use. Plain, not a renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const float Step = 0.02f;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public float rate;
        }

        class Routine : Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double wakeAt;
            public int frame;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<string> pressed = new List<string>();
        internal static double now;
        internal static int sceneIndex = -1;
        internal static string sceneName = string.Empty;
        static List<(string name, Action build)> scenes = new List<(string, Action)>();
        static List<Invocation> invocations = new List<Invocation>();
        static List<Routine> routines = new List<Routine>();
        static List<(Object target, double at)> doomed = new List<(Object, double)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static int frame;
        static bool building;

        /// <summary>Every line the engine and the game printed, for the tests.</summary>
        public static List<string> Output = new List<string>();

        public static IEnumerable<GameObject> Objects => objects.Where(go => !go.destroyed);

        public static IReadOnlyDictionary<string, object> Prefs => PlayerPrefs.store;

        internal static void Print(string line)
        {
            Output.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>Registers a scene builder; its index is the order of registration.</summary>
        public static void AddScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        public static void LoadFirstScene()
        {
            pendingScene = scenes[0].name;
            LoadPending();
        }

        /// <summary>Takes an object out of the scene, as a prefab asset that Instantiate copies.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (Transform t in Tree(go.transform))
            {
                objects.Remove(t.gameObject);
            }
            return go;
        }

        /// <summary>Runs frames of 0.02 s for the given game seconds.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>Holds a key down for one frame.</summary>
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key.ToString());
            Frame();
        }

        public static void Pause()
        {
            Broadcast("OnApplicationPause", true);
        }

        public static void Resume()
        {
            Broadcast("OnApplicationPause", false);
        }

        public static void Tap(GameObject go)
        {
            // OnMouseDown goes to every script on the object, awoken or not, even when the object
            // is inactive or has no collider. Unity sends it only for a collider under the pointer
            // on an active object.
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            {
                Call(b, "OnMouseDown");
            }
        }

        static void Frame()
        {
            frame++;
            // Each frame advances a fixed 0.02 s, scaled only by Time.timeScale, so Time.deltaTime
            // never varies with real frame time as it does in Unity.
            Time.deltaTime = Step * Time.timeScale;
            now += Time.deltaTime;
            foreach (MonoBehaviour b in Live().Where(b => !b.started))
            {
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine)
                {
                    StartCoroutine(b, routine);
                }
            }
            foreach (MonoBehaviour b in Live())
            {
                Call(b, "Update");
            }
            foreach (Invocation inv in invocations.ToArray())
            {
                if (inv.owner.destroyed)
                {
                    invocations.Remove(inv);
                }
                else if (now >= inv.at - 1e-6)
                {
                    if (inv.rate < 0)
                    {
                        invocations.Remove(inv);
                    }
                    inv.at += inv.rate;
                    Call(inv.owner, inv.method);
                }
            }
            foreach (Routine r in routines.ToArray())
            {
                if (r.frame < frame && now >= r.wakeAt - 1e-6)
                {
                    Advance(r);
                }
            }
            // Bodies on active objects only fall under gravity, once per frame. Nothing here
            // collides, applies drag or runs on a FixedUpdate step, unlike Unity's physics.
            foreach (Rigidbody body in objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Rigidbody>()))
            {
                body.velocity.y -= 9.81f * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
            }
            foreach (var d in doomed.ToArray())
            {
                if (now >= d.at - 1e-6)
                {
                    doomed.Remove(d);
                    DestroyNow(d.target);
                }
            }
            pressed.Clear();
            LoadPending();
        }

        static List<MonoBehaviour> Live()
        {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<MonoBehaviour>()
                .Where(b => b.awoken && !b.destroyed).ToList();
        }

        static void Broadcast(string method, object arg)
        {
            foreach (MonoBehaviour b in Live())
            {
                Call(b, method, arg);
            }
        }

        internal static void RequestLoad(string name)
        {
            pendingScene = name;
        }

        /// <summary>
        /// Destroys the scene's objects but those kept by DontDestroyOnLoad, builds the next scene,
        /// wakes its objects, then sends OnLevelWasLoaded to every script (not for the first scene).
        /// </summary>
        static void LoadPending()
        {
            if (pendingScene == null)
            {
                return;
            }
            int index = scenes.FindIndex(s => s.name == pendingScene);
            bool first = sceneIndex < 0;
            pendingScene = null;
            if (index < 0)
            {
                Debug.LogError("Scene couldn't be loaded: it is not registered");
                return;
            }
            foreach (GameObject go in objects.Where(go => go.transform.parent == null && !go.persistent).ToList())
            {
                DestroyNow(go);
            }
            sceneIndex = index;
            sceneName = scenes[index].name;
            Print("-- scene " + sceneName);
            int built = objects.Count;
            building = true;
            try
            {
                scenes[index].build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.Skip(built).ToList())
            {
                if (go.activeInHierarchy)
                {
                    Wake(go);
                }
            }
            if (!first)
            {
                Broadcast("OnLevelWasLoaded", index);
            }
        }

        static IEnumerable<Transform> Tree(Transform t)
        {
            return new[] { t }.Concat(t.children.ToList().SelectMany(Tree));
        }

        static void Wake(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                Call(b, "OnEnable");
            }
        }

        internal static void Added(Component c)
        {
            if (!building && c is MonoBehaviour b && c.gameObject.activeInHierarchy && objects.Contains(c.gameObject))
            {
                b.awoken = true;
                Call(b, "Awake");
                Call(b, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool active = go.activeInHierarchy;
            if (building || was == active || !objects.Contains(go))
            {
                return;
            }
            foreach (Transform t in Tree(go.transform).Where(t => ActiveUpTo(t, go)))
            {
                if (active)
                {
                    Wake(t.gameObject);
                    continue;
                }
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().Where(b => b.awoken))
                {
                    StopCoroutines(b);
                    Call(b, "OnDisable");
                }
            }
        }

        /// <summary>Whether the object and its parents below top are active themselves.</summary>
        static bool ActiveUpTo(Transform t, GameObject top)
        {
            return t.gameObject == top || (t.gameObject.active && ActiveUpTo(t.parent, top));
        }

        internal static GameObject Clone(GameObject original)
        {
            GameObject copy = CopyTree(original);
            copy.name = original.name + "(Clone)";
            if (!building)
            {
                foreach (Transform t in Tree(copy.transform).Where(t => t.gameObject.activeInHierarchy))
                {
                    Wake(t.gameObject);
                }
            }
            return copy;
        }

        static GameObject CopyTree(GameObject original)
        {
            var go = (GameObject)original.Copy();
            go.components = new List<Component>();
            go.persistent = false;
            objects.Add(go);
            foreach (Component c in original.components.Where(c => !c.destroyed))
            {
                // MemberwiseClone copies each field as it is. A script field that points at an
                // object inside the copied tree still points at the original's object, whereas
                // Unity's Instantiate remaps such references to the copies.
                var copy = (Component)c.Copy();
                copy.gameObject = go;
                if (copy is MonoBehaviour b)
                {
                    b.awoken = b.started = false;
                }
                if (copy is Transform t)
                {
                    t.parentTransform = null;
                    t.children = new List<Transform>();
                }
                go.components.Add(copy);
            }
            foreach (Transform child in original.transform.children)
            {
                Transform t = CopyTree(child.gameObject).transform;
                t.parentTransform = go.transform;
                go.transform.children.Add(t);
            }
            return go;
        }

        internal static void Destroy(Object target, float delay)
        {
            if (target is null)
            {
                return;
            }
            if (delay > 0)
            {
                doomed.Add((target, now + delay));
            }
            else
            {
                // A zero delay destroys at once, so the object compares equal to null for the rest
                // of the frame. Unity defers destruction until after the current Update loop.
                DestroyNow(target);
            }
        }

        static void DestroyNow(Object target)
        {
            if (target.destroyed)
            {
                return;
            }
            if (target is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToList())
                {
                    DestroyNow(c);
                }
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
                go.destroyed = true;
                return;
            }
            var component = (Component)target;
            if (component is MonoBehaviour b && b.awoken)
            {
                if (b.gameObject.activeInHierarchy)
                {
                    Call(b, "OnDisable");
                }
                Call(b, "OnDestroy");
            }
            component.destroyed = true;
            if (!(component is Transform))
            {
                component.gameObject.components.Remove(component);
            }
            invocations.RemoveAll(i => ReferenceEquals(i.owner, target));
            routines.RemoveAll(r => ReferenceEquals(r.owner, target));
        }

        internal static void Send(GameObject go, string method, object[] args, bool requireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour b in go.activeInHierarchy ? go.GetComponents<MonoBehaviour>() : new MonoBehaviour[0])
            {
                if (Find(b.GetType(), method) != null)
                {
                    received = true;
                    Call(b, method, args);
                }
            }
            if (!received && requireReceiver)
            {
                Debug.LogError("SendMessage " + method + " has no receiver!");
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        /// <summary>
        /// Calls a script's method by name, public or not, as Unity's messages do; an exception is
        /// logged and the loop goes on.
        /// </summary>
        static object Call(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo m = Find(b.GetType(), method);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException;
                Debug.LogError(inner.GetType().Name + ": " + inner.Message + " (" + b.GetType().Name + "." + method + ")");
                return null;
            }
        }

        internal static void Schedule(MonoBehaviour owner, string method, float time, float rate)
        {
            invocations.Add(new Invocation { owner = owner, method = method, at = now + time, rate = rate });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
            return r;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            routines.RemoveAll(r => ReferenceEquals(r.owner, owner));
        }

        static void Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                {
                    routines.Remove(r);
                    return;
                }
            }
            catch (Exception e)
            {
                routines.Remove(r);
                Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + r.owner.GetType().Name + " coroutine)");
                return;
            }
            r.frame = frame;
            // Any yielded value other than WaitForSeconds resumes the routine on the next frame,
            // including a yielded Coroutine. Unity waits for a yielded Coroutine to finish first.
            r.wakeAt = r.body.Current is WaitForSeconds w ? now + w.seconds : now;
        }
    }
}
