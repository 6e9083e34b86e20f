// Stand-in for the Agora voice and video SDK (agora_gaming_rtc): the option and statistics structs.
namespace agora_gaming_rtc
{
    public struct ChannelMediaOptions
    {
        public bool autoSubscribeAudio;
    }

    public struct RtcStats
    {
        public uint duration;
    }
}
