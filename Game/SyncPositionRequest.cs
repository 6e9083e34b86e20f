/*
 * Sends the position and y rotation that the caller stores in the public fields, as four separate
 * float parameters. The server's response is not handled.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends the own position and turn; called from Character01Controller's sync thread.
/// </summary>
public class SyncPositionRequest : RequestBase
{
    [HideInInspector]
    public Vector3 position;
    [HideInInspector]
    public float localRotationY;

    protected override void Awake()
    {
        operationCodeName = "OpCode_SyncPosition";
        AddOperationCodeDict(operationCodeName);

        base.Awake();
    }
    public override void DefaultRequest(params object[] vs)
    {
        var parameterDict = new Dictionary<byte, object>
        {
            {Main.parameterCodeDict["X"], position.x},
            {Main.parameterCodeDict["Y"], position.y},
            {Main.parameterCodeDict["Z"], position.z},
            {Main.parameterCodeDict["R"], localRotationY}
        };
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }
    public override void OnOperationResponse(OperationResponse operationResponse)
    {
    }
}
