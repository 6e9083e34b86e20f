// Stand-in for the Agora voice and video SDK (agora_gaming_rtc): RtcStats.
namespace agora_gaming_rtc
{
    public struct RtcStats
    {
        public uint duration;
    }
}
