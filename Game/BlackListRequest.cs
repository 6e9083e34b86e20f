/*
 * Reads, adds to or removes from the user's blacklist on the server through a single operation
 * code, choosing the action from the first argument of DefaultRequest. Whatever list a response
 * carries replaces the cached blacklist on PhotonEnginePeer.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;
using Common.Tools;
using Newtonsoft.Json;
using UnityEngine.Events;

public class BlackListRequest : RequestBase
{
    protected override void Awake()
    {
        operationCodeName = "OpCode_BlackList";
        AddOperationCodeDict(operationCodeName);

        base.Awake();
    }
    public override void DefaultRequest(params object[] vs)
    {
        // vs[0] selects the action, and a value matching none of the three names sends nothing;
        // for example, DefaultRequest("AddBlackList", id) sends id under the AddBlackList key and
        // returns.
        if (vs[0] as string == "ReadBlackList")
        {
            var parameterDict = new Dictionary<byte, object>
            {
                {Main.parameterCodeDict["ReadBlackList"], null},
            };
            PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
            return;
        }
        if (vs[0] as string == "AddBlackList")
        {
            var parameterDict = new Dictionary<byte, object>
            {
                {Main.parameterCodeDict["AddBlackList"], vs[1]},
                
            };
            PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
            return;
        }
        if (vs[0] as string == "RemoveBlackList")
        {
            var parameterDict = new Dictionary<byte, object>
            {
                {Main.parameterCodeDict["RemoveBlackList"], vs[1]},

            };
            PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
            return;
        }
    }
    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        // The list is read as a JSON string under the ReadBlackList key, deserialized into
        // BlackList objects and assigned wholesale, so earlier local edits to the cache are
        // replaced.
        var blackListJson = (string)DictTool.GetValue(operationResponse.Parameters, Main.parameterCodeDict["ReadBlackList"]);
        SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().myBlackListList = JsonConvert.DeserializeObject<List<BlackList>>(blackListJson);
    }
}
