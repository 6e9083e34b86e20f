// Stand-in for the Unity engine: Time, advanced by each frame the host runs.
namespace UnityEngine
{
    public class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }
}
