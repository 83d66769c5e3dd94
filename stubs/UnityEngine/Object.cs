// Stand-in for the Unity engine: objects, components and copies.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) {
            // Only GameObjects are destroyed here; Unity's Destroy also removes a single
            // component.
            if (obj is GameObject g) Engine.destroying.Add(g);
        }

        /// <summary>
        /// Any type is accepted here, interfaces included; Unity's generic version takes only
        /// Object types.
        /// </summary>
        public static T[] FindObjectsOfType<T>() => Engine.Live<T>().ToArray();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            var map = new Dictionary<Object, Object>();
            foreach (var g in (original as GameObject).Tree().ToList()) {
                var copy = new GameObject(g.name) { layer = g.layer, active = g.active };
                map[g] = copy;
                copy.components = g.components.Select(c => (Component)(map[c] = (Component)c.MemberwiseClone())).ToList();
                copy.transform = (Transform)map[g.transform];
            }
            // References to objects inside the original now point to their copies.
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var m)) f.SetValue(c, m);
            var root = (GameObject)map[original];
            root.transform.position = position;
            // Copies are always activated here; Unity's Instantiate keeps the original's active
            // state.
            root.SetActive(true);
            return (T)(Object)root;
        }
    }

    public class GameObject : Object {
        public Transform transform;
        public int layer;
        internal List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name) {
            this.name = name;
            components.Add(transform = new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new() {
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => Tree().SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        public void SetActive(bool value) {
            active = value;
            Engine.Wake(this);
        }

        internal IEnumerable<GameObject> Tree() => Engine.objects.Where(o => ReferenceEquals(o.transform.parent, transform)).SelectMany(o => o.Tree()).Prepend(this);
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) {
            if (routine.MoveNext()) Engine.coroutines.Add((this, routine));
        }
    }

    // Translation and scale only.
    public class Transform : Component {
        /// <summary>
        /// A plain field: setting it keeps localPosition, so the world position moves, while
        /// Unity's parent setter keeps the world position.
        /// </summary>
        public Transform parent;
        public Vector3 localPosition, localScale = new Vector3(1, 1, 1);

        internal Vector3 lossyScale => parent == null ? localScale : Scale(parent.lossyScale, localScale);

        public Vector3 position {
            get => parent == null ? localPosition : parent.position + Scale(parent.lossyScale, localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Vector3 InverseTransformPoint(Vector3 point) {
            Vector3 p = point - position, s = lossyScale;
            return new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
        }

        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }

    public class RectTransform : Transform { }
}
