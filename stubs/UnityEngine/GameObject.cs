// Stands in for UnityEngine.GameObject: active state, components, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_live;         // in the world (not a prefab asset)
        internal bool m_wasActive;    // the active state the components were last told about
        internal bool m_dontDestroy;
        internal bool m_destroying;
        private readonly Transform m_transform;

        public GameObject(string name) : this(name, false, true) { }

        internal GameObject(string name, bool rect, bool live)
        {
            this.name = name;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (live) EngineHost.MakeLive(this);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_activeSelf && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy);

        /// <summary>Live, not being destroyed and active up to the root: what the behaviours run by.</summary>
        internal bool Running => m_live && !m_destroyed && !m_destroying && m_activeSelf
            && (m_transform.parent == null || m_transform.parent.gameObject.Running);

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            EngineHost.Propagate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds a component; on an active live object its Awake and OnEnable run at once.</summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return m_transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (m_live && c is Behaviour b)
            {
                EngineHost.s_behaviours.Add(b);
                b.Refresh();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T t && !c.m_destroyed) return t;
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            }
            return null;
        }

        /// <summary>Depth first from this object; only active objects unless includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = new List<T>();
            Collect(all, includeInactive, true);
            return all.Count > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var all = new List<T>();
            Collect(all, includeInactive, false);
            return all.ToArray();
        }

        private bool Collect<T>(List<T> into, bool includeInactive, bool first)
        {
            if (!includeInactive && !activeInHierarchy) return false;
            foreach (Component c in m_components)
            {
                if (c is T t && !c.m_destroyed)
                {
                    into.Add(t);
                    if (first) return true;
                }
            }
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                if (child.gameObject.Collect(into, includeInactive, first) && first) return true;
            }
            return false;
        }

        /// <summary>An active live object by name, or by a path of names ("A/B").</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.s_objects)
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                string path = go.Path();
                bool match = !name.Contains('/') ? go.name == name
                    : name.StartsWith('/') ? path == name.Substring(1) : path == name || path.EndsWith("/" + name);
                if (match)
                {
                    return go;
                }
            }
            return null;
        }

        internal string Path() => m_transform.parent == null ? name : m_transform.parent.gameObject.Path() + "/" + name;

        public void SendMessage(string methodName) => Send(methodName, false, null);

        public void SendMessage(string methodName, object value) => Send(methodName, true, value);

        /// <summary>Calls the method of that name (any visibility, base classes searched) on every component.</summary>
        private void Send(string methodName, bool hasArg, object value)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in m_components.ToArray())
            {
                MethodInfo m = EngineHost.FindMethod(c.GetType(), methodName, hasArg ? 1 : 0)
                    ?? EngineHost.FindMethod(c.GetType(), methodName, hasArg ? 0 : 1);
                if (m == null || c.m_destroyed) continue;
                received = true;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { Convert(value, ps[0].ParameterType) };
                EngineHost.Invoke(c, m, args);
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
        }

        private static object Convert(object value, Type type)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            if (type.IsEnum && value is string s) return Enum.Parse(type, s, true);
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
