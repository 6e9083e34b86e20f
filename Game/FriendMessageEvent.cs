/*
 * Registers under the code mapped from EventCode_FriendMessageReceive; each event's message text
 * and sender name are read by their parameter codes and passed, with the FriendMessage code and
 * the raw event, to MessageController.OnMessageHandler. A value that is not a string arrives as
 * null.
 */
using Common.Tools;
using ExitGames.Client.Photon;
using UnityEngine;
/// <summary>
/// 好友私聊消息的接收
/// </summary>
public class FriendMessageEvent : EventBase
{
    protected override void Start()
    {
        eventCodeName = "EventCode_FriendMessageReceive";
        AddEventCodeDict(eventCodeName);
        base.Start();
    }
    public override void OnEvent(EventData eventData)
    {
        string friendMessage = DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["FriendMessage"]) as string;
        string friendname = DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["Friendname"]) as string;
        SingletonMonobehaviourPeer<MessageController>.GetInstance().OnMessageHandler(friendMessage, Main.parameterCodeDict["FriendMessage"], friendname, eventData);
    }
}
