/*
 * Lists users for a GM, with per-user toggles for voice, transparency, comment removal and GM area
 * plus a kick button, and sends each change as a request. OnEnter builds one row per GmUserItem
 * from the peer's gmUserItemList, and OnExit destroys the rows; pause and resume only hide and
 * show the panel. Every button reuses one GmUserManagerRequest, overwriting its userID, GM code
 * and flag just before each DefaultRequest. Toggle handlers flip the flag on the GmUserItem object
 * itself, so the new state stays with the items in the peer's list and shows when the rows are
 * rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plain state for one listed user. Each bool chooses the on or off sprite when a row is built and
/// is flipped by that row's button.
/// </summary>
public class GmUserItem {
    public int userID;
    public string username;

    public bool isMicrophoneOn;
    public bool isTransparentizeOn;
    public bool isClearCommentOn;
    public bool isToGmAreaOn;
}

public class GmUserManagerPanel : MonoBehaviour, IPanelBase {
    [SerializeField]
    private Sprite onSprite, offSprite;
    [SerializeField]
    private GameObject gmUserItem;
    [SerializeField]
    private Transform gridLayout;
    /// <summary>
    /// Rows created by the current OnEnter. OnEnter replaces this with a new list each time.
    /// </summary>
    private List<GameObject> userList;

    private GmUserManagerRequest gmUserManagerRequest;

    private float currentWidth, currentHight;

    private System.Action<float, float, GameObject> OnSizeValueChangeAction;

    /// <summary>
    /// Scales the panel's own GameObject, which OnGUI passes in, by width/1920. A width of 1920
    /// gives scale 1, and 3840 gives 2.
    /// </summary>
    private void OnSizeValueChange(float width, float hight, GameObject gameObject) {
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(width / 1920, width / 1920, 1f);
    }

    private void OnGUI() {
        // Sizes are recorded even with no subscription, so only changes after OnEnter rescale.
        if (currentWidth != Screen.width || currentHight != Screen.height) {
            if (OnSizeValueChangeAction != null) {
                OnSizeValueChange(Screen.width, Screen.height, this.gameObject);
            }
            currentWidth = Screen.width;
            currentHight = Screen.height;
        }
    }

    void Start() {
        gmUserManagerRequest = GetComponent<GmUserManagerRequest>();
    }

    /// <summary>
    /// Builds rows in list order under gridLayout, numbered from 1. The prefab's child order is
    /// fixed: 0 is the number, 1 the name, 2 the ID, 3 to 6 the four toggles and 7 the kick button.
    /// </summary>
    private void InitUserList(List<GmUserItem> gmUserItemList, List<GameObject> userList) {
        int currentNumber = 1;
        foreach (var item in gmUserItemList) {
            GameObject newObject = Instantiate(gmUserItem, gridLayout.position, gridLayout.rotation);
            userList.Add(newObject);
            newObject.transform.SetParent(gridLayout);

            // The "000" format pads to three digits: 1 becomes 001, 42 becomes 042, and 1000
            // prints in full as 1000.
            newObject.transform.GetChild(0).GetComponent<Text>().text = currentNumber.ToString("000");

            newObject.transform.GetChild(1).GetComponent<Text>().text = item.username;

            newObject.transform.GetChild(2).GetComponent<Text>().text = item.userID.ToString();

            // Each toggle shows onSprite when its flag is true and offSprite otherwise. The same
            // pattern repeats for children 4, 5 and 6.
            if (!item.isMicrophoneOn) {
                newObject.transform.GetChild(3).GetComponent<Image>().sprite = offSprite;
            } else {
                newObject.transform.GetChild(3).GetComponent<Image>().sprite = onSprite;
            }
            // The handler captures this row's item and object. It flips the flag and the sprite
            // first, then sends the Voice code with the new value. Nothing here waits for or
            // checks a reply.
            newObject.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(() => {
                if (!item.isMicrophoneOn) {
                    item.isMicrophoneOn = true;
                    newObject.transform.GetChild(3).GetComponent<Image>().sprite = onSprite;
                    gmUserManagerRequest.userID = item.userID;
                    // GM codes are looked up by name in Main's gmCodeCollectionDict on every
                    // click.
                    gmUserManagerRequest.gmCodeCollection = SingletonMonobehaviourPeer<Main>.GetInstance().gmCodeCollectionDict["Voice"];
                    gmUserManagerRequest.isTrueOrFalse = true;
                    gmUserManagerRequest.DefaultRequest();
                } else {
                    item.isMicrophoneOn = false;
                    newObject.transform.GetChild(3).GetComponent<Image>().sprite = offSprite;
                    gmUserManagerRequest.userID = item.userID;
                    gmUserManagerRequest.gmCodeCollection = SingletonMonobehaviourPeer<Main>.GetInstance().gmCodeCollectionDict["Voice"];
                    gmUserManagerRequest.isTrueOrFalse = false;
                    gmUserManagerRequest.DefaultRequest();
                }
            });

            if (!item.isTransparentizeOn) {
                newObject.transform.GetChild(4).GetComponent<Image>().sprite = offSprite;
            } else {
                newObject.transform.GetChild(4).GetComponent<Image>().sprite = onSprite;
            }
            // Same toggle shape, using the MakeUserTransparent code.
            newObject.transform.GetChild(4).GetComponent<Button>().onClick.AddListener(() => {
                if (!item.isTransparentizeOn) {
                    item.isTransparentizeOn = true;
                    newObject.transform.GetChild(4).GetComponent<Image>().sprite = onSprite;
                    gmUserManagerRequest.userID = item.userID;
                    gmUserManagerRequest.gmCodeCollection = SingletonMonobehaviourPeer<Main>.GetInstance().gmCodeCollectionDict["MakeUserTransparent"];
                    gmUserManagerRequest.isTrueOrFalse = true;
                    gmUserManagerRequest.DefaultRequest();
                } else {
                    item.isTransparentizeOn = false;
                    newObject.transform.GetChild(4).GetComponent<Image>().sprite = offSprite;
                    gmUserManagerRequest.userID = item.userID;
                    gmUserManagerRequest.gmCodeCollection = SingletonMonobehaviourPeer<Main>.GetInstance().gmCodeCollectionDict["MakeUserTransparent"];
                    gmUserManagerRequest.isTrueOrFalse = false;
                    gmUserManagerRequest.DefaultRequest();
                }
            });

            if (!item.isClearCommentOn) {
                newObject.transform.GetChild(5).GetComponent<Image>().sprite = offSprite;
            } else {
                newObject.transform.GetChild(5).GetComponent<Image>().sprite = onSprite;
            }
            // Same toggle shape, using the RemoveComment code. The request carries the new toggle
            // value in both directions.
            newObject.transform.GetChild(5).GetComponent<Button>().onClick.AddListener(() => {
                if (!item.isClearCommentOn) {
                    item.isClearCommentOn = true;
                    newObject.transform.GetChild(5).GetComponent<Image>().sprite = onSprite;
                    gmUserManagerRequest.userID = item.userID;
                    gmUserManagerRequest.gmCodeCollection = SingletonMonobehaviourPeer<Main>.GetInstance().gmCodeCollectionDict["RemoveComment"];
                    gmUserManagerRequest.isTrueOrFalse = true;
                    gmUserManagerRequest.DefaultRequest();
                } else {
                    item.isClearCommentOn = false;
                    newObject.transform.GetChild(5).GetComponent<Image>().sprite = offSprite;
                    gmUserManagerRequest.userID = item.userID;
                    gmUserManagerRequest.gmCodeCollection = SingletonMonobehaviourPeer<Main>.GetInstance().gmCodeCollectionDict["RemoveComment"];
                    gmUserManagerRequest.isTrueOrFalse = false;
                    gmUserManagerRequest.DefaultRequest();
                }
            });

            if (!item.isToGmAreaOn) {
                newObject.transform.GetChild(6).GetComponent<Image>().sprite = offSprite;
            } else {
                newObject.transform.GetChild(6).GetComponent<Image>().sprite = onSprite;
            }
            // Same toggle shape, using the MakeUserGM code, driven by isToGmAreaOn.
            newObject.transform.GetChild(6).GetComponent<Button>().onClick.AddListener(() => {
                if (!item.isToGmAreaOn) {
                    item.isToGmAreaOn = true;
                    newObject.transform.GetChild(6).GetComponent<Image>().sprite = onSprite;
                    gmUserManagerRequest.userID = item.userID;
                    gmUserManagerRequest.gmCodeCollection = SingletonMonobehaviourPeer<Main>.GetInstance().gmCodeCollectionDict["MakeUserGM"];
                    gmUserManagerRequest.isTrueOrFalse = true;
                    gmUserManagerRequest.DefaultRequest();
                } else {
                    item.isToGmAreaOn = false;
                    newObject.transform.GetChild(6).GetComponent<Image>().sprite = offSprite;
                    gmUserManagerRequest.userID = item.userID;
                    gmUserManagerRequest.gmCodeCollection = SingletonMonobehaviourPeer<Main>.GetInstance().gmCodeCollectionDict["MakeUserGM"];
                    gmUserManagerRequest.isTrueOrFalse = false;
                    gmUserManagerRequest.DefaultRequest();
                }
            });

            // Kick has no local state: it always sends the KickUser code with true, and the row
            // stays until the list is rebuilt.
            newObject.transform.GetChild(7).GetComponent<Button>().onClick.AddListener(() => {
                gmUserManagerRequest.userID = item.userID;
                gmUserManagerRequest.gmCodeCollection = SingletonMonobehaviourPeer<Main>.GetInstance().gmCodeCollectionDict["KickUser"];
                gmUserManagerRequest.isTrueOrFalse = true;
                gmUserManagerRequest.DefaultRequest();
            });

            // Incremented per item, so the numbering follows gmUserItemList order.
            currentNumber++;
        }
    }

    /// <summary>
    /// Destroys the rows but leaves the list holding them. OnEnter starts a new list before
    /// rebuilding.
    /// </summary>
    private void CloseUserList(List<GameObject> userList) {
        for (int i = 0; i < userList.Count; i++) {
            Destroy(userList[i]);
        }
    }

    public void OnHideButton() {
        UIManager.Instance.PopPanel();
    }

    #region パネルベースの処理
    public void OnEnter() {
        gameObject.SetActive(true);

        // Turns on the rescale in OnGUI; OnExit removes the same method.
        OnSizeValueChangeAction += new System.Action<float, float, GameObject>(OnSizeValueChange);

        userList = new List<GameObject>();
        // Rows are rebuilt from the peer's list on every enter, so toggles made earlier show their
        // flipped state.
        InitUserList(PhotonEnginePeer.GetInstance().gmUserItemList, userList);
    }

    public void OnExit() {
        CloseUserList(userList);

        OnSizeValueChangeAction -= new System.Action<float, float, GameObject>(OnSizeValueChange);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Pausing only hides the panel. The rows and the rescale subscription stay until OnExit.
    /// </summary>
    public void OnPause() {
        gameObject.SetActive(false);
    }

    public void OnResume() {
        gameObject.SetActive(true);
    }
    #endregion
}
