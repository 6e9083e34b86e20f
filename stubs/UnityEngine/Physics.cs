// Stand-in for the Unity engine: Physics, Ray, RaycastHit and LayerMask. There is no physics: the
// only ground is a flat floor at y = 0, which CheckSphere touches, and a ray hits nothing.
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

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public struct LayerMask
    {
        public int value;

        public static int GetMask(params string[] layerNames)
        {
            return 0;
        }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }
}
