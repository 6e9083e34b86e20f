// Stand-in for the Unity engine: Collider (no physics).
namespace UnityEngine
{
    public class Collider : Behaviour
    {
    }
}
