/*
 * Registers under the code mapped from EventCode_GmCommandUserManager and forwards each received
 * event, unchanged, to MessageController.OnEventCodeHandler.
 */
using ExitGames.Client.Photon;
using UnityEngine;
/// <summary>
/// GM指令用户管理事件的接收
/// </summary>
public class GmUserManagerEvent : EventBase
{
    protected override void Start()
    {
        eventCodeName = "EventCode_GmCommandUserManager";
        AddEventCodeDict(eventCodeName);
        base.Start();
    }
    public override void OnEvent(EventData eventData)
    {
        SingletonMonobehaviourPeer<MessageController>.GetInstance().OnEventCodeHandler(eventData);
    }
}
