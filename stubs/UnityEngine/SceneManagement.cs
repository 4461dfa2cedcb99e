// Stand-in for UnityEngine.SceneManagement: scenes are built by the builders the host registered
// with EngineHost; a load happens at the start of the next frame, as in Unity.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name => sceneName;
        public int buildIndex => EngineHost.SceneIndex(sceneName);
        public override string ToString() => sceneName;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        static string activeOverride;

        internal static void ClearHandlers() { sceneLoaded = null; activeOverride = null; }

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) activeOverride = null;
            // As in Unity, a handler that throws is logged and the others still run.
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? new System.Delegate[0])
            {
                try { handler(scene, mode); }
                catch (System.Exception e) { Debug.LogException(e); }
            }
        }

        public static Scene GetActiveScene() => new Scene(activeOverride ?? EngineHost.ActiveScene);
        public static Scene GetSceneByName(string name) => new Scene(EngineHost.SceneIndex(name) >= 0 ? name : null);
        /// <summary>
        /// Always returns true and records the name even for a scene that is not loaded, unlike
        /// Unity, which returns false for such a scene.
        /// </summary>
        public static bool SetActiveScene(Scene scene) { activeOverride = scene.name; return true; }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => EngineHost.QueueLoad(sceneName, mode, null);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(EngineHost.SceneName(sceneBuildIndex));

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            EngineHost.QueueLoad(sceneName, mode, op);
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(EngineHost.SceneName(sceneBuildIndex));

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            EngineHost.Unload(sceneName);
            // The operation is done before it is returned here, unlike Unity, where an unload
            // completes over later frames.
            op.Complete();
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(Scene scene) => UnloadSceneAsync(scene.name);
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(EngineHost.SceneName(sceneBuildIndex));
    }
}
