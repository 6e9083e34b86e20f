// Stand-in for the Unity engine: Rigidbody (named by the Lua type list only).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
    }
}
