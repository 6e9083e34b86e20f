/*
 * Registers under the code mapped from EventCode_Emotion and forwards each event to
 * MessageController.OnMessageHandler with empty text and name, the Emotion parameter code as its
 * type, and the full event data.
 */
using ExitGames.Client.Photon;
using UnityEngine;
/// <summary>
/// 表情消息的接收
/// </summary>
public class EmotionEvent : EventBase
{
    protected override void Start()
    {
        eventCodeName = "EventCode_Emotion";
        AddEventCodeDict(eventCodeName);
        base.Start();
    }
    /// <summary>
    /// 公共消息，传递uid，动的是表情
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnEvent(EventData eventData)
    {
        SingletonMonobehaviourPeer<MessageController>.GetInstance().OnMessageHandler("", Main.parameterCodeDict["Emotion"], "", eventData);
    }
}
