/*
 * Drives a username, old password and new password form. OnEnter fetches the ChangePasswordRequest
 * component on the same object and registers the three fields with InputCheckTool. The Change
 * button or Return copies the fields into that request and sends it when no field is empty, and
 * OnChangePasswordResponse shows the server's return code as a coloured hint. While entered, OnGUI
 * rescales one middle element to the screen width, and Back swaps this panel for the login panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using Common;
using Newtonsoft.Json;


public class ChangePasswordPanel : MonoBehaviour,IPanelBase
{
    [SerializeField] private InputField usernameIF;
    [SerializeField] private InputField oldPasswordIF;
    [SerializeField] private InputField newPasswordIF;
    [SerializeField] private Text hintMessage;
    /// <summary>
    /// Set in OnEnter, so OnChangeButton works only after the panel has been entered.
    /// </summary>
    private ChangePasswordRequest changePasswordRequest;

    //_動態提示修改螢幕時大小會更新===================
    [SerializeField] private GameObject sizeChangeEntityMiddle;
    private float currentWidth;
    private float currentHight;
    private Action<float, float, GameObject> OnSizeValueChangeAction;
    /// <summary>
    /// Scale is width / 1920 on both axes and height is ignored: a 960-pixel-wide screen gives 0.5,
    /// and a 3840 one gives 2.
    /// </summary>
    private void OnSizeValueChange(float width, float hight, GameObject gameObject)
    {
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(width / 1920f, width / 1920f, 1);
    }
    private void OnGUI()
    {
        // currentWidth and currentHight start at 0, so the first OnGUI pass counts as a change.
        // They are updated even when nothing is scaled.
        if (currentWidth != Screen.width || (currentHight != Screen.height))
        {
            // The delegate is non-null after OnEnter subscribes and until OnExit removes the
            // handler, so it acts as an entered flag; the handler is then called directly, not
            // through the delegate.
            if (OnSizeValueChangeAction != null)
            {
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityMiddle);
            }
            currentWidth = Screen.width;
            currentHight = Screen.height;
        }
    }
    //_動態提示修改螢幕時大小會更新===================

    public void OnChangeButton()
    {
        hintMessage.text = "";

        // Fields are copied before the emptiness check, so the request holds the latest text even
        // when nothing is sent.
        changePasswordRequest.username = usernameIF.text;
        changePasswordRequest.oldPassword = oldPasswordIF.text;
        changePasswordRequest.newPassword = newPasswordIF.text;

        // With any empty field nothing is sent and no hint appears, since the hint was just
        // cleared.
        if (usernameIF.text != "" && oldPasswordIF.text != "" && newPasswordIF.text != "")
        {
            changePasswordRequest.DefaultRequest();
        }
    }

    public void OnChangePasswordResponse(short returnCode)
    {
        // Any code other than the one mapped to "Success" gets the red failure text, whatever the
        // cause.
        if (returnCode == Main.GetInstance().returnCodeDict["Success"])
        {
            hintMessage.color = Color.yellow;
            hintMessage.text = "パスワードを変更しました";
        }
        else
        {
            hintMessage.color = Color.red;
            hintMessage.text = "ユーザーネームかパスワードが間違います";
        }
    }

    public void OnBackButton()
    {
        // The pop runs before the push, so this panel is removed before LoginPanel is added.
        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel("LoginPanel");
    }

    //_觸發enter跟tab========
    private void Update()
    {
        InputCheckTool.TabCutPitchOn();
        //enter按鈕觸發改變密碼按鈕
        if (Input.GetKeyDown(KeyCode.Return))
        {
            // Each Return press sends a new request when all three fields are filled.
            OnChangeButton();
        }
    }
    //_觸發enter跟tab========

    public void OnEnter()
    {
        this.gameObject.SetActive(true);

        //_獲取component===================
        this.changePasswordRequest = base.GetComponent<ChangePasswordRequest>();
        //_獲取component===================

        //_動態提示修改螢幕時大小會更新===================
        this.OnSizeValueChangeAction += OnSizeValueChange;
        //_動態提示修改螢幕時大小會更新===================

        //==============_綁定InputField，做tab按鍵================
        // tab 切換的物件
        usernameIF.ActivateInputField();
        // Keys 0 to 2 follow the form order of username, old password and new password.
        // InputCheckTool receives this map before Update's TabCutPitchOn calls.
        Dictionary<int, GameObject> inputFieldObjDict = new Dictionary<int, GameObject>();
        inputFieldObjDict.Add(0, usernameIF.gameObject);
        inputFieldObjDict.Add(1, oldPasswordIF.gameObject);
        inputFieldObjDict.Add(2, newPasswordIF.gameObject);
        InputCheckTool.TabCutPitchOnInit(inputFieldObjDict);
        //==============_綁定InputField，做tab按鍵================
    }
    public void OnPause()
    {
        // Pause and resume only toggle visibility; the request reference and the size subscription
        // stay in place.
        this.gameObject.SetActive(false);
    }
    public void OnResume()
    {
        this.gameObject.SetActive(true);
    }
    public void OnExit()
    {
        //_動態提示修改螢幕時大小會更新===================
        this.OnSizeValueChangeAction -= OnSizeValueChange;
        //_動態提示修改螢幕時大小會更新===================

        this.gameObject.SetActive(false);
    }
}
