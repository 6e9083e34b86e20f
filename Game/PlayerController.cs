/*
 * Spawns, moves and removes the avatars of everyone in the shared scene. MyStart spawns the local
 * avatar, sends the player-sync and friend-list requests and registers with GameManager.
 * SyncPlayerInstance, OnNewPlayerEnterEvent, OnSyncPlayerPosition and OnPlayerOffLine then apply
 * server data as it arrives. They share PhotonEnginePeer.playerDict, keyed by user ID, and the
 * children of playerInstanceList, each named with its user ID; that name is how offline players
 * are found and how name labels are shown or hidden.
 */
using System.Collections.Generic;
using Common;
using Common.Tools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 用来实现玩家实例同步的控制器
/// </summary>
public class PlayerController : MonoBehaviour
{
    [SerializeField] private Transform playerInstanceList;
    private GameObject instance;
    private SyncPlayerInstancesRequest syncPlayerInstancesRequest;
    private FriendListRequest friendListRequest;

    public void MyStart()
    {
        #region 给自己本地生成一个对象,Instantiate更新为asset加载
        // The local avatar is created from the avatarprefab bundle using the avatar stored in
        // PhotonEnginePeer.selectedAvatar.
        var instance = SingletonMonobehaviourPeer<AssetBundleManager>.GetInstance()
            .LoadRes("avatarprefab", SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().selectedAvatar) as GameObject;
        instance.transform.position = playerInstanceList.transform.position;
        instance.transform.rotation = playerInstanceList.transform.rotation;
        instance.transform.SetParent(playerInstanceList);
        // Both the GameObject and its UserCanvas are renamed to the user ID; the canvas has to be
        // found by its original name first, which is why the label text is set before the rename.
        instance.name = SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().userID.ToString();
        instance.transform.Find("UserCanvas").GetChild(0).GetComponent<Text>().text =
            SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().myselfPlayerInfo.PlayerName;
        instance.transform.Find("UserCanvas").gameObject.name =
            SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().userID.ToString();
        #endregion
        #region（重要）发送请求去获取游戏中人物数据
        SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().state =
            SingletonMonobehaviourPeer<Main>.GetInstance().userStateDict["OnLineState"];

        // A characterName of 1 shows the name label, which is the first child of the renamed
        // canvas found by the same user-ID name; 0 hides it, and any other value leaves the
        // prefab's default.
        if (SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.characterName == 1)
        {
            instance.transform.Find(instance.name).GetChild(0).gameObject.SetActive(true);
        }
        else if (SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.characterName == 0)
        {
            instance.transform.Find(instance.name).GetChild(0).gameObject.SetActive(false);
        }

        // These requests only send here; their results arrive later through PhotonEnginePeer's
        // response dispatch.
        SendAndLoadRequest();
        #endregion

        SingletonMonobehaviourPeer<GameManager>.GetInstance().playerController = this;
        // From here on, a CharacterName setting change re-applies label visibility to every avatar
        // through OnSettingValueChange.
        SingletonMonobehaviourPeer<GameManager>.GetInstance().onSettingValueChange +=
            OnSettingValueChange;

    }

    public void SendAndLoadRequest()
    {
        // The components are fetched on every call, so both request components must sit on this
        // GameObject.
        this.syncPlayerInstancesRequest = GetComponent<SyncPlayerInstancesRequest>();
        this.friendListRequest = GetComponent<FriendListRequest>();

        syncPlayerInstancesRequest.DefaultRequest();
        friendListRequest.DefaultRequest();
    }

    /// <summary>
    /// 从网络中得到信息之后，同步所有进入残局的玩家实例
    /// </summary>
    public void SyncPlayerInstance(List<PlayerData> playerList)
    {
        foreach (var player in playerList)
        {
            // The local user's own record is stored without a GameObject because the local avatar
            // was already spawned in MyStart; Add throws if that user ID is already in playerDict.
            if (player.IsMine(SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().userID))
            {
                SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().playerDict.Add(player.UserID, player);
            }
            else
            {
                OnNewPlayerEnterEvent(player);
            }
        }
    }

    /// <summary>
    /// 有新的玩家进入的时候，同步一个对象
    /// </summary>
    public void OnNewPlayerEnterEvent(PlayerData playerData)
    {
        // A user already entered (reported by both the enter event and the room sync) keeps the
        // avatar spawned first.
        if (SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().playerDict.ContainsKey(playerData.UserID)) return;
        SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().playerDict.Add(playerData.UserID,
            playerData);
       
        // Only a game-manager client keeps gmUserItemList, and each new user starts with every
        // control flag off.
        if (SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().isGameManager)
        {
            SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().gmUserItemList.Add(new GmUserItem()
            {
                userID = playerData.UserID,
                username = playerData.Username,
                isMicrophoneOn = false,
                isTransparentizeOn = false,
                isClearCommentOn = false,
                isToGmAreaOn = false
            });
        }
        #region 给新来的人生成一个对象
        var instance = SingletonMonobehaviourPeer<AssetBundleManager>.GetInstance()
            .LoadRes("avatarprefab", playerData.Avatar) as GameObject;
        instance.transform.position = playerInstanceList.transform.position;
        instance.transform.rotation = playerInstanceList.transform.rotation;
        instance.transform.SetParent(playerInstanceList);
        instance.name = playerData.UserID.ToString();
        instance.transform.Find("UserCanvas").GetChild(0).GetComponent<Text>().text = playerData.PlayerName;
        instance.transform.Find("UserCanvas").gameObject.name = playerData.UserID.ToString();
        // The spawned object is kept on the PlayerData so that OnSyncPlayerPosition can move it
        // later.
        playerData.GameObject = instance;
        if (SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.characterName == 1)
        {
            instance.transform.Find(instance.name).GetChild(0).gameObject.SetActive(true);
        }
        else if (SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.characterName == 0)
        {
            instance.transform.Find(instance.name).GetChild(0).gameObject.SetActive(false);
        }
        #endregion

       

    }

    /// <summary>
    /// 当服务器同步玩家位置的时候，同步每个玩家对象
    /// </summary>
    public void OnSyncPlayerPosition(List<PlayerData> playerDataList)
    {
        foreach (var playerData in playerDataList)
        {
            // Updates for users not yet in playerDict are skipped rather than spawning those users
            // here.
            if (DictTool.GetValue(SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().playerDict,
                    playerData.UserID) == null)
            {
                continue;
            }

            //这样做能保证，每次客户端发送请求回来之后，自己会发生移动事件，是因为有move事件，服务器那边传回来，然后进行判断，如果是自己然后不动;
            if (DictTool.GetValue(SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().playerDict,
                        playerData.UserID).UserID != SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().userID)
                {
                    //遍历整个玩家列表找到每一个对象，然后进行同步
                    GameObject currentObject =
                        (GameObject)DictTool.GetValue(
                            SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().playerDict,
                            playerData.UserID).GameObject;

                    // This point is reached only for other users, so the local record, which has
                    // no GameObject, is never dereferenced; the position is copied component by
                    // component.
                    currentObject.transform.position = new Vector3()
                    {
                        x = playerData.Position.X,
                        y = playerData.Position.Y,
                        z = playerData.Position.Z
                    };
                    // Only yaw is synced, with pitch and roll forced to zero; for example, a
                    // RotationY of 90 yields euler angles (0, 90, 0).
                    currentObject.transform.eulerAngles = new Vector3()
                    {
                        x = 0,
                        y = playerData.RotationY,
                        z = 0
                    };
                    //动画状态同步
                    currentObject.GetComponent<Animator>().SetFloat("Speed", playerData.AnimationValue_Speed);
                    currentObject.GetComponent<Animator>().SetBool("Jump", playerData.IsJump);
                    // A trigger fires only for a non-empty ReactionName, so an empty or null value
                    // leaves the current animation alone.
                    if (!string.IsNullOrEmpty(playerData.ReactionName))
                    {
                        //表情动画状态同步
                        currentObject.GetComponent<Animator>().SetTrigger(playerData.ReactionName);
                    }
                }
        }  
    }

    /// <summary>
    /// 有玩家离线的时候，清除这个对象
    /// </summary>
    public void OnPlayerOffLine(int offLineUserID)
    {
        // The user is removed from playerDict and, on a game-manager client, from gmUserItemList;
        // entries that are absent are ignored.
        if (SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().playerDict.ContainsKey(offLineUserID))
        {
            SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().playerDict.Remove(offLineUserID);
        }   
        if (SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().isGameManager)
        {
            var removeObj =
                SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().gmUserItemList.Find(gUI => gUI.userID == offLineUserID);
            if (removeObj != null)
            {
                SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().gmUserItemList.Remove(removeObj);
            }
        }    
        // Because int.Parse runs on each child name, every child of playerInstanceList must be
        // named with an integer or this throws. Destroy takes effect after the current frame's
        // update, so the loop still sees every child.
        foreach (Transform child in playerInstanceList)
        {
            if (int.Parse(child.name) == offLineUserID)
            {
                GameObject.Destroy(child.gameObject);
            }
        }
    }

    public void OnSettingValueChange(string value)
    {
        // Other setting names are ignored. For each avatar, the label is found under the child
        // named like the avatar itself, the renamed UserCanvas, and is then toggled by a
        // characterName of 1 or 0.
        if (value == "CharacterName")
        {
            foreach (Transform child in playerInstanceList)
            {
                if (SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.characterName == 1)
                {
                    child.transform.Find(child.name).GetChild(0).gameObject.SetActive(true);
                }
                else if (SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.characterName == 0)
                {
                    child.transform.Find(child.name).GetChild(0).gameObject.SetActive(false);
                }
            }
        }
    }
}
