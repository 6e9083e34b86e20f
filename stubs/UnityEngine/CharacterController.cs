// Stand-in for the Unity engine: CharacterController; Move moves the transform, with no collisions.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public void Move(Vector3 motion)
        {
            if (enabled) transform.position += motion;
        }
    }
}
