/*
 * Shows one selectable card for each LiveEventCard asset loaded from an asset bundle, and records
 * the chosen card's app id and channel name on PhotonEnginePeer before moving on to avatar
 * selection. The grid is built once in Start, not on each OnEnter, so the cards persist across
 * enter and exit. Only cards marked isHold can be clicked; clicking one highlights it by name,
 * enables the next button and stores its connection values. The back and next buttons replace this
 * panel on the UIManager stack.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectLivePanel : MonoBehaviour, IPanelBase
{
    #region 檢視場地設置
    [SerializeField]
    private Button nextButton;
    [SerializeField]
    private Button backButton;

    [SerializeField]
    private GameObject liveEventItem;

    [SerializeField]
    private Transform gridLayout;

    /// <summary>
    /// Created in Start before InitLiveEventContent runs; the click handlers scan it to move the
    /// highlight.
    /// </summary>
    private List<GameObject> liveEventItemList;

    /// <summary>
    /// Overwritten by the loaded cards in InitLiveEventContent, so the initial empty list is not
    /// used.
    /// </summary>
    private List<LiveEventCard> liveEventCardList = new List<LiveEventCard>();
    #endregion

    [SerializeField]
    private GameObject sizeChangeEntityTop;
    [SerializeField]
    private GameObject sizeChangeEntityMiddle;
    [SerializeField]
    private GameObject sizeChangeEntityBottom;

    /// <summary>
    /// Last screen size seen by OnGUI; starting at 0, the first OnGUI call rescales if the handler
    /// is subscribed.
    /// </summary>
    private float currentWidth;
    private float currentHight;

    private System.Action<float, float, GameObject> OnSizeValueChangeAction;

    /// <summary>
    /// Uniform scale from the width alone against 1920; e.g. 2560 wide gives 1.333.
    /// </summary>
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
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityTop);
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityMiddle);
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityBottom);
            }

            this.currentWidth = Screen.width;
            this.currentHight = Screen.height;
        }
    }

    private void Start()
    {
        liveEventItemList = new List<GameObject>();
        // Stays disabled until a card is clicked; OnNextButton itself does not check for a
        // selection.
        nextButton.interactable = false;
        InitLiveEventContent();
    }

    /// <summary>
    /// 初始化GridLayoutGroup
    /// </summary>
    public void InitLiveEventContent()
    {
        // Every LiveEventCard in the bundle becomes one instantiated item parented to gridLayout.
        liveEventCardList = AssetBundleManager.GetInstance().LoadAll<LiveEventCard>("liveeventcard");
        foreach(var liveEventCard in liveEventCardList)
        {
            GameObject newObject = Instantiate(liveEventItem, gridLayout.position, gridLayout.rotation, gridLayout);
            //對preview設定一個專屬Key
            newObject.name = liveEventCard.liveEventCardName;
            //加入liveEventItemList中，供之後參考
            liveEventItemList.Add(newObject);
            //設置LiveEventItem的Scale
            newObject.transform.localScale = new Vector3(1, 1, 1);
            //設置LiveEventItem的Image
            newObject.transform.Find("Background(Image)").GetComponent<Image>().sprite = liveEventCard.liveEventCardSprite;
            //設置Selcted圖片的設置狀態
            newObject.transform.Find("Selected(Image)").gameObject.SetActive(false);
            //設置介紹內容
            newObject.transform.Find("LiveEventDescription(Text)").GetComponent<Text>().text = liveEventCard.liveEventDescription;
            //設置時長的內容
            newObject.transform.Find("LiveEventHoldTime(Text)").GetComponent<Text>().text = liveEventCard.liveEventHoldTime;
            //設定Click發生時場景保留的物品
            newObject.transform.Find("Background(Image)").GetComponent<Button>().onClick.AddListener(() =>
            {
                // The highlight is matched by name, which is the card's liveEventCardName, so
                // cards sharing a name highlight together.
                for(int i = 0;i < liveEventItemList.Count; i++)
                {
                    if(liveEventItemList[i].name == newObject.name)
                    {
                        liveEventItemList[i].transform.Find("Selected(Image)").gameObject.SetActive(true);
                    }
                    else
                    {
                        liveEventItemList[i].transform.Find("Selected(Image)").gameObject.SetActive(false);
                    }
                }
                //點選Image時將下一步的按鈕interactable轉換為true
                nextButton.interactable = true;
                //設置選擇的場景，之後將會帶入connect小遊戲遊戲中
                PhotonEnginePeer.GetInstance().appID = liveEventCard.agoraAppID;
                // These values stay on PhotonEnginePeer after the panel is left; a later click
                // overwrites them.
                PhotonEnginePeer.GetInstance().channelName = liveEventCard.channelName;
            });

            // Cards not marked isHold keep their background button disabled, so they cannot be
            // chosen.
            if(liveEventCard.isHold == true)
            {
                newObject.transform.Find("Background(Image)").GetComponent<Button>().interactable = true;
            }
            else
            {
                newObject.transform.Find("Background(Image)").GetComponent<Button>().interactable = false;
            }

        }
    }
    public void OnNextButton()
    {
        UIManager.Instance.PopPanel();
        // Pops this panel and pushes SelectAvatarPanel, whose OnEnter builds its grid.
        UIManager.Instance.PushPanel("SelectAvatarPanel");
    }
    public void OnBackButton()
    {
        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel("HomePanel");
    }

    public void OnEnter()
    {
        gameObject.SetActive(true);
        // Only the size handler is wired here; the cards built in Start remain from earlier
        // entries.
        OnSizeValueChangeAction += OnSizeValueChange;
    }

    public void OnExit()
    {
        OnSizeValueChangeAction -= OnSizeValueChange;
        gameObject.SetActive(false);
    }

    public void OnPause()
    {
        gameObject.SetActive(false);
    }

    public void OnResume()
    {
        gameObject.SetActive(true);
    }
}
