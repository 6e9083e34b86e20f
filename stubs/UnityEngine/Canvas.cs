// Stand-in for the Unity engine: Canvas; layout is not computed, so the update has nothing to do.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases()
        {
        }
    }
}
