using System;
using Core.Utils;

namespace Evrario.Utils
{
    /// <summary>
    /// EvrarioSaveDataManager is a monobehaviour singleton that manages saving local persistent data to file.
    /// </summary>
    public class EvrarioSaveDataManager : SaveDataManager
    {
        private Action m_finishedLoadingDataCallback;

        /// <summary>
        /// new hides the base Instance, so callers get the typed subclass from the shared
        /// SaveDataManager singleton.
        /// </summary>
        public static new EvrarioSaveDataManager Instance { get { return MonoSingleton<SaveDataManager>.GetTypedInstance<EvrarioSaveDataManager>(); } }

        protected override void CreateBuckets()
        {
            base.CreateBuckets();
        }
    }
}
