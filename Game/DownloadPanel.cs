/*
 * Shows the update-download screen. The ShowComfirmLine coroutine sets the counter to task 1 of
 * DownloadController's task count, waits 1.5 s, then swaps the check line for the Yes/No line. Yes
 * reveals the progress slider, mask and counter and starts ExecuteDownload on the UpdateDownload
 * component fetched in OnEnter. No quits the application. While entered, OnGUI rescales three
 * anchored elements to the screen width.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DownloadPanel : MonoBehaviour, IPanelBase
{
    //_動態提示修改螢幕時大小會更新===================
    [SerializeField] private GameObject sizeChangeEntityBottom;
    [SerializeField] private GameObject sizeChangeEntityMiddle;
    [SerializeField] private GameObject sizeChangeEntityLeft;
    private float currentWidth;
    private float currentHight;
    private Action<float, float, GameObject> OnSizeValueChangeAction;
    //_動態提示修改螢幕時大小會更新===================
    //_ui====================
    [SerializeField] private GameObject maskImage;                //_遮罩_標注已完成項目
    [SerializeField] private GameObject comfirmLineImage;
    [SerializeField] private GameObject checkLineImage;
    public Text currentText;      //_第幾項更新中標示文字
    public Slider currentSlider;    //_第幾項更新中進度條
    //_ui==================
    private UpdateDownload updateDownload;
    public Text text_p;

    //_動態提示修改螢幕時大小會更新===================
    private void OnSizeValueChange(float width, float hight, GameObject gameObject)
    {
        // Uniform scale of width / 1920, with height ignored: a 1280-pixel-wide screen gives about
        // 0.667.
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(width / 1920f, width / 1920f, 1);
    }
    private void OnGUI()
    {
        if (currentWidth != Screen.width || (currentHight != Screen.height))
        {
            if (OnSizeValueChangeAction != null)
            {
                // All three elements get the same width-based factor, whatever their anchoring.
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityMiddle);
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityBottom);
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityLeft);
            }
            currentWidth = Screen.width;
            currentHight = Screen.height;
        }
    }
    //_動態提示修改螢幕時大小會更新===================

    private void Init()
    {
        //ダウンロード内容の件数/全体件数
        currentText.text = "1" + " / " + DownloadController.GetInstance().taskCount;
    }
 
    /// <summary>
    /// Waits 1.5 s while frames go on, then replaces the check line with the Yes/No confirm line.
    /// </summary>
    public IEnumerator ShowComfirmLine()
    {
        Init();
        // The counter already reads "1 / N" during this wait, because Init ran first.
        yield return new WaitForSeconds(1.5f);
        checkLineImage.SetActive(false);
        comfirmLineImage.SetActive(true);
    }

    //_側邊「Yes」按鈕觸發時
    public void OnYesButton()
    {
        comfirmLineImage.SetActive(false);
        currentSlider.gameObject.SetActive(true);
        maskImage.SetActive(true);
        currentText.gameObject.SetActive(true);
        // updateDownload is set in OnEnter, so this button works only after the panel has been
        // entered.
        updateDownload.ExecuteDownload();

    }
    //_側邊「No」按鈕觸發時
    public void OnNoButton()
    {
        // Application.Quit has no effect while running in the Unity Editor.
        Application.Quit();
    }

    public void OnEnter()
    {
        this.updateDownload = base.GetComponent<UpdateDownload>();
        this.gameObject.SetActive(true);

        //_動態提示修改螢幕時大小會更新===================
        this.OnSizeValueChangeAction += OnSizeValueChange;
        //_動態提示修改螢幕時大小會更新===================
    }
    /// <summary>
    /// Pause and resume leave the panel's active state unchanged, unlike the other panels.
    /// </summary>
    public void OnPause()
    {
    }
    public void OnResume()
    {
    }
    public void OnExit()
    {
        //_動態提示修改螢幕時大小會更新===================
        this.OnSizeValueChangeAction -= OnSizeValueChange;
        //_動態提示修改螢幕時大小會更新===================
        this.gameObject.SetActive(false);
    }
}
