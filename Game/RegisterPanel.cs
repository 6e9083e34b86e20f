/*
 * Drives the account registration form: it gathers five text fields, a gender choice, a birth date
 * from DatePickerGroup.selectTime and an optional icon file into the RegisterRequest component on
 * the same object, then sends it. Each of the five required items has a slot in allCheck and a
 * check mark. The text fields set their slots in OnIFEndEdit, the gender buttons set slot 4, and
 * Update recomputes slot 3 every frame. The register button is enabled only when slots 0 to 4 are
 * all true. OnRegisterResponse stores the new player on PhotonEnginePeer and swaps in
 * RegisterSuccessedPanel, while OnEnter and OnExit add and remove the handler that lets OnGUI
 * scale the layout.
 */
using Common;
using Common.Tools;
using ExitGames.Client.Photon;
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class RegisterPanel : MonoBehaviour, IPanelBase
{
    [SerializeField]
    private Text hintMessage;
    [SerializeField]
    private Button registerButton;
    [SerializeField]
    private InputField[] inputFields;
    [SerializeField]
    private Image hintImage;
    [SerializeField]
    private Toggle[] toggles;
    /// <summary>
    /// Holds the last picker date that passed the age check in Update; a date that later fails
    /// leaves it unchanged, and OnRegisterButton sends whatever it holds.
    /// </summary>
    [SerializeField]
    private DateTime birthday;
    [SerializeField]
    private Button iconButton;
    [SerializeField]
    private Button maleButton;
    [SerializeField]
    private Button femaleButton;
    [SerializeField]
    private Image[] checkMarks;
    [SerializeField]
    private Sprite[] sprites;

    /// <summary>
    /// Completion flags indexed like checkMarks: 0 to 2 from the text fields, 3 for the birth date,
    /// 4 for gender. Allocated at the end of Start with checkMarks.Length entries, so checkMarks
    /// needs at least five.
    /// </summary>
    private bool[] allCheck;
    RegisterRequest registerRequest;
    /// <summary>
    /// Icon bytes chosen through OnGetIconButton; empty until a file is picked, in which case
    /// OnRegisterButton falls back to the button's current sprite.
    /// </summary>
    byte[] icon = new byte[0];

    [SerializeField]
    private GameObject sizeChangeEntity;

    /// <summary>
    /// Last screen size seen by OnGUI; both start at 0, so the first OnGUI call always counts as a
    /// change.
    /// </summary>
    private float currentWidth;
    private float currentHight;
    Action<float, float, GameObject> OnSizeValueChangeAction;

    /// <summary>
    /// Scales the target uniformly by screen width over a 1920 reference and ignores height: a
    /// 1280-wide screen gives 1280 / 1920 ≈ 0.667 on x and y.
    /// </summary>
    private void OnSizeValueChange(float width, float hight, GameObject gameObject)
    {
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(width / 1920f, width / 1920f, 1);
    }

    private void OnGUI()
    {
        if(currentWidth != Screen.width || currentHight != Screen.height)
        {
            // Scaling runs only while OnEnter's subscription is in place, but the stored size
            // below is updated either way, so a size seen while unsubscribed is not applied until
            // the size changes again.
            if(OnSizeValueChangeAction != null)
            {
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntity);
            }

            currentWidth = Screen.width;
            currentHight = Screen.height;
        }
    }

    private void Start()
    {
        hintImage.transform.GetChild(0).gameObject.SetActive(false);

        // The request component must sit on the same GameObject; every listener below and
        // OnRegisterButton write into it.
        registerRequest = GetComponent<RegisterRequest>();

        maleButton.onClick.AddListener(() =>
        {
            registerRequest.registerPlayerInfo.Gender = "男性";
            maleButton.GetComponentInChildren<Text>().color = new Color(0, 0, 0, 1);
            femaleButton.GetComponentInChildren<Text>().color = new Color(0, 0, 0, 0.5f);
            checkMarks[4].gameObject.SetActive(true);
            allCheck[4] = true;
        });
        femaleButton.onClick.AddListener(() =>
        {
            registerRequest.registerPlayerInfo.Gender = "女性";
            femaleButton.GetComponentInChildren<Text>().color = new Color(0, 0, 0, 1);
            maleButton.GetComponentInChildren<Text>().color = new Color(0, 0, 0, 0.5f);
            checkMarks[4].gameObject.SetActive(true);
            allCheck[4] = true;
        });
        // Toggle 0 switches the password field (index 2) between plain and masked text and gives
        // it focus again; toggles 1 to 3 set the hide flags for birthday, gender and birthplace as
        // 1 or 0.
        for (int i = 0; i < toggles.Length; i++)
        {
            if (i == 0)
            {
                toggles[i].onValueChanged.AddListener((bool isShow) =>
                 {
                     inputFields[2].contentType = isShow ? InputField.ContentType.Standard : InputField.ContentType.Password;
                     inputFields[2].Select();
                 });
            }
            if (i == 1)
            {
                toggles[i].onValueChanged.AddListener((bool isNotShow) =>
                 {
                     registerRequest.registerPlayerInfo.BirthdayNotShow = isNotShow ? 1 : 0;
                 });
            }
            if (i == 2)
            {
                toggles[i].onValueChanged.AddListener((bool isNotShow) =>
                 {
                     registerRequest.registerPlayerInfo.GenderNotShow = isNotShow ? 1 : 0;
                 });
            }
            if (i == 3)
            {
                toggles[i].onValueChanged.AddListener((bool isNotShow) =>
                {
                    registerRequest.registerPlayerInfo.BirthplaceNotShow = isNotShow ? 1 : 0;
                });
            }
        }
        allCheck = new bool[checkMarks.Length];
    }

    private void Update()
    {
        // Passes only if the picked date is more than 20 full years before today, comparing year,
        // then month, then day: a date exactly 20 years back fails, one day earlier passes, and a
        // year difference of 20 with a later month fails because the month difference is negative.
        if(DateTime.Today.Year - DatePickerGroup.selectTime.Year > 20 ||
           DateTime.Today.Year - DatePickerGroup.selectTime.Year == 20 && DateTime.Today.Month - DatePickerGroup.selectTime.Month > 0 ||
           DateTime.Today.Year - DatePickerGroup.selectTime.Year == 20 && DateTime.Today.Month - DatePickerGroup.selectTime.Month == 0 && DateTime.Today.Day - DatePickerGroup.selectTime.Day > 0)
        {
            checkMarks[3].sprite = sprites[1];
            allCheck[3] = true;
            birthday = DatePickerGroup.selectTime.Date;
        }
        else
        {
            checkMarks[3].sprite = sprites[0];
            allCheck[3] = false;
        }

        // Recomputed every frame, so any flag turning false disables the button at once.
        registerButton.GetComponent<Button>().interactable = allCheck[0] && allCheck[1] && allCheck[2] && allCheck[3] && allCheck[4];

        // Called each frame for the fields registered with TabCutPitchOnInit in OnEnter.
        InputCheckTool.TabCutPitchOn();

        // Return submits only while the register button is enabled.
        if (Input.GetKeyDown(KeyCode.Return) && registerButton.GetComponent<Button>().interactable)
        {
            OnRegisterButton();
        }
    }

    public void OnRegisterButton()
    {
        // Field order: 0 username, 1 mail address, 2 password, 3 birthplace, 4 comment.
        registerRequest.username = inputFields[0].text;
        registerRequest.password = inputFields[2].text;
        registerRequest.mailAddress = inputFields[1].text;

        // The player info carries no icon; the bytes travel in registerRequest.icon instead.
        registerRequest.registerPlayerInfo.Icon = null;

        if (icon.Length != 0)
        {
            registerRequest.icon = icon;
        }
        else
        {
        	// No file was picked, so the sprite currently on the icon button is converted and
        	// cached in icon, and later calls reuse those bytes.
        	icon = FileManager.GetByteFromSprite(iconButton.GetComponent<Image>().sprite);
            registerRequest.icon = icon;
        }
        registerRequest.registerPlayerInfo.Birthday = birthday;
        registerRequest.registerPlayerInfo.Birthplace = inputFields[3].text;
        registerRequest.registerPlayerInfo.Comment = inputFields[4].text;

        registerRequest.DefaultRequest();
    }

    public void OnBackButton()
    {
        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel("TermsOfServicePanel");
    }

    public void OnRegisterResponse(short returnCode, OperationResponse operationResponse)
    {
        // On success the RegistInfo parameter is a JSON string deserialized into PlayerInfo, and
        // the bytes from the Icon parameter are attached afterwards; RegisterSuccessedPanel reads
        // this object in its Start.
        if (returnCode == Main.GetInstance().returnCodeDict["Success"])
        {
            string playerInfo = DictTool.GetValue(operationResponse.Parameters, Main.parameterCodeDict["RegistInfo"]) as string;
            var icon = (byte[])DictTool.GetValue(operationResponse.Parameters, Main.parameterCodeDict["Icon"]);

            PhotonEnginePeer.GetInstance().myselfPlayerInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<PlayerInfo>(playerInfo);
            PhotonEnginePeer.GetInstance().myselfPlayerInfo.Icon = icon;

            UIManager.Instance.PopPanel();
            UIManager.Instance.PushPanel("RegisterSuccessedPanel");
        }
        else
        {
            // Any return code other than Success shows this same red message.
            hintMessage.color = Color.red;
            hintMessage.text = "名前かメールアドレス既に使用されています";
        }
    }

    public void OnGetIconButton()
    {
        // Runs PhotonEnginePeer.OnThreadCallService once a second on a background thread while
        // OpenExistFile executes here; clearing isAlive after it returns ends the loop at its next
        // check, up to a second later.
        bool isAlive = true;
        Thread thread = new Thread(() =>
        {
            while (isAlive)
            {
                PhotonEnginePeer.GetInstance().OnThreadCallService();
                Thread.Sleep(1000);
            }
        });
        thread.IsBackground = true;
        thread.Start();
        FileManager.OpenExistFile(iconButton.GetComponent<Image>(), out icon, FileManager.FileType.Icon);
        isAlive = false;
    }

    public void MouseEnterHisImage()
    {
        // Shows the hint image's first child, which Start hides at the outset.
        hintImage.transform.GetChild(0).gameObject.SetActive(true);
    }

    public void MouseExitHisImage()
    {
        hintImage.transform.GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// Marks field IFNumber complete when its text is non-empty and incomplete otherwise; IFNumber
    /// indexes inputFields, checkMarks and allCheck alike.
    /// </summary>
    public void OnIFEndEdit(int IFNumber)
    {
        if (!string.IsNullOrEmpty(inputFields[IFNumber].text))
        {
            checkMarks[IFNumber].gameObject.SetActive(true);
            allCheck[IFNumber] = true;
        }
        else
        {
            checkMarks[IFNumber].gameObject.SetActive(false);
            allCheck[IFNumber] = false;
        }
    }

    public void OnEnter()
    {
        gameObject.SetActive(true);
        // Enables OnGUI scaling; OnExit removes it, while OnPause and OnResume only toggle
        // visibility.
        OnSizeValueChangeAction += OnSizeValueChange;

        // The five fields, keyed by their inputFields index, are handed to InputCheckTool for the
        // per-frame TabCutPitchOn call in Update.
        Dictionary<int, GameObject> inputFieldObjects = new Dictionary<int, GameObject>();
        inputFieldObjects.Add(0, inputFields[0].gameObject);
        inputFieldObjects.Add(1, inputFields[1].gameObject);
        inputFieldObjects.Add(2, inputFields[2].gameObject);
        inputFieldObjects.Add(3, inputFields[3].gameObject);
        inputFieldObjects.Add(4, inputFields[4].gameObject);

        InputCheckTool.TabCutPitchOnInit(inputFieldObjects);
    }

    public void OnPause()
    {
        gameObject.SetActive(false);
    }

    public void OnResume()
    {
        gameObject.SetActive(true);
    }

    public void OnExit()
    {
        OnSizeValueChangeAction -= OnSizeValueChange;
        gameObject.SetActive(false);
    }
}
