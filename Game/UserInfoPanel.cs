/*
 * Fills a profile panel for another player and lets the user open follow-up panels from it.
 * UIManager drives it through the IPanelBase calls. OnEnter shows the panel, reads the player's ID
 * from UIManager.userIDstr and starts the LoadOtherInfoRequest on the same object. OnPause and
 * OnResume only toggle input. ShowUserInfo copies a PlayerInfo into the texts and icon, and while
 * the panel is entered, OnGUI rescales it whenever the screen size changes.
 */
using Common;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Another player's profile, opened by right-clicking their name tag. BlockPanel, ReportPanel and
/// FriendApplyFromUserInfoPanel find this panel by name when they wake, so pausing keeps it active.
/// </summary>
public class UserInfoPanel : MonoBehaviour, IPanelBase
{
    [SerializeField] private Image icon;
    [SerializeField] private Text playerNameText;
    [SerializeField] private Text playerIDText;
    [SerializeField] private Text birthdayText;
    [SerializeField] private Text birthplaceText;
    [SerializeField] private Text genderText;
    [SerializeField] private Text friendAmountText;
    [SerializeField] private Text commentText;

    /// <summary>
    /// Set in OnEnter, before the info request starts.
    /// </summary>
    [HideInInspector] public int otherUserID;
    [HideInInspector] public string playername;

    private LoadOtherInfoRequest loadOtherInfoRequest;

    /// <summary>
    /// The last screen size OnGUI saw. Both start at 0, so the first OnGUI call rescales the panel.
    /// </summary>
    private float currentWidth;
    private float currentHight;
    /// <summary>
    /// Used only as a flag: OnGUI rescales while this is non-null, which is between OnEnter and
    /// OnExit.
    /// </summary>
    Action<float, float, GameObject> OnSizeValueChangeAction;

    private void OnSizeValueChange(float width, float hight, GameObject gameObject)
    {
        // A uniform scale from the width alone against a 1920 reference, so a 1280-wide screen
        // gives 1280 / 1920 ≈ 0.667. The height plays no part.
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

    /// <summary>
    /// Birthday, birthplace and gender stay blank when their NotShow flag is 1.
    /// </summary>
    public void ShowUserInfo(PlayerInfo playerInfo)
    {
        playername = playerInfo.PlayerName;
        // With no icon bytes, the Image keeps the sprite it already had.
        if (playerInfo.Icon != null)
        {
            // LoadImage replaces the 1×1 texture with the decoded image at its own size, so the
            // sprite rect is read after it.
            Texture2D tex = new Texture2D(1, 1);
            tex.LoadImage(playerInfo.Icon);
            icon.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }
        playerNameText.text = playerInfo.PlayerName;
        playerIDText.text = playerInfo.UserID.ToString();
        friendAmountText.text = playerInfo.FriendAmount.ToString();
        commentText.text = playerInfo.Comment;
        birthdayText.text = playerInfo.BirthdayNotShow == 1 ? "" : playerInfo.Birthday.ToString("yyyy-MM-dd");
        birthplaceText.text = playerInfo.BirthplaceNotShow == 1 ? "" : playerInfo.Birthplace;
        genderText.text = playerInfo.GenderNotShow == 1 ? "" : playerInfo.Gender;
    }

    public void OnFriendApplyButton()
    {
        UIManager.Instance.PushPanel("FriendApplyFromUserInfoPanel");
    }

    public void OnBlockButton()
    {
        UIManager.Instance.PushPanel("BlockPanel");
    }

    public void OnReportButton()
    {
        UIManager.Instance.PushPanel("ReportPanel");
    }

    public void OnHideButton()
    {
        UIManager.Instance.PopPanel();
    }

    public void OnEnter()
    {
        gameObject.SetActive(true);
        OnSizeValueChangeAction += OnSizeValueChange;
        // int.Parse throws if userIDstr is not a whole number.
        otherUserID = int.Parse(UIManager.Instance.userIDstr);
        loadOtherInfoRequest = GetComponent<LoadOtherInfoRequest>();
        loadOtherInfoRequest.DefaultRequest();
    }

    public void OnExit()
    {
        OnSizeValueChangeAction -= OnSizeValueChange;
        gameObject.SetActive(false);
    }

    public void OnPause()
    {
        // Needs a CanvasGroup on this object. The panel stays visible but ignores clicks.
        gameObject.GetComponent<CanvasGroup>().interactable = false;
    }

    public void OnResume()
    {
        gameObject.GetComponent<CanvasGroup>().interactable = true;
    }
}
