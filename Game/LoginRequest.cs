/*
 * Sends the username and password fields, which the caller sets before DefaultRequest. It forwards
 * the response's return code and the whole response to the LoginPanel on the same GameObject.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends the username and password, and passes the result to the login panel.
/// </summary>
public class LoginRequest : RequestBase
{
    [HideInInspector]
    public string username;
    [HideInInspector]
    public string password;

    private LoginPanel loginPanel;

    protected override void Awake()
    {
        operationCodeName = "OpCode_Login";
        AddOperationCodeDict(operationCodeName);

        base.Awake();
        loginPanel = GetComponent<LoginPanel>();
    }
    public override void DefaultRequest(params object[] vs)
    {
        var parameterDict = new Dictionary<byte, object>
        {
            {Main.parameterCodeDict["Username"], username},
            {Main.parameterCodeDict["Password"], password}
        };
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }
    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        // The panel judges success from the return code; this class reads no parameters itself.
        loginPanel.OnLoginResponse(operationResponse.ReturnCode, operationResponse);
    }
}
