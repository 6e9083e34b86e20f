// Stand-in for the Unity engine: Application, whose paths the host sets; Quit ends the host's run.
namespace UnityEngine
{
    public class Application
    {
        public static string dataPath { get; internal set; } = "Data";
        public static string streamingAssetsPath { get; internal set; } = "Data/StreamingAssets";
        public static string persistentDataPath { get; internal set; } = "PersistentData";

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.quit = true;
        }
    }
}
