/*
 * Reports the client's current state to the server and, when the reply arrives, replaces the
 * shared friend list with the friends deserialized from the returned JSON. Each friend in that
 * list then gets a chat entry in the message controller unless one already exists. DefaultRequest
 * sends the request, and the peer's response dispatch delivers the reply to OnOperationResponse.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;
using Common.Tools;
using Newtonsoft.Json;

/// <summary>
/// Sends the current online state and receives the friend list with each friend's state.
/// </summary>
public class FriendListRequest : RequestBase
{

    protected override void Awake()
    {
        operationCodeName = "OpCode_OnLine";
        AddOperationCodeDict(operationCodeName);

        base.Awake();
    }
    public override void DefaultRequest(params object[] vs)
    {
        // The state sent is the peer's shared state field, which PlayerController resets to online
        // just before calling this.
        var parameterDict = new Dictionary<byte, object>
        {
            {Main.parameterCodeDict["ReadFriendList"], SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().state}
        };
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }
    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        var friendListDataJson = (string)DictTool.GetValue(operationResponse.Parameters, Main.parameterCodeDict["ReadFriendList"]);
        // The list is replaced as a whole, so a friend missing from a reply drops out of it while
        // that friend's chat entry stays.
        SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().friendStateDataList = JsonConvert.DeserializeObject<List<Friend>>(friendListDataJson);
        for (int i = 0; i < SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().friendStateDataList.Count; i++)
        {
            // A friend already present keeps the chat history gathered so far.
            if (SingletonMonobehaviourPeer<MessageController>.GetInstance().friendMessageDictionary.ContainsKey(SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().friendStateDataList[i].friendname)) continue;
            SingletonMonobehaviourPeer<MessageController>.GetInstance().friendMessageDictionary.Add(SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().friendStateDataList[i].friendname, new FriendMessage() { friendMessage = new System.Text.StringBuilder(), isRead = true });
        }
    }

}
