// Stand-in for the Unity engine: Cursor, recording its visibility.
namespace UnityEngine
{
    public class Cursor
    {
        public static bool visible { get; set; } = true;
    }
}
