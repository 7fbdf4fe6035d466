// Stands in for UnityEngine.Object: names, engine null semantics, Instantiate (clone with reference remapping), Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string m_name = "";
        internal bool m_destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject?.name : m_name; }
            set { if (this is Component c) c.gameObject.name = value; else m_name = value; }
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        /// <summary>Destroyed at the end of the frame (OnDisable, then OnDestroy).</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !EngineHost.s_pendingDestroy.Contains(obj))
            {
                EngineHost.s_pendingDestroy.Add(obj);
            }
        }

        /// <summary>Keeps the root of the object across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            Transform t = go.transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.m_dontDestroy = true;
        }

        /// <summary>Components (or GameObjects) of type T on live objects that are active in the hierarchy.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in EngineHost.s_objects)
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                foreach (Component c in go.m_components)
                {
                    if (c is T t) found.Add(t);
                }
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static Object Instantiate(Object original) => Instantiate(original, null);

        /// <summary>Clones a GameObject (or a component's GameObject) with its children, alive; the clone is built
        /// inactive, every field copied with references inside the copy remapped, then activated.</summary>
        public static Object Instantiate(Object original, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new NotSupportedException("Instantiate of " + original.GetType().Name);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneObject(src, map);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            root.name = src.name + "(Clone)";
            if (parent != null) root.transform.Attach(parent);
            EngineHost.MakeLive(root);
            return (Object)map[original];
        }

        private static GameObject CloneObject(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform, false);
            go.m_activeSelf = src.m_activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            if (src.transform is RectTransform r) ((RectTransform)go.transform).sizeDelta = r.sizeDelta;
            foreach (Component c in src.m_components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_gameObject = go;
                go.m_components.Add(copy);
                if (c is Behaviour b) ((Behaviour)copy).m_enabled = b.m_enabled;
                map[c] = copy;
            }
            foreach (Transform child in src.transform.m_children)
            {
                CloneObject(child.gameObject, map).transform.Attach(go.transform);
            }
            return go;
        }

        private static readonly object Keep = new object();

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour)
                && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = CopyValue(f.GetValue(from), map);
                    if (v != Keep) f.SetValue(to, v);
                }
            }
        }

        // Engine objects are remapped into the copy; arrays, lists and [Serializable] classes are deep-copied;
        // what the engine does not serialise (delegates, dictionaries, ...) keeps the clone's own initial value.
        private static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e = CopyValue(a.GetValue(i), map);
                    copy.SetValue(e == Keep ? a.GetValue(i) : e, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    object e = CopyValue(item, map);
                    list.Add(e == Keep ? item : e);
                }
                return list;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
                && t.Namespace?.StartsWith("System") != true)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                {
                    foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object e = CopyValue(f.GetValue(v), map);
                        f.SetValue(copy, e == Keep ? f.GetValue(v) : e);
                    }
                }
                return copy;
            }
            return Keep;
        }
    }
}
