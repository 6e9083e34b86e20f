/*
 * Shows the signed-in player's icon, name, coins and points on the item screen, read once from the
 * PhotonEnginePeer singleton when the panel is entered. While the panel is entered, the top and
 * middle groups are rescaled to the screen width whenever the screen size changes. Pause and
 * resume only toggle input through the CanvasGroup, and resume does not reload the player data.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;

public class ItemPanel : MonoBehaviour, IPanelBase
{
    [SerializeField]
    private Text playerNameText;
    [SerializeField]
    private Text coinText;
    [SerializeField]
    private Text pointText;
    [SerializeField]
    private Image Icon;
    private PlayerInfo playerInfo;
    [SerializeField]
    GameObject sizeChangeEntityTop;
    [SerializeField]
    GameObject sizeChangeEntityMiddle;
    private float currentWidth;
    private float currentHight;
    /// <summary>
    /// Acts only as a flag that is subscribed in OnEnter and removed in OnExit; OnGUI checks it for
    /// null instead of invoking it.
    /// </summary>
    private System.Action<float, float, GameObject> OnSizeValueChangeAction;

    /// <summary>
    /// The scale is width / 1920 on both axes, so a 3840-wide screen gives 2. The height is
    /// ignored.
    /// </summary>
    void OnSizeValueChange(float width, float hight, GameObject gameObject)
    {
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(width / 1920, width / 1920, 1);
    }

    void OnGUI()
    {
        if (currentWidth != Screen.width || currentHight != Screen.height)
        {
            if (OnSizeValueChangeAction != null)
            {
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityTop);
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityMiddle);
            }
            currentWidth = Screen.width;
            currentHight = Screen.height;
        }
    }

    public void OnEnter()
    {
        this.gameObject.SetActive(true);
        OnSizeValueChangeAction += this.OnSizeValueChange;
        playerInfo = PhotonEnginePeer.GetInstance().myselfPlayerInfo;        
        if (playerInfo != null)
        {
            if (playerInfo.Icon != null)
            {
                // LoadImage replaces the 1x1 size with the decoded image's dimensions.
                Texture2D tex = new Texture2D(1, 1);
                tex.LoadImage(playerInfo.Icon);
                Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                Icon.sprite = sprite;
            }
            playerNameText.text = playerInfo.PlayerName;
            coinText.text = playerInfo.Coin.ToString();
            pointText.text = playerInfo.Point.ToString();
        }   
    }

    public void OnExit()
    {
        OnSizeValueChangeAction -= this.OnSizeValueChange;
        this.gameObject.SetActive(false);
    }
    public void OnPause()
    {
        this.gameObject.GetComponent<CanvasGroup>().interactable = false;
    }
    public void OnResume()
    {        
        this.gameObject.GetComponent<CanvasGroup>().interactable = true;
    }    
}
