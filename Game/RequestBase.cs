using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Base of every request: sends one operation and handles its response. Only the first component
/// of an operation code is registered with PhotonEnginePeer.
/// </summary>
public abstract class RequestBase : MonoBehaviour
{
    /// <summary>
    /// byte操作码
    /// </summary>
    [HideInInspector] public byte operationCode;
    /// <summary>
    /// 字符串操作码名
    /// </summary>
    public string operationCodeName;
    public abstract void DefaultRequest(params object[] vs);
    public abstract void OnOperationResponse(OperationResponse operationResponse);
    protected virtual void Awake()
    {
        if (SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().requestDict.ContainsKey(operationCode))
        {
            return;
        }
        SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().AddRequest(this);
    }
    protected virtual void OnDestroy()
    {
        RequestBase registered;
        if (!SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().requestDict.TryGetValue(operationCode, out registered) || registered != this)
        {
            return;
        }
        SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().RemoveRequest(this);
    }
    /// <summary>
    /// 给操作码赋值
    /// </summary>
    protected virtual void AddOperationCodeDict(string codeName)
    {
        if (SingletonMonobehaviourPeer<Main>.GetInstance().operationCodeDict.ContainsKey(codeName))
        {
            operationCode = SingletonMonobehaviourPeer<Main>.GetInstance().operationCodeDict[codeName];
        }
    }
}
