// Stand-in for the Unity engine, which can't be had here: objects, components and transforms,
// with only the members that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed;
        string objectName;

        /// <summary>Unity's rule: the name of a destroyed object can't be read.</summary>
        public virtual string name
        {
            // Reading a destroyed object's name throws InvalidOperationException here, where Unity
            // throws MissingReferenceException.
            get { if (destroyed) throw new InvalidOperationException(GetType().Name + " has been destroyed"); return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID() { return id; }
        public override int GetHashCode() { return id; }
        public override bool Equals(object other) { return other is Object o && this == o; }

        /// <summary>Unity's rule: a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>Clones the whole hierarchy of a GameObject; references inside it point into the clone.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var root = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = CloneTree(root, map);
            foreach (var pair in map)
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            copy.transform.parentTransform = null;
            copy.name = root.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var pair in map)
                if (pair.Value is MonoBehaviour b && Host.IsLive(b.gameObject)) Host.Call(b, "Awake");
            return map[original];
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, false) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = copy;
            foreach (var c in original.components)
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (var child in original.transform.children) CloneTree(child.gameObject, map);
            return copy;
        }

        /// <summary>Public fields of scripts, and all the engine's own state, are copied.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || t.Assembly == typeof(Object).Assembly) f.SetValue(to, Remap(f.GetValue(from), map));
            to.Cloned();
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is Array array)
            {
                var copied = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++) copied.SetValue(Remap(array.GetValue(i), map), i);
                return copied;
            }
            if (value is IList list)
            {
                var copied = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copied.Add(Remap(item, map));
                return copied;
            }
            return value;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            float due = Time.time + t;
            Host.due[obj] = Host.due.TryGetValue(obj, out var earlier) ? Math.Min(earlier, due) : due;
        }
        public static void DestroyImmediate(Object obj) { Host.Kill(obj); }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Host.Objects().SelectMany(g => g.components.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool activeSelf = true;
        internal bool template;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            if (withTransform) AddComponent(typeof(Transform));
            Host.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool isTemplate { get { return template || (transform.parent != null && transform.parent.gameObject.isTemplate); } }
        public void SetActive(bool value) { activeSelf = value; }

        /// <summary>Honours [RequireComponent], then calls Awake and Reset as the editor does.</summary>
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Host.Call(c, "Awake");
            // Every AddComponent calls Reset here, whereas Unity calls it only when a component is
            // added in the editor, not from AddComponent in a running game.
            Host.Call(c, "Reset");
            return c;
        }

        Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            // Inactive children and their components are included here. Unity's
            // GetComponentsInChildren and GetComponentInChildren skip inactive objects unless
            // asked to include them.
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) received |= Host.Call(b, methodName);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined simply gives null here, unlike Unity, which throws for a
            // tag missing from its tag list.
            return Host.Objects().FirstOrDefault(g => g.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Collider collider { get { return gameObject.collider; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }

        /// <summary>Lets a cloned component stop sharing mutable state with its original.</summary>
        internal virtual void Cloned() { }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    /// <summary>Positions are kept in world space; moving a transform moves its children along.
    /// Rotation is kept as Euler angles and is not passed on to children.</summary>
    public sealed class Transform : Component
    {
        Vector3 worldPosition;
        Vector3 euler;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get { return worldPosition; }
            set { Shift(value - worldPosition); }
        }
        void Shift(Vector3 delta)
        {
            worldPosition += delta;
            foreach (var child in children) child.Shift(delta);
        }
        public Quaternion rotation { get { return Quaternion.Euler(euler); } set { euler = value.eulerAngles; } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { euler = value; } }
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }
        public Transform GetChild(int index) { return children[index]; }
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
    }
}
