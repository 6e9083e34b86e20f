/*
 * Registers under the code mapped from EventCode_AddFriendResult and passes each received result
 * event, unchanged, to MessageController.OnEventCodeHandler.
 */
using ExitGames.Client.Photon;
using UnityEngine;
/// <summary>
/// 添加好友结果的接收
/// </summary>
public class AddFriendResultEvent : EventBase
{
    protected override void Start()
    {
        eventCodeName = "EventCode_AddFriendResult";
        AddEventCodeDict(eventCodeName);
        base.Start();
    }
    public override void OnEvent(EventData eventData)
    {
        SingletonMonobehaviourPeer<MessageController>.GetInstance().OnEventCodeHandler(eventData);
    }
}
