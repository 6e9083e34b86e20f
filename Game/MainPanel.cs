/*
 * Drives the in-room main screen. Every frame it mirrors the friend-request and message counts
 * from MessageController, and it routes buttons and the C/F/R keys to UIManager panels. It also
 * builds a scrollable grid of reactions from a JSON list in an asset bundle. Clicking a reaction
 * publishes its name through two public fields and starts one cooldown that is drawn on every
 * grid's overlay. Clicking a locked reaction stages its price, id and name for a Yes/No dialog,
 * and Yes sends a point deduction. OnEnter builds the grid and OnExit tears it down, so the two
 * must alternate.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class MainPanel : MonoBehaviour, IPanelBase
{
    [SerializeField] private Button messageButton;
    [SerializeField] private Button gmCommandButton;
    [SerializeField] private Button gmEffectsButton;
    [SerializeField] private Button micButton;
    [SerializeField] private Image messageCountImage;
    [SerializeField] private Text pointText;
    [SerializeField] private Text coinText;
    [SerializeField] private Image icon;
    [SerializeField] private Text playerName;
    [SerializeField] private Transform gridLayout;
    [SerializeField] private GameObject hintPanel;
    [SerializeField] private Text hintInfo;
    /// <summary>
    /// Deserialized again on each InitReactionPanel; the click closures capture single items of it.
    /// </summary>
    private List<ReactionData> reactionDataList;
    /// <summary>
    /// Filled in the same loop as coolingTimeIconList, one entry per reaction, so index i there is
    /// the overlay child of the grid at index i here; both are emptied in OnExit.
    /// </summary>
    private List<GameObject> reactionGridList = new List<GameObject>();
    private List<GameObject> coolingTimeIconList = new List<GameObject>();
    /// <summary>
    /// Length of the running cooldown in seconds, taken from the clicked reaction's waitTime;
    /// currentCoolingTime counts down from it to zero in Update.
    /// </summary>
    private float coolingTime;
    private float currentCoolingTime;
    /// <summary>
    /// Pending unlock, set by a locked grid's unlock button and held until OnYesButton or the next
    /// unlock click.
    /// </summary>
    private int reactionPoint;
    private int reactionID;
    private string reactionName;
    private bool isCooling;
    /// <summary>
    /// Set true along with sendReactionName on each reaction click; nothing in this class resets
    /// either one.
    /// </summary>
    [HideInInspector] public bool isReactionButtionClicked;
    [HideInInspector] public string sendReactionName = "";
    [SerializeField] private ScrollRect scrollRect;
    /// <summary>
    /// Keyboard shortcuts work only while this is true: it is set in OnEnter and OnResume and
    /// cleared in OnPause and OnExit.
    /// </summary>
    private bool shortCut;
    private QuitRoomRequest quitRoomRequest;
    private PointCalculateRequest pointCalculateRequest;

    [SerializeField] private GameObject sizeChangeEntityTop;
    [SerializeField] private GameObject SizeChangeEntityBottom;
    private float currentWidth;
    private float currentHight;
    /// <summary>
    /// Subscribed in OnEnter and removed in OnExit; OnGUI only tests it for null to decide whether
    /// to rescale.
    /// </summary>
    private event Action<float, float, GameObject> OnSizeValueChangeAction;

    /// <summary>
    /// Uses one uniform scale based only on width against 1920 pixels: at 1280 wide both x and y
    /// become 1280/1920 ≈ 0.667, and at 3840 wide they become 2.
    /// </summary>
    private void OnSizeValueChange(float width, float hight, GameObject gameObject)
    {
        var rect = gameObject.GetComponent<RectTransform>();
        rect.localScale = new Vector3(width / 1920, width / 1920, 1);
    }

    private void OnGUI()
    {
        // The stored size starts at 0, so the first OnGUI call always counts as a change.
        if (currentWidth != Screen.width || currentHight != Screen.height)
        {
            if (OnSizeValueChangeAction != null)
            {
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityTop);
                OnSizeValueChange(Screen.width, Screen.height, SizeChangeEntityBottom);
            }
            currentWidth = Screen.width;
            currentHight = Screen.height;
        }
    }

    void Start()
    {
        InitMainMenu();
        // Both request components are found through the object's name; OnBackButton and
        // OnYesButton use them, so they must not run before Start.
        quitRoomRequest = GameObject.Find("RequestsAndEventsController").GetComponent<QuitRoomRequest>();
        pointCalculateRequest = GameObject.Find("RequestsAndEventsController").GetComponent<PointCalculateRequest>();
    }

    void Update()
    {
        // Polled every frame: the button shows only while friend requests are pending, and its
        // label carries the count.
        if (MessageController.GetInstance().friendApplyCount > 0)
        {
            messageButton.gameObject.SetActive(true);
            messageButton.GetComponentInChildren<Text>().text = "新着フレンド申請" + MessageController.GetInstance().friendApplyCount.ToString() + "件";
        }
        else
        {
            messageButton.gameObject.SetActive(false);
        }

        if (MessageController.GetInstance().messageCount > 0)
        {
            messageCountImage.gameObject.SetActive(true);
            messageCountImage.GetComponentInChildren<Text>().text = MessageController.GetInstance().messageCount.ToString();
        }
        else
        {
            messageCountImage.gameObject.SetActive(false);
        }
        
        // Only one shortcut is handled per frame; if several keys go down together, C wins over F
        // and F wins over R.
        if (shortCut)
        {
            if (Input.GetKeyDown(KeyCode.C))
            {
                OnChatButton();
            }
            else if (Input.GetKeyDown(KeyCode.F))
            {
                OnFriendListButton();
            }
            else if (Input.GetKeyDown(KeyCode.R))
            {
                OnEmotionButton();
            }
        }

        // The fill is written before the countdown, so the overlay starts full at ratio 1. With
        // waitTime 4, the fill is about 0.75 after one second. When the remaining time reaches
        // zero, all overlays are hidden; with waitTime 0 that happens on the first Update.
        if (isCooling)
        {
            for (int i = 0; i < coolingTimeIconList.Count; i++)
            {
                coolingTimeIconList[i].GetComponent<Image>().fillAmount = currentCoolingTime / coolingTime;
            }
            currentCoolingTime -= Time.deltaTime;
            if (currentCoolingTime <= 0)
            {
                isCooling = false;
                for (int i = 0; i < coolingTimeIconList.Count; i++)
                {
                    coolingTimeIconList[i].SetActive(false);
                }
            }
        }
    }

    private void InitMainMenu()
    {
        // GM controls are switched on for a game-manager peer; nothing in this class switches them
        // off.
        if (PhotonEnginePeer.GetInstance().isGameManager)
        {
            micButton.gameObject.SetActive(true);
            gmCommandButton.gameObject.SetActive(true);
            gmEffectsButton.gameObject.SetActive(true);
        }
    }

    public void OnChatButton()
    {
        UIManager.Instance.PushPanel("MainChatPanel");
    }

    public void OnFriendListButton()
    {
        UIManager.Instance.PushPanel("FriendListPanel");
    }

    public void OnEmotionButton()
    {
        UIManager.Instance.PushPanel("EmotionsPanel");
    }

    public void OnGMCommandButton()
    {
        UIManager.Instance.PushPanel("GmUsersManagerPanel");
    }

    public void OnGmEffectsButton()
    {
        UIManager.Instance.PushPanel("GmCommandEffectsPanel");
    }

    public void OnMessageButton()
    {
        UIManager.Instance.PushPanel("FriendApplyMessagePanel");
    }

    public void OnChargeButton()
    {
    }

    public void OnBackButton()
    {
        quitRoomRequest.DefaultRequest();
        UIManager.Instance.PopPanel();
        // The settings handlers are detached before scene 0 loads, so GameManager's settings event
        // stops calling into the room's agora, player and camera controllers.
        GameManager.GetInstance().onSettingValueChange -= GameManager.GetInstance().agoraController.OnSettingValueChange;
        GameManager.GetInstance().agoraController.OnLeftRoom();
        GameManager.GetInstance().onSettingValueChange -= GameManager.GetInstance().playerController.OnSettingValueChange;
        GameManager.GetInstance().onSettingValueChange -= GameManager.GetInstance().cameraLookAt.OnSettingValueChange;
        GameManager.GetInstance().LoadScene(0);
    }

    public void OnSettingButton()
    {
        UIManager.Instance.PushPanel("SettingPanel");
    }

    public void InitReactionPanel()
    {
        // Loaded on every entry. The JSON gives each reaction's id, name, icon, price and
        // waitTime, and the atlas supplies a sprite for each icon name.
        UnityEngine.Object reactionUIJSON = AssetBundleManager.GetInstance().LoadRes("json", "ReactionData", typeof(TextAsset));
        SpriteAtlas reactionUISpriteAtlas = AssetBundleManager.GetInstance().LoadRes<SpriteAtlas>("reactiongridicon", "ReactionGridIcon");
        reactionDataList = JsonConvert.DeserializeObject<List<ReactionData>>(reactionUIJSON.ToString());
        foreach (var reactionData in reactionDataList)
        {
            GameObject reactionGrid = AssetBundleManager.GetInstance().LoadRes<GameObject>("reactiongrid", "ReactionGrid");
            // The local pose is copied before parenting and the scale is reset to 1 after it,
            // because SetParent keeps the world transform by default and can leave a local scale
            // other than 1.
            reactionGrid.transform.localPosition = gridLayout.localPosition;
            reactionGrid.transform.localRotation = gridLayout.localRotation;
            reactionGrid.transform.SetParent(gridLayout);
            reactionGrid.transform.localScale = new Vector3(1, 1, 1);
            // Named by its id so that Refresh can find the grid again.
            reactionGrid.name = reactionData.id.ToString();
            reactionGrid.transform.Find("ReactionClick(Button)").GetComponent<Image>().sprite
                = reactionUISpriteAtlas.GetSprite(reactionData.icon);
            reactionGrid.transform.Find("ReactionInfo(Text)").GetComponent<Text>().text = reactionData.name;
            reactionGridList.Add(reactionGrid);
            coolingTimeIconList.Add(reactionGrid.transform.Find("CoolingTime(Image)").gameObject);
            // Each lambda captures this iteration's reactionData, since a foreach variable is new
            // on each pass. A click restarts the cooldown on every grid, using the clicked
            // reaction's waitTime.
            reactionGrid.transform.Find("ReactionClick(Button)").GetComponent<Button>().onClick.AddListener(
                () => 
                {
                    sendReactionName = reactionData.name;
                    isReactionButtionClicked = true;
                    coolingTime = reactionData.waitTime;
                    currentCoolingTime = coolingTime;
                    for (int i = 0; i < coolingTimeIconList.Count; i++)
                    {
                        coolingTimeIconList[i].SetActive(true);
                    }
                    isCooling = true;
                });
            reactionGrid.transform.Find("Unlock(Button)").Find("Point(Text)").GetComponent<Text>().text = reactionData.price.ToString();
            // Only stages the purchase and opens the confirm dialog; nothing is sent until
            // OnYesButton.
            reactionGrid.transform.Find("Unlock(Button)").GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    hintPanel.SetActive(true);
                    hintInfo.text = reactionData.price.ToString() + "を使用してアンロックしますか？";
                    reactionPoint = reactionData.price;
                    reactionID = reactionData.id;
                    reactionName = reactionData.name;
                });
            // Reactions the local player already owns have their unlock button hidden right away.
            if (PhotonEnginePeer.GetInstance().myReactionList.Contains(reactionData.id))
            {
                reactionGrid.transform.Find("Unlock(Button)").gameObject.SetActive(false);
            }
        }
    }

    public void OnLeftArrowButton()
    {
        if (scrollRect.horizontalNormalizedPosition <= 0)
        {
            return;
        }
        // Moves by 15 × (98.7 + spacing) pixels as a fraction of the scrollable width, which is
        // the content width minus the viewport width. With spacing 10, content 5000 and viewport
        // 800, that is 1630.5 / 4200 ≈ 0.388 per click, clamped at 0.
        scrollRect.horizontalNormalizedPosition -= (15 * (98.7f + scrollRect.content.GetComponent<HorizontalLayoutGroup>().spacing)
            / (scrollRect.content.rect.width - scrollRect.viewport.rect.width));
        if (scrollRect.horizontalNormalizedPosition <= 0)
        {
            scrollRect.horizontalNormalizedPosition = 0;
        }
    }

    public void OnRightArrowButton()
    {
        if (scrollRect.horizontalNormalizedPosition >= 1)
        {
            return;
        }
        // Mirror of OnLeftArrowButton with the same step, clamped at 1.
        scrollRect.horizontalNormalizedPosition += (15 * (98.7f + scrollRect.content.GetComponent<HorizontalLayoutGroup>().spacing)
            / (scrollRect.content.rect.width - scrollRect.viewport.rect.width));
        if (scrollRect.horizontalNormalizedPosition >= 1)
        {
            scrollRect.horizontalNormalizedPosition = 1;
        }
    }

    public void OnYesButton()
    {
        // If the player has too few points, the click does nothing and the dialog stays open.
        if (PhotonEnginePeer.GetInstance().myselfPlayerInfo.Point < reactionPoint)
        {
            return;
        }
        // Keys come from Main's table of names to codes; the point change is the negated price, so
        // a price of 50 sends -50.
        var parameter = new Dictionary<byte, object>
        {
            { Main.parameterCodeDict["ReactionID"], reactionID},
            { Main.parameterCodeDict["ReactionName"], reactionName},
            { Main.parameterCodeDict["PointCalculate"], -reactionPoint}
        };
        pointCalculateRequest.DefaultRequest(parameter);
        hintPanel.SetActive(false);
    }

    public void OnNoButton()
    {
        hintPanel.SetActive(false);
    }

    /// <summary>
    /// Always re-reads the point total; a non-null id also hides that reaction's unlock button,
    /// matched through the grid name set in InitReactionPanel.
    /// </summary>
    public void Refresh(int? reactionID)
    {
        pointText.text = PhotonEnginePeer.GetInstance().myselfPlayerInfo.Point.ToString();
        if (reactionID != null)
        {
            reactionGridList.Find(e => e.name == reactionID.ToString()).transform.Find("Unlock(Button)").gameObject.SetActive(false);
        }
    }

    public void OnEnter()
    {
        gameObject.GetComponent<CanvasGroup>().interactable = true;
        coinText.text = PhotonEnginePeer.GetInstance().myselfPlayerInfo.Coin.ToString();
        pointText.text = PhotonEnginePeer.GetInstance().myselfPlayerInfo.Point.ToString();
        // Texture2D.LoadImage decodes the icon bytes and resizes the 1×1 placeholder to the image
        // size; the sprite covers the whole texture with a centred pivot.
        if (PhotonEnginePeer.GetInstance().myselfPlayerInfo.Icon != null)
        {
            Texture2D tex = new Texture2D(1, 1);
            tex.LoadImage(PhotonEnginePeer.GetInstance().myselfPlayerInfo.Icon);
            Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            icon.sprite = sprite;
        }
        playerName.text = PhotonEnginePeer.GetInstance().myselfPlayerInfo.PlayerName;
        OnSizeValueChangeAction += OnSizeValueChange;
        shortCut = true;
        // Builds a new grid on every entry, so OnExit must run before the next OnEnter or the
        // reactions appear twice.
        InitReactionPanel();
    }

    public void OnPause()
    {
        shortCut = false;
        gameObject.GetComponent<CanvasGroup>().interactable = false;
    }

    public void OnResume()
    {
        gameObject.GetComponent<CanvasGroup>().interactable = true;
        coinText.text = PhotonEnginePeer.GetInstance().myselfPlayerInfo.Coin.ToString();
        pointText.text = PhotonEnginePeer.GetInstance().myselfPlayerInfo.Point.ToString();
        shortCut = true;
    }

    public void OnExit()
    {
        shortCut = false;
        OnSizeValueChangeAction -= OnSizeValueChange;
        // Walks backwards so each removal never shifts an entry still to be visited; the cooldown
        // overlays were children of the destroyed grids, so their list is cleared next.
        for (int i = reactionGridList.Count; i != 0; i--)
        {
            Destroy(reactionGridList[i - 1]);
            reactionGridList.Remove(reactionGridList[i - 1]);
        }
        coolingTimeIconList.Clear();
        gameObject.GetComponent<CanvasGroup>().interactable = false;
    }
}
