/*
 * Singleton that survives scene loads and turns incoming Photon events into chat, friend and
 * effect updates. OnMessageHandler picks a branch by parameterCode: public chat, friend chat
 * stored or shown depending on which conversation is open, or an emotion spawned from
 * EmotionObjectPool over the sender. OnEventCodeHandler handles friend requests, accepted friend
 * results and GM commands for the mic button, stream view and fireworks. Scene references such as
 * canvas and playerInstanceListTransform are assigned by other code, and several branches return
 * early while they are null.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using Common.Tools;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

public class MessageController : SingletonMonobehaviourPeer<MessageController>
{
    //原先暫存公共信息用的stringbuilder
    [HideInInspector]
    public StringBuilder tempPublicChannelChatText;
    //原先暫存系統信息用的字串
    [HideInInspector]
    public string tempSystemChannelChatText;
    //暫存好友信息 -> 因為有好幾個好友 -> 抓你點了那個人 -> 然後字串相加 -> 按某個鍵重新取得
    //原先暫存好友信息用的字串
    [HideInInspector]
    public string tempFriendChannelChatText;
    //當前聊天的是誰 -> 確保訊息會是給同一個人
    [HideInInspector]
    public string currentFriendname;
    //最終好友紀錄物件字典
    [HideInInspector]
    public Dictionary<string, FriendMessage> friendMessageDictionary = new Dictionary<string, FriendMessage>();
    //公共訊息可以直接運用的
    [HideInInspector]
    public Transform canvas;
    /// <summary>
    /// Each child is a player object named by its integer user ID; the public and emotion branches
    /// find the sender by parsing these names, and int.Parse throws on a child named any other way.
    /// </summary>
    [HideInInspector]
    public Transform playerInstanceListTransform;
    [HideInInspector]
    public Transform effectGameObjectList;
    [HideInInspector]
    public FriendListPanel friendListPanel;
    [HideInInspector]
    public Text publicChatText;
    [HideInInspector]
    public ScrollRect ChatScreenScrollRect;
    //新增朋友的詢問
    public Dictionary<string, string> newFriendDict = new Dictionary<string, string>();
    //用於切換禁止遊戲內鏡頭移動的方式 -> 將拉bar改成 目前聊天內容的模樣
    [HideInInspector]
    public string headTopTalk, projectionTalk;
    //好友申請數量 / Canvas中好友選單按鈕的字樣
    public int friendApplyCount = 0;
    /// <summary>
    /// Incremented once per friend message that arrives while the friend list panel is hidden.
    /// </summary>
    public int messageCount = 0;
    /// <summary>
    /// Maps a firework name to the object loaded for it, so a repeat GM command replays that object
    /// instead of loading it again.
    /// </summary>
    public Dictionary<string, GameObject> fireworksDict = new Dictionary<string, GameObject>();
    /// <summary>
    /// Duplicate copies destroy themselves, so tempPublicChannelChatText is only created on the
    /// instance that survives.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        DontDestroyOnLoad(gameObject);

        if (GetInstance() != this)
        {
            Destroy(gameObject);

            return;
        }

        tempPublicChannelChatText = new StringBuilder();

    }
    //將EventCode中提到的 -> Parse成對應的物件
    public void OnMessageHandler(string message, byte parameterCode, string name, EventData eventData)
    {
        // A message setting of 0 drops public and friend chat, but the emotion branch has no such
        // check.
        if (parameterCode == Main.parameterCodeDict["PublicMessage"])
        {
            if (GameManager.GetInstance().settingData.message == 0)
                return;

            string username = (string)DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["Username"]);
            int userid = (int)DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["UserID"]);
            projectionTalk = username + message;
            headTopTalk = message;
            publicChatText.text += projectionTalk;
            // Forcing a canvas rebuild first lets the layout include the new text, so setting the
            // scroll position to 0 lands on the bottom line.
            Canvas.ForceUpdateCanvases();
            ChatScreenScrollRect.verticalNormalizedPosition = 0;

            // Returning here also skips the public channel panel update below, so with no player
            // list the line reaches only publicChatText.
            if (playerInstanceListTransform == null)
                return;

            for (int i = 0; i < this.playerInstanceListTransform.childCount; i++)
            {
                if (userid == int.Parse(this.playerInstanceListTransform.GetChild(i).name))
                {
                    GameObject projectionTalkText = FindChildGameObject.FindChildRecursively(this.playerInstanceListTransform.GetChild(i), "PublicChatText").gameObject;//頭上對話暫時關閉，改以render一般留言內容
                    // Deactivating and then reactivating the overhead text runs its OnDisable and
                    // OnEnable again, restarting whatever that object does on enable.
                    projectionTalkText.SetActive(false);
                    projectionTalkText.SetActive(true);
                    break;
                }
            }

            // With the public panel hidden, the line is buffered in tempPublicChannelChatText;
            // otherwise it is appended to the panel's text, found by object name, and scrolled to
            // the bottom.
            if (UIManager.Instance.publicMessagePanelIsHide)
            {
                tempPublicChannelChatText.Append(projectionTalk);
            }
            else
            {
                GameObject.Find("PublicChannelChatText").GetComponent<Text>().text += projectionTalk;
                Canvas.ForceUpdateCanvases();
                GameObject.Find("PublicChannelScrollRect").GetComponent<ScrollRect>().verticalNormalizedPosition = 0;
                Canvas.ForceUpdateCanvases();
            }
        }
        else if (parameterCode == Main.parameterCodeDict["FriendMessage"])
        {
            if (GameManager.GetInstance().settingData.message == 0)
                return;

            // With the friend list hidden, the message is stored unread and counted in
            // messageCount.
            if (UIManager.Instance.friendListPanelIsHide)
            {
                // friendMessageDictionary must already hold an entry for name, which is created
                // when a friend result is accepted; otherwise the indexer throws
                // KeyNotFoundException.
                friendMessageDictionary[name].friendMessage.Append(message);
                friendMessageDictionary[name].isRead = false;
                messageCount++;
            }
            else
            {
                //如果切換私聊聊天室 -> 訊息給損失 -> 我發現要這樣做 -> 先暫存 -> 跟之前寫"friendMessageDictionary"一個調調
                if (currentFriendname != name || currentFriendname == null) //ToT0.24 SVN(已修復) -> 第二次對某人聊天按"Friend"不會正確顯示的問題
                {
                    // A message from anyone other than the open conversation, or with none open,
                    // is stored unread, and the sender's list item gets messageIcons[0] on the
                    // button at child index 3; the return ends the search at the first matching
                    // item.
                    friendMessageDictionary[name].friendMessage.Append(message);
                    friendMessageDictionary[name].isRead = false;

                    for (int i = 0; i < friendListPanel.friendItemList.Count; i++)
                    {
                        if (name == friendListPanel.friendItemList[i].name)
                        {
                            friendListPanel.friendItemList[i].transform.GetChild(3).GetComponent<Button>().image.sprite = friendListPanel.messageIcons[0];
                            return;
                        }
                    }
                }
                else
                {
                    // Message from the open conversation: shown at once and also appended to the
                    // stored log, so reopening this friend later still shows it; isRead is left
                    // unchanged.
                    GameObject.Find("FriendChatText").GetComponent<Text>().text += message;
                    Canvas.ForceUpdateCanvases();
                    GameObject.Find("FriendChannelScrollRect").GetComponent<ScrollRect>().verticalNormalizedPosition = 0;
                    Canvas.ForceUpdateCanvases();

                    friendMessageDictionary[currentFriendname].friendMessage.Append(message);
                }
            }
        }
        else if (parameterCode == Main.parameterCodeDict["Emotion"])
        {
            int emotion = (int)DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["Emotion"]);
            int waitTime = (int)DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["EmotionWaitTime"]);

            int userid = (int)DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["UserID"]);

            if (playerInstanceListTransform == null)
                return;

            for (int i = 0; i < this.playerInstanceListTransform.childCount; i++)
            {
                if (userid == int.Parse(this.playerInstanceListTransform.GetChild(i).name))
                {
                    FindChildGameObject.FindChildRecursively(this.playerInstanceListTransform.GetChild(i), "PublicChatText").gameObject.SetActive(false);//不顯示一般訊息
                    // These two values must be set before GetFromPool, because a newly
                    // instantiated Emotion reads them in Awake; a reused instance keeps the values
                    // it read when it was created.
                    EmotionObjectPool.GetInstance().currentEmotionID = emotion;
                    EmotionObjectPool.GetInstance().waitTime = waitTime;
                    // The effect is parented to the player's EmotionPosition child; an unknown
                    // emotion ID makes GetFromPool return null, leaving only the chat text hidden.
                    EmotionObjectPool.GetInstance().GetFromPool(emotion,this.playerInstanceListTransform.GetChild(i).Find("EmotionPosition"));
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Each event code is tested in its own if, so the blocks are independent checks rather than
    /// one chain.
    /// </summary>
    public void OnEventCodeHandler(EventData eventData)
    {

        if (eventData.Code == Main.GetInstance().eventCodeDict["EventCode_AddFriend"])
        {
            if (GameManager.GetInstance().settingData.friendRequest == 0)
                return;

            string newFriendname = (string)DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["NewFriendname"]);
            string newFriendJsonData = (string)DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["SelfInfo"]);

            // A repeat request from the same name is ignored, so friendApplyCount counts distinct
            // pending requesters.
            if (!newFriendDict.ContainsKey(newFriendname))
            {
                newFriendDict.Add(newFriendname, newFriendJsonData);
                friendApplyCount++;
            }
        }

        // Only an Agreed result acts: the new friend joins friendStateDataList unless its friendID
        // is already there, and gets an empty, read message log if its name has none.
        if (eventData.Code == Main.GetInstance().eventCodeDict["EventCode_AddFriendResult"])
        {
            //如果同意
            if ((string)DictTool.GetValue(eventData.Parameters, (byte)Main.GetInstance().returnCodeDict["AgreedOrDeclined"]) == "Agreed")
            {
                //把新的好友並新增到清單裡
                string newFriendJsonData = (string)DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["AddFriendSuccess"]);

                Friend newFriendStateData = JsonConvert.DeserializeObject<Friend>(newFriendJsonData);

                if (PhotonEnginePeer.GetInstance().friendStateDataList.Find(e => e.friendID == newFriendStateData.friendID) == null)
                {
                    PhotonEnginePeer.GetInstance().friendStateDataList.Add(newFriendStateData);

                }

                if (!friendMessageDictionary.ContainsKey(newFriendStateData.friendname))
                {
                    friendMessageDictionary.Add(newFriendStateData.friendname, new FriendMessage() { friendMessage = new StringBuilder(), isRead = true });
                }

            }
        }

        //GM指令用
        if (eventData.Code == Main.GetInstance().eventCodeDict["EventCode_GmCommandUserManager"]) //ToT0.24 SVN(已修復) -> GM指令修復
        {
            if (canvas == null)
                return;

            byte tool = (byte)DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["GmCommandUserManager"]);
            bool isTrueOrFalse = (bool)DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["IsTrueOrFalse"]);

            // The Voice command shows or hides the mic button at a fixed path under the canvas,
            // following isTrueOrFalse.
            if (tool == Main.GetInstance().gmCodeCollectionDict["Voice"])
            {
                canvas.transform.Find("MainPanel(Clone)/SizeChangeEntityTop/MicButton").gameObject.SetActive(isTrueOrFalse);
            }
            else if (tool == Main.GetInstance().gmCodeCollectionDict["MakeUserTransparent"])
            {
            }
            else if (tool == Main.GetInstance().gmCodeCollectionDict["RemoveComment"])
            {

            }
            else if (tool == Main.GetInstance().gmCodeCollectionDict["MakeUserGM"])
            {

            }
            else if (tool == Main.GetInstance().gmCodeCollectionDict["KickUser"])
            {

            }


        }

        if (eventData.Code == Main.GetInstance().eventCodeDict["EventCode_GmCommandRTMPStreaming"])
        {
            if (canvas == null)
                return;


            // The URL and broadcaster UID are stored on PhotonEnginePeer on every such event,
            // before the view is added or removed.
            PhotonEnginePeer.GetInstance().streamingURL = (string)DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["GmCommandStreamingURL"]);
            PhotonEnginePeer.GetInstance().broadcasterUID = (string)DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["GmCommandBroadcasterUID"]);

            // The command toggles: if the canvas already has RTMPStreaming, its video view is
            // removed, the component destroyed and the broadcaster's remote audio and video muted;
            // otherwise a new RTMPStreaming is added. Convert.ToUInt32 throws if the UID is not a
            // number in the uint range.
            if (canvas.gameObject.TryGetComponent<RTMPStreaming>(out RTMPStreaming rtmpStreaming) == true)
            {
                //已存在播放畫面 -> 刪除畫面
                rtmpStreaming.DestroyVideoView(PhotonEnginePeer.GetInstance().broadcasterUID);
                GameObject.Destroy(rtmpStreaming);
                //刪除聲音
                GameObject.Find("AgoraController").GetComponent<AgoraController>().rtcEngine.MuteRemoteAudioStream(Convert.ToUInt32(PhotonEnginePeer.GetInstance().broadcasterUID), true);
                GameObject.Find("AgoraController").GetComponent<AgoraController>().rtcEngine.MuteRemoteVideoStream(Convert.ToUInt32(PhotonEnginePeer.GetInstance().broadcasterUID), true);
            }
            else
            {
                //新增播放畫面
                canvas.gameObject.AddComponent(typeof(RTMPStreaming));
            }
        }

        if (eventData.Code == Main.GetInstance().eventCodeDict["EventCode_GmCommandGameEffect"])
        {
            if (effectGameObjectList == null)
                return;

            // The as cast yields null for a non-string value, and ContainsKey(null) then throws
            // ArgumentNullException.
            string fireworksName = (DictTool.GetValue(eventData.Parameters, Main.parameterCodeDict["FireworksName"]) as string);
            // A known firework is replayed by deactivating and reactivating its object; an unknown
            // one is loaded from the fireworkseffects bundle, parented under the object named
            // EffectGameObjectList and cached.
            if (fireworksDict.ContainsKey(fireworksName))
            {
                fireworksDict[fireworksName].SetActive(false);
                fireworksDict[fireworksName].SetActive(true);
            }
            else
            {
                GameObject newFireworksPrefab = AssetBundleManager.GetInstance().LoadRes("fireworkseffects", fireworksName) as GameObject;
                newFireworksPrefab.transform.SetParent(GameObject.Find("EffectGameObjectList").transform);
                fireworksDict.Add(fireworksName, newFireworksPrefab);
            }
        }

    }

}
