// Stand-in for the Unity engine: SceneManager. LoadScene takes effect at the next frame: the old
// scene's objects (but those kept by DontDestroyOnLoad) go, then the host's scene is built.
namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.activeScene };
        }
    }
}
