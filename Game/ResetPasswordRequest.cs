/*
 * Sends the mailAddress field, which the caller sets before DefaultRequest, and passes only the
 * return code to the ResetPasswordPanel on the same GameObject.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asks the server to mail a password reset, and passes the result to the panel.
/// </summary>
public class ResetPasswordRequest : RequestBase
{
    [HideInInspector]
    public string mailAddress;

    private ResetPasswordPanel resetPasswordPanel;

    protected override void Awake()
    {
        operationCodeName = "OpCode_ResetPassword";
        AddOperationCodeDict(operationCodeName);

        base.Awake();
        resetPasswordPanel = GetComponent<ResetPasswordPanel>();
    }
    public override void DefaultRequest(params object[] vs)
    {
        var parameterDict = new Dictionary<byte, object>
        {
            {Main.parameterCodeDict["EmailAddress"], mailAddress}
        };
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }
    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        // No parameters are read from the response; the panel works from the return code alone.
        resetPasswordPanel.OnResetPasswordResponse(operationResponse.ReturnCode);
    }
}
