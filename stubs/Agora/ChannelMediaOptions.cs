// Stand-in for the Agora voice and video SDK (agora_gaming_rtc): ChannelMediaOptions.
namespace agora_gaming_rtc
{
    public struct ChannelMediaOptions
    {
        public bool autoSubscribeAudio;
    }
}
