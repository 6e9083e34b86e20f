/*
 * Builds the lobby screen, which shows the signed-in player's icon, name, coin and point totals
 * and routes its buttons to other panels through UIManager's panel stack. The panel stack drives
 * it through the IPanelBase calls. OnEnter loads the artwork and player data and subscribes the
 * resize delegate, and OnExit unsubscribes it. OnPause and OnResume toggle the CanvasGroup, and
 * OnResume re-reads the player data from the PhotonEnginePeer singleton. Start sends the
 * avatar/reaction and blacklist requests, loads the live event cards that back the event button,
 * and fetches a Lua callback for the mission button.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HomePanel : MonoBehaviour, IPanelBase
{
    [SerializeField]
    private Image backgroundImage; // Main Background
    /// <summary>
    /// Found on this same GameObject in Start, so the panel prefab must carry the request
    /// component.
    /// </summary>
    private LoadAvatarAndReactionRequest loadAvatarAndReactionRequest;
    private BlackListRequest blackListRequest;
    [SerializeField]
    private Image racerImage;
    [SerializeField]
    private Image raceCarImage; // Race Car

    [SerializeField]
    private Text playerNameText;
    [SerializeField]
    private Text coinText;
    [SerializeField]
    private Text pointText;
    [SerializeField]
    private Text hintMessageText;

    [SerializeField]
    private Button Icon;
    [SerializeField]
    private Button chargeButton;
    [SerializeField]
    private Button shopButton;
    [SerializeField]
    private Button itemButton;
    [SerializeField]
    private Button photoButton;
    [SerializeField]
    private Button settingButton;
    [SerializeField]
    private Button infoButton;
    [SerializeField]
    private Button missionButton;
    [SerializeField]
    private Button friendListButton;
    [SerializeField]
    private Button nextButton;
    [SerializeField]
    private Button eventButton;

    [SerializeField]
    private GameObject nameChangeHintPanel;
    [SerializeField]
    private GameObject hintImage;
    
    /// <summary>
    /// Only element 0 is ever read; it supplies the event button sprite and the connection values
    /// used by OnEventButton.
    /// </summary>
    private List<LiveEventCard> liveEventCardList;
    private PlayerInfo playerInfo;
    /// <summary>
    /// Filled in Start from the Lua global ForLobyButton, and stays null if Lua has no such
    /// function.
    /// </summary>
    private UnityEngine.Events.UnityAction forLobyMissionButton;
    [SerializeField]
    GameObject sizeChangeEntityMiddle;
    [SerializeField]
    GameObject sizeChangeEntityTop;
    [SerializeField]
    GameObject sizeChangeEntityBottom;

    private float currentWidth;
    private float currentHight;
    /// <summary>
    /// Never invoked; it serves as an on/off flag, non-null only between OnEnter and OnExit, so
    /// OnGUI rescales only while the panel is entered.
    /// </summary>
    private System.Action<float, float, GameObject> OnSizeValueChangeAction;

    /// <summary>
    /// Scales uniformly by width alone against a 1920 reference; a 1280-wide screen gives 1280 /
    /// 1920 ≈ 0.667 on both axes. The height argument is not used.
    /// </summary>
    void OnSizeValueChange(float width, float hight, GameObject gameObject)
    {        
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(width / 1920, width / 1920, 1);
    }

    void OnGUI()
    {
        // Screen.width and Screen.height are ints compared to the cached floats. The first frame
        // always counts as a change, because the cache starts at 0.
        if (currentWidth != Screen.width || currentHight != Screen.height)
        {
            if (OnSizeValueChangeAction != null)
            {
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityMiddle);
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityTop);
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityBottom);
            }
            // The cache updates even when no rescale ran, so a size change seen while the flag is
            // null is not applied later.
            currentWidth = Screen.width;
            currentHight = Screen.height;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        loadAvatarAndReactionRequest = GetComponent<LoadAvatarAndReactionRequest>();
        loadAvatarAndReactionRequest.DefaultRequest();

        blackListRequest = GetComponent<BlackListRequest>();
        blackListRequest.DefaultRequest("ReadBlackList");

        // Index 0 is read right away, so the bundle must hold at least one card or this throws.
        liveEventCardList = AssetBundleManager.GetInstance().LoadAll<LiveEventCard>("liveeventcard");
        eventButton.GetComponent<Image>().sprite = liveEventCardList[0].liveEventCardSprite;

        forLobyMissionButton = LuaManager.GetInstance().Global.Get<UnityEngine.Events.UnityAction>("ForLobyButton");
    }

    // Update is called once per frame
    void Update()
    {        
        // The hint panel stays visible for as long as the name label reads exactly MyName, and it
        // is re-checked every frame.
        if (playerNameText.text == "MyName")
        {
            nameChangeHintPanel.SetActive(true);
        }
        else
        {
            nameChangeHintPanel.SetActive(false);
        }
    }

    public void OnIconButton()
    {
        // The lobby is popped rather than paused, so it goes through OnExit and later gets a fresh
        // OnEnter.
        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel("MyInfoPanel");
    }

    public void OnChargeBUtton()
    {
        
    }

    public void OnShopButton()
    {
        
    }

    public void OnItemButton()
    {
        
    }

    public void OnPhotoButton()
    {
        
    }

    public void OnSettingButton()
    {
        UIManager.Instance.PushPanel("SettingPanel");
    }    

    public void OnInfoButton()
    {
        
    }    

    public void OnEventButton()
    {
        // The first live event card's app ID and channel name are written to the peer singleton
        // before the avatar panel opens, so that panel can read them.
        PhotonEnginePeer.GetInstance().appID = liveEventCardList[0].agoraAppID;
        PhotonEnginePeer.GetInstance().channelName = liveEventCardList[0].channelName;
        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel("SelectAvatarPanel");
    }    

    public void OnMissionButton()
    {
        // It is null until Start has run or when the Lua global is missing, and in that case the
        // click does nothing.
        if (forLobyMissionButton != null)
        {
            forLobyMissionButton();
        }
    }

    public void OnFriendListButton()
    {
        // The panel is pushed without a pop, so the lobby gets OnPause now and OnResume when the
        // friend list closes.
        UIManager.Instance.PushPanel("FriendListPanel");        
    }    

    public void OnNextButton()
    {
        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel("SelectLivePanel");
    }    

    public void OnEnter()
    {
        this.gameObject.SetActive(true);
        OnSizeValueChangeAction += this.OnSizeValueChange;
        // The three images are read from StreamingAssets on every OnEnter, replacing any previous
        // sprite.
        FileManager.ReadImage(backgroundImage, "Background.png", FileManager.MySaveAndReadPath.streamingAssetsPath);
        FileManager.ReadImage(racerImage, "Racer.png", FileManager.MySaveAndReadPath.streamingAssetsPath);
        FileManager.ReadImage(raceCarImage, "RaceCar.png", FileManager.MySaveAndReadPath.streamingAssetsPath);

        // LoginPanel fills this in before it pushes HomePanel; if it is null, the texts keep their
        // serialized values.
        playerInfo = PhotonEnginePeer.GetInstance().myselfPlayerInfo;
        if (playerInfo != null)
        {
            if (playerInfo.Icon != null)
            {
                // The 1x1 size is a placeholder; LoadImage resizes the texture to the decoded
                // image, and the sprite then covers the full texture with a centred pivot.
                Texture2D tex = new Texture2D(1, 1);
                tex.LoadImage(playerInfo.Icon);
                Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                Icon.image.sprite = sprite;
            }

            playerNameText.text = playerInfo.PlayerName;
            coinText.text = playerInfo.Coin.ToString();
            pointText.text = playerInfo.Point.ToString();
        }
    }

    /// <summary>
    /// Unsubscribes first, so the OnSizeValueChangeAction flag is clear whenever the panel is
    /// inactive.
    /// </summary>
    public void OnExit()
    {
        OnSizeValueChangeAction -= this.OnSizeValueChange;
        this.gameObject.SetActive(false);
    }
    public void OnPause()
    {
        // This needs a CanvasGroup on the panel object. The panel stays visible while it is paused
        // and only stops taking input.
        this.gameObject.GetComponent<CanvasGroup>().interactable = false;
    }
    public void OnResume()
    {
        // Re-reads the player data so that edits made on a panel pushed above this one, such as
        // settings, show up on return.
        playerInfo = PhotonEnginePeer.GetInstance().myselfPlayerInfo;
        if (playerInfo != null)
        {
            if (playerInfo.Icon != null)
            {
                Texture2D tex = new Texture2D(1, 1);
                tex.LoadImage(playerInfo.Icon);
                Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                Icon.image.sprite = sprite;
            }

            playerNameText.text = playerInfo.PlayerName;
            coinText.text = playerInfo.Coin.ToString();
            pointText.text = playerInfo.Point.ToString();
        }
        this.gameObject.GetComponent<CanvasGroup>().interactable = true;
    }   
}
