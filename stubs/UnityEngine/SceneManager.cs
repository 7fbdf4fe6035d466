// Stands in for UnityEngine.SceneManagement: scenes are views (Resources/Scenes/<name>.json) built alive.
using System.Linq;

namespace UnityEngine
{
    /// <summary>A scene load in progress.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string m_scene;
        internal SceneManagement.LoadSceneMode m_mode;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        /// <summary>Loads at the next frame's load step, as LoadSceneAsync.</summary>
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation { m_scene = sceneName, m_mode = mode };
            EngineHost.s_pendingLoads.Add(op);
            return op;
        }

        /// <summary>Single mode destroys every root not kept by DontDestroyOnLoad, then builds the scene view.</summary>
        internal static void Load(AsyncOperation op)
        {
            if (op.m_mode == LoadSceneMode.Single)
            {
                foreach (GameObject root in EngineHost.s_objects.Where(o => o.transform.parent == null && !o.m_dontDestroy).ToList())
                {
                    EngineHost.DestroyNow(root);
                }
            }
            if (Resources.BuildView("Scenes/" + op.m_scene, true) == null)
            {
                Debug.LogError("Scene '" + op.m_scene + "' couldn't be loaded: no view Scenes/" + op.m_scene);
            }
        }
    }
}
