// Stand-in for the Agora voice and video SDK (agora_gaming_rtc). No audio or video: the engine records
// every setting, and raises its callbacks on a later frame, as the real engine does.
using System.Collections.Generic;
using UnityEngine;

namespace agora_gaming_rtc
{
    public class IRtcEngine
    {
        private static IRtcEngine instance;
        private static uint lastUid;

        public JoinChannelSuccessHandler OnJoinChannelSuccess;
        public LeaveChannelHandler OnLeaveChannel;
        public SDKWarningHandler OnWarning;
        public SDKErrorHandler OnError;

        /// <summary>Stand-in only: what was set, for the checks.</summary>
        public string AppId { get; private set; }
        public string ChannelName { get; private set; }
        public bool InChannel { get; private set; }
        public bool LocalAudioEnabled { get; private set; }
        public bool LocalVideoEnabled { get; private set; }
        public bool LocalAudioMuted { get; private set; }
        public bool LocalVideoMuted { get; private set; }
        public bool AllRemoteAudioMuted { get; private set; }
        public bool AllRemoteVideoMuted { get; private set; }
        public bool SoundPositionIndication { get; private set; }
        public int RecordingSignalVolume { get; private set; }
        public int PlaybackSignalVolume { get; private set; }
        public int AudioMixingVolume { get; private set; }
        public readonly Dictionary<uint, int> UserPlaybackSignalVolume = new Dictionary<uint, int>();
        public readonly Dictionary<uint, bool> RemoteAudioMuted = new Dictionary<uint, bool>();
        public readonly Dictionary<uint, bool> RemoteVideoMuted = new Dictionary<uint, bool>();
        public readonly IAudioEffectManager AudioEffectManager = new IAudioEffectManager();

        public static IRtcEngine GetEngine(string appId)
        {
            if (instance == null) instance = new IRtcEngine { AppId = appId };
            return instance;
        }

        /// <summary>
        /// Only drops the instance here, whereas Agora's Destroy releases the engine. lastUid keeps
        /// counting, and callbacks already queued by Later still run.
        /// </summary>
        public static void Destroy()
        {
            instance = null;
        }

        /// <summary>
        /// channelKey and optionalInfo are ignored here, while Agora uses the key to admit the
        /// user. With uid 0 this stub gives 1, 2, 3 in join order instead of Agora's own choice.
        /// elapsed is always 0.
        /// </summary>
        public int JoinChannelByKey(string channelKey, string channelName, string optionalInfo, uint optionalUid)
        {
            ChannelName = channelName;
            InChannel = true;
            uint uid = optionalUid != 0 ? optionalUid : ++lastUid;
            Later(() => OnJoinChannelSuccess?.Invoke(channelName, uid, 0));
            return 0;
        }

        public int LeaveChannel()
        {
            InChannel = false;
            // The stats are empty here (duration 0), while Agora reports the call's figures.
            Later(() => OnLeaveChannel?.Invoke(new RtcStats()));
            return 0;
        }

        private static void Later(System.Action callback)
        {
            Engine.nextFrame.Add(callback);
        }

        public int EnableSoundPositionIndication(bool enabled) { SoundPositionIndication = enabled; return 0; }
        public int EnableLocalAudio(bool enabled) { LocalAudioEnabled = enabled; return 0; }
        public int EnableLocalVideo(bool enabled) { LocalVideoEnabled = enabled; return 0; }
        public int MuteLocalAudioStream(bool mute) { LocalAudioMuted = mute; return 0; }
        public int MuteLocalVideoStream(bool mute) { LocalVideoMuted = mute; return 0; }
        public int MuteAllRemoteAudioStreams(bool mute) { AllRemoteAudioMuted = mute; return 0; }
        public int MuteAllRemoteVideoStreams(bool mute) { AllRemoteVideoMuted = mute; return 0; }
        public int MuteRemoteAudioStream(uint uid, bool mute) { RemoteAudioMuted[uid] = mute; return 0; }
        public int MuteRemoteVideoStream(uint uid, bool mute) { RemoteVideoMuted[uid] = mute; return 0; }
        public int AdjustRecordingSignalVolume(int volume) { RecordingSignalVolume = volume; return 0; }
        public int AdjustPlaybackSignalVolume(int volume) { PlaybackSignalVolume = volume; return 0; }
        public int AdjustAudioMixingVolume(int volume) { AudioMixingVolume = volume; return 0; }
        public int AdjustUserPlaybackSignalVolume(uint uid, int volume) { UserPlaybackSignalVolume[uid] = volume; return 0; }

        public IAudioEffectManager GetAudioEffectManager()
        {
            return AudioEffectManager;
        }
    }
}
