/*
 * Shows the public chat channel and sends the typed messages. It slides open on OnEnter and is
 * closed with Escape or the hide button, which pop it from UIManager's stack. Sending fills in the
 * PublicMessageRequest fields, locks the input, and then after half a second sends the request and
 * clears and refocuses the field. Incoming text is buffered in MessageController's
 * tempPublicChannelChatText, and DisplayMessage moves it into the visible log and clears the
 * buffer. OnEnter and OnExit also set UIManager's hide flags for the message panels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainChatPanel : MonoBehaviour, IPanelBase
{
    public Button hideButton;
    public Button messageSendButton;
    public Button[] chanelButtons;
    public GameObject[] chanelPanel;
    /// <summary>
    /// Not used in this class.
    /// </summary>
    private int currentChanelButton;

    public InputField chatInput;
    public Text publicChannelChatText;
    public ScrollRect publicChannelScrollRect;
    [SerializeField]
    private RectTransform rectTransform;

    private PublicMessageRequest publicMessageRequest;

    [SerializeField]
    GameObject mainChatPanelContent;
    [SerializeField]
    GameObject sizeChangeEntityLeft;
    private float currentWidth;
    private float currentHight;
    private System.Action<float, float, GameObject> OnSizeValueChangeAction;
    /// <summary>
    /// Uses a uniform scale of width / 1920, for example 0.75 at a width of 1440.
    /// </summary>
    private void OnSizeValueChange(float width, float hight, GameObject gameObject)
    {
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(width / 1920, width / 1920, 1);
    }
    private void OnGUI()
    {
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

    void Start()
    {
        publicMessageRequest = GetComponent<PublicMessageRequest>();
    }

    void Update()
    {
        // Enter calls OnSendButton, whose guard skips an empty or locked input, so pressing Enter
        // again during the half-second wait sends nothing.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            OnSendButton();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnHideButton();
        }
    }

    public void OnHideButton()
    {
        UIManager.Instance.PopPanel();
    }

    public void OnSendButton()
    {
        // The field stays non-interactable while a message waits to be sent.
        if (chatInput.text != "" && chatInput.interactable)
        {
            // The name is wrapped in a white rich-text colour tag and prefixed with a newline, so
            // each message begins a new line in the log.
            publicMessageRequest.username = "\n<color=white>" + PhotonEnginePeer.GetInstance().myselfPlayerInfo.PlayerName + "</color>: ";
            publicMessageRequest.pubilcMessage = chatInput.text;
            chatInput.interactable = false;
            // The coroutine is started by its name, so it must match the WaitTime method name.
            StartCoroutine("WaitTime");
        }
    }

    private IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(0.5f);
        chatInput.interactable = true;
        // The input is unlocked just before sending. The request sends the values captured when
        // the message was queued.
        publicMessageRequest.DefaultRequest();
        chatInput.text = "";
        chatInput.ActivateInputField();
    }

    public void DisplayMessage(string msg)
    {
        // A null buffer leaves the log unchanged.
        if (MessageController.GetInstance().tempPublicChannelChatText == null) return;

        publicChannelChatText.text += msg;
        // The layout is rebuilt before the scroll is set, so 0 (the bottom) is measured against
        // the new content height and the view lands on the newest line.
        Canvas.ForceUpdateCanvases();
        publicChannelScrollRect.verticalNormalizedPosition = 0f;
        Canvas.ForceUpdateCanvases();
        
        // Clearing the buffer means each buffered message is added to the log only once.
        MessageController.GetInstance().tempPublicChannelChatText.Clear();
    }

    public void OnEnter()
    {
        this.gameObject.SetActive(true);
        // The content starts at x = 0 with zero width, then grows and slides over 0.5 s to half
        // the rect's width. A 600-wide rect ends at x = 300 with scale 1.
        mainChatPanelContent.transform.localPosition = new Vector2(0, this.transform.localPosition.y);
        mainChatPanelContent.transform.localScale = new Vector2(0, 1);        
        mainChatPanelContent.transform.LeanMoveLocalX(rectTransform.rect.width / 2, 0.5f);
        mainChatPanelContent.transform.LeanScaleX(1, 0.5f);
        UIManager.Instance.publicMessagePanelIsHide = false;
        UIManager.Instance.systemMessagePanelIsHide = false;
        // Shows the text that was buffered while the panel was closed.
        DisplayMessage(MessageController.GetInstance().tempPublicChannelChatText.ToString());
        chatInput.interactable = true;
        OnSizeValueChangeAction += this.OnSizeValueChange;
    }

    public void OnExit()
    {
        UIManager.Instance.publicMessagePanelIsHide = true;
        UIManager.Instance.systemMessagePanelIsHide = true;
        UIManager.Instance.friendListPanelIsHide = true;
        OnSizeValueChangeAction -= this.OnSizeValueChange;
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
