using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends a public chat line with the sender's name and ID; the server's PublicMessage event brings
/// it back to everyone.
/// </summary>
public class PublicMessageRequest : RequestBase
{
    [HideInInspector]
    public string username;
    [HideInInspector]
    public string pubilcMessage;

    protected override void Awake()
    {
        operationCodeName = "OpCode_PublicMessageSend";
        AddOperationCodeDict(operationCodeName);

        base.Awake();
    }
    public override void DefaultRequest(params object[] vs)
    {
        var parameterDict = new Dictionary<byte, object>
        {
            {Main.parameterCodeDict["Username"], username},
            {Main.parameterCodeDict["PublicMessage"], pubilcMessage},
            {Main.parameterCodeDict["UserID"], SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().userID}
        };
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }
    public override void OnOperationResponse(OperationResponse operationResponse)
    {
    }
}
