// Stand-in for the Unity engine: WaitForSecondsRealtime.

namespace UnityEngine
{
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time)
        {
        }
    }
}
