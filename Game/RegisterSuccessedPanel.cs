/*
 * Shows the profile of the account just created, read once in Start from
 * PhotonEnginePeer.myselfPlayerInfo as filled in by RegisterPanel.OnRegisterResponse. Pressing
 * Return or the start button replaces this panel with LoginPanel. While entered, it scales its
 * middle object by screen width over 1920, as the other panels do.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;
using System;

public class RegisterSuccessedPanel : MonoBehaviour, IPanelBase
{
    [SerializeField]
    private Image icon;
    [SerializeField]
    private Text playerName;
    [SerializeField]
    private Text playerID;
    [SerializeField]
    private Text birthday;
    [SerializeField]
    private Text birthplace;
    [SerializeField]
    private Text gender;
    [SerializeField]
    private Text friendAmount;
    [SerializeField]
    private Text comment;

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

    private void Start()
    {
        // Start runs once per component, so the texts and icon reflect the player info present at
        // the first activation only.
        PlayerInfo playerInfo = PhotonEnginePeer.GetInstance().myselfPlayerInfo;

        // The 1 by 1 size is only a starting size; LoadImage resizes the texture to the decoded
        // image, and the sprite covers the whole texture with a centered pivot.
        Texture2D texture2D = new Texture2D(1, 1);
        texture2D.LoadImage(playerInfo.Icon);
        Sprite sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
        this.icon.sprite = sprite;

        playerName.text = playerInfo.PlayerName;
        playerID.text = playerInfo.UserID.ToString();
        birthday.text = playerInfo.Birthday.ToString();
        birthplace.text = playerInfo.Birthplace;
        gender.text = playerInfo.Gender;
        friendAmount.text = playerInfo.FriendAmount.ToString();
        comment.text = playerInfo.Comment;
    }

    private void Update()
    {
        // Return moves on to LoginPanel whenever this panel is active and updating.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            OnStartButton();
        }
    }

    public void OnStartButton()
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
