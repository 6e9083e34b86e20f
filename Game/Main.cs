/*
 * Starts the Lua side: it initializes LuaManager, requires the Lua Main module, and copies six Lua
 * global tables of named codes into C# dictionaries. Only when all six are found does it hand
 * control to GameManager.LuaMainCallback, which creates PhotonEnginePeer and attaches UIRoot.
 */
using UnityEngine;
using System.Collections.Generic;

public class Main : SingletonMonobehaviourPeer<Main>
{
    public Dictionary<string, byte> operationCodeDict;
    public Dictionary<string, byte> eventCodeDict;
    /// <summary>
    /// Static, unlike the other tables, so it is reachable through the type without an instance;
    /// each Main instance that runs Start overwrites it.
    /// </summary>
    public static Dictionary<string, byte> parameterCodeDict;
    public Dictionary<string, byte> gmCodeCollectionDict;
    public Dictionary<string, byte> userStateDict;
    public Dictionary<string, short> returnCodeDict;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(base.gameObject);
        if (this != SingletonMonobehaviourPeer<Main>.GetInstance())
        {
            Destroy(base.gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        SingletonMonobehaviourPeer<LuaManager>.GetInstance().Init();
        SingletonMonobehaviourPeer<LuaManager>.GetInstance().DoLuaFile("Main");

        // Each Lua table maps names to byte codes, or to short codes for ReturnCode; a global
        // missing from Lua comes back null, which the check below catches.
        operationCodeDict = SingletonMonobehaviourPeer<LuaManager>.GetInstance().Global.Get<Dictionary<string, byte>>("OperationCode");
        eventCodeDict = SingletonMonobehaviourPeer<LuaManager>.GetInstance().Global.Get<Dictionary<string, byte>>("EventCode");
        parameterCodeDict = SingletonMonobehaviourPeer<LuaManager>.GetInstance().Global.Get<Dictionary<string, byte>>("ParameterCode");
        gmCodeCollectionDict = SingletonMonobehaviourPeer<LuaManager>.GetInstance().Global.Get<Dictionary<string, byte>>("GmCodeCollection");
        userStateDict = SingletonMonobehaviourPeer<LuaManager>.GetInstance().Global.Get<Dictionary<string, byte>>("UserState");
        returnCodeDict = SingletonMonobehaviourPeer<LuaManager>.GetInstance().Global.Get<Dictionary<string, short>>("ReturnCode");

        // If any table is absent, startup stops here with a log message, and no network peer or UI
        // root is created.
        if (operationCodeDict != null && eventCodeDict != null && parameterCodeDict != null && gmCodeCollectionDict != null
            && userStateDict != null && returnCodeDict != null)
        {
            SingletonMonobehaviourPeer<GameManager>.GetInstance().LuaMainCallback();
        }
        else
        {
            Debug.Log("缺少下载文件");
        }
    }
}
