// Stand-in of Unity's UnityEngine.SceneManagement: loads the scenes that the host registered (Engine.AddScene)
// at the end of the frame; the async load reports 0.9 until allowSceneActivation.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => Engine.RequestLoad(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Engine.RequestLoad(Engine.IndexOf(sceneName));
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.RequestLoadAsync(sceneBuildIndex);
    }
}
