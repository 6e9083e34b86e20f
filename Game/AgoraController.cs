/*
 * Creates the Agora RTC engine with the app id held by PhotonEnginePeer and asks to join the
 * channel named there, using its token. It then attaches log and join callbacks and sets a
 * voice-only starting state, with volumes taken from GameManager's settingData. Later volume edits
 * reach the engine through GameManager's onSettingValueChange event, matched by setting name. A
 * successful join stores the engine-assigned uid on PhotonEnginePeer and calls back into
 * GameManager. The engine is destroyed along with this component.
 */
using UnityEngine;
using agora_gaming_rtc;
public class AgoraController : MonoBehaviour
{
    [HideInInspector]
    public IRtcEngine rtcEngine = null;
    ChannelMediaOptions channelMediaOptions;
    /// <summary>
    /// Remote user whose playback volume follows the streaming setting; it is public and holds 0
    /// unless assigned elsewhere.
    /// </summary>
    public uint streamingUid;

    void Awake()
    {
        channelMediaOptions.autoSubscribeAudio = true;
        rtcEngine = IRtcEngine.GetEngine(SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().appID);
        rtcEngine.EnableSoundPositionIndication(true); //사운드 위치 표시를 활성화
        OnJoinedRoom();
        rtcEngine.OnJoinChannelSuccess += OnJoinChannelSuccess;
        rtcEngine.OnLeaveChannel += OnLeaveChannel;
        rtcEngine.OnWarning += OnWarning;
        rtcEngine.OnError += OnError;
        InitAudioAndVideo();
    }
    public void InitAudioAndVideo()
    {
        // Microphone capture starts off and is switched on by the talk button; local video is
        // disabled and muted, and remote video is muted while remote audio stays on, so the
        // session carries voice only.
        rtcEngine.EnableLocalAudio(false);
        rtcEngine.EnableLocalVideo(false);
        rtcEngine.MuteLocalAudioStream(false);
        rtcEngine.MuteLocalVideoStream(true);
        rtcEngine.MuteAllRemoteAudioStreams(false);
        rtcEngine.MuteAllRemoteVideoStreams(true);
        SingletonMonobehaviourPeer<GameManager>.GetInstance().onSettingValueChange += OnSettingValueChange;
        rtcEngine.AdjustRecordingSignalVolume(SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.micVolume); //마이크 볼륨 설정 적용
        // Streaming volume is scaled by the overall volume as a percentage, e.g. streamingVolume
        // 80 with allVolume 50 gives 80 * 50 / 100 = 40.
        rtcEngine.AdjustUserPlaybackSignalVolume(streamingUid, SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.streamingVolume * SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.allVolume / 100);
        rtcEngine.AdjustPlaybackSignalVolume(SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.allVolume); //전체 볼륨 설정 적용
        rtcEngine.AdjustAudioMixingVolume(SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.allVolume);
        SingletonMonobehaviourPeer<GameManager>.GetInstance().agoraController = this;
    }

    /// <summary>
    /// Setting names other than the three below are ignored.
    /// </summary>
    public void OnSettingValueChange(string value)
    {
        if (value == "MicVolume")
        {
            rtcEngine.AdjustRecordingSignalVolume(SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.micVolume); //마이크 볼륨 설정 적용
        }
        else if (value == "StreamingVolume")
        {
            rtcEngine.AdjustUserPlaybackSignalVolume(streamingUid, SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.streamingVolume * SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.allVolume / 100);
            Debug.Log(SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.streamingVolume * SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.allVolume / 100);
        }
        else if (value == "AllVolume")
        {
            rtcEngine.AdjustPlaybackSignalVolume(SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.allVolume); //전체 볼륨 설정 적용
            rtcEngine.AdjustAudioMixingVolume(SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.allVolume);
        }
    }

    public IRtcEngine GetRtcEngine()
    {
        return rtcEngine;
    }

    #region AgoraProcess
    #endregion
    /// <summary>
    /// The join was requested with uid 0, so the uid reported here is the one the engine assigned;
    /// it is stored as a string.
    /// </summary>
    void OnJoinChannelSuccess(string channelName, uint uid, int elapsed)
    {
        SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().Uid = uid.ToString();
        SingletonMonobehaviourPeer<GameManager>.GetInstance().AgoraControllerCallback();
    }

    void OnLeaveChannel(RtcStats rtcStats)
    {
        Debug.Log("Left channel with duration " + rtcStats.duration);
    }

    void OnError(int error, string msg)
    {
        Debug.LogError(string.Format("Error with Agora :{0}, msg : {1}.", error, msg));
    }

    void OnWarning(int warning, string msg)
    {
        Debug.LogWarning(string.Format("Warning with Agora :{0}, msg : {1}.", warning, msg));
    }
    #region IInRoomCallBack
    public void OnJoinedRoom()
    {
        rtcEngine.JoinChannelByKey(SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().token, SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().channelName, "", 0);
    }

    public void OnLeftRoom()
    {
        rtcEngine.LeaveChannel();
    }

    public void OnDestroy()
    {
        IRtcEngine.Destroy();
    }
    #endregion
}
