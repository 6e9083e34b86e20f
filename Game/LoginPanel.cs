/*
 * Runs the login form, which sends the username and password through a LoginRequest component and
 * handles the server's reply in OnLoginResponse. On success it stores the flags, token, user ID
 * and player data from the reply on the PhotonEnginePeer singleton and swaps itself for HomePanel.
 * The login button's interactable state doubles as the in-flight guard. It is cleared when a
 * request is sent and restored on every reply branch, so the Enter key cannot send a second
 * request. OnEnter registers the Tab order of the two fields with InputCheckTool, and Update
 * drives that tool each frame.
 */
using System.Collections.Generic;
using Common;
using Common.Tools;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class LoginPanel : MonoBehaviour, IPanelBase
{
    [SerializeField]
    private Text hintMessage;

    [SerializeField]
    private InputField usernameIF;
    [SerializeField]
    private InputField passwordIF;
    [SerializeField]
    private Button login;

    private LoginRequest loginRequest;
    public Toggle toggle;
    private Transform[] allChild;
    
    [Header("Underline")]
    public Text[] linkText;
    /// <summary>
    /// Not read anywhere in this class.
    /// </summary>
    public string underLineText = "_";

    [SerializeField]
    GameObject sizeChangeEntityMiddle;
    private float currentWidth;
    private float currentHight;
    /// <summary>
    /// Serves only as a null/non-null flag between OnEnter and OnExit that enables the rescale in
    /// OnGUI.
    /// </summary>
    private System.Action<float, float, GameObject> OnSizeValueChangeAction;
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
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityMiddle);
            }
            currentWidth = Screen.width;
            currentHight = Screen.height;
        }
    }

    private void Start()
    {
        loginRequest = GetComponent<LoginRequest>();
        // When the toggle is on, the password field is masked, and when it is off, the field shows
        // plain text. Focus is then returned to the field.
        toggle.onValueChanged.AddListener((bool isShow) => {
            passwordIF.contentType = isShow ? InputField.ContentType.Password : InputField.ContentType.Standard;
            passwordIF.Select();
            });
        usernameIF.ActivateInputField();
    }
    private void Update()
    {
        // This runs every frame, using the field order that OnEnter registered.
        InputCheckTool.TabCutPitchOn();

        // The button stays non-interactable while a request is pending, so holding or repeating
        // Enter sends only one request.
        if (Input.GetKeyDown(KeyCode.Return) && login.interactable)
        {
            OnLoginButton();
        }
    }

    public void OnLoginButton()
    {
        hintMessage.text = "";
        loginRequest.username = usernameIF.text;
        loginRequest.password = passwordIF.text;
        // The peer gets the username even when the form is incomplete and nothing is sent.
        PhotonEnginePeer.GetInstance().username = usernameIF.text;

        // If either field is empty, the hint is simply left blank and the button stays enabled.
        if (loginRequest.username != "" && loginRequest.password != "")
        {
            loginRequest.DefaultRequest();

            hintMessage.text = "認証中…";
            hintMessage.color = Color.yellow;
            login.interactable = false;
        }        
    }

    public void OnRegisterButton()
    {
        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel("TermsOfServicePanel");
    }

    public void OnChangePasswordButton()
    {
        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel("ChangePasswordPanel");
    }

    public void OnForgotPasswordButton()
    {
        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel("ResetPasswordPanel");
    }

    public void OnLoginResponse(short returnCode, OperationResponse operationResponse)
    {
        // Return and parameter codes are looked up by name through Main's dictionaries, so these
        // keys must exist there or the lookup throws.
        if (returnCode == Main.GetInstance().returnCodeDict["Success"])
        {
            PhotonEnginePeer.GetInstance().isGameManager = (bool)DictTool.GetValue<byte, object>(operationResponse.Parameters, Main.parameterCodeDict["IsGameManager"]);
            PhotonEnginePeer.GetInstance().token = (string)DictTool.GetValue<byte, object>(operationResponse.Parameters, Main.parameterCodeDict["AgoraToken"]);
            var imageData = (byte[])DictTool.GetValue<byte, object>(operationResponse.Parameters, Main.parameterCodeDict["Icon"]);
            // The player info arrives as a JSON string. The icon bytes come as a separate
            // parameter and are attached after deserialisation.
            var selfPlayerInfo = JsonConvert.DeserializeObject<PlayerInfo>((string)DictTool.GetValue<byte, object>(operationResponse.Parameters, Main.parameterCodeDict["SelfInfo"]));
            PhotonEnginePeer.GetInstance().myselfPlayerInfo = selfPlayerInfo;
            PhotonEnginePeer.GetInstance().myselfPlayerInfo.Icon = imageData;
            PhotonEnginePeer.GetInstance().userID = selfPlayerInfo.UserID;

            login.interactable = true;
            // The peer is fully populated before the push, because HomePanel.OnEnter reads
            // myselfPlayerInfo immediately.
            UIManager.Instance.PopPanel();
            UIManager.Instance.PushPanel("HomePanel");
        }
        else if (returnCode == Main.GetInstance().returnCodeDict["Logined"])
        {
            hintMessage.color = Color.red;
            hintMessage.text = "アカウントも登録されました";
            login.interactable = true;
        }
        else
        {
            hintMessage.color = Color.red;
            hintMessage.text = "ユーザーネームかパスワードが違います";
            login.interactable = true;
        }
    }

    public void OnEnter()
    {
        this.gameObject.SetActive(true);
        OnSizeValueChangeAction += this.OnSizeValueChange;
        // The keys 0 and 1 give the Tab order, username then password.
        var typingOrder = new Dictionary<int, GameObject> {
            {0,usernameIF.gameObject },
            {1,passwordIF.gameObject }
        };

        InputCheckTool.TabCutPitchOnInit(typingOrder);
    }   
    
    /// <summary>
    /// Unlike the lobby, this panel hides itself entirely while it is covered.
    /// </summary>
    public void OnPause()
    {
        this.gameObject.SetActive(false);
    }

    public void OnResume()
    {
        this.gameObject.SetActive(true);
    }
    public void OnExit()
    {
        OnSizeValueChangeAction -= this.OnSizeValueChange;
        this.gameObject.SetActive(false);
    }    
}
