// Stand-in for the Agora voice and video SDK (agora_gaming_rtc): the audio effect manager, recording
// each remote voice's position.
using System.Collections.Generic;

namespace agora_gaming_rtc
{
    public class IAudioEffectManager
    {
        /// <summary>Stand-in only: the last pan and gain set for each remote uid.</summary>
        public readonly Dictionary<uint, KeyValuePair<double, double>> RemoteVoicePositions = new Dictionary<uint, KeyValuePair<double, double>>();

        public int SetRemoteVoicePosition(uint uid, double pan, double gain)
        {
            RemoteVoicePositions[uid] = new KeyValuePair<double, double>(pan, gain);
            return 0;
        }
    }
}
