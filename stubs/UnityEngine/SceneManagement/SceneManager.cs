// Stand-in for the Unity engine's UnityEngine.SceneManagement: scenes are the builders the host
// registered (UnityHost.RegisterScene); a load happens at the end of the frame, as in Unity.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void ClearEvents() => sceneLoaded = null;
        internal static void Raise(Scene scene, LoadSceneMode mode) => sceneLoaded?.Invoke(scene, mode);

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(UnityHost.SceneIndex(sceneName), mode);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneBuildIndex, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(UnityHost.SceneIndex(sceneName), LoadSceneMode.Single);

        /// <summary>Null for a scene that is not in the build, as in Unity.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (!UnityHost.HasScene(sceneBuildIndex))
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation { scene = sceneBuildIndex, additive = mode == LoadSceneMode.Additive };
            UnityHost.loads.Add(op);
            return op;
        }
    }
}
