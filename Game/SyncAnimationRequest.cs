using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends the own animation state; the last values let the sync thread send only changes, and a
/// reaction name is sent once.
/// </summary>
public class SyncAnimationRequest : RequestBase
{
    [HideInInspector]
    public float speed;
    [HideInInspector]
    public float lastSpeed;
    [HideInInspector]
    public bool isJump;
    [HideInInspector]
    public bool lastIsJump;
    [HideInInspector]
    public string reactionName;

    protected override void Awake()
    {
        operationCodeName = "OpCode_SyncAnimation";
        AddOperationCodeDict(operationCodeName);

        base.Awake();
    }
    public override void DefaultRequest(params object[] vs)
    {
        var parameterDict = new Dictionary<byte, object>
        {
            {Main.parameterCodeDict["Speed"], speed},
            {Main.parameterCodeDict["Jump"], isJump},
            {Main.parameterCodeDict["ReactionName"], reactionName},
            {Main.parameterCodeDict["IsReaction"], reactionName != null}
        };
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }
    public override void OnOperationResponse(OperationResponse operationResponse)
    {
    }
}
