// Stand-in for the Unity engine: ScrollRect and HorizontalLayoutGroup, keeping what is set; layout
// is not computed.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        public float verticalNormalizedPosition;
        public float horizontalNormalizedPosition;
    }
}
