// Stand-in for UnityEngine.SceneManagement: a load asked for here is carried out by the player at
// the end of the frame (an async one after its progress has reached 0.9).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string activeName = "";
        internal static string requested;
        internal static AsyncOperation pending;

        public static Scene GetActiveScene() => new Scene { name = activeName };

        public static void LoadScene(string sceneName)
        {
            requested = sceneName;
            pending = null;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            requested = sceneName;
            pending = new AsyncOperation();
            return pending;
        }
    }
}
