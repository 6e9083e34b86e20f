/*
 * Builds a grid of avatar choices from JSON data in an asset bundle, lets the player pick one and
 * unlock locked ones for points, then moves on to the game scene. OnEnter subscribes the size
 * handler and calls InitAvatarContent, which fills avatarGridList; OnExit destroys those grids and
 * empties the list, so each entry rebuilds the grid from scratch. Clicking a grid writes its name
 * to PhotonEnginePeer.selectedAvatar, which OnNextButton requires. Clicking an unlock button
 * stores that avatar's price, id and name in fields that OnYesButton sends through
 * PointCalculateRequest, and Refresh hides the unlock button and records the id as owned.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;

public class SelectAvatarPanel : MonoBehaviour, IPanelBase
{
    [SerializeField]
    private Transform gridLayout;

    [SerializeField]
    private GameObject hintPanel;
    [SerializeField]
    private Text hintInfo;
    //Avatar點數
    private int avatarPoint;
    //AvatarID
    private int avatarID;
    //Avatar的名字
    private string avatarName;
    //存放所有Avatar資料的陣列
    private List<AvatarData> avatarDataList;

    //已解鎖的Avatar
    private List<GameObject> avatarGridList = new List<GameObject>();
    //PointCalculateRequest Script Reference
    private PointCalculateRequest pointCalculateRequest;

    [SerializeField]
    private GameObject sizeChangeEntityTop;
    [SerializeField]
    private GameObject sizeChangeEntityMiddle;
    [SerializeField]
    private GameObject sizeChangeEntityBottom;

    /// <summary>
    /// Last screen size seen by OnGUI; both start at 0, so the first OnGUI call always counts as a
    /// change.
    /// </summary>
    private float currentWidth;
    private float currentHight;

    /// <summary>
    /// Only checked for null: OnEnter adds OnSizeValueChange and OnExit removes it, so rescaling
    /// runs just while the panel is entered.
    /// </summary>
    private System.Action<float, float, GameObject> OnSizeValueChangeAction;

    /// <summary>
    /// Scales uniformly by screen width against a 1920-pixel reference and ignores height; e.g.
    /// 1280 wide gives 0.667 on x and y, and 3840 wide gives 2.
    /// </summary>
    private void OnSizeValueChange(float width, float hight, GameObject gameObject)
    {
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(width / 1920f, width / 1920f, 1);
    }

    private void OnGUI()
    {
        // Runs on every GUI event, but rescales only when the width or height differs from the
        // stored values.
        if(currentWidth != Screen.width || currentHight != Screen.height)
        {
            if (OnSizeValueChangeAction != null)
            {
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityTop);
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityMiddle);
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntityBottom);
            }

            // Updated whether or not rescaling ran, so only a later size change triggers the next
            // rescale.
            this.currentWidth = Screen.width;
            this.currentHight = Screen.height;
        }
    }

    private void Start()
    {
        // Looked up once by GameObject name; OnYesButton uses this reference, so an object with
        // this name and component must exist in the scene before Start.
        pointCalculateRequest = GameObject.Find("PointCalculateRequest").GetComponent<PointCalculateRequest>();
    }

    /// <summary>
    /// GridLayoutGroup的初始化
    /// </summary>
    public void InitAvatarContent()
    {
        //創建Avatar選項(所有Avatar,包括未解鎖的)
        //參數1:Asset資料夾底下的路徑
        //參數2:json檔的名稱
        //參數3:要讀取的檔案型態
        var jsonResource = AssetBundleManager.GetInstance().LoadRes("json", "AvatarData", typeof(TextAsset));
        //參數1:package名稱
        //參數2:Sprite Atlas名稱
        SpriteAtlas avatarGridIconAtlas = AssetBundleManager.GetInstance().LoadRes<SpriteAtlas>("avatargridicon", "AvatarGridIcon");
        // The JSON text must be an array of AvatarData objects; each element yields at most one
        // grid.
        avatarDataList = JsonConvert.DeserializeObject<List<AvatarData>>(jsonResource.ToString());

        // Avatars flagged isGameManager are skipped unless the local player is a game manager;
        // every other avatar gets a grid.
        foreach (AvatarData avatarData in avatarDataList)
        {
            //當該玩家是遊戲管理員時，會顯示所有的Avatar選項
            if (PhotonEnginePeer.GetInstance().isGameManager || avatarData.isGameManager == false)
            {
                //先實例化GameObject
                GameObject avatarGrid = AssetBundleManager.GetInstance().LoadRes<GameObject>("avatargrid", "AvatarGrid");
                // Every grid goes into avatarGridList, which the click handlers scan and OnExit
                // uses to destroy them.
                avatarGridList.Add(avatarGrid);
                //設置Avatar名字
                avatarGrid.name = avatarData.name;
                //設置位置
                avatarGrid.transform.localPosition = gridLayout.transform.localPosition;
                avatarGrid.transform.localRotation = gridLayout.transform.localRotation;
                avatarGrid.transform.SetParent(gridLayout);
                // Reset after SetParent, because reparenting while keeping the world transform can
                // change the local scale.
                avatarGrid.transform.localScale = new Vector3(1, 1, 1);

                //設置img
                avatarGrid.transform.Find("AvatarIcon(Image)").GetComponent<Image>().sprite = avatarGridIconAtlas.GetSprite(avatarData.icon);
                //設置Avatar名字
                avatarGrid.transform.Find("Avatarname(Text)").GetComponent<Text>().text = avatarData.name;
                //設置選取時的圖片
                avatarGrid.transform.Find("Selected(Image)").gameObject.SetActive(false);
                //設置選項顯示
                //直接幫Avatar GameObject上的Grid設置成顯示狀態
                avatarGrid.GetComponent<Button>().onClick.AddListener(() =>
                {
                    // Selection is matched by GameObject name: each grid whose name equals the
                    // clicked one shows its selected image and all others hide it, so two avatars
                    // with the same name would both light up.
                    for (int i = 0; i < avatarGridList.Count; i++)
                    {
                        if (avatarGridList[i].name == avatarGrid.name)
                        {
                            avatarGridList[i].transform.Find("Selected(Image)").gameObject.SetActive(true);
                            // The chosen name is kept on PhotonEnginePeer; OnNextButton checks it
                            // before leaving.
                            PhotonEnginePeer.GetInstance().selectedAvatar = avatarGridList[i].name;
                        }
                        else
                        {
                            avatarGridList[i].transform.Find("Selected(Image)").gameObject.SetActive(false);
                        }
                    }
                });

                //設置Unlock的按鈕
                //設置商品持有的點數
                avatarGrid.transform.Find("Unlock(Button)").Find("Point(Text)").GetComponent<Text>().text = avatarData.price.ToString();
                // The lambda captures this iteration's avatarData, so each unlock button reports
                // its own avatar.
                avatarGrid.transform.Find("Unlock(Button)").GetComponent<Button>().onClick.AddListener(() =>
                {
                    hintPanel.SetActive(true);
                    // Shows the price followed by a fixed confirmation question in the hint panel.
                    hintInfo.text = avatarData.price.ToString() + "を使用してアンロックしますか？";
                    // Pending purchase values; OnYesButton reads whatever the last pressed unlock
                    // button stored here.
                    avatarPoint = avatarData.price;
                    avatarID = avatarData.id;
                    avatarName = avatarData.name;
                });

                //檢查是否已解過鎖
                //1.將menuAvatarList與myAvatarList進行是否有交集的動作
                //2.如果有交集，則將該選項的鎖隱藏(該Avatar已解鎖) 反之 則不隱藏
                if (PhotonEnginePeer.GetInstance().myAvatarList.Contains(avatarData.id))
                {
                    // Owned avatar ids come from PhotonEnginePeer.myAvatarList; a grid whose id is
                    // listed has its unlock button hidden.
                    avatarGrid.transform.Find("Unlock(Button)").gameObject.SetActive(false);
                }
            }
        }
    }
    public void OnNextButton()
    {
        //如果未選擇Avatar則不實行程式
        if (string.IsNullOrEmpty(PhotonEnginePeer.GetInstance().selectedAvatar))
        {
            // Nothing happens until a grid has been clicked and has set selectedAvatar.
            return;
        }
        UIManager.Instance.PopPanel();
        // Pops this panel first, then asks GameManager to load scene 1.
        GameManager.GetInstance().LoadScene(1);
    }
    public void OnBackButton()
    {
        // Replaces this panel with SelectLivePanel on the UIManager stack.
        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel("SelectLivePanel");
    }

    public void OnYesButton()
    {
        //如果玩家持有的點數小於Avatar的點數，則不實行該實行
        if (PhotonEnginePeer.GetInstance().myselfPlayerInfo.Point < avatarPoint) return;
        // Points are only compared locally against myselfPlayerInfo.Point; the request carries the
        // avatar id, the name and the negated price, e.g. a price of 300 sends -300.
        var tempData = new Dictionary<byte, object>()
           {
                {Main.parameterCodeDict["AvatarID"],avatarID},
                {Main.parameterCodeDict["AvatarName"],avatarName},
                //點數為負的
                {Main.parameterCodeDict["PointCalculate"],-avatarPoint}
            };
        // The hint panel closes once the request is sent; the unlock button stays visible until
        // Refresh is called.
        pointCalculateRequest.DefaultRequest(tempData);
        hintPanel.SetActive(false);
    }
    public void OnNoButton()
    {
        hintPanel.SetActive(false);
    }
    /// <summary>
    /// Hides the unlock button for the named grid and records the id as owned. If the name matches
    /// no grid (the panel was left), only the id is recorded.
    /// </summary>
    public void Refresh(string avatarName, int? avatarID)
    {
        // Any exception from the lookup or the list add is caught and ignored.
        try
        {
            //Find only至avatarName中
            avatarGridList.Find(e => e.name == avatarName)?.transform.Find("Unlock(Button)").gameObject.SetActive(false);
            // A null id skips the owned-list update, so only the button is hidden.
            if (avatarID != null)
            {
                //加入至已解鎖的List中
                PhotonEnginePeer.GetInstance().myAvatarList.Add(avatarID.Value);
            }

        }
        catch (System.Exception)
        {
        }
    }
    public void OnEnter()
    {
        gameObject.SetActive(true);
        OnSizeValueChangeAction += OnSizeValueChange;
        // Called on every entry; it adds to avatarGridList, which OnExit empties, so grids do not
        // pile up across entries.
        InitAvatarContent();
    }

    public void OnExit()
    {
        OnSizeValueChangeAction -= OnSizeValueChange;
        hintPanel.SetActive(false);
        //刪除所有Avatar
        for (int i = avatarGridList.Count; i != 0; i--)
        {
            // Walking from the last index down keeps the remaining indexes valid while entries are
            // removed; Destroy takes effect at the end of the frame, after the list no longer
            // holds the grid.
            Destroy(avatarGridList[i - 1]);
            avatarGridList.Remove(avatarGridList[i - 1]);
        }
        gameObject.SetActive(false);
    }

    public void OnPause()
    {
        // Pause and resume only toggle visibility; the grids and the pending unlock values are
        // kept.
        gameObject.SetActive(false);
    }

    public void OnResume()
    {
        gameObject.SetActive(true);
    }
}
