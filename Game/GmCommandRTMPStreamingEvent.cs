/*
 * Registers under the code mapped from EventCode_GmCommandRTMPStreaming and forwards each received
 * event, unchanged, to MessageController.OnEventCodeHandler.
 */
using ExitGames.Client.Photon;
using UnityEngine;
/// <summary>
/// GM指令RTMP推流事件的接收
/// </summary>
public class GmCommandRTMPStreamingEvent : EventBase
{
    protected override void Start()
    {
        eventCodeName = "EventCode_GmCommandRTMPStreaming";
        AddEventCodeDict(eventCodeName);
        base.Start();
    }
    public override void OnEvent(EventData eventData)
    {
        SingletonMonobehaviourPeer<MessageController>.GetInstance().OnEventCodeHandler(eventData);
    }
}
