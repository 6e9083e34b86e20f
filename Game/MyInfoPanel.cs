/*
 * Shows and edits the local player's profile. OnEnter fills the fields, toggles and icon from
 * PhotonEnginePeer's myselfPlayerInfo, keeps that object in playerInfo, and reloads three images
 * saved on disk. The image buttons open a file dialog while a background thread keeps the peer
 * serviced. Background, racer and race-car pictures are written to files under streaming assets,
 * while a new icon is only staged in memory. OnBackButton compares each field with playerInfo,
 * writes any change into myselfPlayerInfo and ChangeMyInfoRequest, sends one request if anything
 * changed, then swaps to HomePanel.
 */
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class MyInfoPanel : MonoBehaviour, IPanelBase
{
    [SerializeField] private Image iconImage;
    [SerializeField] private Image racerImage;
    [SerializeField] private Image raceCarImage;
    [SerializeField] private Image backgroundImage;
    [SerializeField] private InputField[] inputFields;
    [SerializeField] private Text birthdayText;
    [SerializeField] private Text genderText;
    [SerializeField] private Text friendAmountText;
    [SerializeField] private Toggle birthdayToggle;
    [SerializeField] private Toggle genderToggle;
    [SerializeField] private Toggle birthplaceToggle;
    /// <summary>
    /// This is the same object as myselfPlayerInfo, taken by reference in OnEnter, so
    /// OnBackButton's writes change it too; each field is therefore compared before it is written.
    /// </summary>
    private Common.PlayerInfo playerInfo;
    private ChangeMyInfoRequest changeMyInfoRequest;
    /// <summary>
    /// Result of the most recent file dialog, shared by all four image buttons.
    /// </summary>
    private byte[] binary;
    /// <summary>
    /// A new thread is made on each image button; isAlive is the loop condition it reads.
    /// </summary>
    private Thread thread;
    private bool isAlive;
    /// <summary>
    /// Icon bytes to send. OnEnter sets them from the current icon, a non-empty dialog result
    /// replaces them, and OnExit clears them.
    /// </summary>
    private byte[] tempIcon;

    [SerializeField] private GameObject sizeChangeEntityMiddle;
    private float currentWidth;
    private float currentHight;
    private event Action<float, float, GameObject> OnSizeValueChangeAction;

    /// <summary>
    /// Applies one uniform scale based on width against 1920 pixels; for example, 960 wide gives
    /// 0.5 on x and y.
    /// </summary>
    private void OnSizeValueChange(float width, float hight, GameObject gameObject)
    {
        var rect = gameObject.GetComponent<RectTransform>();
        rect.localScale = new Vector3(width / 1920, width / 1920, 1);
    }

    private void OnGUI()
    {
        // Rescales only between OnEnter and OnExit, while the event has a subscriber; the stored
        // size starts at 0, so the first call always counts as a change.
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
        changeMyInfoRequest = GetComponent<ChangeMyInfoRequest>();
    }

    public void OnBackgroundChangeButton()
    {
        // While the blocking file dialog runs on the main thread, this background thread keeps the
        // peer's connection alive once a second, for as long as isAlive is true. Clearing isAlive after the
        // dialog stops the loop within about a second.
        thread = new Thread(() =>
        {
            while (isAlive)
            {
                PhotonEnginePeer.GetInstance().OnThreadCallService();
                Thread.Sleep(1000);
            }
        })
        { IsBackground = true };
        isAlive = true;
        thread.Start();
        FileManager.OpenExistFile(backgroundImage, out binary, FileManager.FileType.Other);
        FileManager.SaveImage(binary, "Background.png", FileManager.MySaveAndReadPath.streamingAssetsPath);
        isAlive = false;
    }

    /// <summary>
    /// Uses the same keep-alive pattern as the background button; the chosen image is saved as
    /// Racer.png, which OnEnter reads back.
    /// </summary>
    public void OnRacerChangeButton()
    {
        thread = new Thread(() =>
        {
            while (isAlive)
            {
                PhotonEnginePeer.GetInstance().OnThreadCallService();
                Thread.Sleep(1000);
            }
        })
        { IsBackground = true };
        isAlive = true;
        thread.Start();
        FileManager.OpenExistFile(racerImage, out binary, FileManager.FileType.Other);
        FileManager.SaveImage(binary, "Racer.png", FileManager.MySaveAndReadPath.streamingAssetsPath);
        isAlive = false;
    }

    /// <summary>
    /// Uses the same pattern again; the chosen image is saved as RaceCar.png and reloaded in
    /// OnEnter.
    /// </summary>
    public void OnRaceCarChangeButton()
    {
        thread = new Thread(() =>
        {
            while (isAlive)
            {
                PhotonEnginePeer.GetInstance().OnThreadCallService();
                Thread.Sleep(1000);
            }
        })
        { IsBackground = true };
        isAlive = true;
        thread.Start();
        FileManager.OpenExistFile(raceCarImage, out binary, FileManager.FileType.Other);
        FileManager.SaveImage(binary, "RaceCar.png", FileManager.MySaveAndReadPath.streamingAssetsPath);
        isAlive = false;
    }

    public void OnIconChangeButton()
    {
        thread = new Thread(() =>
        {
            while (isAlive)
            {
                PhotonEnginePeer.GetInstance().OnThreadCallService();
                Thread.Sleep(1000);
            }
        }) 
        { IsBackground = true };
        isAlive = true;
        thread.Start();
        // The icon is only staged in tempIcon; it is sent when the panel is left through
        // OnBackButton. A cancelled dialog (an empty array) keeps the staged one.
        FileManager.OpenExistFile(iconImage, out binary, FileManager.FileType.Icon);
        // For example, a picked file of 2048 bytes becomes the staged icon, while a 0-length
        // result leaves the previous tempIcon in place.
        tempIcon = binary.Length > 0 ? binary : tempIcon;
        isAlive = false;
    }

    /// <summary>
    /// Makes field i editable, with an opaque background and dark text; index 0 is the name, 1 the
    /// birthplace and 2 the comment, as OnEnter and OnBackButton use them.
    /// </summary>
    public void OnTextChangeBtn(int i)
    {
        inputFields[i].enabled = true;
        inputFields[i].GetComponent<Image>().color = new Color(255, 255, 255, 255);
        inputFields[i].GetComponentInChildren<Text>().color = new Color(0, 0, 0, 255);
    }

    /// <summary>
    /// Reverses OnTextChangeBtn: the background goes transparent, the text turns light, and the
    /// field is disabled so it only displays its value.
    /// </summary>
    public void OnIFEndEdit(int i)
    {
        inputFields[i].GetComponent<Image>().color = new Color(255, 255, 255, 0);
        inputFields[i].GetComponentInChildren<Text>().color = new Color(255, 255, 255, 255);
        inputFields[i].enabled = false;
    }

    public void OnBackButton()
    {
        bool mark = false;
        // Compares array references, not bytes, so a change is seen only after a dialog staged a
        // new array; with no icon, both sides are null and nothing is sent.
        if (tempIcon != playerInfo.Icon)
        {
            PhotonEnginePeer.GetInstance().myselfPlayerInfo.Icon = tempIcon;
            changeMyInfoRequest.icon = tempIcon;
            mark = true;
        }

        if (inputFields[0].text != playerInfo.PlayerName)
        {
            PhotonEnginePeer.GetInstance().myselfPlayerInfo.PlayerName = inputFields[0].text;
            changeMyInfoRequest.playerName = inputFields[0].text;
            mark = true;
        }
        if (inputFields[1].text != playerInfo.Birthplace)
        {
            PhotonEnginePeer.GetInstance().myselfPlayerInfo.Birthplace = inputFields[1].text;
            changeMyInfoRequest.birthplace = inputFields[1].text;
            mark = true;
        }
        if (inputFields[2].text != playerInfo.Comment)
        {
            PhotonEnginePeer.GetInstance().myselfPlayerInfo.Comment = inputFields[2].text;
            changeMyInfoRequest.comment = inputFields[2].text;
            mark = true;
        }
        // Each toggle maps to a NotShow int, with on as 1 and off as 0.
        int check = birthdayToggle.isOn ? 1 : 0;
        if (check != playerInfo.BirthdayNotShow)
        {
            PhotonEnginePeer.GetInstance().myselfPlayerInfo.BirthdayNotShow = check;
            changeMyInfoRequest.birthdayNotShow = check;
            mark = true;
        }
        check = genderToggle.isOn ? 1 : 0;
        if (check != playerInfo.GenderNotShow)
        {
            PhotonEnginePeer.GetInstance().myselfPlayerInfo.GenderNotShow = check;
            changeMyInfoRequest.genderNotShow = check;
            mark = true;
        }
        check = birthplaceToggle.isOn ? 1 : 0;
        if (check != playerInfo.BirthplaceNotShow)
        {
            PhotonEnginePeer.GetInstance().myselfPlayerInfo.BirthplaceNotShow = check;
            changeMyInfoRequest.birthplaceNotShow = check;
            mark = true;
        }
        // Sends nothing when no field changed, though the panel is swapped for HomePanel either
        // way.
        if (mark)
        {
            changeMyInfoRequest.DefaultRequest();
        }
        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel("HomePanel");
    }

    public void OnEnter()
    {
        gameObject.SetActive(true);
        OnSizeValueChangeAction += OnSizeValueChange;

        for (int i = 0; i < inputFields.Length; i++)
        {
            inputFields[i].enabled = false;
        }

        // If no player info is loaded, the fields keep whatever they showed before.
        playerInfo = PhotonEnginePeer.GetInstance().myselfPlayerInfo;
        if (playerInfo != null)
        {
            if (playerInfo.Icon != null)
            {
                tempIcon = playerInfo.Icon;
                Texture2D tex = new Texture2D(1, 1);
                tex.LoadImage(playerInfo.Icon);
                Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                iconImage.sprite = sprite;
            }
            inputFields[0].text = playerInfo.PlayerName;
            inputFields[1].text = playerInfo.Birthplace;
            inputFields[2].text = playerInfo.Comment;
            // The birthday is shown as four-digit year, month and day joined by dashes.
            birthdayText.text = playerInfo.Birthday.ToString("yyyy-MM-dd");
            genderText.text = playerInfo.Gender;
            friendAmountText.text = playerInfo.FriendAmount.ToString();
            birthdayToggle.isOn = playerInfo.BirthdayNotShow == 1 ? true : false;
            genderToggle.isOn = playerInfo.GenderNotShow == 1 ? true : false;
            birthplaceToggle.isOn = playerInfo.BirthplaceNotShow == 1 ? true : false;
        }
        // Reloaded on every entry, so pictures picked through the image buttons show again on
        // later visits.
        FileManager.ReadImage(backgroundImage, "Background.png", FileManager.MySaveAndReadPath.streamingAssetsPath);
        FileManager.ReadImage(racerImage, "Racer.png", FileManager.MySaveAndReadPath.streamingAssetsPath);
        FileManager.ReadImage(raceCarImage, "RaceCar.png", FileManager.MySaveAndReadPath.streamingAssetsPath);
    }

    public void OnExit()
    {
        // Clearing the staged icon lets the next OnEnter stage it again from myselfPlayerInfo.
        tempIcon = null;
        OnSizeValueChangeAction -= OnSizeValueChange;
        gameObject.SetActive(false);
    }

    public void OnPause()
    {
        // Pausing and resuming only hide and show the panel; edits in the fields and the staged
        // icon are kept.
        gameObject.SetActive(false);
    }

    public void OnResume()
    {
        gameObject.SetActive(true);
    }
}
