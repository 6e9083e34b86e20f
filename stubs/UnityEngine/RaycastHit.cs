// Stand-in for the Unity engine: RaycastHit.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }
}
