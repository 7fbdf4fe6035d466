// Stands in for the engine's player loop: frames, lifecycle calls, destroys, scene loads and a world reset.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Every frame lasts exactly this long here, whereas Unity's frame time follows the real
        /// frame rate.
        /// </summary>
        public const float FrameSeconds = 1f / 30;

        /// <summary>Raised at the start of each frame, after the clocks advance.</summary>
        public static event Action BeforeUpdate;

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<Object> s_pendingDestroy = new List<Object>();
        internal static readonly List<AsyncOperation> s_pendingLoads = new List<AsyncOperation>();
        internal static readonly List<Object> s_assets = new List<Object>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>One frame: time, BeforeUpdate, scene load, Start, Update, coroutines, OnGUI, destroys, input.</summary>
        public static void Step()
        {
            Time.Advance(FrameSeconds);
            BeforeUpdate?.Invoke();
            foreach (AsyncOperation op in s_pendingLoads.ToArray())
            {
                s_pendingLoads.Remove(op);
                SceneManager.Load(op);
            }
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (Behaviour b in s_behaviours.ToArray())
                {
                    if (b.m_started || !b.m_onEnabled || b.m_destroyed || !(b is MonoBehaviour)) continue;
                    b.m_started = any = true;
                    Call(b, "Start");
                }
                if (!any) break;
            }
            // No FixedUpdate or LateUpdate is ever called in this loop, unlike Unity's player
            // loop.
            foreach (Behaviour b in s_behaviours.ToArray())
            {
                if (b.m_started && b.m_onEnabled && !b.m_destroyed) Call(b, "Update");
            }
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (!c.Finished && c.Ready()) c.Advance();
            }
            s_coroutines.RemoveAll(c => c.Finished);
            // OnGUI runs once a frame here; Unity calls it once per GUI event, so at least for
            // layout and for repaint.
            foreach (Behaviour b in s_behaviours.ToArray())
            {
                if (b.m_onEnabled && !b.m_destroyed) Call(b, "OnGUI");
            }
            for (int i = 0; i < s_pendingDestroy.Count; i++)
            {
                DestroyNow(s_pendingDestroy[i]);
            }
            s_pendingDestroy.Clear();
            Input.EndFrame();
        }

        /// <summary>Runs ceil(seconds / FrameSeconds) frames.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(Math.Round(seconds / (double)FrameSeconds, 3));
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>One stroke: pressed at the first point, moved through the rest a frame a point, then released.</summary>
        public static void Stroke(IList<Vector3> points)
        {
            for (int i = 0; i < points.Count; i++)
            {
                if (i == 0) Input.HostPress(points[i]);
                else Input.HostMove(points[i]);
                Step();
            }
            Input.HostRelease();
            Step();
        }

        /// <summary>Destroys every object (with callbacks) and clears loads, destroys, caches, clocks, input and GUI.</summary>
        public static void Reset()
        {
            for (int round = 0; round < 3 && s_objects.Count > 0; round++)
            {
                foreach (GameObject go in s_objects.ToArray())
                {
                    if (go.transform.parent == null) DestroyNow(go);
                }
            }
            foreach (GameObject go in s_objects) go.m_destroyed = true;
            foreach (Behaviour b in s_behaviours) b.m_destroyed = true;
            foreach (Object a in s_assets) a.m_destroyed = true;
            s_objects.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_pendingDestroy.Clear();
            s_pendingLoads.Clear();
            s_assets.Clear();
            Resources.ClearCache();
            Time.Reset();
            Input.HostReset();
            GUI.HostReset();
            AudioListener.volume = 1f;
        }

        /// <summary>Calls OnApplicationPause(paused) on every active and enabled behaviour.</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (Behaviour b in s_behaviours.ToArray())
            {
                if (b.m_onEnabled && !b.m_destroyed) Call(b, "OnApplicationPause", paused);
            }
        }

        /// <summary>Active live objects, one path a line, with the text of their active and enabled Text components.</summary>
        public static string Dump()
        {
            var sb = new StringBuilder();
            foreach (GameObject go in s_objects.Where(o => o.transform.parent == null).ToList()) Dump(go, sb);
            return sb.ToString().TrimEnd('\n');
        }

        private static void Dump(GameObject go, StringBuilder sb)
        {
            if (!go.Running) return;
            sb.Append(go.Path());
            foreach (Component c in go.m_components)
            {
                if (c is UI.Text t && t.m_onEnabled && !string.IsNullOrEmpty(t.text)) sb.Append(" \"").Append(t.text).Append('"');
                if (c is UI.Button b && !b.interactable) sb.Append(" (disabled)");
            }
            sb.Append('\n');
            foreach (Transform child in go.transform.m_children) Dump(child.gameObject, sb);
        }

        /// <summary>Puts a built tree into the world and activates it (Awake/OnEnable as the engine does).</summary>
        internal static void MakeLive(GameObject root)
        {
            AddLive(root);
            Propagate(root);
        }

        private static void AddLive(GameObject go)
        {
            go.m_live = true;
            s_objects.Add(go);
            foreach (Component c in go.m_components)
            {
                if (c is Behaviour b) s_behaviours.Add(b);
            }
            foreach (Transform child in go.transform.m_children) AddLive(child.gameObject);
        }

        /// <summary>Tells the components of go and its children about a change of their active state.</summary>
        internal static void Propagate(GameObject go)
        {
            bool now = go.Running;
            if (now == go.m_wasActive) return;
            go.m_wasActive = now;
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is Behaviour b) b.Refresh();
            }
            foreach (Transform child in go.transform.m_children.ToArray()) Propagate(child.gameObject);
        }

        /// <summary>Destroys now: OnDisable for what was enabled, then OnDestroy for what had woken.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                go.m_destroying = true;
                Propagate(go);
                var all = go.GetComponentsInChildren<Component>(true);
                foreach (Component c in all)
                {
                    if (c is Behaviour b && b.m_awoken && !b.m_destroyed) Call(b, "OnDestroy");
                }
                foreach (Component c in all) Forget(c);
                foreach (GameObject g in all.OfType<Transform>().Select(t => t.gameObject))
                {
                    g.m_destroyed = true;
                    s_objects.Remove(g);
                }
                go.transform.Attach(null);
            }
            else if (obj is Behaviour b)
            {
                b.m_destroying = true;
                b.Refresh();
                if (b.m_awoken) Call(b, "OnDestroy");
                b.gameObject.m_components.Remove(b);
                Forget(b);
            }
            else if (!(obj is Transform))
            {
                if (obj is Component c) c.gameObject.m_components.Remove(c);
                obj.m_destroyed = true;
            }
        }

        private static void Forget(Component c)
        {
            c.m_destroyed = true;
            if (c is Behaviour b)
            {
                s_behaviours.Remove(b);
                StopCoroutines(b);
            }
        }

        internal static void StopCoroutines(Behaviour owner)
        {
            foreach (Coroutine c in s_coroutines)
            {
                if (ReferenceEquals(c.m_owner, owner)) c.m_stopped = true;
            }
        }

        /// <summary>The most derived method of that name and parameter count, any visibility, below the engine types.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (s_methods.TryGetValue((type, name, args), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition);
            }
            return s_methods[(type, name, args)] = found;
        }

        internal static object Call(Behaviour b, string name) => Invoke(b, FindMethod(b.GetType(), name, 0), null);

        internal static object Call(Behaviour b, string name, bool arg) => Invoke(b, FindMethod(b.GetType(), name, 1), new object[] { arg });

        /// <summary>The exception without the reflection frames of the call.</summary>
        internal static string Trace(Exception e) =>
            string.Join("\n", e.ToString().Split('\n').TakeWhile(l => !l.Contains("InvokeStub_") && !l.Contains("System.Reflection.")));

        /// <summary>Invokes with virtual dispatch; an exception is logged and the frame goes on, as in the engine.</summary>
        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogError(Trace(e));
                return null;
            }
        }
    }
}
