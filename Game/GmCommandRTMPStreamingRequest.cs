/*
 * Sends a game-master streaming command and ignores the response. The command carries a stream URL
 * and broadcaster UID from this component, plus the Agora app ID and channel name held on
 * PhotonEnginePeer.
 */
using System.Collections.Generic;


public class GmCommandRTMPStreamingRequest : RequestBase
{
    [UnityEngine.HideInInspector]
    public string streamingURL;
    [UnityEngine.HideInInspector]
    public string broadcasterUID;


    protected override void Awake()
    {
        operationCodeName = "OpCode_GmCommandRTMPStreaming";
        AddOperationCodeDict(operationCodeName);

        base.Awake();
    }

    public override void DefaultRequest(params object[] vs)
    {
        // The app ID and channel name are read from PhotonEnginePeer at send time, so they must
        // already be filled in there; the URL and UID come from this component's own fields.
        var parameterDict = new Dictionary<byte, object>
        {
            {Main.parameterCodeDict["GmCommandStreamingURL"],streamingURL},
            {Main.parameterCodeDict["GmCommandBroadcasterUID"],broadcasterUID},
            { Main.parameterCodeDict["GmCommandAppID"],SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().appID},
            {Main.parameterCodeDict["GmCommandChannelName"],SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().channelName}
        };
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }

    public override void OnOperationResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
    {
    }
}
