// Stand-in for the Unity engine: Physics. There is no physics: the only ground is a flat floor at
// y = 0, which CheckSphere touches, and a ray hits nothing.
namespace UnityEngine
{
    public class Physics
    {
        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            return position.y <= radius;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }
}
