/*
 * Holds the single Photon client connection and the session data that is shared across scenes, and
 * routes incoming traffic. Start opens a UDP connection, and Update calls Service each frame,
 * which is when Photon invokes OnEvent, OnOperationResponse and OnStatusChanged on the main
 * thread. Events and responses below a threshold code go to the EventBase or RequestBase objects
 * registered by code through AddEvent and AddRequest; higher codes are passed to Lua handlers.
 * Request and controller components read and write the cached user, player, GM and blacklist data
 * held here.
 */
using ExitGames.Client.Photon;
using Common;
using Common.Tools;
using UnityEngine;
using UnityEngine.Events;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class PhotonEnginePeer : SingletonMonobehaviourPeer<PhotonEnginePeer>, IPhotonPeerListener
{
    /// <summary>
    /// It is static so the request classes can call PhotonEnginePeer.Peer.OpCustom without looking
    /// up the singleton; it stays null until Start runs.
    /// </summary>
    public static PhotonPeer photonPeer;
    public static PhotonPeer Peer
    {
        get { return photonPeer; }
    }

    //请求结果回调字典
    public Dictionary<byte, RequestBase> requestDict = new Dictionary<byte, RequestBase>();
    //事件回调字典
    public Dictionary<byte, EventBase> eventDict = new Dictionary<byte, EventBase>();
    //游戏管理员用户字典
    public List<GmUserItem> gmUserItemList = new List<GmUserItem>();


    //好友状态列表
    public List<Friend> friendStateDataList = new List<Friend>();

    [Header("个人基本信息")]
    public string username;
    public int userID;
    public PlayerInfo myselfPlayerInfo;
    public Dictionary<int, PlayerData> playerDict = new Dictionary<int, PlayerData>();
    public List<int> myAvatarList;
    public List<int> myReactionList;
    public string selectedAvatar;
    
    public bool isGameManager;
    /// <summary>
    /// This field initializer runs when the component is constructed, before Awake, so the Main
    /// singleton and its OnLineState entry must already exist at that point.
    /// </summary>
    public int state = SingletonMonobehaviourPeer<Main>.GetInstance().userStateDict["OnLineState"];

    [Header("AgoraInfo")]
    public string appID;
    public string channelName;
    public string token;
    public string Uid;
    public string streamingURL;
    public string broadcasterUID;



    [Header("黑名单")]
    public List<BlackList> myBlackListList = new List<BlackList>();

    protected override void Awake()
    {
        base.Awake();
        // If GetInstance returns another object, this copy destroys itself and leaves the
        // surviving instance and its connection in place.
        DontDestroyOnLoad(this.gameObject);
        if (GetInstance() != this)
        {
            Destroy(this.gameObject);
            return;
        }
    }

    private void Start()
    {
        // The server address comes from the PHOTON_SERVER_ADDRESS environment variable when it is
        // set and otherwise from the fallback literal; the second argument to Connect is the
        // application name passed to the server.
        photonPeer =
            new PhotonPeer(this, ConnectionProtocol.Udp);
        //连接服务器
        photonPeer.Connect(System.Environment.GetEnvironmentVariable("PHOTON_SERVER_ADDRESS") ?? "203.0.113.10:5055", "VRD1");
        
    }

    private void Update()
    {
        // Service both sends queued operations and dispatches received ones, so if Update stops
        // running, for example because the object is disabled, no responses or events are handled.
        photonPeer.Service();
    }

    //往服务器发送断开连接的请求
    private void OnDestroy()
    {
        // A duplicate destroyed in Awake leaves the first instance's connection alone.
        if (GetInstance() != this) return;
        photonPeer.Disconnect();
    }

    //这是日志方法
    public void DebugReturn(DebugLevel level, string message)
    {
        //打印日志
        UnityEngine.Debug.Log(level.ToString() + message);
    }

    //收到服务器事件处理
    public void OnEvent(EventData eventData)
    {
        // Events whose code is below the QuizGameCommand code go to the EventBase registered for
        // that code. That code and anything above it are passed straight to the Lua global
        // EventResponseInLua, which must be defined before such an event arrives.
        byte eventCode = eventData.Code;
        //如果事件码小于该值，则说明事件在C#消息分发器中处理
        if (eventCode < SingletonMonobehaviourPeer<Main>.GetInstance().eventCodeDict["EventCode_QuizGameCommand"])
        {
            // An event code with no handler registered in the current scene is dropped.
            DictTool.GetValue(eventDict, eventCode)?.OnEvent(eventData);
        }
        else
        {
            //直接调用lua中的事件消息分发器
            SingletonMonobehaviourPeer<LuaManager>.GetInstance().Global.Get<UnityAction<EventData>>("EventResponseInLua")(eventData);
        }
    }

    //收到服务器请求响应处理
    public void OnOperationResponse(OperationResponse operationResponse)
    {
        byte opCode = operationResponse.OperationCode;
        // Responses use the same split: codes below OpCode_SyncGameInstance go to the request
        // registered for that code, and a code with no registered request is only logged.
        if (opCode < SingletonMonobehaviourPeer<Main>.GetInstance().operationCodeDict["OpCode_SyncGameInstance"])
        {
            RequestBase requestBase;
            if (requestDict.TryGetValue(opCode, out requestBase))
            {
                
                requestBase.OnOperationResponse(operationResponse);
            }
            else
            {
                UnityEngine.Debug.Log("The response handler object was not found...");
            }
        }
        else
        {
            // The Lua global OperationResponseInLua is invoked directly, so it must exist before
            // any such response arrives.
            SingletonMonobehaviourPeer<LuaManager>.GetInstance().Global.Get<UnityAction<OperationResponse>>("OperationResponseInLua")(operationResponse);

        }
    }

    //服务器状态更改处理
    public void OnStatusChanged(StatusCode statusCode)
    {
        UnityEngine.Debug.Log(statusCode);
        // Every status change is logged; a timeout adds only a second log line and does not
        // trigger a reconnect here.
        if (statusCode == StatusCode.TimeoutDisconnect)
        {
            UnityEngine.Debug.Log("卧槽，链接超时了");
        }
    }

    //添加请求处理对象
    public void AddRequest(RequestBase requestBase)
    {
        // Dictionary.Add throws if a request with the same operation code is already registered,
        // so only one live component per operation code can register.
        requestDict.Add(requestBase.operationCode, requestBase);
    }

    //移除请求处理对象
    public void RemoveRequest(RequestBase requestBase)
    {
        requestDict.Remove(requestBase.operationCode);
    }

    //添加事件处理对象
    public void AddEvent(EventBase eventBase)
    {
        // Events follow the same rule as AddRequest: one EventBase per event code.
        eventDict.Add(eventBase.eventCode, eventBase);
    }

    //移除事件处理对象
    public void RemoveEvent(EventBase eventBase)
    {
        eventDict.Remove(eventBase.eventCode);
    }


    /// <summary>
    /// Keeps the connection alive from another thread while the main thread is blocked; responses
    /// and events are still dispatched only by Service in Update, on the main thread.
    /// </summary>
    public void OnThreadCallService()
    {
        //该动作是在额外线程中实现的
        photonPeer.SendAcksOnly();
    }

    private void DoDebug()
    {
        UnityEngine.Debug.Log("LastSendAckTime " + photonPeer.LastSendAckTime);
        UnityEngine.Debug.Log("LastSendOutgoingTime " + photonPeer.LastSendOutgoingTime);
        UnityEngine.Debug.Log("NetworkSimulationSettings " + photonPeer.NetworkSimulationSettings);
        UnityEngine.Debug.Log("RoundTripTime " + photonPeer.RoundTripTime);
        UnityEngine.Debug.Log("RoundTripTimeVariance " + photonPeer.RoundTripTimeVariance);
        UnityEngine.Debug.Log("TimePingInterval " + photonPeer.TimePingInterval);
        UnityEngine.Debug.Log("TimestampOfLastSocketReceive " + photonPeer.TimestampOfLastSocketReceive);
        UnityEngine.Debug.Log("TrafficStatsElapsedMs " + photonPeer.TrafficStatsElapsedMs);
    }
}
