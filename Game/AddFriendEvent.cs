/*
 * Registers under the code mapped from EventCode_AddFriend and passes each received friend-request
 * event, unchanged, to MessageController.OnEventCodeHandler.
 */
using ExitGames.Client.Photon;
using UnityEngine;
/// <summary>
/// 添加好友要验证，进行特殊的UI交互
/// </summary>
public class AddFriendEvent : EventBase
{
    protected override void Start()
    {
        eventCodeName = "EventCode_AddFriend";
        AddEventCodeDict(eventCodeName);
        base.Start();
    }
    public override void OnEvent(EventData eventData)
    {
        SingletonMonobehaviourPeer<MessageController>.GetInstance().OnEventCodeHandler(eventData);
    }
}
