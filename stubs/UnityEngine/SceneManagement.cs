// Stand-in for UnityEngine.SceneManagement: scenes load at the end of the frame through the host's
// scene table; LoadSceneAsync reports 0.9 and activates once allowed.
using StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }
    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded { get { return true; } }
        public int buildIndex { get { return -1; } }
        public bool IsValid() { return !string.IsNullOrEmpty(name); }
    }
    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Runtime.ActiveScene }; }
        public static void LoadScene(string sceneName) { Runtime.PendingScene = sceneName; }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) LoadScene(sceneName);
            else LoadSceneAsync(sceneName, mode);
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation { sceneName = sceneName, additive = mode == LoadSceneMode.Additive };
            Runtime.PendingOperation = op;
            return op;
        }
        /// <summary>
        /// UnloadSceneAsync ignores the name and removes nothing in this stub, unlike Unity, which
        /// unloads that scene's objects.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName) { return new AsyncOperation { isDone = true, progress = 1 }; }
    }
}
