// Stands in for the engine's Java bridge and the phone's permission system.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>A failure on the Java side (missing class or method).</summary>
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    /// <summary>A Java object: here a C# object whose type's full name is the Java class name.</summary>
    public class AndroidJavaObject : IDisposable
    {
        protected readonly Type m_type;
        protected readonly object m_instance;

        /// <summary>Creates an instance of the class with these constructor arguments.</summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            m_type = FindClass(className);
            m_instance = Activator.CreateInstance(m_type, Unwrap(args));
        }

        internal AndroidJavaObject(Type type, object instance) { m_type = type; m_instance = instance; }

        /// <summary>Releases the Java reference; a C# object holds none.</summary>
        public void Dispose() { }

        /// <summary>Calls an instance method.</summary>
        public void Call(string methodName, params object[] args) => Invoke(m_instance, BindingFlags.Instance, methodName, args);

        protected static Type FindClass(string className) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className, false)).FirstOrDefault(t => t != null)
            ?? throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);

        protected static object[] Unwrap(object[] args) =>
            (args ?? new object[] { null }).Select(a => a is AndroidJavaObject j ? j.m_instance : a).ToArray();

        protected object Invoke(object target, BindingFlags kind, string methodName, object[] args)
        {
            args = Unwrap(args);
            MethodInfo method = m_type.GetMethods(BindingFlags.Public | kind)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + m_type.FullName + "." + methodName);
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }
    }

    /// <summary>A Java class: static methods and fields of the C# type of that full name.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>Throws AndroidJavaException when no such class is loaded, as on a device without it.</summary>
        public AndroidJavaClass(string className) : base(FindClass(className), null) { }

        /// <summary>Calls a static method.</summary>
        public void CallStatic(string methodName, params object[] args) => Invoke(null, BindingFlags.Static, methodName, args);

        /// <summary>Reads a static field; a plain object is wrapped when T is AndroidJavaObject.</summary>
        public T GetStatic<T>(string fieldName)
        {
            FieldInfo field = m_type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static)
                ?? throw new AndroidJavaException("java.lang.NoSuchFieldError: " + m_type.FullName + "." + fieldName);
            object value = field.GetValue(null);
            if (typeof(T) == typeof(AndroidJavaObject) && value != null && !(value is AndroidJavaObject))
                value = new AndroidJavaObject(value.GetType(), value);
            return (T)value;
        }
    }
}

namespace UnityEngine.Android
{
    /// <summary>Answers to a permission request, one event per permission name.</summary>
    public class PermissionCallbacks
    {
        public event Action<string> PermissionGranted;
        public event Action<string> PermissionDenied;
        public event Action<string> PermissionDeniedAndDontAskAgain;

        internal void Granted(string name) => PermissionGranted?.Invoke(name);
        internal void Denied(string name) => PermissionDenied?.Invoke(name);
        internal void DeniedForGood(string name) => PermissionDeniedAndDontAskAgain?.Invoke(name);
    }

    /// <summary>The phone's permission system; the host sets what is granted and how the user answers. The phone
    /// keeps its state across runs (permissions.json beside the app's data), and a second denial of a permission is
    /// "don't ask again", as on current phones.</summary>
    public static class Permission
    {
        private class State
        {
            public bool all { get; set; }
            public HashSet<string> granted { get; set; } = new HashSet<string>();
            // Denied names; true when the denial was "don't ask again".
            public Dictionary<string, bool> denied { get; set; } = new Dictionary<string, bool>();
        }

        private static State m_state;
        private static string m_file;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "permissions.json");

        private static State Phone
        {
            get
            {
                if (m_state != null && m_file == FilePath) return m_state;
                m_file = FilePath;
                m_state = File.Exists(m_file) ? JsonSerializer.Deserialize<State>(File.ReadAllText(m_file)) : new State();
                return m_state;
            }
        }

        private static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Phone));
        }

        /// <summary>Host: the user's answer to the next requests (true grants).</summary>
        public static bool HostAnswer = true;

        /// <summary>Host: a denial is "don't ask again".</summary>
        public static bool HostDontAskAgain;

        public static bool HasUserAuthorizedPermission(string permission) => Phone.all || Phone.granted.Contains(permission);

        /// <summary>True after a plain denial; false before any request or after "don't ask again".</summary>
        public static bool ShouldShowRequestPermissionRationale(string permission) =>
            !HasUserAuthorizedPermission(permission) && Phone.denied.TryGetValue(permission, out bool forGood) && !forGood;

        /// <summary>Asks for each name and answers at once through the callbacks.</summary>
        public static void RequestUserPermissions(string[] permissions, PermissionCallbacks callbacks)
        {
            foreach (string name in permissions)
            {
                if (HasUserAuthorizedPermission(name)) callbacks?.Granted(name);
                else if (Phone.denied.TryGetValue(name, out bool forGood) && forGood) callbacks?.DeniedForGood(name);
                else if (HostAnswer)
                {
                    Phone.denied.Remove(name);
                    Phone.granted.Add(name);
                    callbacks?.Granted(name);
                }
                else
                {
                    bool never = HostDontAskAgain || Phone.denied.ContainsKey(name);
                    Phone.denied[name] = never;
                    if (never) callbacks?.DeniedForGood(name);
                    else callbacks?.Denied(name);
                }
            }
            Save();
        }

        /// <summary>Host: every permission is granted.</summary>
        public static void HostGrantAll() { Phone.all = true; Save(); }

        /// <summary>Host: no permission is granted (earlier denials are kept).</summary>
        public static void HostRevokeAll() { Phone.all = false; Phone.granted.Clear(); Save(); }

        /// <summary>Host: a fresh phone: nothing granted or denied, the user grants.</summary>
        public static void HostReset()
        {
            m_state = new State();
            m_file = FilePath;
            HostAnswer = true;
            HostDontAskAgain = false;
        }
    }
}
