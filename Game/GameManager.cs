/*
 * Holds app-wide state for the client: a persisted SettingData, the sound and setting callback
 * delegates, and the steps that run when a scene has loaded. Start shows the download panel and
 * loads settings. UpdateDownloadCallback creates Main, and Main's Start calls LuaMainCallback to
 * create PhotonEnginePeer and attach UIRoot. SceneLoadForUI then resets or wires other singletons
 * for the scene and calls into Lua through SceneLoadForLua. Other components subscribe to the
 * UnityAction fields through the AddOrRemove methods, and settings round-trip through a JSON file
 * in persistent data.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.IO;
using Cinemachine;

public class GameManager : SingletonMonobehaviourPeer<GameManager>
{
    /// <summary>
    /// One delegate shared by all four setting kinds in AddOrRemoveActionForSetting.
    /// </summary>
    public UnityAction<string> onSettingValueChange;

    /// <summary>
    /// Sound callbacks take a string argument; SceneLoadForUI invokes the initialize callback with
    /// null, and the ?. call skips it when nothing is subscribed.
    /// </summary>
    public UnityAction<string> onSoundManagerInitalize;
    public UnityAction<string> onSoundManagerPlay;
    public UnityAction<string> onSoundManagerStop;
    public UnityAction<string> onSoundManagerPause;
    public UnityAction<string> onSoundManagerResume;

    public SettingData settingData = new SettingData();
    /// <summary>
    /// True until the first MainScene load, which pushes LoginPanel and runs the one-time setup
    /// instead of the return-to-home reset.
    /// </summary>
    public bool isFirst = true;

    public PlayerController playerController;
    public AgoraController agoraController;
    public CameraLookAt cameraLookAt;

    /// <summary>
    /// Values are build indices, 0 for MainScene and 1 for GameScene, compared against the int
    /// scene indices passed to the methods below.
    /// </summary>
    private enum CurrentScene
    {
        MainScene = 0,
        GameScene,
    }

    /// <summary>
    /// Same keep-first, destroy-duplicates pattern as the other managers, so reloading a scene
    /// leaves one GameManager.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(base.gameObject);
        if (this != SingletonMonobehaviourPeer<GameManager>.GetInstance())
        {
            Destroy(base.gameObject);
        }
    }

    /// <summary>
    /// Settings are loaded here once per app run, because this object persists across scenes and
    /// Start runs only once for it.
    /// </summary>
    void Start()
    {
        UIManager.Instance.PushPanel("DownloadPanel");
        SettingDataLoad();
    }

    /// <summary>
    /// Only indices 0 and 1 load a scene, both by build index through SceneManager.LoadScene; any
    /// other value does nothing.
    /// </summary>
    public void LoadScene(int sceneIndex)
    {
        switch (sceneIndex)
        {
            case (int)CurrentScene.MainScene:
                SceneManager.LoadScene(sceneIndex);
                break;
            case (int)CurrentScene.GameScene:
                SceneManager.LoadScene(sceneIndex);
                break;
        }
    }

    /// <summary>
    /// Writes the whole object as JSON and replaces the file each time.
    /// </summary>
    public void SettingDataSave(SettingData settingData)
    {
        string filePath = Application.persistentDataPath + "/settingData.fun";
        File.WriteAllText(filePath, JsonUtility.ToJson(settingData));
    }

    /// <summary>
    /// Replaces settingData with the file's contents when they parse; otherwise it fills the
    /// current object with defaults and writes them, so the next run finds a file.
    /// </summary>
    public void SettingDataLoad()
    {
        string filePath = Application.persistentDataPath + "/settingData.fun";
        if (File.Exists(filePath))
        {
            // JsonUtility throws ArgumentException on malformed JSON; other exceptions, such as IO
            // errors, are not caught here.
            try
            {
                settingData = JsonUtility.FromJson<SettingData>(File.ReadAllText(filePath));
                return;
            }
            catch (System.ArgumentException)
            {
                Debug.LogWarning("Save file could not be read in " + filePath);
            }
        }

        // Defaults are used both when the file is absent and when it failed to parse; the four
        // volumes and viewAngle start at 60 and mouseTrackingSpeed at 50.
        settingData.friendRequest = 1;
        settingData.message = 1;
        settingData.characterName = 1;
        settingData.allVolume = 60;
        settingData.micVolume = 60;
        settingData.streamingVolume = 60;
        settingData.seVolume = 60;
        settingData.viewPoint = 1;
        settingData.viewAngle = 60;
        settingData.mouseTrackingSpeed = 50;
        SettingDataSave(settingData);
        Debug.LogWarning("Save file not found in " + filePath);
    }

    /// <summary>
    /// 切換場景
    /// </summary>
    /// <param name="currentSceneIndex"></param>
    public void SceneLoadForUI(int currentSceneIndex)
    {
        // The panel dictionary is dropped before any panel for the new scene is pushed.
        UIManager.Instance.panelDict = null;

        switch (currentSceneIndex)
        {
            #region 主畫面

            case (int)CurrentScene.MainScene:
                {
                    //需要第一次進遊戲才會執行
                    if (isFirst)
                    {
                        // isFirst is cleared before any setup call, so if a later step throws, the
                        // next MainScene load still takes the home-panel path.
                        isFirst = false;
                        UIManager.Instance.PushPanel("LoginPanel");
                        onSoundManagerInitalize?.Invoke(null);
                        SingletonMonobehaviourPeer<EmotionObjectPool>.GetInstance().MyStart();
                        SceneLoadForLua(currentSceneIndex);
                    }
                    else
                    {
                        // On a return to the main scene, references to GameScene objects are
                        // nulled and the counters and dictionaries are emptied, so
                        // MessageController and PhotonEnginePeer carry nothing from the previous
                        // session into the next GameScene.
                        UIManager.Instance.PushPanel("HomePanel");
                        SingletonMonobehaviourPeer<MessageController>.GetInstance().canvas = null;
                        SingletonMonobehaviourPeer<MessageController>.GetInstance().effectGameObjectList = null;
                        SingletonMonobehaviourPeer<MessageController>.GetInstance().playerInstanceListTransform = null;
                        SingletonMonobehaviourPeer<MessageController>.GetInstance().publicChatText = null;
                        SingletonMonobehaviourPeer<MessageController>.GetInstance().ChatScreenScrollRect = null;
                        SingletonMonobehaviourPeer<MessageController>.GetInstance().friendListPanel = null;
                        SingletonMonobehaviourPeer<MessageController>.GetInstance().friendApplyCount = 0;
                        SingletonMonobehaviourPeer<MessageController>.GetInstance().messageCount = 0;
                        SingletonMonobehaviourPeer<MessageController>.GetInstance().friendMessageDictionary.Clear();
                        SingletonMonobehaviourPeer<MessageController>.GetInstance().newFriendDict.Clear();
                        SingletonMonobehaviourPeer<MessageController>.GetInstance().fireworksDict.Clear();

                        SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().playerDict.Clear();
                        SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().gmUserItemList.Clear();
                        SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().friendStateDataList.Clear();

                        // Lua's Scene00Start runs on the first and on later MainScene loads, after
                        // the C# state above is set.
                        SceneLoadForLua(currentSceneIndex);
                    }
                }
                break;

            #endregion

            #region 主遊戲

            case (int)CurrentScene.GameScene:
                {
                    // Each Find needs an active object with that exact name in GameScene; a
                    // missing one makes .transform or GetComponent throw NullReferenceException
                    // before Scene01Start runs.
                    UIManager.Instance.PushPanel("MainPanel");
                    SingletonMonobehaviourPeer<MessageController>.GetInstance().canvas = GameObject.Find("Canvas").transform;
                    SingletonMonobehaviourPeer<MessageController>.GetInstance().effectGameObjectList = GameObject.Find("EffectGameObjectList").transform;
                    SingletonMonobehaviourPeer<MessageController>.GetInstance().playerInstanceListTransform = GameObject.Find("PlayerInstanceList").transform;
                    SingletonMonobehaviourPeer<MessageController>.GetInstance().publicChatText = GameObject.Find("PublicChatText").GetComponent<UnityEngine.UI.Text>();
                    SingletonMonobehaviourPeer<MessageController>.GetInstance().ChatScreenScrollRect = GameObject.Find("ChatScreenScrollRect").GetComponent<UnityEngine.UI.ScrollRect>();

                    // The emotion object pool takes its parent transform from ObjectPoolList in
                    // this scene.
                    SingletonMonobehaviourPeer<EmotionObjectPool>.GetInstance().parentPosition = GameObject.Find("ObjectPoolList").transform;
                    SceneLoadForLua(currentSceneIndex);
                }
                break;
            #endregion
        }
    }

    /// <summary>
    /// 新增 or 移除 action函式
    /// </summary>
    /// <param name="funcType"></param>
    /// <param name="unityAction"></param>
    /// <param name="isAdd"></param>
    public void AddOrRemoveActionForSoundManager(E_SoundManagerFuncType funcType, UnityAction<string> unityAction, bool isAdd = true)
    {
        switch (funcType)
        {
            case E_SoundManagerFuncType.Initalize:
                if (isAdd) onSoundManagerInitalize += unityAction;
                else onSoundManagerInitalize -= unityAction;
                break;
            case E_SoundManagerFuncType.Play:
                if (isAdd) onSoundManagerPlay += unityAction;
                else onSoundManagerPlay -= unityAction;
                break;
            case E_SoundManagerFuncType.Stop:
                if (isAdd) onSoundManagerStop += unityAction;
                else onSoundManagerStop -= unityAction;
                break;
            case E_SoundManagerFuncType.Pause:
                if (isAdd) onSoundManagerPause += unityAction;
                else onSoundManagerPause -= unityAction;
                break;
            case E_SoundManagerFuncType.Resume:
                if (isAdd) onSoundManagerResume += unityAction;
                else onSoundManagerResume -= unityAction;
                break;
        }
    }

    /// <summary>
    /// Every case adds to or removes from the same onSettingValueChange, so funcType only decides
    /// whether anything happens: a value outside the four cases changes nothing.
    /// </summary>
    public void AddOrRemoveActionForSetting(E_SettingFuncType funcType, UnityAction<string> unityAction, bool isAdd = true)
    {
        switch (funcType)
        {
            case E_SettingFuncType.SEVolume:
                if (isAdd) onSettingValueChange += unityAction;
                else onSettingValueChange -= unityAction;
                break;
            case E_SettingFuncType.ViewPoint:
                if (isAdd) onSettingValueChange += unityAction;
                else onSettingValueChange -= unityAction;
                break;
            case E_SettingFuncType.ViewAngle:
                if (isAdd) onSettingValueChange += unityAction;
                else onSettingValueChange -= unityAction;
                break;
            case E_SettingFuncType.MouseTrackingSpeed:
                if (isAdd) onSettingValueChange += unityAction;
                else onSettingValueChange -= unityAction;
                break;
        }
    }

    /// <summary>
    /// Fetches a global Lua function by name and calls it at once, so Lua must define Scene00Start
    /// or Scene01Start before this runs; other indices call nothing.
    /// </summary>
    public void SceneLoadForLua(int currentSceneIndex)
    {
        switch (currentSceneIndex)
        {
            case (int)CurrentScene.MainScene:
                SingletonMonobehaviourPeer<LuaManager>.GetInstance().Global.Get<UnityAction>("Scene00Start")();
                break;
            case (int)CurrentScene.GameScene:
                SingletonMonobehaviourPeer<LuaManager>.GetInstance().Global.Get<UnityAction>("Scene01Start")();
                break;
        }
    }

    /// <summary>
    /// Creates Main on a new LuaMain object only when GetInstance returns null, so a second call
    /// doesn't start Lua twice; then it pops the current UI panel.
    /// </summary>
    public void UpdateDownloadCallback()
    {
        if(SingletonMonobehaviourPeer<Main>.GetInstance() == null) new GameObject("LuaMain").AddComponent<Main>();
        UIManager.Instance.PopPanel();
    }

    /// <summary>
    /// Called from Main.Start after the Lua code tables are read; PhotonEnginePeer is created only
    /// if absent, but UIRoot is added to Canvas on every call, and a missing Canvas throws.
    /// </summary>
    public void LuaMainCallback()
    {
        if (SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance() == null)new GameObject("PhotonEnginePeer").AddComponent<PhotonEnginePeer>();
        GameObject.Find("Canvas").AddComponent<UIRoot>();
    }

    /// <summary>
    /// Both components are looked up on the object named RequestsAndEventsController, and
    /// PlayerController.MyStart runs before RTMPStreamingLoadRequest.DefaultRequest.
    /// </summary>
    public void AgoraControllerCallback()
    {
        GameObject.Find("RequestsAndEventsController").GetComponent<PlayerController>().MyStart();
        GameObject.Find("RequestsAndEventsController").GetComponent<RTMPStreamingLoadRequest>().DefaultRequest(); 
    }
}

/// <summary>
/// Serializable so JsonUtility can write and read its public int fields; the field names are the
/// JSON keys, so renaming one loses its stored value on the next load.
/// </summary>
[System.Serializable]
public class SettingData
{
    public int friendRequest;
    public int message;
    public int characterName;
    public int allVolume;
    public int micVolume;
    public int streamingVolume;
    public int seVolume;
    public int viewPoint;
    public int viewAngle;
    public int mouseTrackingSpeed;

}
