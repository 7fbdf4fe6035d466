using UnityEngine;

namespace Assests.SDKManager.Scripts.Services.Extentions
{
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        protected MonoSingleton()
        {
        }

        public static T Instance
        {
            get
            {
                // Unity's == treats a destroyed object as null, so a destroyed singleton is looked
                // up again here. A newly added T runs Awake inside AddComponent and becomes the
                // cached, persistent instance there.
                if (_instance == null)
                {
                    // If none cached, find and cache
                    var instances = FindObjectsOfType<T> ();
                    var count = instances.Length;
                    if (count > 0)
                    {
                        // Iterate over all found instances
                        foreach (var component in instances)
                            // If not current _instance, but _instance is null, cache
                        {
                            if (_instance == null && component != null)
                            {
                                // The first found object is kept and every other one is destroyed.
                                // Only the component is removed; its GameObject stays.
                                _instance = instances[0];
                            }
                            else
                                // If current _instance is not null, destroy any others
                            {
                                Destroy(component);
                            }
                        }
                    }
                    else
                    {
                        var obj = new GameObject(typeof(T).Name);
                        _instance = obj.AddComponent<T>();
                    }
                }

                return _instance;

            }
        }

        /// Get root transform
        private Transform GetRootTransform(Transform targetTransform)
        {
            // DontDestroyOnLoad works only on root objects, so the whole hierarchy above the
            // singleton is kept across scene loads.
            return targetTransform.parent == null ? targetTransform : GetRootTransform(targetTransform.parent);
        }

        /// <summary>
        /// Subclasses that override Awake must call base.Awake, or the instance is never cached or
        /// kept across scenes.
        /// </summary>
        protected virtual void Awake()
        {
            if (_instance == null)
            {
                // Cache _instance
                _instance = this as T;
                // If extension of MonoBehaviour, DontDestroyOnLoad on root transform
                DontDestroyOnLoad(GetRootTransform(transform));
            }
            else if (_instance != this)
            {
                // Destroy this if _instance has been cached, make sure only one instance is in scene
                Destroy(this);
            }
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
