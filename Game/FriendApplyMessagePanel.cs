/*
 * Lists pending friend applications from MessageController.newFriendDict, one instantiated row per
 * applicant name, showing the stored message and accept and decline buttons. Each button sends an
 * AddFriendResultRequest with "Agreed" or "Declined", decrements friendApplyCount, removes the
 * name from the dictionary and destroys its row. OnEnter plays a slide-in animation, builds the
 * rows and subscribes the size handler. OnExit destroys every row built and unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using ExitGames.Client.Photon;
using Common;
using Newtonsoft.Json;
using System;

//_to show message from other ppl
public class FriendApplyMessagePanel : MonoBehaviour, IPanelBase
{
    /// <summary>
    /// Row prefab: child 0 and child 1 must be Texts, and its first two Buttons must be accept and
    /// decline in that order.
    /// </summary>
    [SerializeField] private GameObject addFriendPanel;
    [SerializeField] private Transform gridLayout;
    //create addFriendMessage panel object list
    List<GameObject> addFriendMessageList;

    [SerializeField] private GameObject friendApplyMessagePanelContent;
    [SerializeField] private RectTransform rectTransform;

    private AddFriendResultRequest addFriendResultRequest;

    //_動態提示修改螢幕時大小會更新===================
    [SerializeField] private GameObject sizeChangeEntityLeft;
    private float currentWidth;
    private float currentHight;
    private Action<float, float, GameObject> OnSizeValueChangeAction;
    private void OnSizeValueChange(float width, float hight, GameObject gameObject)
    {
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(width / 1920f, width / 1920f, 1);
    }
    private void OnGUI()
    {
        if (currentWidth != Screen.width || (currentHight != Screen.height))
        {
            if (OnSizeValueChangeAction != null)
            {
                // Uniform scale of width / 1920 applied to the left-anchored content; height is
                // ignored.
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityLeft);
            }
            currentWidth = Screen.width;
            currentHight = Screen.height;
        }
    }
    //_動態提示修改螢幕時大小會更新===================

    //_esc hide friendApplyMessagePanel==================
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnHideButton();
        }
    }
    //_esc hide friendApplyMessagePanel==================

    private void InitMessageList()
    {
        // The list is created before the empty check, so OnExit can loop over it even when there
        // are no applications.
        this.addFriendMessageList = new List<GameObject>();
        if (MessageController.GetInstance().newFriendDict.Count == 0)
        {
            return;
        }
        // Rows mirror the dictionary at entry time. Entries are removed later, on click, never
        // during this loop.
        foreach (string name in MessageController.GetInstance().newFriendDict.Keys)
        {
            // Scale is reset after parenting because SetParent keeps the world scale by default,
            // which under a scaled grid would leave a compensating local scale.
            GameObject addFriendMessage = Instantiate(this.addFriendPanel, gridLayout.position, gridLayout.rotation);
            this.addFriendMessageList.Add(addFriendMessage);
            addFriendMessage.transform.SetParent(this.gridLayout);
            addFriendMessage.transform.localScale = new Vector3(1, 1, 1);
            addFriendMessage.transform.GetChild(0).GetComponent<Text>().text = name + "さんからフレンド申請が来ています";
            addFriendMessage.transform.GetChild(1).GetComponent<Text>().text = MessageController.GetInstance().newFriendDict[name];
            // Each iteration's lambdas capture their own name and row, so a click affects only
            // that applicant.
            addFriendMessage.GetComponentsInChildren<Button>()[0].onClick.AddListener(() =>
            {
                addFriendResultRequest.addFriendResult = "Agreed";
                addFriendResultRequest.newFriendname = name;
                addFriendResultRequest.DefaultRequest();
                // Count and dictionary stay in step: each click takes one off the count and
                // removes one entry.
                MessageController.GetInstance().friendApplyCount--;
                MessageController.GetInstance().newFriendDict.Remove(name);
                Destroy(addFriendMessage);
            });
            addFriendMessage.GetComponentsInChildren<Button>()[1].onClick.AddListener(() =>
            {
                addFriendResultRequest.addFriendResult = "Declined";
                addFriendResultRequest.newFriendname = name;
                addFriendResultRequest.DefaultRequest();
                MessageController.GetInstance().friendApplyCount--;
                MessageController.GetInstance().newFriendDict.Remove(name);
                Destroy(addFriendMessage);
            });
        }
    }

    //_from listFriendPanel btn dig out status panel
    public void OnHideButton()
    {
        UIManager.Instance.PopPanel();
    }

    public void OnEnter()
    {
        this.gameObject.SetActive(true);

        //Lean動畫_出現_timing
        friendApplyMessagePanelContent.transform.localPosition = new Vector2(0, base.transform.localPosition.y);
        // The content starts at x 0 with zero width. Over 0.5 s it then moves to half the panel
        // width and grows to full width.
        friendApplyMessagePanelContent.transform.localScale = new Vector2(0, 1);
        this.friendApplyMessagePanelContent.transform.LeanMoveLocalX(rectTransform.rect.width / 2, 0.5f);
        this.friendApplyMessagePanelContent.transform.LeanScaleX(1, 0.5f);

        //_component
        this.addFriendResultRequest = this.GetComponent<AddFriendResultRequest>();
        // Rows are rebuilt on every entry, after addFriendResultRequest is fetched for their
        // buttons to use.
        this.InitMessageList();

        //_動態提示修改螢幕時大小會更新===================
        this.OnSizeValueChangeAction += OnSizeValueChange;
        //_動態提示修改螢幕時大小會更新===================
    }

    public void OnExit()
    {
        // Destroys every row built on entry, including rows whose own click already destroyed
        // them.
        for (int i = 0; i < addFriendMessageList.Count; i++)
        {
            Destroy(addFriendMessageList[i]);
        }

        //_動態提示修改螢幕時大小會更新===================
        this.OnSizeValueChangeAction -= OnSizeValueChange;
        //_動態提示修改螢幕時大小會更新===================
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
