// Stand-in for the Unity engine's Transform (not the game): parent/children, Find by path,
// sibling order, local position and scale. No rotation and no real layout.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>No rotation or scale is applied: the local positions add up.</summary>
        public Vector3 position { get { return m_parent == null ? localPosition : m_parent.position + localPosition; } }

        public Transform parent { get { return m_parent; } }

        internal Transform root
        {
            get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; }
        }

        public int childCount { get { return children.Count; } }

        /// <summary>Keeps the local position (there is no layout to keep a world position for).</summary>
        public void SetParent(Transform p)
        {
            if (p == m_parent) return;
            bool before = gameObject.activeInHierarchy;
            Reparent(p);
            if (before != gameObject.activeInHierarchy) EngineLoop.ActiveChanged(gameObject, !before);
        }

        internal void Reparent(Transform p)
        {
            if (m_parent != null) m_parent.children.Remove(this);
            m_parent = p;
            if (p != null) p.children.Add(this);
        }

        /// <summary>Finds a child by 'a/b/c'. On a placeholder object the missing children are
        /// created (as placeholders), standing in for the art that was never shipped.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.gameObject.name == part) { next = c; break; }
                if (next == null)
                {
                    if (!t.gameObject.placeholder) return null;
                    next = t.AddPlaceholderChild(part);
                    // The art keeps its list templates ("Temp") hidden; the code shows each copy.
                    if (part == "Temp") next.gameObject.SetActive(false);
                }
                t = next;
            }
            return t;
        }

        internal Transform AddPlaceholderChild(string childName)
        {
            GameObject go = new GameObject(childName, gameObject.isAsset);
            go.placeholder = true;
            go.transform.Reparent(this);
            return go.transform;
        }

        /// <summary>On a placeholder object a missing child is created ("Child" + index).</summary>
        public Transform GetChild(int index)
        {
            while (gameObject.placeholder && index >= children.Count)
                AddPlaceholderChild("Child" + children.Count);
            return children[index];
        }

        public int GetSiblingIndex() { return m_parent == null ? 0 : m_parent.children.IndexOf(this); }

        public void SetAsLastSibling()
        {
            if (m_parent == null) return;
            m_parent.children.Remove(this);
            m_parent.children.Add(this);
        }

        public void Translate(Vector3 translation) { localPosition += translation; }
    }
}
