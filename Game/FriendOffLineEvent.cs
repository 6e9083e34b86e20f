/*
 * Marks a friend offline when the server reports it: the name is read from the event, its entry in
 * PhotonEnginePeer.friendStateDataList gets the OffLineState value, and the friend list panel
 * under canvas is refreshed only while shown. The name must already be listed, since Find returns
 * null otherwise and the assignment throws.
 */
using Common.Tools;
using ExitGames.Client.Photon;
using UnityEngine;
public class FriendOffLineEvent : EventBase
{
    public Transform canvas;
    protected override void Start()
    {
        eventCodeName = "EventCode_FriendOffLine";
        AddEventCodeDict(eventCodeName);
        base.Start();
    }
    public override void OnEvent(EventData eventData)
    {
        string friendOffLineName = DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["FriendOffLineInform"]) as string;
        SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().friendStateDataList.Find(e => e.friendname == friendOffLineName).friendState = SingletonMonobehaviourPeer<Main>.GetInstance().userStateDict["OffLineState"];
        if (!UIManager.Instance.friendListPanelIsHide)
        {
            canvas.Find("FriendListPanel(Clone)").GetComponent<FriendListPanel>().RefreshFriendList(friendOffLineName, SingletonMonobehaviourPeer<Main>.GetInstance().userStateDict["OffLineState"]);
        }
    }
}
