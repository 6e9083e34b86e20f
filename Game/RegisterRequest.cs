/*
 * Sends a new account's login details and icon as separate parameters, with the profile serialized
 * to JSON, and passes the server's reply to the RegisterPanel on the same object.
 */
using Common;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends a new account with its profile; the picture travels apart from the profile JSON.
/// </summary>
public class RegisterRequest : RequestBase
{
    [HideInInspector]
    public string username;
    [HideInInspector]
    public string password;
    [HideInInspector]
    public string mailAddress;
    [HideInInspector]
    public byte[] icon;
    /// <summary>
    /// Filled by RegisterPanel's toggles and fields, so it is never null.
    /// </summary>
    public PlayerInfo registerPlayerInfo = new PlayerInfo();

    private RegisterPanel registerPanel;

    protected override void Awake()
    {
        operationCodeName = "OpCode_Register";
        // Must run before base.Awake, which registers this request under operationCode; the code
        // stays 0 until it is resolved here.
        AddOperationCodeDict(operationCodeName);

        base.Awake();
        registerPanel = GetComponent<RegisterPanel>();
    }
    public override void DefaultRequest(params object[] vs)
    {
        // Reads the fields when sending, so callers set username, password, mailAddress and icon
        // first; vs is ignored.
        var parameterDict = new Dictionary<byte, object>
        {
            {Main.parameterCodeDict["Username"], username},
            {Main.parameterCodeDict["Password"], password},
            {Main.parameterCodeDict["EmailAddress"], mailAddress},
            {Main.parameterCodeDict["Icon"], icon},
            {Main.parameterCodeDict["RegistInfo"], JsonConvert.SerializeObject(registerPlayerInfo)}
        };
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }
    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        // The return code is passed along with the full response.
        registerPanel.OnRegisterResponse(operationResponse.ReturnCode, operationResponse);
    }
}
