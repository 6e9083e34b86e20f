/*
 * Shows the player's friends as rows in a grid, opens a chat with one friend, sends chat messages
 * and sends friend requests, and acts as one panel driven through OnEnter, OnPause, OnResume and
 * OnExit. OnEnter and OnResume build rows from the peer's friend state list and from
 * MessageController's per-friend message history, and OnPause and OnExit destroy them. Clicking a
 * row's message icon selects that friend on MessageController and on the message request, and
 * later sends and history writes use that name. RefreshFriendList updates one row's status in
 * place by matching the row object's name. Requests go out through sibling request components
 * fetched in Start.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;

public class FriendListPanel : MonoBehaviour, IPanelBase
{
    [SerializeField]
    private GameObject friendItem;
    public Sprite[] messageIcons;
    [SerializeField]
    private Transform gridLayout;
    public List<GameObject> friendItemList;
    public GameObject friendChatPanel;
    public Text friendnameText;
    public Button messageSendButton;
    public InputField messageInput;
    public InputField addFriendInput;
    public InputField selfInfoInput;
    public Text hintMessage;
    public Text friendChannelChatText;
    public ScrollRect friendChannelScrollRect;
    [SerializeField]
    private RectTransform rectTransform;
    [SerializeField]
    private GameObject friendListPanelContent;
    public Button hideButton;
    public Button addContactButton;

    private FriendMessageRequest friendMessageRequest;
    private AddFriendRequest addFriendRequest;

    internal System.Action<string> OnShowFriend;

    private void Start()
    {
        // Both request components are looked up on this same GameObject. The panel fills their
        // fields and calls DefaultRequest on them rather than sending anything itself.
        friendMessageRequest = GetComponent<FriendMessageRequest>();
        addFriendRequest = GetComponent<AddFriendRequest>();
        // MessageControllerにこのフレンドリストを設定
        MessageController.GetInstance().friendListPanel = this;
    }

    private void Update()
    {
        // TABによるフォーカス変更
        InputCheckTool.TabCutPitchOn();

        // Return triggers a send whatever has focus, in any frame it is pressed. OnSendButton
        // ignores an empty message box.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            OnSendButton();
        }

        // ESCボタンでパネルを閉じます。
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnHideButton();
        }

    }

    [SerializeField]
    private GameObject sizeChangeEntityLeft;

    /// <summary>
    /// Used only as an on/off flag for the rescale in OnGUI. It is non-null between OnEnter and
    /// OnExit, and the delegate itself is not invoked in this class.
    /// </summary>
    private System.Action<float, float, GameObject> OnSizeValueChangeAction;

    /// <summary>
    /// Scales the target evenly by screen width against a 1920-pixel reference. For example, a
    /// width of 1280 gives 0.667 on both X and Y.
    /// </summary>
    private void OnSizeValueChange(float width, float hight, GameObject gameObject)
    {
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(width / 1920, width / 1920, 1f);
    }

    /// <summary>
    /// The last screen size OnGUI saw. Both start at 0, so the first OnGUI call counts as a change
    /// whenever the screen has a non-zero size.
    /// </summary>
    private float currentWidth, currentHight;
    private void OnGUI()
    {
        // The size is recorded even when no handler is subscribed. A change seen before OnEnter
        // subscribes is therefore not applied later; only the next change rescales.
        if (currentWidth != Screen.width || currentHight != Screen.height)
        {
            if (OnSizeValueChangeAction != null)
            {
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityLeft);
            }
            currentWidth = Screen.width;
            currentHight = Screen.height;
        }
    }

    private void OpenFriendList()
    {
        // Marks the panel as shown for UIManager and resets MessageController's messageCount to 0
        // on every open, including OnResume.
        UIManager.Instance.friendListPanelIsHide = false;
        MessageController.GetInstance().messageCount = 0;
        // 受信したフレンドリストの情報を、項目リストとして表示する
        InitFriendList(PhotonEnginePeer.GetInstance().friendStateDataList, SelectFriendChat);
    }

    /// <param name="friendStateDataList">受信したフレンドの状態情報</param>
    private void InitFriendList(List<Friend> friendStateDataList, System.Action<string> selectFriendChat)
    {
        //初期化
        friendItemList = new List<GameObject>();

        // フレンド分ループします。
        foreach (Friend friend in friendStateDataList)
        {
            // friendItemList is replaced with a new list just above, not cleared. Rows from an
            // earlier open must already have been destroyed by CloseFriendList, or they stay in
            // the grid untracked. Each row is created at the grid's position and then parented to
            // it.
            GameObject newObject = Instantiate(friendItem, gridLayout.position, gridLayout.rotation);
            friendItemList.Add(newObject);
            // GridLayoutのTransformを取得し、インスタンスの親として設定します。
            newObject.transform.SetParent(gridLayout);
            #region フレンドリストの表示処理 

            // プレイヤー名を表示する
            newObject.transform.GetChild(1).GetComponent<Text>().text = friend.playername;

            // インスタンスのサイズを調整
            newObject.transform.localScale = new Vector3(1, 1.5f, 1);

            // The object name is the friendname key, which RefreshFriendList matches; the label
            // holds playername.
            newObject.name = friend.friendname;

            #region MessageIconを表示する
            // The prefab's child order is fixed: child 1 is the name label, child 2 the status
            // text and child 3 the message icon button. Reordering the prefab breaks these
            // lookups.
            Button messageIcon = newObject.transform.GetChild(3).GetComponent<Button>();
            // Every listed friend needs an entry in friendMessageDictionary under its friendname.
            // Sprite 1 marks read history and sprite 0 marks unread history.
            if (MessageController.GetInstance().friendMessageDictionary[friend.friendname].isRead)
            {
                messageIcon.image.sprite = messageIcons[1];
            }
            else
            {
                messageIcon.image.sprite = messageIcons[0];
            }
            #endregion

            #region フレンドチャットを開く
            // The handler captures this iteration's friend and icon. A click shows the chat panel,
            // loads that friend's history through selectFriendChat, and marks the history read, so
            // a rebuilt list also shows the read sprite.
            messageIcon.onClick.AddListener(delegate ()
            {
                friendChatPanel.SetActive(true);
                selectFriendChat(friend.friendname);
                messageIcon.image.sprite = messageIcons[1];
                MessageController.GetInstance().friendMessageDictionary[friend.friendname].isRead = true;
            });
            #endregion

            // friendState is narrowed to a byte so it can be compared with the user state table on
            // Main.
            OnFriendItemStatus((byte)friend.friendState, newObject);
#endregion
        }
    }

    /// <param name="userState">フレンドの状態</param>
    /// <param name="friendItem">フレンドの状態を表示されるゲームオブジェクト</param>
    private void OnFriendItemStatus(byte userState, GameObject friendItem)
    {
        // 接続中
        if (userState == SingletonMonobehaviourPeer<Main>.GetInstance().userStateDict["OnLineState"])
        {
            // Online rows draw at full opacity. A state that matches neither table entry leaves
            // the row's alpha and status text unchanged, which for a new row means the prefab's
            // values.
            friendItem.GetComponent<CanvasGroup>().alpha = 1f;
            friendItem.transform.GetChild(2).GetComponent<Text>().text = "接続中";
        }
        // オフライン
        else if(userState == SingletonMonobehaviourPeer<Main>.GetInstance().userStateDict["OffLineState"])
        {
            // Offline rows are dimmed to half opacity through a CanvasGroup, which the row
            // prefab's root must carry.
            friendItem.GetComponent<CanvasGroup>().alpha = 0.5f;
            friendItem.transform.GetChild(2).GetComponent<Text>().text = "オフライン";
        }
    }

    /// <summary>
    /// フレンドリストをリセットします。
    /// </summary>
    private void CloseFriendList()
    {
        // Destroys every row but leaves the destroyed objects in friendItemList until the next
        // InitFriendList replaces the list. It also clears currentFriendname, the key that sends
        // and history writes use.
        friendChatPanel.SetActive(false);
        // 項目リストを削除する
        for (int i = 0; i < friendItemList.Count; i++)
        {
            Destroy(friendItemList[i]);
        }
        UIManager.Instance.friendListPanelIsHide = true;
        MessageController.GetInstance().currentFriendname = null;
    }

    /// <summary>
    /// 引数にフレンドの情報が記載されたフレンドリストの項目を更新します。
    /// </summary>
    public void RefreshFriendList(string friendname,byte state)
    {
        // Every row whose name matches is updated, and a name with no row changes nothing. state
        // uses the same byte scale that OnFriendItemStatus compares against.
        for (int i = 0; i < friendItemList.Count; i++)
        {
            // Compares the row's name, the friend's user name, with the given name.
            if (string.Equals(friendItemList[i].name, friendname))
            {
                OnFriendItemStatus(state, friendItemList[i]);
            }
        }
    }

    #region フレンドチャット
    /// <summary>
    /// フレンドチャットを選択する
    /// </summary>
    /// <param name="friendname"></param>
    private void SelectFriendChat(string friendname)
    {
        // The chosen name is stored in two places: MessageController, which keys history writes in
        // OnSendButton, and the request, which addresses outgoing messages. Both must change
        // together.
        MessageController.GetInstance().currentFriendname = friendname;
        friendMessageRequest.friendname = friendname;
        DisplayMessage(friendname);
    }

    /// <summary>
    /// 入力したメッセージをチャットの途中に送信する
    /// </summary>
    public void OnSendButton()
    {
        // 送信処理
        if (messageInput.text != "")
        {
            // The line is built once with a leading newline and the sender's name in white rich
            // text, for example "\n<color=white>Me</color>: hi". It is then sent, shown in the
            // chat text and appended to the stored history, so DisplayMessage later shows the same
            // text.
            friendMessageRequest.friendMessage = "\n<color=white>" + PhotonEnginePeer.GetInstance().myselfPlayerInfo.PlayerName + "</color>: " + messageInput.text;
            friendMessageRequest.DefaultRequest();
            messageInput.text = "";
            // Reactivating the field keeps focus in the box, so the next message can be typed and
            // sent with Return right away.
            messageInput.ActivateInputField();
            friendChannelChatText.text += friendMessageRequest.friendMessage;

            // History is keyed on MessageController's currentFriendname, which SelectFriendChat
            // sets. That name must exist in friendMessageDictionary.
            MessageController.GetInstance().friendMessageDictionary[MessageController.GetInstance().currentFriendname].friendMessage.Append(friendMessageRequest.friendMessage);

            // 一度コンポーネントを更新して、表示情報を更新？
            Canvas.ForceUpdateCanvases();
            // The layout is rebuilt before the scroll is moved to 0, the bottom, so the new line's
            // height is included. Here the scroll rect is found by object name rather than through
            // the friendChannelScrollRect field.
            GameObject.Find("FriendChannelScrollRect").GetComponent<ScrollRect>().verticalNormalizedPosition = 0.0f;
            Canvas.ForceUpdateCanvases();
        }
    }

    /// <summary>
    /// メッセージを表示する
    /// </summary>
    public void DisplayMessage(string name)
    {
        // Replaces the whole chat text with the stored history for that name, then scrolls to the
        // bottom the same way OnSendButton does.
        friendChannelChatText.text = MessageController.GetInstance().friendMessageDictionary[name].friendMessage.ToString();
        // 一度コンポーネントを更新して、表示情報を更新？
        Canvas.ForceUpdateCanvases();
        friendChannelScrollRect.verticalNormalizedPosition = 0.0f;
        Canvas.ForceUpdateCanvases();
    }
    #endregion

    #region フレンド申請
    /// <summary>
    /// 入力した名前でフレンド申請を送信する
    /// </summary>
    public void AddFriend()
    {
        // The hint is cleared before the check, so an empty friend name field leaves the hint
        // blank and sends nothing.
        hintMessage.text = "";
        // 送信処理
        if (addFriendInput.text != "")
        {
            // selfInfo is sent as typed and may be empty; only the friend name is required.
            addFriendRequest.newFriendname = addFriendInput.text;
            addFriendRequest.selfInfo = selfInfoInput.text;
            addFriendRequest.DefaultRequest();
        }
    }
    public void OnAddFriendResponse(short returnCode)
    {
        // Codes are compared against Main's return code table. Red marks a failure and yellow a
        // sent request. Any other code leaves the hint as it was, which is empty after AddFriend.
        if (returnCode == SingletonMonobehaviourPeer<Main>.GetInstance().returnCodeDict["WasAlreadyFriend"])
        {
            hintMessage.color = Color.red;
            hintMessage.text = "既にフレンドです";
        }
        else if (returnCode == SingletonMonobehaviourPeer<Main>.GetInstance().returnCodeDict["Non_existent"])
        {
            hintMessage.color = Color.red;
            hintMessage.text = "該当のフレンドが見つかりません";
        }
        else if(returnCode == SingletonMonobehaviourPeer<Main>.GetInstance().returnCodeDict["Authenticating"])
        {
            hintMessage.color = Color.yellow;
            hintMessage.text = "フレンド申請を送信しました";
        }
    }
    #endregion

    #region ボタンの処理
    public void OnHideButton()
    {
        // Escape in Update also lands here. The panel is closed through UIManager's panel stack
        // rather than deactivated directly.
        UIManager.Instance.PopPanel();
    }
    
    /// <summary>
    /// フレンドチャットパネルを非表示にする
    /// </summary>
    public void OnFriendChatPanelHideButton()
    {
        // Unlike CloseFriendList, this keeps the rows and only clears the selected friend.
        friendChatPanel.SetActive(false);
        MessageController.GetInstance().currentFriendname = null;
    }
    #endregion

    #region パネルベースの処理
    public void OnEnter()
    {
        gameObject.SetActive(true);
        // フレンドリストの情報を表示
        OpenFriendList();

        // パネルのスライドイン
        friendListPanelContent.transform.localPosition = new Vector2(0 ,transform.localPosition.y);
        // The content starts at x 0 with zero width scale and tweens over 0.5 seconds to half the
        // panel's width and full scale. For example, a panel 600 wide ends at x 300. The starting
        // y comes from this panel's own transform.
        friendListPanelContent.transform.localScale = new Vector2(0, 1);
        friendListPanelContent.transform.LeanMoveLocalX(rectTransform.rect.width / 2, 0.5f);
        friendListPanelContent.transform.LeanScaleX(1, 0.5f);

        hintMessage.color = UnityEngine.Color.white;
        hintMessage.text = "フレンドになりたい方の名前を入力";

        // Sets the Tab order for InputCheckTool: the friend name field first, then the self-info
        // field. Update calls TabCutPitchOn every frame against this mapping.
        Dictionary<int, GameObject> dics = new Dictionary<int, GameObject>();
        dics.Add(0, addFriendInput.gameObject);
        dics.Add(1, selfInfoInput.gameObject);
        InputCheckTool.TabCutPitchOnInit(dics);

        // Subscribing turns on the rescale in OnGUI. OnExit removes a delegate built from the same
        // method and target, which compares equal, so the add and the remove balance.
        OnSizeValueChangeAction += new System.Action<float, float, GameObject>(OnSizeValueChange);
    }

    /// <summary>
    /// Pausing tears down the rows as exit does but keeps the rescale subscription. OnResume
    /// rebuilds the rows without replaying the slide-in or resetting the hint.
    /// </summary>
    public void OnPause()
    {
        CloseFriendList();
        gameObject.SetActive(false);
    }

    public void OnResume()
    {
        gameObject.SetActive(true);
        // フレンドリストの情報を表示
        OpenFriendList();
    }

    public void OnExit()
    {
        CloseFriendList();
        OnSizeValueChangeAction -= new System.Action<float, float, GameObject>(OnSizeValueChange);
        gameObject.SetActive(false);
    }
    #endregion
}
