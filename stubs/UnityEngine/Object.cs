// Stand-in for the Unity engine: Object, GameObject, Component, Transform, MonoBehaviour and
// ScriptableObject, with the lifecycle calls, coroutines, Invoke and SendMessage the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public override string ToString() => name + " (" + GetType().Name + ")";

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            if (a is null || b is null) return (a is null || a.destroyed) && (b is null || b.destroyed);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Destruction is immediate here: a component leaves its object's list and a game object is
        /// deactivated and detached at once, while Unity defers destruction until the end of the
        /// current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is Component c)
            {
                if (c is MonoBehaviour mb) Engine.Sleep(mb);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var g = (GameObject)obj;
            if (g.activeInHierarchy) Engine.Activate(g, false);
            g.transform.parent = null;
            Engine.Remove(g);
        }

        /// <summary>
        /// Here the root of the hierarchy is kept, whatever object is passed; Unity keeps only root
        /// objects and warns when given a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            var g = obj as GameObject ?? ((Component)obj).gameObject;
            g.transform.root.gameObject.keep = true;
        }

        public static T[] FindObjectsOfType<T>() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

        public static Object FindObjectOfType(Type type) => FindObjectsOfType<Component>().FirstOrDefault(type.IsInstanceOfType);

        // Copies the object with its children and components; references inside point at the copy.
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original as GameObject ?? ((Component)(Object)original).gameObject, null, map);
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
            if (copy.activeInHierarchy) Engine.Activate(copy, true);
            return (T)map[original];
        }

        /// <summary>
        /// Only position and local scale are carried over, and component fields are copied
        /// shallowly, while Unity's Instantiate copies the whole serialized state, rotation
        /// included.
        /// </summary>
        static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var n = new GameObject(g.name) { active = g.activeSelf };
            n.transform.parent = parent;
            n.transform.position = g.transform.position;
            n.transform.localScale = g.transform.localScale;
            map[g] = n;
            map[g.transform] = n.transform;
            foreach (var c in g.components.Where(c => c is not Transform))
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = n;
                if (k is UI.Button b) b.onClick = new UI.Button.ButtonClickedEvent();
                n.components.Add(k);
                map[c] = k;
            }
            foreach (var t in g.transform.children) Copy(t.gameObject, n.transform, map);
            return n;
        }
    }

    public class ScriptableObject : Object { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy) Engine.Activate(this, value);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy && !Engine.building) Engine.Wake(mb);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Components on active objects only, this one first, then the children depth first.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var t in transform.children)
            {
                var c = t.gameObject.GetComponentInChildren<T>();
                if (c != null) return c;
            }
            return default;
        }

        // Calls the method of that name on each component; with no receiver it logs an error.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var c in components.ToArray())
            {
                var m = Engine.Method(c.GetType(), methodName);
                if (m == null) continue;
                received = true;
                Engine.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        /// <summary>
        /// Position and scale are plain fields here, so moving or scaling a parent leaves its
        /// children where they are, unlike Unity, where position is world space derived from the
        /// hierarchy.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform root => parent is null ? this : parent.root;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children are matched, by exact name; Unity's Find also follows paths
        /// separated by slashes.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal string method;
        internal object wait;
        internal float at;
        internal int frame;
        internal bool done;
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started, live;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName) =>
            Engine.StartRoutine(this, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null), methodName);

        public void StopCoroutine(IEnumerator routine) => Engine.Stop(r => r.body == routine);

        public void StopCoroutine(string methodName) => Engine.Stop(r => r.owner == this && r.method == methodName);

        // Calls the method after delay seconds of scaled time.
        public void Invoke(string methodName, float delay) =>
            Engine.Schedule(this, delay, () => Engine.Call(this, Engine.Method(GetType(), methodName), null));
    }
}
