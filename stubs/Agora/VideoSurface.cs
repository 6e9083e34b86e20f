// Stand-in for the Agora voice and video SDK (agora_gaming_rtc): VideoSurface, the view that shows a
// user's video; it records the uid and whether it is on.
using UnityEngine;

namespace agora_gaming_rtc
{
    public class VideoSurface : MonoBehaviour
    {
        /// <summary>Stand-in only: the user shown.</summary>
        public uint Uid { get; private set; }
        public bool Enabled { get; private set; }

        public void SetForUser(uint uid)
        {
            Uid = uid;
        }

        public void SetEnable(bool enable)
        {
            Enabled = enable;
        }
    }
}
