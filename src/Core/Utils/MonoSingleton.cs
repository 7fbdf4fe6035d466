using UnityEngine;

namespace Core.Utils
{
    /// <summary>
    /// The game's singleton: the SDK singleton plus an Init step run from Awake.
    /// </summary>
    public abstract class MonoSingleton<T> : Assests.SDKManager.Scripts.Services.Extentions.MonoSingleton<T> where T : MonoBehaviour
    {
        /// <summary>
        /// Runs once, from Awake, on the instance that became the singleton (not on a duplicate).
        /// </summary>
        protected abstract void Init();

        protected override void Awake()
        {
            base.Awake();
            if (ReferenceEquals(Instance, this))
            {
                Init();
            }
        }

        /// <summary>
        /// The live T singleton as a U, or a new U that becomes the T singleton when none exists.
        /// A live T that is not a U gives null.
        /// </summary>
        public static U GetTypedInstance<U>() where U : T
        {
            if (FindObjectsOfType<T>().Length > 0)
            {
                return Instance as U;
            }
            return new GameObject(typeof(U).Name).AddComponent<U>();
        }
    }
}
