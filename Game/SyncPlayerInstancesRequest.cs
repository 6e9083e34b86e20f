/*
 * Announces the own player to the room by serializing its name, id, chosen avatar and game-manager
 * flag into a PlayerData and sending it as JSON. The response holds a JSON list of the players in
 * the room, which is decoded and handed to the PlayerController on the same GameObject.
 */
using Common;
using Common.Tools;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using System.Collections.Generic;

/// <summary>
/// Announces the own player to the room and receives everyone already in it. The own PlayerData
/// carries the local Agora uid, so the others can place this player's voice.
/// </summary>
public class SyncPlayerInstancesRequest : RequestBase
{
    private PlayerController playerController;

    protected override void Awake()
    {
        operationCodeName = "OpCode_SyncOtherPlayers";
        AddOperationCodeDict(operationCodeName);

        base.Awake();
        // PlayerController must sit on this object; otherwise the response has nowhere to go.
        playerController = GetComponent<PlayerController>();
    }
    public override void DefaultRequest(params object[] vs)
    {
        PhotonEnginePeer photonEnginePeer = SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance();
        var playerData = new PlayerData()
        {
            Username = photonEnginePeer.username,
            UserID = photonEnginePeer.userID,
            PlayerName = photonEnginePeer.myselfPlayerInfo.PlayerName,
            Avatar = photonEnginePeer.selectedAvatar,
            IsGameManager = photonEnginePeer.isGameManager
        };
        // The Agora uid travels in CustomProperties under the agoraVoiceUID key, so whoever reads
        // PlayerData must use that same key.
        playerData.CustomProperties["agoraVoiceUID"] = photonEnginePeer.Uid;
        var parameterDict = new Dictionary<byte, object>
        {
            {Main.parameterCodeDict["SelectedAvatar"], JsonConvert.SerializeObject(playerData)}
        };
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }
    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        var playerDataListJson = (string)DictTool.GetValue(operationResponse.Parameters, Main.parameterCodeDict["PlayerDataList"]);
        playerController.SyncPlayerInstance(JsonConvert.DeserializeObject<List<PlayerData>>(playerDataListJson));
    }
}
