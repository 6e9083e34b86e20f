// Stand-in for the Unity engine: Scrollbar.

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        public float value;
    }
}
