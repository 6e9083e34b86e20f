/*
 * Sends a username with its old and new password to the server and passes the server's return code
 * to the ChangePasswordPanel on the same GameObject.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;
using Common.Tools;
using Newtonsoft.Json;

public class ChangePasswordRequest : RequestBase
{

    [HideInInspector]
    public string username;
    [HideInInspector]
    public string oldPassword;
    [HideInInspector]
    public string newPassword;

    ChangePasswordPanel changePasswordPanel;
    protected override void Awake()
    {
        operationCodeName = "OpCode_ChangePassword";
        AddOperationCodeDict(operationCodeName);

        base.Awake();
        // This is fetched after base.Awake so OnOperationResponse can reach the panel; the
        // response handler calls it without a null check, so the panel must be present.
        changePasswordPanel = GetComponent<ChangePasswordPanel>();
    }
    public override void DefaultRequest(params object[] vs)
    {
        // The old password travels under the generic Password key and the new one under
        // NewPassword.
        var parameterDict = new Dictionary<byte, object>
            {
                {Main.parameterCodeDict["Username"], this.username},
                {Main.parameterCodeDict["Password"], this.oldPassword},
                {Main.parameterCodeDict["NewPassword"], this.newPassword},
            };
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }
    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        changePasswordPanel.OnChangePasswordResponse(operationResponse.ReturnCode);
    }
}
