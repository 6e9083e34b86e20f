/*
 * Registers under EventCode_NewPlayer's code and, for each event, deserializes the SelectedAvatar
 * parameter from JSON into a PlayerData and hands it to the PlayerController on the same
 * GameObject, which is looked up once in Start.
 */
using Common;
using Common.Tools;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using UnityEngine;
public class NewPlayerEnterEvent : EventBase
{
    PlayerController playerController;
    protected override void Start()
    {
        eventCodeName = "EventCode_NewPlayer";
        AddEventCodeDict(eventCodeName);
        base.Start();
        playerController = GetComponent<PlayerController>();
    }
    //服务器广播新玩家进入
    public override void OnEvent(EventData eventData)
    {
        PlayerData playerData = JsonConvert.DeserializeObject<PlayerData>(DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["SelectedAvatar"]) as string);
        playerController.OnNewPlayerEnterEvent(playerData);
    }
}
