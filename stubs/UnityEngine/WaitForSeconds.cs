// Stand-in for the Unity engine: WaitForSeconds.

namespace UnityEngine
{
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
