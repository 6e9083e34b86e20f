// Stand-in for the Agora voice and video SDK (agora_gaming_rtc). No audio or video: the delegate types of its events.

namespace agora_gaming_rtc
{
    public delegate void JoinChannelSuccessHandler(string channelName, uint uid, int elapsed);

    public delegate void LeaveChannelHandler(RtcStats stats);

    public delegate void SDKWarningHandler(int warn, string msg);

    public delegate void SDKErrorHandler(int error, string msg);
}
