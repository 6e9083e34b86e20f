/*
 * Edits the game's settings across three tabs (basic toggles, volumes, and view and mouse options)
 * and writes each change straight into GameManager.settingData. OnEnter asks GameManager to load
 * the stored settings, then ChangeTab(0) shows the first tab and copies its stored values into the
 * sliders and labels. Slider callbacks pass a setting name; the matching branch updates the label,
 * stores the value as an int and, for most settings, raises GameManager.onSettingValueChange with
 * that name. OnExit saves settingData through GameManager; pausing does not.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : MonoBehaviour, IPanelBase
{
    #region Setting Content
    //避免有人接收到好友邀請或任何通知而導致排水
    //對UpperPanel的設定
    [Header("BasicSetting")]
    [SerializeField]
    private Slider friendRequestSlider;       
    //聊天訊息的調整
    [SerializeField]
    private Slider messageSlider;             
    [SerializeField]
    private Slider characterNameSlider;
    [SerializeField]
    private Text friendRequestOnOrOff;
    [SerializeField]
    private Text messageOnOrOff;
    [SerializeField]
    private Text characterNameOnOrOff;

    //對DownPanel的設定
    [Header("SoundSetting")]
    [SerializeField]
    private Slider allVolumeSlider;
    [SerializeField]
    private Slider micVolumeSlider;
    [SerializeField]
    private Slider streamingVolumeSlider;   //直播的聲音
    [SerializeField]
    private Slider seVolumeSlider;          //遊戲的音效

    [SerializeField]
    private Text allVolumeText;
    [SerializeField]
    private Text micVolumeText;
    [SerializeField]
    private Text streamingVolumeText;
    [SerializeField]
    private Text seVolumeText;


    //第三個Panel
    [Header("OperationSetting")]
    [SerializeField]
    private Slider viewPointSlider;         //玩家操作的視角
    [SerializeField]
    private Slider viewAngleSlider;         //視角從水平線往上或往下的角度
    [SerializeField]
    private Slider mouseTrackingSpeedSlider;
 

    [SerializeField]
    private Text viewAngleText;
    [SerializeField]
    private Text mouseTrackingSpeedText;
    #endregion
    /// <summary>
    /// The only element rescaled when the screen size changes.
    /// </summary>
    [SerializeField]
    private GameObject sizeChangeEntityMiddle;

    /// <summary>
    /// tabs and tabButtons are parallel arrays indexed by tab number; tabs needs at least as many
    /// entries as tabButtons.
    /// </summary>
    [SerializeField]
    private GameObject[] tabs;

    [SerializeField]
    private Button[] tabButtons;

    /// <summary>
    /// Last screen size seen by OnGUI; both start at 0.
    /// </summary>
    private float currentWidth;
    private float currentHight;

    private System.Action<float, float, GameObject> OnSizeValueChangeAction;

    private void OnSizeValueChange(float width, float hight, GameObject gameObject)
    {
        // Width divided by 1920 on x and y; e.g. 960 wide halves the panel.
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(width / 1920f, width / 1920f, 1);
    }

    private void OnGUI()
    {
        if (currentWidth != Screen.width || currentHight != Screen.height)
        {
            if (OnSizeValueChangeAction != null)
            {
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityMiddle);

            }

            this.currentWidth = Screen.width;
            this.currentHight = Screen.height;
        }
    }


    //BlockListPanel進入點後方法
    public void OnBlockListButton()
    {
        // Pushed on top without popping this panel; settingData is not saved at this point.
        UIManager.Instance.PushPanel("BlockListPanel");
    }
    public void OnBackButton()
    {
        UIManager.Instance.PopPanel();
    }

    public void ChangeTab(int number)
    {
        // The selected tab button gets an opaque white image and black text, the rest a fully
        // transparent image and white text; a number outside the button range leaves every tab
        // hidden.
        for (int i = 0; i < tabButtons.Length; i++)
        {
            if (i == number)
            {
                tabButtons[i].image.color = new Color(1, 1, 1, 1);
                tabButtons[i].GetComponentInChildren<Text>().color = Color.black;
                tabs[i].SetActive(true);
            }
            else
            {
                tabButtons[i].image.color = new Color(1, 1, 1, 0);
                tabButtons[i].GetComponentInChildren<Text>().color = Color.white;
                tabs[i].SetActive(false);
            }
        }
        // Refreshes only the shown tab's controls from settingData; numbers other than 0, 1 and 2
        // change nothing there.
        SettingDataLoad(number);
    }

    /// <summary>
    /// Setting Tabs的初始值設定
    /// </summary>
    /// <param name="number"></param>
    public void SettingDataLoad(int number)
    {
        //若是0 視為 Basic Panel要進行內容的設置
        if(number == 0)
        {
            // Toggle sliders use 1 for ON; any other value, including 0, shows OFF.
            friendRequestSlider.value = GameManager.GetInstance().settingData.friendRequest;
            if (friendRequestSlider.value == 1)
            {
                friendRequestOnOrOff.text = "ON";
            }
            else
            {
                friendRequestOnOrOff.text = "OFF";
            }
            messageSlider.value = GameManager.GetInstance().settingData.message;
            if (messageSlider.value == 1)
            {
                messageOnOrOff.text = "ON";
            }
            else
            {
                messageOnOrOff.text = "OFF";
            }
            characterNameSlider.value = GameManager.GetInstance().settingData.characterName;
            if (characterNameSlider.value == 1)
            {
                characterNameOnOrOff.text = "ON";
            }
            else
            {
                characterNameOnOrOff.text = "OFF";
            }
        }
        //視為 SoundSetting Panel 要進行內容的設置
        else if(number == 1)
        {
            allVolumeSlider.value = GameManager.GetInstance().settingData.allVolume;
            // Volume labels show the raw slider value with a percent sign, e.g. 75 becomes 75%.
            allVolumeText.text = allVolumeSlider.value.ToString() + "%";
            micVolumeSlider.value = GameManager.GetInstance().settingData.micVolume;
            micVolumeText.text = micVolumeSlider.value.ToString() + "%";
            streamingVolumeSlider.value = GameManager.GetInstance().settingData.streamingVolume;
            streamingVolumeText.text = streamingVolumeSlider.value.ToString() + "%";
            seVolumeSlider.value = GameManager.GetInstance().settingData.seVolume;
            seVolumeText.text = seVolumeSlider.value.ToString() + "%";
        }
        //視為 OperationSetting Panel 要進行內容的設置
        else if(number == 2)
        {
            // viewPoint has no label; only the angle and the tracking speed show their numbers.
            viewPointSlider.value = GameManager.GetInstance().settingData.viewPoint;
            viewAngleSlider.value = GameManager.GetInstance().settingData.viewAngle;
            viewAngleText.text = viewAngleSlider.value.ToString();
            mouseTrackingSpeedSlider.value = GameManager.GetInstance().settingData.mouseTrackingSpeed;
            mouseTrackingSpeedText.text = mouseTrackingSpeedSlider.value.ToString();
        }
    }

    /***Basic Panel***/

    //點數滑鼠拉時呼叫此處
    public void OnBasicSetting(string settingName)
    {
        //當settingName 為FriendRequest即為Friend Request UI按鈕，值在[0,1]，0=>OFF，1=>ON
        if (settingName == "FriendRequest")
        {
            if(friendRequestSlider.value == 1)
            {
                friendRequestOnOrOff.text = "ON";
            }
            else
            {
                friendRequestOnOrOff.text = "OFF";
            }
            // The (int) cast truncates toward zero, so a fractional slider value such as 0.9 is
            // stored as 0.
            GameManager.GetInstance().settingData.friendRequest = (int)friendRequestSlider.value;
        }
        //當settingName 為Message即為Message UI按鈕，值在[0,1]，0=>OFF，1=>ON
        else if (settingName == "Message")
        {
            if(messageSlider.value == 1)
            {
                messageOnOrOff.text = "ON";
            }
            else
            {
                messageOnOrOff.text = "OFF";
            }
            GameManager.GetInstance().settingData.message = (int)messageSlider.value;
        }
        //當settingName 為CharacterName即為CharacterName UI按鈕，值在[0,1]，0=>OFF，1=>ON
        else if (settingName == "CharacterName")
        {
            if(characterNameSlider.value == 1)
            {
                characterNameOnOrOff.text = "ON";
            }
            else
            {
                characterNameOnOrOff.text = "OFF";
            }
            GameManager.GetInstance().settingData.characterName = (int)characterNameSlider.value;
            // Among the basic settings only CharacterName notifies listeners through
            // onSettingValueChange; FriendRequest and Message are just stored.
            GameManager.GetInstance().onSettingValueChange?.Invoke("CharacterName");
        }
    }

    /***Sound Panel***/
    public void OnSoundSetting(string settingName)
    {
        //當settingName 為AllVolume即為AllVolume UI按鈕，值在[0,100]
        if (settingName == "AllVolume")
        {
            // Each volume branch updates its label, stores the int value and raises
            // onSettingValueChange with its own name; an unrecognized name does nothing.
            allVolumeText.text = allVolumeSlider.value.ToString() + "%";
            GameManager.GetInstance().settingData.allVolume = (int)allVolumeSlider.value;
            GameManager.GetInstance().onSettingValueChange?.Invoke("AllVolume");
        }
        //當settingName 為MicVolume即為MicVolume UI按鈕，值在[0,100]
        else if (settingName == "MicVolume")
        {
            micVolumeText.text = micVolumeSlider.value.ToString() + "%";
            GameManager.GetInstance().settingData.micVolume = (int)micVolumeSlider.value;
            GameManager.GetInstance().onSettingValueChange?.Invoke("MicVolume");
        }
        //當settingName 為StreamingVolume即為StreamingVolume UI按鈕，值在[0,100]
        else if (settingName == "StreamingVolume")
        {
            streamingVolumeText.text = streamingVolumeSlider.value.ToString() + "%";
            GameManager.GetInstance().settingData.streamingVolume = (int)streamingVolumeSlider.value;
            GameManager.GetInstance().onSettingValueChange?.Invoke("StreamingVolume");
        }
        //當settingName 為SEVolume即為SEVolume UI按鈕，值在[0,100]
        else if (settingName == "SEVolume")
        {
            seVolumeText.text = seVolumeSlider.value.ToString() + "%";
            GameManager.GetInstance().settingData.seVolume = (int)seVolumeSlider.value;
            GameManager.GetInstance().onSettingValueChange?.Invoke("SEVolume");
        }
    }

    //OperationSetting
    public void OnOperationSetting(string settingName)
    {
        //當settingName 為"ViewPoint"，值在[0,1]，代表人稱視點
        if (settingName == "ViewPoint")
        {
            // ViewPoint and ViewAngle raise onSettingValueChange; MouseTrackingSpeed below is
            // stored without a notification.
            GameManager.GetInstance().settingData.viewPoint = (int)viewPointSlider.value;
            GameManager.GetInstance().onSettingValueChange?.Invoke("ViewPoint");
        }
        else if (settingName == "ViewAngle")
        {
            viewAngleText.text = viewAngleSlider.value.ToString();
            GameManager.GetInstance().settingData.viewAngle = (int)viewAngleSlider.value;
            GameManager.GetInstance().onSettingValueChange?.Invoke("ViewAngle");
        }
        else if (settingName == "MouseTrackingSpeed")
        {
            mouseTrackingSpeedText.text = mouseTrackingSpeedSlider.value.ToString();
            GameManager.GetInstance().settingData.mouseTrackingSpeed = (int)mouseTrackingSpeedSlider.value;
        }
    }

    public void OnEnter()
    {
        gameObject.SetActive(true);
        OnSizeValueChangeAction += OnSizeValueChange;
        // Loads the stored settings before ChangeTab(0) copies them into the first tab's controls,
        // so this order matters.
        GameManager.GetInstance().SettingDataLoad();
        ChangeTab(0);
    }

    public void OnExit()
    {
        // settingData is persisted only here, on exit; until then, changes live only in memory.
        GameManager.GetInstance().SettingDataSave(GameManager.GetInstance().settingData);
        OnSizeValueChangeAction -= OnSizeValueChange;
        gameObject.SetActive(false);
    }

    public void OnPause()
    {
        gameObject.SetActive(false);
    }
    public void OnResume()
    {
        gameObject.SetActive(true);
    }
}
