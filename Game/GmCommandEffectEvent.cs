/*
 * Registers under the code mapped from EventCode_GmCommandGameEffect and forwards each received
 * event, unchanged, to MessageController.OnEventCodeHandler.
 */
using ExitGames.Client.Photon;
using UnityEngine;
/// <summary>
/// GM指令游戏特效事件的接收
/// </summary>
public class GmCommandEffectEvent : EventBase
{
    protected override void Start()
    {
        eventCodeName = "EventCode_GmCommandGameEffect";
        AddEventCodeDict(eventCodeName);
        base.Start();
    }
    public override void OnEvent(EventData eventData)
    {
        SingletonMonobehaviourPeer<MessageController>.GetInstance().OnEventCodeHandler(eventData);
    }
}
