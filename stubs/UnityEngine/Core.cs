// Stand-in for the Unity engine (UnityEngine), not Unity's code: objects, components, Unity's null,
// prefab-like AddComponent, Instantiate, Destroy, Invoke, SendMessage and the frame loop, written
// from what src/ calls so that the project's components run outside the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name;
        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        // Unity's null: a destroyed object compares equal to null and is false as a bool.
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(b, null)) return !Alive(a);
            if (ReferenceEquals(a, null)) return !Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal Object Copy() { return (Object)MemberwiseClone(); }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.Clone(map, null);
            foreach (Component c in map.Values.OfType<Component>()) Engine.Remap(c, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.AwakeTree(copy);
            return (T)map[original];
        }

        public static void Destroy(Object obj) { Engine.doomed.Add(obj); }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is called here, nor when a component is destroyed or its
            // enabled flag changes; Unity calls them in each of these cases.
            active = value;
            Engine.AwakeTree(this);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.children.Count; i++)
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            return found;
        }

        // What loading a prefab does: null List, array and [Serializable] fields get an empty
        // instance, as Unity's serializer gives them, then Awake runs if the object is active.
        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = f.FieldType;
                if (f.GetValue(c) != null || typeof(Object).IsAssignableFrom(t)) continue;
                if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsClass && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(c, Activator.CreateInstance(t));
            }
            Attach(c);
            if (c is MonoBehaviour mb) Engine.Awake(mb);
            return c;
        }

        // Calls the named method, private ones too, on every MonoBehaviour of this object.
        public void SendMessage(string methodName, object value)
        {
            // When no behaviour has the method, nothing happens; Unity's default RequireReceiver
            // option logs an error in that case.
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = Engine.Find(mb.GetType(), methodName);
                if (m != null) Engine.Call(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
        }

        internal GameObject Clone(Dictionary<Object, Object> map, Transform parent)
        {
            var go = (GameObject)Copy();
            map[this] = go;
            go.components = new List<Component>();
            Engine.objects.Add(go);
            foreach (Component c in components)
            {
                var cc = (Component)c.Copy();
                map[c] = cc;
                go.Attach(cc);
                if (cc is Transform t)
                {
                    go.transform = t;
                    t.children = new List<Transform>();
                    t.parentTransform = parent;
                    if (parent != null) parent.children.Add(t);
                }
            }
            foreach (Transform child in transform.children) child.gameObject.Clone(map, go.transform);
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(Tuple.Create(Time.time + time, this, methodName));
        }
    }

    // The engine's part: the host calls Frame once per frame with a delta time.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Tuple<float, MonoBehaviour, string>> invokes = new List<Tuple<float, MonoBehaviour, string>>();
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

        // Empties the scene, as loading a new one does.
        public static void Clear()
        {
            objects.Clear(); doomed.Clear(); invokes.Clear(); awoken.Clear(); started.Clear();
            Time.time = 0f;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
            // FixedUpdate and OnGUI each run exactly once per Frame, whatever deltaTime is; Unity
            // runs FixedUpdate once for each fixed step that fits in the elapsed time, which can
            // be zero or several times, and OnGUI once per GUI event.
            foreach (string message in new[] { "Start", "FixedUpdate", "Update", "LateUpdate", "OnGUI" })
                foreach (MonoBehaviour b in live)
                    if (b.isActiveAndEnabled && (message != "Start" || started.Add(b))) Call(b, message);
            foreach (var due in invokes.Where(i => i.Item1 <= Time.time).ToList())
            {
                invokes.Remove(due);
                if (!due.Item2.destroyed) Call(due.Item2, due.Item3);
            }
            foreach (Object o in doomed.ToList()) DestroyNow(o);
            doomed.Clear();
            GUI.clicked.Clear();
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.gameObject.activeInHierarchy && awoken.Add(b)) Call(b, "Awake");
        }

        internal static void AwakeTree(GameObject g)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Awake(b);
            foreach (Transform child in g.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToList()) DestroyNow(c);
                g.transform.parent = null;
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b && awoken.Contains(b)) Call(b, "OnDestroy");
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        // A copy's references into the copied hierarchy point at the copies, and its lists are its own.
        internal static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Every field is copied, and nested [Serializable] class instances stay shared with
            // the original; Unity's Instantiate copies serialized fields only, gives the copy its
            // own such instances and leaves non-serialized private fields at their initial values.
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object copy)) f.SetValue(c, copy);
                    else if (v is Array a) f.SetValue(c, a.Clone());
                    else if (v is IList && v.GetType().IsGenericType) f.SetValue(c, Activator.CreateInstance(v.GetType(), v));
                }
        }

        internal static MethodInfo Find(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name);
                methods[key] = m;
            }
            return m;
        }

        static void Call(MonoBehaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m != null && m.GetParameters().Length == 0) Call(b, m, null);
        }

        internal static void Call(MonoBehaviour b, MethodInfo m, object[] args)
        {
            // An exception from a message here stops the whole frame; Unity logs it and goes on
            // calling the other behaviours.
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }
}
