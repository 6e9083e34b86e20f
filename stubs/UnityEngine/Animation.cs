// Stand-in for the Unity engine: Animation (named by the Lua type list only).
namespace UnityEngine
{
    public class Animation : Behaviour
    {
    }
}
