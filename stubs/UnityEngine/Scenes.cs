// Stand-in for the Unity engine (not Unity's code): scene loading from the host's scene table. A load
// replaces every object not kept with DontDestroyOnLoad; an asynchronous load reaches progress 0.9 and waits
// there while allowSceneActivation is false.
namespace UnityEngine.SceneManagement {

    public struct Scene {
        public string name { get; internal set; }
    }

    public static class SceneManager {
        public static Scene GetActiveScene() {
            return new Scene { name = Runtime.ActiveScene };
        }

        public static void LoadScene(string sceneName) { Runtime.LoadScene(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return Runtime.LoadSceneAsync(sceneName); }
    }
}
