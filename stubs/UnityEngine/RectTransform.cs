// Stand-in for the Unity engine: RectTransform. Every GameObject of the stand-in carries one, so UI
// code finds it wherever it looks.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }
    }
}
