/*
 * Sends the chosen emotion ID, its wait time and the local user ID to the server, and ignores the
 * response.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;

public class EmotionRequest : RequestBase
{
    [HideInInspector]
    public int emotionID;

    [HideInInspector]
    public int emotionWaitTime;

    [HideInInspector]
    public bool isReady;
    protected override void Awake()
    {
        operationCodeName = "OpCode_EmotionSend";
        AddOperationCodeDict(operationCodeName);

        base.Awake();
        // isReady starts true on Awake and is not changed anywhere in this class.
        isReady = true;

    }
    public override void DefaultRequest(params object[] vs)
    {
        // The user ID is read from PhotonEnginePeer at send time rather than stored on this
        // component, while the other two values come from its fields.
        var parameterDict = new Dictionary<byte, object>
            {
                {Main.parameterCodeDict["Emotion"], this.emotionID},
                {Main.parameterCodeDict["EmotionWaitTime"],this.emotionWaitTime },
                {Main.parameterCodeDict["UserID"], SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().userID},
            };
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }
    public override void OnOperationResponse(OperationResponse operationResponse)
    {
    }
}
