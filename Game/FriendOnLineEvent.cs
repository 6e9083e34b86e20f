/*
 * Marks a friend online when the server reports it: the name is read from the event, its entry in
 * PhotonEnginePeer.friendStateDataList gets the OnLineState value, and the friend list panel under
 * canvas is refreshed only while shown. The name must already be listed, since Find returns null
 * otherwise and the assignment throws.
 */
using Common.Tools;
using ExitGames.Client.Photon;
using UnityEngine;
public class FriendOnLineEvent : EventBase
{
    public Transform canvas;
    protected override void Start()
    {
        eventCodeName = "EventCode_FriendOnLine";
        AddEventCodeDict(eventCodeName);
        base.Start();
    }
    public override void OnEvent(EventData eventData)
    {
        string friendOnLineName = DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["FriendOnLineInform"]) as string;
        SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().friendStateDataList.Find(e => e.friendname == friendOnLineName).friendState = SingletonMonobehaviourPeer<Main>.GetInstance().userStateDict["OnLineState"];
        if (!UIManager.Instance.friendListPanelIsHide)
        {
            canvas.Find("FriendListPanel(Clone)").GetComponent<FriendListPanel>().RefreshFriendList(friendOnLineName, SingletonMonobehaviourPeer<Main>.GetInstance().userStateDict["OnLineState"]);
        }
    }
}
