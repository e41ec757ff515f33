// Plain stand-in for the Unity engine: the frame loop, scenes, messages and 2D triggers.
// Engine is the stand-in's own driver (not Unity API), for the host and the tests alone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static string pendingScene;
        static bool building;
        internal static double now;
        internal static int frame;
        internal static Scene activeScene;
        public static bool quit;
        // Set when a scene loads, cleared when its first frame starts.
        public static bool sceneIsNew;

        // Registers the builder of the next scene in build order.
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        // A GameObject in no scene: never found, woken or updated; Instantiate clones it.
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        public static void Boot()
        {
            pendingScene = scenes[0].name;
            LoadPending();
        }

        public static void Reset()
        {
            foreach (GameObject g in objects) MarkDestroyed(g);
            objects.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            contacts.Clear();
            SceneManager.Clear();
            pendingScene = null;
            now = frame = 0;
            quit = false;
            Time.timeScale = 1f;
            Input.mouse = false;
        }

        public static void Click() => Input.mouse = true;

        // Sends a PlayerInput action (Move, Interact, Pause) to the behaviours of every enabled PlayerInput.
        public static void Act(string action, object value = null)
        {
            foreach (PlayerInput input in Object.FindObjectsOfType<PlayerInput>(false).Where(i => i.enabled))
                SendAll(input.gameObject, "On" + action, value == null ? new object[0] : new object[] { new InputValue { value = value } });
        }

        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime) && !quit; i++) Frame();
        }

        /// <summary>
        /// Each frame runs FixedUpdate exactly once, before trigger messages and Update, on a fixed
        /// 0.02-second step scaled by Time.timeScale; Unity runs FixedUpdate on its own fixed
        /// timestep, so it can run zero or several times in one frame.
        /// </summary>
        public static void Frame()
        {
            sceneIsNew = false;
            frame++;
            foreach (MonoBehaviour b in Running().Where(b => !b.started).ToList())
            {
                b.started = true;
                Send(b, "Start");
            }
            now += Time.deltaTime;
            foreach (MonoBehaviour b in Running().ToList()) if (IsRunning(b)) Send(b, "FixedUpdate");
            Triggers();
            foreach (MonoBehaviour b in Running().ToList()) if (IsRunning(b)) Send(b, "Update");
            // A coroutine resumes at most once a frame, also when another one's step makes it ready.
            for (bool stepped = true; stepped;)
            {
                stepped = false;
                foreach (Coroutine c in InScene().SelectMany(g => g.components).OfType<MonoBehaviour>().SelectMany(b => b.coroutines).ToList())
                    if (!c.stopped && c.frame < frame && Ready(c))
                    {
                        Step(c);
                        stepped = true;
                    }
            }
            Input.mouse = false;
            DestroyQueued();
            if (pendingScene != null) LoadPending();
        }

        internal static void Load(string name) => pendingScene = name;
        internal static void Load(int buildIndex) => pendingScene = scenes[buildIndex].name;

        internal static IEnumerable<GameObject> InScene() => objects.Where(g => !g.Root.prefab).ToList();

        static bool IsRunning(MonoBehaviour b) => !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy;
        static IEnumerable<MonoBehaviour> Running() =>
            InScene().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(IsRunning);

        static void LoadPending()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject root in InScene().Where(g => g.transform.parent == null && !g.kept)) Destroy(root);
            activeScene = new Scene { name = name, buildIndex = scenes.FindIndex(s => s.name == name) };
            int first = objects.Count;
            building = true;
            scenes[activeScene.buildIndex].build();
            building = false;
            foreach (GameObject root in objects.Skip(first).Where(g => g.transform.parent == null).ToList()) Wake(root);
            SceneManager.Raise(activeScene);
            DestroyQueued();
            sceneIsNew = true;
        }

        // Awake and OnEnable for the behaviours that have just become active.
        internal static void Wake(GameObject go)
        {
            if (building || go.Root.prefab) return;
            foreach (GameObject g in go.Subtree().Where(g => g.activeInHierarchy).ToList())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        Send(b, "Awake");
                    }
                    if (b.enabled) Send(b, "OnEnable");
                }
        }

        internal static void Disable(GameObject go)
        {
            foreach (GameObject g in go.Subtree().Where(g => g.activeInHierarchy).ToList())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => b.awoken))
                {
                    if (b.enabled) Send(b, "OnDisable");
                    b.StopAllCoroutines();
                }
        }

        static void DestroyQueued()
        {
            foreach (GameObject go in destroyQueue.ToList()) Destroy(go);
            destroyQueue.Clear();
        }

        static void Destroy(GameObject go)
        {
            if (go.destroyed) return;
            Disable(go);
            go.transform.SetParent(null);
            foreach (GameObject g in go.Subtree().ToList())
            {
                MarkDestroyed(g);
                objects.Remove(g);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
        }

        // Clones a hierarchy with its tags and its components' serialized fields; references inside it point at the copies.
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject Copy(GameObject from, Transform to)
            {
                GameObject copy = new GameObject(from.name) { tag = from.tag, activeSelf = from.activeSelf };
                copy.transform.SetParent(to);
                copy.transform.position = from.transform.position;
                map[from] = copy;
                map[from.transform] = copy.transform;
                foreach (Component c in from.components.Skip(1))
                {
                    Component n = (Component)Activator.CreateInstance(c.GetType());
                    n.gameObject = copy;
                    copy.components.Add(n);
                    map[c] = n;
                }
                foreach (Transform child in from.transform.children) Copy(child.gameObject, copy.transform);
                return copy;
            }
            GameObject root = Copy(original, parent);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every field not marked NonSerialized is copied, private ones included,
                        // whereas Unity copies only public and SerializeField fields of types it
                        // can serialize.
                        if (f.IsNotSerialized) continue;
                        object value = f.GetValue(pair.Key);
                        f.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value);
                    }
            return root;
        }

        // Calls a message method by name, public or private; one that returns IEnumerator runs as a coroutine.
        internal static void Send(MonoBehaviour b, string name, params object[] args)
        {
            if (!methods.TryGetValue((b.GetType(), name), out MethodInfo method))
                methods[(b.GetType(), name)] = method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            object result;
            try { result = method.Invoke(b, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator routine) b.StartCoroutine(routine);
        }

        static void SendAll(GameObject go, string name, params object[] args)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Send(b, name, args);
        }

        internal static void Step(Coroutine c)
        {
            c.frame = frame;
            if (!c.routine.MoveNext())
            {
                c.Stop();
                return;
            }
            if (c.routine.Current is WaitForSeconds wait) c.resumeAt = now + wait.seconds;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.routine.Current)
            {
                case WaitForSeconds _: return now >= c.resumeAt - 1e-6;
                case WaitUntil until: return until.predicate();
                // Any yield other than WaitForSeconds or WaitUntil resumes on the next frame, so
                // yielding a nested coroutine does not wait for it to finish as it does in Unity.
                default: return true;
            }
        }

        static void Triggers()
        {
            List<BoxCollider2D> colliders = InScene().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    // Any two enabled box colliders that overlap, one of them with a Rigidbody2D,
                    // get trigger messages here; there is no isTrigger flag and no collision
                    // messages, and collider offset and scale are ignored, unlike Unity.
                    if ((a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>())
                        && Math.Abs(a.transform.position.x - b.transform.position.x) * 2 < a.size.x + b.size.x
                        && Math.Abs(a.transform.position.y - b.transform.position.y) * 2 < a.size.y + b.size.y)
                        touching.Add((a, b));
                }
            foreach ((Collider2D a, Collider2D b) in touching)
            {
                string message = contacts.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                SendAll(a.gameObject, message, b);
                SendAll(b.gameObject, message, a);
            }
            foreach ((Collider2D a, Collider2D b) in contacts.Where(p => !touching.Contains(p) && p.Item1 && p.Item2))
            {
                SendAll(a.gameObject, "OnTriggerExit2D", b);
                SendAll(b.gameObject, "OnTriggerExit2D", a);
            }
            contacts = touching;
        }
    }
}
