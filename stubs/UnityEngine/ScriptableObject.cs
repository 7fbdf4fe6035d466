// Stands in for UnityEngine.ScriptableObject: a data asset (filled from JSON by Resources.Load).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject() { }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            EngineHost.s_assets.Add(so);
            return so;
        }
    }
}
