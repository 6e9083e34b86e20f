using agora_gaming_rtc;
using System;
using UnityEngine;

/// <summary>
/// Added to the canvas while a stream is on: shows the broadcaster's video and lets in its sound
/// and picture, at the streaming volume.
/// </summary>
public class RTMPStreaming : MonoBehaviour
{
    private void Awake()
    {
        uint uid = Convert.ToUInt32(PhotonEnginePeer.GetInstance().broadcasterUID);
        GameObject videoView = new GameObject("VideoView" + uid);
        videoView.transform.SetParent(transform, false);
        VideoSurface videoSurface = videoView.AddComponent<VideoSurface>();
        videoSurface.SetForUser(uid);
        videoSurface.SetEnable(true);

        AgoraController agoraController = GameObject.Find("AgoraController").GetComponent<AgoraController>();
        agoraController.rtcEngine.MuteRemoteAudioStream(uid, false);
        agoraController.rtcEngine.MuteRemoteVideoStream(uid, false);
        agoraController.streamingUid = uid;
        agoraController.OnSettingValueChange("StreamingVolume");
    }

    public void DestroyVideoView(string uid)
    {
        Transform videoView = transform.Find("VideoView" + uid);
        if (videoView != null)
        {
            Destroy(videoView.gameObject);
        }
    }
}
