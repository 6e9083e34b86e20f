// Stand-in for the Unity engine: CharacterController; Move moves the transform, stopping at the
// floor at y = 0 (see Physics), with no other collisions.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            Vector3 moved = transform.position + motion;
            transform.position = new Vector3(moved.x, System.Math.Max(moved.y, 0), moved.z);
        }
    }
}
