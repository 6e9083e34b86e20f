/*
 * Lets a GM set or clear an RTMP streaming target and trigger named firework effects, in each case
 * by filling a sibling request component and calling DefaultRequest. Start decides whether the
 * streaming inputs or the remove button are usable, based on the peer's stored URL and broadcaster
 * UID. Each send or remove then swaps the two sets of controls. OnEnter and OnExit call Lua
 * globals that build and tear down the fireworks grid, while OnPause and OnResume only change
 * visibility.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Exposes the type to Lua scripts through XLua.
/// </summary>
[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public class GmCommandEffectsPanel : MonoBehaviour , IPanelBase
{
    [SerializeField]
    private InputField streamingURLInputField;
    [SerializeField]
    private InputField broadcasterUIDInputField;

    [SerializeField]
    private Button rTMPInfoSendButton;
    [SerializeField]
    private Button rTMPInfoRemoveButton;

    private GmCommandRTMPStreamingRequest gmCommandRTMPStreamingRequest;
    private GmCommandGameEffectRequest gmCommandGameEffectRequest;

    [SerializeField]
    private GameObject sizeChangeEntityLeft;

    /// <summary>
    /// Used only as a flag: it is non-null between OnEnter and OnExit, which turns on the rescale
    /// in OnGUI.
    /// </summary>
    private System.Action<float, float, GameObject> OnSizeValueChangeAction;

    private void OnSizeValueChange(float width, float hight, GameObject gameObject)
    {
        // Scales sizeChangeEntityLeft by width/1920. For example, a width of 2560 gives 1.333.
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(width / 1920, width / 1920, 1f);
    }

    private float currentWidth, currentHight;
    private void OnGUI()
    {
        // Sizes are recorded even with no subscription, so only a change after OnEnter rescales.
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

    private void Start()
    {
        // インスタンス取得
        gmCommandRTMPStreamingRequest = GetComponent<GmCommandRTMPStreamingRequest>();
        gmCommandGameEffectRequest = GetComponent<GmCommandGameEffectRequest>();

        // A stream counts as active only when both values are non-empty. In that case only removal
        // is allowed; otherwise only sending is. This runs once, in Start.
        if (!string.IsNullOrEmpty(PhotonEnginePeer.GetInstance().streamingURL) && !string.IsNullOrEmpty(PhotonEnginePeer.GetInstance().broadcasterUID))
        {
            streamingURLInputField.interactable = false;
            broadcasterUIDInputField.interactable = false;
            rTMPInfoSendButton.interactable = false;
        }
        else
        {
            rTMPInfoRemoveButton.interactable = false;
        }
    }

    private void Update()
    {
        // ESCボタンでパネルを閉じます。
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnHideButton();
        }
    }

    public void OnRTMPInfoSendButton()
    {
        // Both fields are required; if either is blank, nothing is sent and the buttons keep their
        // state. After sending, the fields are cleared and the panel switches to remove-only
        // without waiting for a reply.
        if (streamingURLInputField.text != "" && broadcasterUIDInputField.text != "")
        {
            gmCommandRTMPStreamingRequest.streamingURL = streamingURLInputField.text;
            gmCommandRTMPStreamingRequest.broadcasterUID = broadcasterUIDInputField.text;
            gmCommandRTMPStreamingRequest.DefaultRequest();

            streamingURLInputField.text = "";
            broadcasterUIDInputField.text = "";

            streamingURLInputField.interactable = false;
            broadcasterUIDInputField.interactable = false;
            rTMPInfoSendButton.interactable = false;
            rTMPInfoRemoveButton.interactable = true;
        }
    }

    public void OnRTMPInfoRemoveButton()
    {
        // Removal resends the streaming request with the URL and UID the peer currently holds, not
        // with the field contents, and then reopens the inputs.
        gmCommandRTMPStreamingRequest.streamingURL = PhotonEnginePeer.GetInstance().streamingURL;
        gmCommandRTMPStreamingRequest.broadcasterUID = PhotonEnginePeer.GetInstance().broadcasterUID;
        gmCommandRTMPStreamingRequest.DefaultRequest();

        streamingURLInputField.interactable = true;
        broadcasterUIDInputField.interactable = true;
        rTMPInfoSendButton.interactable = true;
        rTMPInfoRemoveButton.interactable = false;
    }

    public void OnEffectButton(string fireworksName)
    {
        // The name is passed to the request unchanged and is not checked here.
        gmCommandGameEffectRequest.fireworksName = fireworksName;
        gmCommandGameEffectRequest.DefaultRequest();
    }

    public void OnHideButton() {
        UIManager.Instance.PopPanel();
    }
    
    #region パネルベースの処理
    public void OnEnter() {
        gameObject.SetActive(true);

        // Looks up the Lua global FireworksGridInit and invokes it each time the panel is entered.
        SingletonMonobehaviourPeer<LuaManager>.GetInstance().Global.Get<UnityEngine.Events.UnityAction>("FireworksGridInit").Invoke();

        OnSizeValueChangeAction += new System.Action<float, float, GameObject>(OnSizeValueChange);
    }

    public void OnExit() {
        OnSizeValueChangeAction -= new System.Action<float, float, GameObject>(OnSizeValueChange);

        // The Lua teardown FireworksGridDestory runs only on exit, so a paused panel keeps its
        // grid.
        SingletonMonobehaviourPeer<LuaManager>.GetInstance().Global.Get<UnityEngine.Events.UnityAction>("FireworksGridDestory").Invoke();

        gameObject.SetActive(false);
    }

    public void OnPause() {
        gameObject.SetActive(false);
    }

    public void OnResume() {
        gameObject.SetActive(true);
    }
    #endregion
}
