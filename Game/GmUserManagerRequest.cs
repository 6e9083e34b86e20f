/*
 * Sends one admin command built from a setting code, a target user ID and an on/off flag, which
 * callers store in the public fields beforehand.
 */
using System.Collections.Generic;

/// <summary>
/// Admin command toggling one user setting; gmCodeCollection picks the setting and isTrueOrFalse
/// turns it on or off for userID.
/// </summary>
public class GmUserManagerRequest : RequestBase
{   
    [UnityEngine.HideInInspector]
    public string gmCommandText;
    [UnityEngine.HideInInspector]
    public byte gmCodeCollection;

    [UnityEngine.HideInInspector]
    public int userID;
    [UnityEngine.HideInInspector]
    public bool isTrueOrFalse;
    protected override void Awake()
    {
        operationCodeName = "OpCode_GmCommandUserManager";
        AddOperationCodeDict(operationCodeName);
        base.Awake();
    }
    public override void DefaultRequest(params object[] vs)
    {
        // DefaultRequest ignores its arguments and reads all three values from the fields, so they
        // must be set before each call.
        var parameterDict = new Dictionary<byte, object>
            {
                {Main.parameterCodeDict["GmCommandUserManager"],this.gmCodeCollection },
                {Main.parameterCodeDict["UserID"],this.userID },
                {Main.parameterCodeDict["IsTrueOrFalse"],this.isTrueOrFalse }
            };
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }
    public override void OnOperationResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
    {
    }
}
