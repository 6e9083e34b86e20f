// Stand-in for the Unity engine: YieldInstruction.

namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
