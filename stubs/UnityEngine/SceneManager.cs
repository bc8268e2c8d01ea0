// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): LoadScene asks the host (Engine.sceneLoader) at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
    }
}
