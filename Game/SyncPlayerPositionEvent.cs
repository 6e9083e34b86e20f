/*
 * For each position event, deserializes the PlayerDataList parameter from a JSON array into a list
 * of PlayerData and hands the whole list to the PlayerController on the same GameObject, fetched
 * once in Start after registration.
 */
using Common;
using Common.Tools;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
public class SyncPlayerPositionEvent : EventBase
{
    PlayerController playerController;
    protected override void Start()
    {
        eventCodeName = "EventCode_SyncPosition";
        AddEventCodeDict(eventCodeName);
        base.Start();
        playerController = GetComponent<PlayerController>();
    }
    //更新玩家位置
    public override void OnEvent(EventData eventData)
    {
        List<PlayerData> playerDataList = JsonConvert.DeserializeObject<List<PlayerData>>(DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["PlayerDataList"]) as string);
        playerController.OnSyncPlayerPosition(playerDataList);
    }
}
