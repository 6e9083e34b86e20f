/*
 * Sends a friend request to the user shown in the open UserInfoPanel. Yes copies that panel's
 * otherUserID and the comment text into this object's AddFriendRequest, sends it and pops this
 * panel. No, the hide button or Escape only pop it. While entered, OnGUI scales the whole panel
 * object to the screen width.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FriendApplyFromUserInfoPanel : MonoBehaviour, IPanelBase
{
    [SerializeField] private Button hideButton;
    [SerializeField] private Button yesButton;
    [SerializeField] private Button noButton;

    [SerializeField] private InputField commentInputField;

    private UserInfoPanel userInfoPanel;
    private AddFriendRequest addFriendRequest;

    //_動態提示修改螢幕時大小會更新===================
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
                // Here the width-based scale goes to this panel's own object rather than to a
                // separate child.
                OnSizeValueChange(Screen.width, Screen.height, this.gameObject);
            }
            currentWidth = Screen.width;
            currentHight = Screen.height;
        }
    }
    //_動態提示修改螢幕時大小會更新===================

    private void Awake()
    {
        // Found by its instantiated name, so UserInfoPanel must be in the scene when this panel
        // wakes; otherwise GetComponent is called on null and throws.
        this.userInfoPanel = GameObject.Find("UserInfoPanel(Clone)").GetComponent<UserInfoPanel>();
        this.addFriendRequest = this.GetComponent<AddFriendRequest>();
    }

    //_esc hide addFriendApplyFromUserInfoPanel==================
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnHideAndNoButton();
        }
    }
    //_esc hide addFriendApplyFromUserInfoPanel==================

    public void OnHideAndNoButton()
    {
        UIManager.Instance.PopPanel();
    }



    public void OnYesButton()
    {
        // otherUserID is read at click time, so the request goes to whichever user UserInfoPanel
        // holds at that moment.
        addFriendRequest.playerID = userInfoPanel.otherUserID;
        // The comment is sent as typed, including when it is empty.
        addFriendRequest.selfInfo = commentInputField.text;
        addFriendRequest.DefaultRequest();
        // The panel closes right after sending, without waiting for a reply.
        UIManager.Instance.PopPanel();
    }


    public void OnEnter()
    {
        this.gameObject.SetActive(true);
        //_動態提示修改螢幕時大小會更新===================
        this.OnSizeValueChangeAction += OnSizeValueChange;
        //_動態提示修改螢幕時大小會更新===================
    }
    public void OnExit()
    {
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
