/*
 * Collects a report when Yes is pressed: four toggles each add a fixed labeled line, and the input
 * field adds free text, all combined into reportCollection. After that the panel is replaced by
 * ReportedPanel. Escape, Hide and No all just pop the panel. While entered, it scales its own
 * GameObject by screen width.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using Common;
using System;

public class ReportPanel : MonoBehaviour, IPanelBase
{
    string reportCollection;
    /// <summary>
    /// Keys match toggle indices, so toggles must have at most four entries or the lookup in
    /// OnYesButton throws.
    /// </summary>
    Dictionary<int, string> toggleContent = new Dictionary<int, string>()
    {
        { 0, "A:不正プログラムの使用\n" },
        { 1, "B:暴言\n" },
        { 2, "C:プレイの妨害\n" },
        { 3, "D:犯罪やそれを助長する発言\n" }
    };
    [SerializeField]
    private Toggle[] toggles;
    [SerializeField]
    private Text usernameText;
    [SerializeField]
    private Text usernameText1;
    [SerializeField]
    private InputField reportInputField;
    [SerializeField]
    private Button hideButton;
    [SerializeField]
    private Button yesButton;
    [SerializeField]
    private Button noButton;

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
                OnSizeValueChange(Screen.width, Screen.height, this.gameObject);
            }

            currentWidth = Screen.width;
            currentHight = Screen.height;
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnHideAndNoButton();
        }
    }

    public void OnYesButton()
    {
        reportCollection = "";

        for (int i = 0; i < toggles.Length; i++)
        {
            reportCollection += toggles[i].isOn ? toggleContent[i] : null;
        }

        reportCollection += reportInputField.text;

        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel("ReportedPanel");
    }

    public void OnHideAndNoButton()
    {
        UIManager.Instance.PopPanel();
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
