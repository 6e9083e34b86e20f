// Stand-in for the Unity engine: Graphic, the base of the UI graphics, keeping what is set; no
// rendering.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }
}
