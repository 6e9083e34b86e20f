/*
 * Lets the player pick an emotion animation and pay for it in points. Lua code builds the grid
 * through EmotionGridInit on enter and removes it through EmotionGridDestroy on exit; the class is
 * marked for Lua calls. A pick arrives through CheckPoint, which stores the choice and opens
 * either the not-enough-points hint or the confirm window. Yes sends the EmotionRequest, then a
 * PointCalculateRequest for the negated cost. EmotionObjectPool's isReady flag gates picking and
 * sending, and is cleared after each send. Escape or the hide button pops the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using Common;
using Newtonsoft.Json;
using System;

//_加上這行表明讓lua調用
[XLua.LuaCallCSharp]
public class EmotionsPanel : MonoBehaviour, IPanelBase
{
    //_lean動畫的rectTransform
    [SerializeField] private RectTransform rectTransform;
    //_lean動畫打開的panel內容
    [SerializeField] private GameObject emotionsPanelContent;
    //_表情動畫確認視窗
    [SerializeField] private GameObject confirmPanel;
    //_表情動畫提示視窗
    [SerializeField] private GameObject hintPanel;
    //_表情動畫選擇後點數確認視窗文字
    [SerializeField] private Text pointText;
    //_表情動畫選擇後點物品名稱文字
    [SerializeField] private Text itemNameText;


    private Character01Controller character01Controller;
    private EmotionRequest emotionRequest;
    private PointCalculateRequest pointCalculateRequest;

    //_動態提示修改螢幕時大小會更新===================
    [SerializeField] private GameObject sizeChangeEntityBottom;
    private float currentWidth;
    private float currentHight;
    private Action<float, float, GameObject> OnSizeValueChangeAction;
    //_動態提示修改螢幕時大小會更新===================

    private int emotionID;
    private int emotionPoint;
    private int emotionWaitTime;
    private string emotionName = "";

    //_動態提示修改螢幕時大小會更新===================
    private void OnSizeValueChange(float width, float hight, GameObject gameObject)
    {
        // Uniform scale of width / 1920 with height ignored: a 1920-wide screen keeps scale 1, and
        // a 2880-wide one gives 1.5.
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(width / 1920f, width / 1920f, 1);
    }
    private void OnGUI()
    {
        if (currentWidth != Screen.width || (currentHight != Screen.height))
        {
            if (OnSizeValueChangeAction != null)
            {
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityBottom);
            }
            currentWidth = Screen.width;
            currentHight = Screen.height;
        }
    }
    //_動態提示修改螢幕時大小會更新===================


    private void Start()
    {
        this.character01Controller = base.GetComponent<Character01Controller>();
        this.emotionRequest = base.GetComponent<EmotionRequest>();
        // Looked up by scene object name, so Start throws if RequestsAndEventsController or its
        // PointCalculateRequest is missing.
        this.pointCalculateRequest = GameObject.Find("RequestsAndEventsController").GetComponent<PointCalculateRequest>();
    }

    //_esc hide表情動畫==================
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnHideButton();
        }
    }
    //_esc hide表情動畫==================

    public void OnHideButton()
    {
        UIManager.Instance.PopPanel();
    }

    //_提示視窗關閉===========
    public void OnHintPanelHideButton()
    {
        hintPanel.SetActive(false);
    }
    //_提示視窗關閉===========

    public void OnNoButton()
    {
        confirmPanel.SetActive(false);
    }

    public void CheckPoint(int point, int emotionID, string name, int waitTime)
    {
        // When the pool is not ready, the pick is ignored with no feedback, and the earlier stored
        // choice stays.
        if (EmotionObjectPool.GetInstance().isReady)
        {
            this.emotionID = emotionID;
            this.emotionPoint = point;
            this.emotionName = name;
            this.emotionWaitTime = waitTime;
            // A cost equal to the current points is allowed: with 10 points, a 10-point emotion
            // opens the confirm window.
            if (PhotonEnginePeer.GetInstance().myselfPlayerInfo.Point < emotionPoint)
            {
                hintPanel.SetActive(true);
            }
            else
            {
                confirmPanel.SetActive(true);
                this.pointText.text = emotionPoint.ToString() + "を消費して";
                this.itemNameText.text = emotionName + "を出しますか？";
            }
        }
    }

    public void OnYesButton()
    {
        OnEmotionButton(emotionID, emotionWaitTime);
        // The cost goes out negated under the PointCalculate parameter code, so a 30-point emotion
        // sends -30.
        var emotionPointChange = new Dictionary<byte, System.Object> {
                    { Main.parameterCodeDict["PointCalculate"], -emotionPoint}
                };
        pointCalculateRequest.DefaultRequest(emotionPointChange);
        confirmPanel.SetActive(false);
    }


    public void OnEmotionButton(int emotionID, int waitTime)
    {
        if (EmotionObjectPool.GetInstance().isReady)
        {
            emotionRequest.emotionID = emotionID;    //選擇的表情動畫
            emotionRequest.emotionWaitTime = waitTime;
            emotionRequest.DefaultRequest();
            // Cleared after sending, so another emotion can be sent only after isReady is set true
            // again elsewhere.
            EmotionObjectPool.GetInstance().isReady = false;
        }
    }

    public void OnEnter()
    {
        this.gameObject.SetActive(true);

        //Lean動畫_出現_timing
        this.emotionsPanelContent.transform.localPosition = new Vector2(this.emotionsPanelContent.GetComponent<RectTransform>().rect.width / 2, 0);
        // The content starts at half its own width on x with a y scale of 0. Over 0.5 s it then
        // moves to half the panel height and grows to full height.
        this.emotionsPanelContent.transform.localScale = new Vector2(1, 0);
        this.emotionsPanelContent.transform.LeanMoveLocalY(this.rectTransform.rect.height / 2, 0.5f);
        this.emotionsPanelContent.transform.LeanScaleY(1, 0.5f);
        // The Lua global must exist; Get returns the delegate, which is invoked at once.
        LuaManager.GetInstance().Global.Get<UnityEngine.Events.UnityAction>("EmotionGridInit")();

        //_動態提示修改螢幕時大小會更新===================
        this.OnSizeValueChangeAction += OnSizeValueChange;
        //_動態提示修改螢幕時大小會更新===================
    }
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
        LuaManager.GetInstance().Global.Get<UnityEngine.Events.UnityAction>("EmotionGridDestroy")();

        //_動態提示修改螢幕時大小會更新===================
        this.OnSizeValueChangeAction -= OnSizeValueChange;
        //_動態提示修改螢幕時大小會更新===================
        this.confirmPanel.SetActive(false);
        // Both pop-ups are closed here, so the next entry starts with neither the confirm window
        // nor the hint open.
        this.hintPanel.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
