/*
 * Sends the app id and channel name kept on PhotonEnginePeer and stores the returned streaming URL
 * and broadcaster uid back there. When both are non-empty, it adds an RTMPStreaming component to
 * the MessageController's canvas, which reads the stored uid to set up the video view.
 */
using Common.Tools;
using ExitGames.Client.Photon;
using System.Collections.Generic;

/// <summary>
/// Asks whether the live event's channel is streaming; when it is, the stream is shown as the GM's
/// streaming event does.
/// </summary>
public class RTMPStreamingLoadRequest : RequestBase
{
    protected override void Awake()
    {
        operationCodeName = "OpCode_RTMPStreamingLoad";
        AddOperationCodeDict(operationCodeName);

        base.Awake();
    }
    public override void DefaultRequest(params object[] vs)
    {
        var parameterDict = new Dictionary<byte, object>
        {
            {Main.parameterCodeDict["GmCommandAppID"], SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().appID},
            {Main.parameterCodeDict["GmCommandChannelName"], SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().channelName}
        };
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }
    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        // Both stored values are overwritten on each response, before the check below.
        PhotonEnginePeer.GetInstance().streamingURL = (string)DictTool.GetValue(operationResponse.Parameters, Main.parameterCodeDict["GmCommandStreamingURL"]);
        PhotonEnginePeer.GetInstance().broadcasterUID = (string)DictTool.GetValue(operationResponse.Parameters, Main.parameterCodeDict["GmCommandBroadcasterUID"]);
        if (!string.IsNullOrEmpty(PhotonEnginePeer.GetInstance().streamingURL) && !string.IsNullOrEmpty(PhotonEnginePeer.GetInstance().broadcasterUID))
        {
            // On an active canvas RTMPStreaming's Awake runs inside AddComponent and converts
            // broadcasterUID at once, so both values must be stored first. Each response with both
            // values adds another component.
            SingletonMonobehaviourPeer<MessageController>.GetInstance().canvas.gameObject.AddComponent(typeof(RTMPStreaming));
        }
    }
}
