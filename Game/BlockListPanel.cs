/*
 * Shows the player's block list as one row for each entry in PhotonEnginePeer's shared
 * myBlackListList, and lets each row be revoked. OnEnter creates a fresh row list and builds the
 * rows. Each row's button passes the other ID with "RemoveBlackList" to
 * BlackListRequest.DefaultRequest, then drops both the row and the shared entry. OnExit destroys
 * the rows and unsubscribes the resize handler, while OnPause and OnResume only toggle visibility.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class BlockListPanel : MonoBehaviour,IPanelBase
{
    [SerializeField] private Button backButton = null;

    [SerializeField] private Transform gridLayout = null;

    [SerializeField] private GameObject blackItem= null;

    /// <summary>
    /// Holds the rows created by the current opening; OnEnter assigns it, so OnEnter must run
    /// before InitBlackListPanel adds to it.
    /// </summary>
    private List<GameObject> blackItemList=null;

    private BlackListRequest blackListRequest=null;

    [SerializeField] private GameObject sizeChangeEntityMiddle = null;

    private float currentWidth;

    private float currentHight;

    Action<float, float, GameObject> OnSizeValueChangeAction;

    private void OnSizeValueChange(float width, float hight, GameObject gameObject)
    {

        // Scales uniformly by width against a 1920 reference and ignores height, so a 960-wide
        // screen gives 0.5 on both axes.
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(width / 1920, width / 1920, 1);
        
    }

    private void OnGUI()
    {
        ////Screenの幅、高さが前回測定した値から変更されていたら
        if (currentWidth != Screen.width || currentHight != Screen.height)
        {
            // Both stored sizes start at 0, so the first OnGUI call sees a change; the action
            // stays null until OnEnter subscribes.
            OnSizeValueChangeAction?.Invoke(Screen.width, Screen.height, sizeChangeEntityMiddle);

            ////新しい幅、高さを保存する
            currentWidth = Screen.width;
            currentHight = Screen.height;
        }
    }


    
    private void Start()
    {
        // Build index 0 takes BlackListRequest from the cloned home panel, and index 1 takes it
        // from the requests controller object.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            var gameObject = GameObject.Find("HomePanel(Clone)");
            blackListRequest = gameObject.GetComponent<BlackListRequest>();
        }
        else if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            var gameObject = GameObject.Find("RequestsAndEventsController");
            blackListRequest = gameObject.GetComponent<BlackListRequest>();
        }

    }


    public void OnBackButton()
    {
        UIManager.Instance.PopPanel();
    }


    private void InitBlackListPanel()
    {
        foreach(BlackList blackList in SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().myBlackListList)
        { //ブロックリストの中に人がいる時
            var blackTemplate = Instantiate(blackItem, this.gridLayout.position, this.gridLayout.rotation, this.gridLayout);
            blackItemList.Add(blackTemplate);
            blackTemplate.transform.Find("BlockerName(Text)").GetComponent<Text>().text = blackList.playername;
            blackTemplate.transform.Find("PlayerID(Text)").GetComponent<Text>().text = blackList.otherID.ToString();
            // The listener captures this iteration's entry and row, so each button removes only
            // its own row and its own entry from the shared list.
            blackTemplate.transform.Find("Revocation(Button)").GetComponent<Button>().onClick.AddListener(() =>
            {
                blackListRequest.DefaultRequest("RemoveBlackList", blackList.otherID);
                blackItemList.Remove(blackTemplate);
                Destroy(blackTemplate);
                SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().myBlackListList.Remove(blackList);
            });
        }
    }

    private void CloseBlackListPanel()
    {
        for (int i = 0;i < blackItemList.Count; i++)
        {
            Destroy(blackItemList[i]);
        }
    }

    public void OnEnter()
    {
        this.gameObject.SetActive(true);       
        OnSizeValueChangeAction += OnSizeValueChange;
        blackItemList = new List<GameObject>();
        InitBlackListPanel();
    }
    public void OnExit()
    {
        // The rows are destroyed, but the list itself is replaced only by the next OnEnter.
        CloseBlackListPanel();        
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
