// Stand-in for the Unity engine: Physics. There is no physics: the only ground is a flat floor at
// y = 0, which CheckSphere touches, and a ray hits the object the host says is under the pointer
// (UnityHost.PointAt) when that object is active and holds a Collider.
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
            GameObject target = Engine.underPointer;
            Collider collider = target != null && target.activeInHierarchy ? target.GetComponent<Collider>() : null;
            hitInfo = new RaycastHit { collider = collider };
            return collider != null;
        }
    }
}
