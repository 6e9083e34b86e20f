/*
 * Sends the id held by the UserInfoPanel on the same GameObject and hands the returned profile to
 * that panel for display. The profile arrives as JSON text, with the icon as a separate byte
 * array.
 */
using Common;
using Common.Tools;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using System.Collections.Generic;

/// <summary>
/// Loads the profile of the user shown in UserInfoPanel.
/// </summary>
public class LoadOtherInfoRequest : RequestBase
{
    private UserInfoPanel userInfoPanel;

    protected override void Awake()
    {
        operationCodeName = "OpCode_LoadOtherInfo";
        AddOperationCodeDict(operationCodeName);

        base.Awake();
        // GetComponent finds the panel only when it sits on this same GameObject; otherwise both
        // later methods work with a null panel.
        userInfoPanel = GetComponent<UserInfoPanel>();
    }
    public override void DefaultRequest(params object[] vs)
    {
        var parameterDict = new Dictionary<byte, object>
        {
            {Main.parameterCodeDict["UserID"], userInfoPanel.otherUserID}
        };
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }
    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        var otherUserInfo = JsonConvert.DeserializeObject<PlayerInfo>((string)DictTool.GetValue(operationResponse.Parameters, Main.parameterCodeDict["OtherUserInfo"]));
        // The icon bytes are set onto the decoded profile before it is shown.
        otherUserInfo.Icon = (byte[])DictTool.GetValue(operationResponse.Parameters, Main.parameterCodeDict["Icon"]);
        userInfoPanel.ShowUserInfo(otherUserInfo);
    }
}
