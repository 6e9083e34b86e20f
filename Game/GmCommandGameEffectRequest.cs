/*
 * Sends a game-master command naming a fireworks effect to the server and does nothing with the
 * response.
 */
using System.Collections.Generic;

public class GmCommandGameEffectRequest : RequestBase
{
    [UnityEngine.HideInInspector]
    public string fireworksName;
    protected override void Awake()
    {
        operationCodeName = "OpCode_GmCommandGameEffect";
        AddOperationCodeDict(operationCodeName);
        base.Awake();
    }

    public override void DefaultRequest(params object[] vs)
    {
        // Only the effect name is sent, so fireworksName must be set first or null goes out.
        var parameterDict = new Dictionary<byte, object>
        {
            {Main.parameterCodeDict["FireworksName"], fireworksName},
        };
        PhotonEnginePeer.Peer.OpCustom(operationCode, parameterDict, true);
    }

    public override void OnOperationResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
    {
       
    }
}
