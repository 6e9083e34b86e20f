/*
 * Sends the user's edited profile to the server in one reliable operation, with the response
 * ignored. The profile is the icon bytes, name, birthplace and comment, plus three nullable flags
 * that mark birthday, gender and birthplace as hidden.
 */
using System.Collections.Generic;


public class ChangeMyInfoRequest : RequestBase
{

    [UnityEngine.HideInInspector]
    public byte[] icon;

    [UnityEngine.HideInInspector]
    public string playerName;
    [UnityEngine.HideInInspector]
    public string birthplace;
    [UnityEngine.HideInInspector]
    public string comment;
    /// <summary>
    /// These are nullable, so a flag that is left unset goes to the server as null instead of as a
    /// number.
    /// </summary>
    public int? birthdayNotShow;
    public int? genderNotShow;
    public int? birthplaceNotShow;
    protected override void Awake()
    {
        operationCodeName = "OpCode_ChangeMyInfo";
        AddOperationCodeDict(operationCodeName);

        base.Awake();   
    }
    public override void DefaultRequest(params object[] vs)
    {
        // Every field is sent on each call, whether or not it changed, so callers must fill all of
        // them before sending.
        var parameterDict = new Dictionary<byte, object>
            {
                {Main.parameterCodeDict["Icon"], icon},
                {Main.parameterCodeDict["PlayerName"], playerName},
                {Main.parameterCodeDict["Birthplace"], birthplace},
                {Main.parameterCodeDict["Comment"], comment},
                //前后端不公开信息
                {Main.parameterCodeDict["BirthdayNotShow"], birthdayNotShow},
                {Main.parameterCodeDict["GenderNotShow"], genderNotShow},
                {Main.parameterCodeDict["BirthplaceNotShow"], birthplaceNotShow}
            };
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }
    public override void OnOperationResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
    {

    }
}
