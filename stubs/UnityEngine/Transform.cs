// Stands in for UnityEngine.Transform and RectTransform: the hierarchy, local position and a UI size.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public int childCount => m_children.Count;
        public Transform GetChild(int index) => m_children[index];
        public int GetSiblingIndex() => m_parent == null ? 0 : m_parent.m_children.IndexOf(this);

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>Moves under p (no world positions are kept here); active state and callbacks follow.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Attach(p);
            if (gameObject.m_live) EngineHost.Propagate(gameObject);
        }

        internal void Attach(Transform p)
        {
            if (ReferenceEquals(m_parent, p)) return;
            m_parent?.m_children.Remove(this);
            m_parent = p;
            p?.m_children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        /// <summary>Centred on the pivot, sized by sizeDelta.</summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
