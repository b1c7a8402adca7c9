// Stand-in for the Unity engine: the engine's own loop, which the host drives. Engine has what
// no engine API offers a host: scenes to register, prefabs, a tap and one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static string sceneToLoad;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<(MonoBehaviour owner, IEnumerator routine, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        static bool tapped;
        static int frame;

        /// <summary>
        /// Forgets every object, coroutine and pending load, so a host can start a new game.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            doomed.Clear();
            coroutines.Clear();
            touching.Clear();
            sceneToLoad = null;
            tapped = false;
        }

        /// <summary>
        /// SceneManager.LoadScene(name) clears the scene and calls build, which makes its objects.
        /// </summary>
        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>
        /// An object outside the scene, to be copied by Instantiate.
        /// </summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        /// <summary>
        /// A press of the mouse button or a tap on the screen, seen in the next frame.
        /// </summary>
        public static void Tap() => tapped = true;

        /// <summary>
        /// One frame at 60 a second: FixedUpdate, the physics step, Update, the coroutines, then
        /// the destroys and a pending scene load.
        /// </summary>
        public static void RunFrame()
        {
            frame++;
            Input.down = tapped;
            tapped = false;
            Call(null);
            Call("FixedUpdate");
            Step();
            Call("Update");
            var due = coroutines.Where(c => c.frame <= frame).ToList();
            coroutines.RemoveAll(c => c.frame <= frame);
            foreach (var c in due) {
                Resume(c.owner, c.routine);
            }
            foreach (GameObject o in doomed) {
                o.Remove();
            }
            doomed.Clear();
            if (sceneToLoad != null) {
                foreach (GameObject o in objects.Where(o => !o.root.kept)) {
                    o.destroyed = true;
                }
            }
            objects.RemoveAll(o => o.destroyed);
            coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
            if (sceneToLoad != null) {
                int first = objects.Count;
                scenes[sceneToLoad]();
                sceneToLoad = null;
                Awake(first);
            }
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(o => o.inScene && o.activeInHierarchy);

        /// <summary>
        /// Awake for the scripts on the objects made since objects[first].
        /// </summary>
        internal static void Awake(int first)
        {
            foreach (MonoBehaviour b in objects.Skip(first).Where(o => o.inScene && o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList()) {
                if (!b.awoken) {
                    b.awoken = true;
                    Send(b, "Awake", null);
                }
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext()) {
                int frames = routine.Current is WaitForSeconds wait ? (int)Math.Ceiling(wait.seconds * 60 - 1e-3) : 1;
                coroutines.Add((owner, routine, frame + Math.Max(frames, 1)));
            }
        }

        /// <summary>
        /// Calls method on every script active in the hierarchy, after its Start if it has not
        /// started yet; with no method it only starts them.
        /// </summary>
        static void Call(string method)
        {
            foreach (MonoBehaviour b in Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList()) {
                if (!b.gameObject.activeInHierarchy) {
                    continue;
                }
                if (!b.started) {
                    b.started = true;
                    Send(b, "Start", null);
                }
                if (method != null) {
                    Send(b, method, null);
                }
            }
        }

        static void Send(MonoBehaviour target, string method, object argument)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, argument == null ? null : new[] { argument }, null);
        }

        /// <summary>
        /// Moves each Rigidbody by its velocity, then tells both sides of each pair of boxes that
        /// began to overlap, where one of the two has a Rigidbody.
        /// </summary>
        static void Step()
        {
            foreach (GameObject o in Live().ToList()) {
                Rigidbody body = o.GetComponent<Rigidbody>();
                if (body != null) {
                    o.transform.position += body.velocity * Time.deltaTime;
                }
            }
            List<BoxCollider> boxes = Live().SelectMany(o => o.components.OfType<BoxCollider>()).ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++) {
                for (int j = i + 1; j < boxes.Count; j++) {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null || !a.Overlaps(b)) {
                        continue;
                    }
                    now.Add((a, b));
                    if (touching.Contains((a, b))) {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger) {
                        Tell(a, "OnTriggerEnter", b);
                        Tell(b, "OnTriggerEnter", a);
                    }
                    else {
                        Tell(a, "OnCollisionEnter", new Collision { collider = b });
                        Tell(b, "OnCollisionEnter", new Collision { collider = a });
                        // Solid boxes don't pass through each other: a Rigidbody in the hit stops.
                        Stop(a);
                        Stop(b);
                    }
                }
            }
            touching = now;
        }

        static void Stop(Collider c)
        {
            Rigidbody body = c.GetComponent<Rigidbody>();
            if (body != null) {
                body.velocity = new Vector3(0, 0, 0);
            }
        }

        static void Tell(Collider c, string method, object argument)
        {
            foreach (MonoBehaviour b in c.gameObject.components.OfType<MonoBehaviour>().ToList()) {
                Send(b, method, argument);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60;
    }

    public static class Input
    {
        internal static bool down;

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
    }

    public static class Application
    {
        /// <summary>
        /// A folder the host sets.
        /// </summary>
        public static string persistentDataPath;
        public static int targetFrameRate;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// At the end of the frame, every object not kept by DontDestroyOnLoad goes and the scene
        /// the host registered under this name is built.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}
