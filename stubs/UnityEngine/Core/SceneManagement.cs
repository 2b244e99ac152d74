// Stand-in for UnityEngine.SceneManagement: scenes come from builders that the host registers by name.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly List<string> loaded = new List<string>();

        /// <summary>Loads on the next frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.pendingLoads.Add(new Engine.PendingLoad { name = sceneName, additive = mode == LoadSceneMode.Additive });
        }

        /// <summary>
        /// Always gives an operation that is done on the next frame, even for a scene that is not
        /// loaded; Unity returns null then.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Engine.NextFrame(() => { Engine.UnloadScene(sceneName); op.doneValue = true; });
            return op;
        }

        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveSceneName }; }
    }
}
