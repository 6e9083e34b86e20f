// Stand-in for the Unity engine: HorizontalLayoutGroup.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : UIBehaviour
    {
        public float spacing;
    }
}
