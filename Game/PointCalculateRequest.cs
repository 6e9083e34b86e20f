using Common.Tools;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spends (or adds) points. vs[0] is the parameter dictionary: PointCalculate with the change, and
/// the AvatarID and AvatarName or ReactionID and ReactionName of what is unlocked.
/// </summary>
public class PointCalculateRequest : RequestBase
{
    private Dictionary<byte, object> parameterDict = new Dictionary<byte, object>();

    protected override void Awake()
    {
        operationCodeName = "OpCode_PointCalculate";
        // Scene 0's object wakes before Main has read the code tables on the first start; it
        // registers on its first request then.
        if (SingletonMonobehaviourPeer<Main>.GetInstance() == null)
        {
            return;
        }
        AddOperationCodeDict(operationCodeName);

        base.Awake();
    }
    public override void DefaultRequest(params object[] vs)
    {
        if (!SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().requestDict.ContainsValue(this))
        {
            Awake();
        }
        parameterDict = (Dictionary<byte, object>)vs[0];
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }
    /// <summary>
    /// On success the server returns the player's new total; the panel that is open then shows
    /// what was unlocked with the ids and names that were sent.
    /// </summary>
    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode != Main.GetInstance().returnCodeDict["Success"])
        {
            return;
        }
        PhotonEnginePeer.GetInstance().myselfPlayerInfo.Point = (int)DictTool.GetValue(operationResponse.Parameters, Main.parameterCodeDict["PointCalculate"]);
        if (parameterDict.ContainsKey(Main.parameterCodeDict["AvatarID"]))
        {
            GameObject.Find("SelectAvatarPanel(Clone)").GetComponent<SelectAvatarPanel>().Refresh((string)parameterDict[Main.parameterCodeDict["AvatarName"]], (int)parameterDict[Main.parameterCodeDict["AvatarID"]]);
        }
        else
        {
            object reactionID = DictTool.GetValue(parameterDict, Main.parameterCodeDict["ReactionID"]);
            GameObject.Find("MainPanel(Clone)").GetComponent<MainPanel>().Refresh((int?)reactionID);
        }
    }
}
