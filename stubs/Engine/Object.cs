// Stand-in for the Unity engine's object model (not the game): Object, GameObject, Component,
// Behaviour, MonoBehaviour, ScriptableObject. Only what the game calls, done plainly.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string m_name = "";
        internal bool m_destroyed;

        public string name
        {
            get { Component c = this as Component; return c != null ? c.gameObject.name : m_name; }
            set { Component c = this as Component; if (c != null) c.gameObject.name = value; else m_name = value ?? ""; }
        }

        static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>Copies a GameObject's hierarchy into the scene as a root and wakes it.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = GameObject.Copy(original, null);
            if (copy.activeInHierarchy) EngineLoop.WakeTree(copy);
            return copy;
        }

        /// <summary>Destroyed at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null) EngineLoop.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in EngineLoop.objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool isAsset;       // a loaded prefab: kept out of the scene, never woken
        internal bool placeholder;   // stands in for missing art: Find/GetComponent create what is asked
        internal bool keepOnLoad;    // DontDestroyOnLoad (read on scene roots)
        readonly Transform m_transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            components.Add(m_transform);
            if (!asset) EngineLoop.objects.Add(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.parent)
                    if (!t.gameObject.activeFlag) return false;
                return !isAsset && !m_destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool before = activeInHierarchy;
            activeFlag = value;
            if (before != activeInHierarchy) EngineLoop.ActiveChanged(this, !before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = Attach(type);
            if (activeInHierarchy) EngineLoop.Wake(c);
            return c;
        }

        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        /// <summary>On a placeholder object a missing component is added, as the art would have had it.</summary>
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            if (placeholder)
            {
                // The art's component would have been awake since the object was made.
                Component added = Attach(type);
                if (activeSelf) EngineLoop.Wake(added);
                // The art's picture: a blank sprite named after the object, so `show` lists it.
                if (added is UI.Image) ((UI.Image)added).sprite = new Sprite { name = name };
                return added;
            }
            return null;
        }

        /// <summary>Copies a hierarchy: names, active flags, positions. The game clones only bare
        /// placeholder templates (it binds the copies), so there are no components to copy. The
        /// caller wakes it.</summary>
        internal static GameObject Copy(GameObject src, Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? src.name + "(Clone)" : src.name);
            copy.activeFlag = src.activeFlag;
            copy.placeholder = src.placeholder;
            copy.m_transform.localPosition = src.m_transform.localPosition;
            copy.m_transform.localScale = src.m_transform.localScale;
            if (parent != null) copy.m_transform.Reparent(parent);
            foreach (Transform child in src.m_transform.children.ToArray())
                Copy(child.gameObject, copy.m_transform);
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (awoken && gameObject.activeInHierarchy)
                    EngineLoop.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && !m_destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }

        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return EngineLoop.IsInvoking(this); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>A running coroutine and the scene load it waits for (the only thing the game yields).</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal AsyncOperation waitOp;

        internal bool Ready { get { return waitOp == null || waitOp.isDone; } }
    }
}
