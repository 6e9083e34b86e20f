// Stand-in for the Unity engine: Camera; no rendering.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject found = GameObject.Find("Main Camera");
                return found == null ? null : found.GetComponent<Camera>();
            }
        }

        /// <summary>
        /// Position ignored; Unity aims through that screen point.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, transform.forward);
        }
    }
}
