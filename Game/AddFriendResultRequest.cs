/*
 * Sends the user's answer to a friend request, as a result string plus the requester's name,
 * reliably to the server, and ignores any response. Both fields must be set before DefaultRequest
 * is called.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;
using Common.Tools;

public class AddFriendResultRequest : RequestBase
{
    [HideInInspector]
    public string addFriendResult;
    [HideInInspector]
    public string newFriendname;

    protected override void Awake()
    {
        // The operation name is set and registered before base.Awake runs.
        operationCodeName = "OpCode_AddFriendResult";
        AddOperationCodeDict(operationCodeName);
        base.Awake();
    }
    public override void DefaultRequest(params object[] vs)
    {
        var parameterDict = new Dictionary<byte, object>
        {
            {Main.parameterCodeDict["NewFriendname"], this.newFriendname},
            {Main.parameterCodeDict["AddFriendResult"], this.addFriendResult}
        };
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }
    public override void OnOperationResponse(OperationResponse operationResponse)
    {
    }
}
