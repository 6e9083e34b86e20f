/*
 * Reads the UserID parameter of each player-offline event as an int and passes it to the
 * PlayerController on the same GameObject. The cast unboxes, so a value of another type, such as a
 * long, throws and is only logged.
 */
using Common;
using Common.Tools;
using ExitGames.Client.Photon;
using System;
using UnityEngine;
public class PlayerOffLineEvent : EventBase
{
    PlayerController playerController;
    protected override void Start()
    {
        eventCodeName = "EventCode_PlayerOffLine";
        AddEventCodeDict(eventCodeName);
        base.Start();
        playerController = GetComponent<PlayerController>();
    }
    public override void OnEvent(EventData eventData)
    {
        try
        {
            //下线的账号
            int userId = (int)DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["UserID"]);
            playerController.OnPlayerOffLine(userId);
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }
}
