/*
 * Sends the own user id under the OpCode_OffLine operation. The response handler is empty, so
 * nothing happens on the client when the server answers.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;

/// <summary>
/// Tells the server the player leaves the room; no response is handled.
/// </summary>
public class QuitRoomRequest : RequestBase
{
    protected override void Awake()
    {
        operationCodeName = "OpCode_OffLine";
        AddOperationCodeDict(operationCodeName);

        base.Awake();
    }
    public override void DefaultRequest(params object[] vs)
    {
        var parameterDict = new Dictionary<byte, object>
        {
            {Main.parameterCodeDict["UserID"], SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().userID}
        };
        // The id is read at send time, so it is the one of the current login.
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }
    public override void OnOperationResponse(OperationResponse operationResponse)
    {
    }
}
