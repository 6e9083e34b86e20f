/*
 * Base for components that receive server events. A subclass sets eventCodeName, calls
 * AddEventCodeDict to turn it into a byte code through Main's eventCodeDict, then calls
 * base.Start, which registers it with PhotonEnginePeer only if that code is not yet in eventDict,
 * so a second component with the same code stays unregistered.
 */
using ExitGames.Client.Photon;
using UnityEngine;
public abstract class EventBase : MonoBehaviour
{
    /// <summary>
    /// byte事件码
    /// </summary>
    [HideInInspector] public byte eventCode;
    /// <summary>
    /// 字符串事件码名
    /// </summary>
    [HideInInspector] public string eventCodeName;
    public abstract void OnEvent(EventData eventData);
    protected virtual void Start()
    {
        if (SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().eventDict.ContainsKey(eventCode))
        {
            return;
        }
        SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().AddEvent(this);
    }
    protected virtual void OnDestroy()
    {
        if (!SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().eventDict.ContainsKey(eventCode))
        {
            return;
        }
        SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().RemoveEvent(this);
    }
    /// <summary>
    /// 给事件码赋值
    /// </summary>
    protected virtual void AddEventCodeDict(string codeName)
    {
        // An unknown name leaves eventCode as it was.
        if (SingletonMonobehaviourPeer<Main>.GetInstance().eventCodeDict.ContainsKey(codeName))
        {
            eventCode = SingletonMonobehaviourPeer<Main>.GetInstance().eventCodeDict[codeName];
        }
    }
}
