// A stand-in for Unity's player loop, input, time, logging and scene loading.
// The host registers a builder for each scene with SceneManager, loads the first one and calls Frame once a frame.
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
        }

        internal static List<GameObject> s_objects = new List<GameObject>();
        internal static string s_pendingScene;
        static List<Routine> s_routines = new List<Routine>();
        static HashSet<(Collider, Collider)> s_contacts = new HashSet<(Collider, Collider)>();
        static double s_time;

        public static string ActiveScene { get; private set; }

        public static bool Quitting { get; internal set; }

        public static IEnumerable<GameObject> Objects { get { return s_objects; } }

        // Every object of the scene is destroyed, then the registered builder builds the named one.
        public static void Load(string scene)
        {
            foreach (GameObject go in s_objects.ToList())
            {
                Object.Destroy(go);
            }
            s_pendingScene = null;
            Quitting = false;
            ActiveScene = scene;
            SceneManagement.SceneManager.builders[scene]();
        }

        // Takes an object and its children out of the scene: a prefab, which Instantiate copies into it.
        public static GameObject Prefab(GameObject go)
        {
            Remove(go, false);
            return go;
        }

        internal static void Remove(GameObject go, bool destroy)
        {
            s_objects.Remove(go);
            go.m_destroyed |= destroy;
            foreach (Component component in go.m_components)
            {
                component.m_destroyed |= destroy;
            }
            foreach (Transform child in go.transform)
            {
                Remove(child.gameObject, destroy);
            }
        }

        /// <summary>
        /// Each call is one frame of a fixed 1/60 s, with FixedUpdate sent exactly once. Unity
        /// varies deltaTime and runs FixedUpdate on its own fixed step, zero or more times a frame.
        /// </summary>
        public static void Frame()
        {
            List<MonoBehaviour> scripts = Active<MonoBehaviour>();
            foreach (MonoBehaviour script in scripts.Where(s => !s.m_awoken && s.gameObject.activeInHierarchy))
            {
                script.m_awoken = true;
                Send(script, "Awake");
            }
            foreach (MonoBehaviour script in scripts.Where(s => !s.m_started && s.gameObject.activeInHierarchy))
            {
                script.m_started = true;
                Send(script, "Start");
            }
            Send(scripts, "FixedUpdate");
            Physics();
            Send(scripts, "Update");
            foreach (Routine routine in s_routines.ToList())
            {
                // A routine ends here only when its owner is destroyed; Unity also stops
                // coroutines when the owner's object is deactivated.
                if (!routine.owner || (s_time >= routine.resumeAt && !Resume(routine)))
                {
                    s_routines.Remove(routine);
                }
            }
            foreach (Component component in Active<Component>())
            {
                component.EngineUpdate();
            }
            s_time += Time.deltaTime;
            Input.s_previous = new HashSet<string>(Input.held);
            if (s_pendingScene != null)
            {
                Load(s_pendingScene);
            }
        }

        // The components of type T on the scene's active objects.
        public static List<T> Active<T>()
        {
            return s_objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToList();
        }

        static void Send(IEnumerable<MonoBehaviour> scripts, string message)
        {
            foreach (MonoBehaviour script in scripts.Where(s => s.m_started && s.enabled))
            {
                Send(script, message);
            }
        }

        // Calls the script's method of that name, private or public, as Unity's messages do.
        static void Send(MonoBehaviour script, string message)
        {
            if (script.gameObject.activeInHierarchy)
            {
                // Only a parameterless overload is found, so a handler declared as
                // OnTriggerEnter(Collider) or OnCollisionEnter(Collision) is never called here,
                // while Unity passes that argument to such handlers.
                MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
                method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            if (Resume(routine))
            {
                s_routines.Add(routine);
            }
        }

        static bool Resume(Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                return false;
            }
            routine.resumeAt = s_time + ((routine.steps.Current as WaitForSeconds)?.m_seconds ?? 1e-6);
            return true;
        }

        // Moves the rigidbodies (mass 1, no gravity, no drag), then tells the scripts of colliders that began to overlap.
        static void Physics()
        {
            foreach (Rigidbody body in Active<Rigidbody>())
            {
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
                float speed = body.angularVelocity.magnitude;
                if (speed > 0)
                {
                    body.transform.rotation = Quaternion.AngleAxis(speed * Time.deltaTime * 180 / (float)System.Math.PI, body.angularVelocity) * body.transform.rotation;
                }
            }
            List<Collider> colliders = Active<Collider>();
            Bounds[] bounds = colliders.Select(c => c.bounds).ToArray();
            bool[] bodies = colliders.Select(c => c.GetComponent<Rigidbody>() != null).ToArray();
            var contacts = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; ++i)
            {
                for (int j = i + 1; j < colliders.Count; ++j)
                {
                    if ((bodies[i] || bodies[j]) && Overlap(bounds[i], bounds[j]) && contacts.Add((colliders[i], colliders[j])) && !s_contacts.Contains((colliders[i], colliders[j])))
                    {
                        string message = colliders[i].isTrigger || colliders[j].isTrigger ? "OnTriggerEnter" : "OnCollisionEnter";
                        foreach (MonoBehaviour script in colliders[i].gameObject.GetComponents<MonoBehaviour>().Concat(colliders[j].gameObject.GetComponents<MonoBehaviour>()))
                        {
                            Send(script, message);
                        }
                    }
                }
            }
            s_contacts = contacts;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 gap = a.center - b.center;
            Vector3 reach = (a.size + b.size) * 0.5f;
            return Mathf.Abs(gap.x) < reach.x && Mathf.Abs(gap.y) < reach.y && Mathf.Abs(gap.z) < reach.z;
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return 1f / 60f; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            // Writes to standard output exactly as Log does; Unity records the message as an
            // error.
            System.Console.WriteLine(message);
        }
    }

    public enum KeyCode
    {
        LeftArrow,
        RightArrow,
        UpArrow,
        DownArrow
    }

    public struct Touch
    {
        public Vector2 deltaPosition;
    }

    // The host sets what is held in a frame: KeyCode names and button names, the axes, the touches and the acceleration.
    public static class Input
    {
        public static HashSet<string> held = new HashSet<string>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static List<Touch> touches = new List<Touch>();
        public static Vector3 acceleration;
        internal static HashSet<string> s_previous = new HashSet<string>();

        public static int touchCount { get { return touches.Count; } }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return held.Contains(buttonName) && !s_previous.Contains(buttonName);
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key.ToString());
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetButtonDown(key.ToString());
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.Quitting = true;
        }
    }

    public class WaitForSeconds
    {
        internal float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // The host's builder of each scene, by name.
        public static readonly Dictionary<string, System.Action> builders = new Dictionary<string, System.Action>();

        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            Engine.s_pendingScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.ActiveScene };
        }
    }
}
