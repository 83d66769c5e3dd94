// Stand-in for the Unity engine: the frame loop, time, input and the camera.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> destroying = new List<GameObject>();
        internal static List<(MonoBehaviour, IEnumerator)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static void Frame(float deltaTime) {
            Time.deltaTime = deltaTime;
            Time.timeSinceLevelLoad += deltaTime;
            var running = coroutines.ToList();
            foreach (var b in Live<MonoBehaviour>().Where(b => !b.started)) {
                b.started = true;
                Call(b, "Start");
            }
            Contacts();
            foreach (var b in Live<MonoBehaviour>()) Call(b, "Update");
            foreach (var (b, routine) in running)
                if (b == null || !routine.MoveNext()) coroutines.Remove((b, routine));
            destroying.SelectMany(g => g.Tree()).ToList().ForEach(Remove);
            destroying.Clear();
            Input.mouseButtonDown = Input.mouseButtonUp = false;
            Input.touches = new Touch[0];
        }

        internal static void Clear() {
            objects.ToList().ForEach(Remove);
            destroying.Clear();
            coroutines.Clear();
            contacts.Clear();
            Time.timeSinceLevelLoad = 0;
        }

        static void Remove(GameObject g) {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            objects.Remove(g);
        }

        internal static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();

        internal static void Wake(GameObject g) {
            foreach (var b in g.Tree().Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => !b.awoken).ToList()) {
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        static void Call(MonoBehaviour b, string message, object arg = null) {
            if (b == null || !b.enabled || !b.gameObject.activeInHierarchy) return;
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, arg == null ? null : new[] { arg });
        }

        static void Contacts() {
            var colliders = Live<Collider2D>().Where(c => c.enabled).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in colliders)
                foreach (var b in colliders) {
                    if (Root(a) == Root(b) || !a.Meets(b.transform.position, b.transform.lossyScale, 0)) continue;
                    touching.Add((a, b));
                    bool first = !contacts.Contains((a, b));
                    if (a.isTrigger || b.isTrigger) {
                        if (first) Tell(a, "OnTriggerEnter2D", b);
                        Tell(a, "OnTriggerStay2D", b);
                    }
                    else if (first) Tell(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                }
            // This stub sends no OnTriggerExit2D or OnCollisionExit2D when a pair parts, unlike
            // Unity.
            contacts = touching;
        }

        static Transform Root(Component c) {
            var t = c.transform;
            while (t.parent != null) t = t.parent;
            return t;
        }

        static void Tell(Collider2D a, string message, object other) {
            foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(m, message, other);
        }
    }

    public static class Time {
        public static float deltaTime, timeSinceLevelLoad;
    }

    /// <summary>
    /// This stub has no Stationary or Canceled phase, which Unity's TouchPhase has.
    /// </summary>
    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch {
        public Vector2 position;
        public TouchPhase phase;
    }

    // The host sets the pointer; a press, a release and the touches last one frame.
    public static class Input {
        public static Vector3 mousePosition;
        public static bool mouseButtonDown, mouseButtonUp;
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// The button number is ignored here; Unity reports each mouse button separately.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => mouseButtonDown;
        public static bool GetMouseButtonUp(int button) => mouseButtonUp;
    }

    public static class Application {
        public static bool isEditor;
        public static event Action quitting;
        /// <summary>
        /// Only raises quitting here; Unity's Quit also shuts the player down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class Screen {
        public static int width, height;
    }

    public class Camera : Behaviour {
        public float orthographicSize = 5f;
        public float aspect = (float)Screen.width / Screen.height;

        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 position) {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                p.y + (position.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z + position.z);
        }
    }

    public class AudioSource : Behaviour {
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true once set in this stub; in Unity it turns false when a non-looping
        /// clip finishes.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour {
        public Sprite sprite;
    }

    public static class Gizmos {
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
