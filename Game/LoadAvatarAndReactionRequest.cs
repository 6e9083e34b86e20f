/*
 * Requests the ids of the avatars and reactions the player owns, sending an empty parameter set,
 * and stores both decoded lists on the PhotonEnginePeer singleton when the response arrives.
 */
using Common.Tools;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using System.Collections.Generic;

/// <summary>
/// Loads the ids of the avatars and reactions the player owns; both lists travel as JSON.
/// </summary>
public class LoadAvatarAndReactionRequest : RequestBase
{
    protected override void Awake()
    {
        operationCodeName = "OpCode_LoadAvatarAndReaction";
        // The code has to be set before base.Awake, because registration there checks the request
        // dictionary by operationCode.
        AddOperationCodeDict(operationCodeName);

        base.Awake();
    }
    public override void DefaultRequest(params object[] vs)
    {
        // The empty dictionary still goes out; the operation code alone tells the server what is
        // asked.
        PhotonEnginePeer.Peer.OpCustom(operationCode, new Dictionary<byte, object>(), true);
    }
    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        var avatarListJson = (string)DictTool.GetValue(operationResponse.Parameters, Main.parameterCodeDict["LoadAvatar"]);
        var reactionListJson = (string)DictTool.GetValue(operationResponse.Parameters, Main.parameterCodeDict["LoadReaction"]);
        // Each response replaces the stored lists outright rather than adding to them.
        SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().myAvatarList = JsonConvert.DeserializeObject<List<int>>(avatarListJson);
        SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().myReactionList = JsonConvert.DeserializeObject<List<int>>(reactionListJson);
    }
}
