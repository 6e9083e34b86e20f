/*
 * Requests a password reset mail for the typed address through the ResetPasswordRequest component,
 * then blocks further sends for 30 seconds with a visible countdown. The reply handler moves to
 * ResetPasswordMailSendedPanel on success or shows an error for an unknown address. totalTime is
 * shared between the countdown and OnEnter, which restarts the countdown if the panel was left
 * before it reached 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using Common;
using System;

public class ResetPasswordPanel : MonoBehaviour, IPanelBase
{
    /// <summary>
    /// Seconds left in the countdown; 0 before any send and after a countdown finishes.
    /// </summary>
    int totalTime;

    [SerializeField]
    private Text text;
    [SerializeField]
    private InputField mailAddressIF;
    [SerializeField]
    private Text hintMessage;
    [SerializeField]
    private Button sendButton;

    private ResetPasswordRequest resetPasswordRequest;

    [SerializeField]
    private GameObject sizeChangeEntityMiddle;

    private float currentWidth;
    private float currentHight;
    Action<float, float, GameObject> OnSizeValueChangeAction;

    private void OnSizeValueChange(float width, float hight, GameObject gameObject)
    {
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

            currentWidth = Screen.width;
            currentHight = Screen.height;
        }
    }

    private void Update()
    {
        // The interactable check keeps Return from sending again during the countdown.
        if (Input.GetKeyDown(KeyCode.Return) && sendButton.interactable)
        {
            OnSendButton();
        }
    }

    public void OnSendButton()
    {
        // An empty address sends nothing and starts no countdown.
        if (mailAddressIF.text != "")
        {
            resetPasswordRequest.mailAddress = mailAddressIF.text;
            resetPasswordRequest.DefaultRequest();
            OnTimer();
        }
    }

    void OnTimer()
    {
        text.gameObject.SetActive(true);
        sendButton.interactable = false;
        StartCoroutine(CountDown());
    }

    /// <summary>
    /// Shows 30 down to 1, each for about a second, then hides the text and re-enables sending with
    /// totalTime at 0. Unity stops the coroutine when the GameObject is deactivated, which leaves
    /// totalTime above 0.
    /// </summary>
    IEnumerator CountDown()
    {
        totalTime = 30;

        while (totalTime > 0)
        {
            text.text = totalTime.ToString();
            yield return new WaitForSeconds(1f);
            totalTime--;
        }
        text.gameObject.SetActive(false);
        sendButton.interactable = true;
    }

    public void OnBackButton()
    {
        text.gameObject.SetActive(false);
        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel("LoginPanel");
    }

    public void OnResetPasswordResponse(short returnCode)
    {
        // Return codes other than Non_existent and Success change nothing.
        if (returnCode == Main.GetInstance().returnCodeDict["Non_existent"])
        {
            hintMessage.color = Color.red;
            hintMessage.text = "メールアドレスが存在しません";
        }
        else if (returnCode == Main.GetInstance().returnCodeDict["Success"])
        {
            UIManager.Instance.PopPanel();
            UIManager.Instance.PushPanel("ResetPasswordMailSendedPanel");
        }
    }

    public void OnEnter()
    {
        this.gameObject.SetActive(true);
        OnSizeValueChangeAction += OnSizeValueChange;
        // Fetched here, so OnSendButton needs OnEnter to have run first.
        resetPasswordRequest = GetComponent<ResetPasswordRequest>();
        // A nonzero totalTime means an earlier countdown was cut off; OnTimer restarts it from 30,
        // not from the time that was left.
        if(totalTime == 0)
        {
            return;
        }
        OnTimer();
    }

    public void OnPause()
    {
        this.gameObject.SetActive(false);
    }

    public void OnResume()
    {
        // Reactivating here does not restart a countdown stopped by OnPause; only OnEnter does.
        this.gameObject.SetActive(true);
    }

    public void OnExit()
    {
        OnSizeValueChangeAction -= OnSizeValueChange;
        this.gameObject.SetActive(false);
    }
}
