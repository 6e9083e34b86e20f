/*
 * Asset-menu card for a live event, holding an ID, name, sprite, hold flag, app ID and channel
 * name, plus description and hold-time text.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "New LiveEventCard")]
public class LiveEventCard : ScriptableObject
{
    public int liveEventCardID;

    public string liveEventCardName;

    public Sprite liveEventCardSprite;

    public bool isHold = false;

    public string agoraAppID;

    public string channelName;

    [TextArea(1, 8)]
    public string liveEventDescription;

    [TextArea(1, 8)]
    public string liveEventHoldTime;
}
