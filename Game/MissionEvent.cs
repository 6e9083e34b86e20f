/*
 * Registers this component with the event dispatcher under the code mapped from EventCode_Mission.
 */
using ExitGames.Client.Photon;
public class MissionEvent : EventBase
{
    protected override void Start()
    {
        eventCodeName = "EventCode_Mission";
        AddEventCodeDict(eventCodeName);
        base.Start();
    }
    public override void OnEvent(EventData eventData)
    {
    }
}
