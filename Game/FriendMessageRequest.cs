/*
 * Sends a chat message and the name of the friend it is addressed to, reliably, to the server; the
 * response is ignored, so delivery is not confirmed here.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;

public class FriendMessageRequest : RequestBase
{
    [HideInInspector]
    public string friendMessage;

    [HideInInspector]
    public string friendname;
    protected override void Awake()
    {
        operationCodeName = "OpCode_FriendMessageSend";
        AddOperationCodeDict(operationCodeName);

        base.Awake();
    }
    public override void DefaultRequest(params object[] vs)
    {
        // Both fields are read at send time, so they must be set before each DefaultRequest call.
        var parameterDict = new Dictionary<byte, object>
            {

                {Main.parameterCodeDict["FriendMessage"], friendMessage},
                {Main.parameterCodeDict["Friendname"], friendname},
            };
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }
    public override void OnOperationResponse(OperationResponse operationResponse)
    {
    }
}
