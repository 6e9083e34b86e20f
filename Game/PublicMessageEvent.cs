/*
 * Registers under EventCode_PublicMessage's code and passes each event's message text, read by the
 * PublicMessage parameter code, to MessageController.OnMessageHandler with that code as its type,
 * no name, and the raw event.
 */
using Common.Tools;
using ExitGames.Client.Photon;
using UnityEngine;
/// <summary>
/// 公共消息的接收
/// </summary>
public class PublicMessageEvent : EventBase
{
    protected override void Start()
    {
        eventCodeName = "EventCode_PublicMessage";
        AddEventCodeDict(eventCodeName);
        base.Start();
    }
    public override void OnEvent(EventData eventData)
    {
        string publicMessage = DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["PublicMessage"]) as string;
        SingletonMonobehaviourPeer<MessageController>.GetInstance().OnMessageHandler(publicMessage, Main.parameterCodeDict["PublicMessage"], "", eventData);
    }
}
