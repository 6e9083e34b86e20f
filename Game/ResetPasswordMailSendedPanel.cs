/*
 * Confirmation shown after a reset mail is accepted; Back replaces it with LoginPanel, and while
 * entered its middle object is scaled by screen width over 1920.
 */
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using Common;
using System;

public class ResetPasswordMailSendedPanel : MonoBehaviour, IPanelBase
{

    [SerializeField]
    private GameObject sizeChangeEntityMiddle;

    private float currentWidth;
    private float currentHight;
    /// <summary>
    /// Holds OnSizeValueChange only between OnEnter and OnExit; OnGUI treats a non-null value as
    /// the switch for scaling.
    /// </summary>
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
                // The stored size below is updated even when this call is skipped.
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityMiddle);
            }

            currentWidth = Screen.width;
            currentHight = Screen.height;
        }
    }

    public void OnBackButton()
    {
        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel("LoginPanel");
    }

    public void OnEnter()
    {
        this.gameObject.SetActive(true);
        OnSizeValueChangeAction += OnSizeValueChange;
    }

    public void OnExit()
    {
        OnSizeValueChangeAction -= OnSizeValueChange;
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
