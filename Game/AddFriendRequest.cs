/*
 * Sends an add-friend operation to the server with the target's name, ID and the caller's own
 * info, after first dropping that player from the locally cached blacklist. The server's return
 * code is passed to a FriendListPanel on the same GameObject. Callers set the three public fields
 * before calling DefaultRequest.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;
using Common.Tools;
using Newtonsoft.Json;


public class AddFriendRequest : RequestBase
{
    [HideInInspector]
    public string newFriendname;
    [HideInInspector]
    public int playerID;
    [HideInInspector]
    public string selfInfo;

    private FriendListPanel friendListPanel;

    protected override void Awake()
    {
        operationCodeName = "OpCode_AddFriend";
        AddOperationCodeDict(operationCodeName);

        base.Awake();
        // The panel is looked up after base.Awake; if none is attached, responses are ignored.
        this.friendListPanel = GetComponent<FriendListPanel>();
    }
    public override void DefaultRequest(params object[] vs)
    {
        //添加了好友之后，就要移除黑名单的该项
        var removeObj =
            SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().myBlackListList.Find(e => e.otherID == playerID);

        // Find returns only the first entry whose otherID matches playerID, so only that entry is
        // removed; the request is sent whether or not a match was found.
        if (removeObj != null)
        {
            SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().myBlackListList.Remove(removeObj);
        }
        var parameterDict = new Dictionary<byte, object>
        {
            {Main.parameterCodeDict["NewFriendname"], this.newFriendname},
            { Main.parameterCodeDict["NewFriendID"], this.playerID},
            { Main.parameterCodeDict["SelfInfo"], this.selfInfo }
        };
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }
    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        if (this.friendListPanel != null)
        {
            friendListPanel.OnAddFriendResponse((byte)operationResponse.ReturnCode);
        }
    }
}
