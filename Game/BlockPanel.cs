/*
 * Confirms blocking the user currently shown in UserInfoPanel. Awake finds that panel and the
 * BlackListRequest on the requests controller by object name, and OnEnter puts the player name
 * into the question text. The yes button adds the user to PhotonEnginePeer's shared block list and
 * removes them from its friend list. The hide and no buttons and the Escape key only pop the
 * panel. OnGUI rescales the whole panel while the resize handler is subscribed between OnEnter and
 * OnExit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/*
 * BlockPanelの機能
 * 
 * ユーザーをブロックリストに追加します。
 * フレンドの場合フレンドリストから消えます。
 * 
 */

public class BlockPanel : MonoBehaviour,IPanelBase
{
// ニックネームを保存する変数
[SerializeField] private Text usernameText;    

// ボタンに張り付けて、パネルを閉じる
   [SerializeField] private Button hideButton;    

// ブロックボタンを保存する変数
   [SerializeField] private Button yesButton;    

// いいえボタンを保存する変数
   [SerializeField] private Button noButton;

    private BlackListRequest blackListRequest;

    private UserInfoPanel userInfoPanel;

    private float currentWidth;

    private float currentHight;

    Action<float, float, GameObject> OnSizeValueChangeAction;

    private void OnSizeValueChange(float width, float hight, GameObject gameObject)
    {

        // Uses a uniform scale from width alone against 1920, so a 3840-wide screen doubles the
        // panel on both axes.
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(width / 1920, width / 1920, 1);
    }

    private void OnGUI()
    {

        ////Screenの幅、高さが前回測定した値から変更されていたら
        if (currentWidth != Screen.width || currentHight != Screen.height)
        {
            OnSizeValueChangeAction?.Invoke(Screen.width, Screen.height, gameObject);

            ////新しい幅、高さを保存する
            currentWidth = Screen.width;
            currentHight = Screen.height;
        }

    }

    private void Awake()
    {
        userInfoPanel = GameObject.Find("UserInfoPanel(Clone)").GetComponent<UserInfoPanel>();
        blackListRequest = GameObject.Find("RequestsAndEventsController").GetComponent<BlackListRequest>();
    }

    private void Update()
    {

        //ブロックパネルが開いてる状態でEscキーを押すとブロックパネルを閉じる。
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.OnHideAndNoButton();
        }

    }

    public void OnHideAndNoButton()
    {
        UIManager.Instance.PopPanel();
    }

    public void OnYesButton()
    {
        // A user who is already in the block list is not added twice: the panel just closes and no
        // request is passed on.
        foreach(BlackList blackListArray in SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().myBlackListList)
        {
            if(blackListArray.otherID == userInfoPanel.otherUserID)
            {
                UIManager.Instance.PopPanel();
                return;
            }
        }

        blackListRequest.DefaultRequest("AddBlackList",userInfoPanel.otherUserID);
        // Adds a local entry right after the request. Its id is -1 and its othername is null,
        // while BlockListPanel reads only playername and otherID.
        SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().myBlackListList.Add(
            new BlackList()
            {
                id = -1,
                userID = SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().userID,
                username = SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().username,
                otherID = userInfoPanel.otherUserID,
                othername = null,
                playername = userInfoPanel.playername,
            }
        );
        // Blocking also removes the matching friend entry, if there is one, from the shared friend
        // list by comparing friendID with the blocked ID.
        Friend friendDestroy = SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().friendStateDataList.Find((e) => { return e.friendID == userInfoPanel.otherUserID; });
        if(friendDestroy != null)
        {
            SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().friendStateDataList.Remove(friendDestroy);
        }
        UIManager.Instance.PopPanel();
    }

    public void OnEnter()
    {
        this.gameObject.SetActive(true);
        OnSizeValueChangeAction += OnSizeValueChange;
        usernameText.text = userInfoPanel.playername + "さんを本当にブロックしますか?";
    }
    public void OnExit()
    {
        OnSizeValueChangeAction -= OnSizeValueChange;
        this.gameObject.SetActive(false);
    }
    public void OnPause()
    {
        this.gameObject.SetActive(false);
    }
    public void OnResume()
    {
        this.gameObject.SetActive(true);
    }
}
