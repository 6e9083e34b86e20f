/*
 * Drives the home screen and the panels it opens through a GameSession. Each test logs in first,
 * then presses panel buttons and advances frames. It then checks UI text, the shared
 * PhotonEnginePeer singleton and the operation requests recorded as sent. Server replies are
 * either queued before an action with Answer or delivered after it with game.Respond, so their
 * order against the button press matters.
 */
using System.IO;
using System.Linq;
using Common;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameSession;

public class HomeTests
{
    /// <summary>
    /// The profile values asserted after LogIn are the ones the later tests rely on: 5 coins, 100
    /// points, avatar 1, reaction 1 and one block entry for player 42.
    /// </summary>
    [Fact]
    public void J6_HomeShowsTheProfileLoadsWhatIsOwnedAndOpensEachPanel()
    {
        using (var game = new GameSession())
        {
            game.LogIn();
            var home = Panel<HomePanel>("HomePanel");
            Assert.Equal("Alice", Text(home, "playerNameText"));
            Assert.Equal("5", Text(home, "coinText"));
            Assert.Equal("100", Text(home, "pointText"));
            PhotonEnginePeer peer = PhotonEnginePeer.GetInstance();
            Assert.Equal(new[] { 1 }, peer.myAvatarList);
            Assert.Equal(new[] { 1 }, peer.myReactionList);
            Assert.Equal(42, peer.myBlackListList.Single().otherID);

            // Opening settings must make the home CanvasGroup non-interactable, and the settings
            // back button must restore it, so home is blocked only while that child panel is up.
            home.OnSettingButton();
            Assert.False(home.GetComponent<CanvasGroup>().interactable);
            Panel<SettingPanel>("SettingPanel").OnBackButton();
            Assert.True(home.GetComponent<CanvasGroup>().interactable);
            home.OnFriendListButton();
            Assert.NotNull(Panel<FriendListPanel>("FriendListPanel"));
            // The event button writes the first live event's app ID and channel into the peer
            // before opening avatar selection, the same values J10 reaches by clicking Live01.
            Panel<FriendListPanel>("FriendListPanel").OnHideButton();
            home.OnEventButton();
            Assert.Equal("live01-app", peer.appID);
            Assert.Equal("live01", peer.channelName);
            Assert.NotNull(Panel<SelectAvatarPanel>("SelectAvatarPanel"));
        }
    }

    /// <summary>
    /// Leaving MyInfo with no edits, or with a cancelled picture pick, sends nothing, while several
    /// edits are batched into one ChangeMyInfo request on back and picked pictures survive a
    /// restart.
    /// </summary>
    [Fact]
    public void J7_MyInfoSendsTheChangesOnceOnBackAndPicksPicturesWithTheDialog()
    {
        using (var game = new GameSession())
        {
            game.LogIn();
            Panel<HomePanel>("HomePanel").OnIconButton();
            // Frames let the MyInfo panel opened by the icon button finish building before its
            // fields are read.
            game.Frames();
            var info = Panel<MyInfoPanel>("MyInfoPanel");
            InputField[] fields = Get<InputField[]>(info, "inputFields");
            Assert.Equal(new[] { "Alice", "Tokyo", "Hi" }, fields.Select(f => f.text));
            Assert.Equal("1990-04-01", Text(info, "birthdayText"));
            Assert.Equal("2", Text(info, "friendAmountText"));
            // A null dialog answer acts as a cancelled pick; the icon change then leaves nothing
            // to send, so the following back must not send ChangeMyInfo.
            FileDialog.Answer(null);
            info.OnIconChangeButton();
            info.OnBackButton();
            Assert.Null(LastSent("OpCode_ChangeMyInfo"));

            Panel<HomePanel>("HomePanel").OnIconButton();
            game.Frames();
            string picture = Path.Combine(game.PlayerPath, "picked.png");
            File.WriteAllBytes(picture, Picture(5, 4));
            // The avatar and reaction reply is queued before the icon change because picking a
            // picture triggers that load. The list still reads [1] right after the call and
            // becomes [1, 2] only after the next frames.
            Answer("OpCode_LoadAvatarAndReaction", "Success", "LoadAvatar", "[1,2]", "LoadReaction", "[1]");
            FileDialog.Answer(picture);
            info.OnIconChangeButton();
            Assert.Equal(new[] { 1 }, PhotonEnginePeer.GetInstance().myAvatarList);
            game.Frames();
            Assert.Equal(new[] { 1, 2 }, PhotonEnginePeer.GetInstance().myAvatarList);
            // The picture written above is 5 by 4 pixels, so a width of 5 proves the picked file,
            // not a default sprite, reached the icon.
            Assert.Equal(5, Get<Image>(info, "iconImage").sprite.texture.width);
            FileDialog.Answer(picture);
            info.OnBackgroundChangeButton();
            // A cancelled race car pick must not create RaceCar.png in the streaming assets
            // folder; a real race car pick follows it.
            FileDialog.Answer(null);
            info.OnRaceCarChangeButton();
            Assert.False(File.Exists(Path.Combine(Application.streamingAssetsPath, "RaceCar.png")));
            FileDialog.Answer(picture);
            info.OnRaceCarChangeButton();
            FileDialog.Answer(picture);
            info.OnRacerChangeButton();
            // The name edit and the birthday toggle are sent only on back, together with the
            // pictures picked above.
            fields[0].text = "Alicia";
            Get<Toggle>(info, "birthdayToggle").isOn = true;
            info.OnBackButton();

            var sent = LastSent("OpCode_ChangeMyInfo");
            // Exactly one request despite four picks and two edits. BirthdayNotShow is 1 because
            // the toggle is on, and Comment stays null because that field was not edited.
            Assert.Single(Sent("OpCode_ChangeMyInfo"));
            Assert.Equal("Alicia", Value(sent, "PlayerName"));
            Assert.Equal(1, Value(sent, "BirthdayNotShow"));
            Assert.Null(Value(sent, "Comment"));
            Assert.Equal(File.ReadAllBytes(picture), (byte[])Value(sent, "Icon"));
            // Home shows the new name and the picked background as soon as back is pressed,
            // without any server reply being fed.
            Assert.Equal("Alicia", Text(Panel<HomePanel>("HomePanel"), "playerNameText"));
            Assert.Equal(5, Get<Image>(Panel<HomePanel>("HomePanel"), "backgroundImage").sprite.texture.width);

            // Restarting and logging in again checks that the racer and race car pictures outlive
            // the session: both home and MyInfo show the 5-pixel-wide picked image.
            game.Restart();
            game.LogIn();
            var home = Panel<HomePanel>("HomePanel");
            Assert.Equal(new[] { 5, 5 }, new[] { "racerImage", "raceCarImage" }.Select(image => Get<Image>(home, image).sprite.texture.width));
            home.OnIconButton();
            game.Frames();
            Assert.Equal(new[] { 5, 5 }, new[] { "racerImage", "raceCarImage" }.Select(image => Get<Image>(Panel<MyInfoPanel>("MyInfoPanel"), image).sprite.texture.width));
        }
    }

    /// <summary>
    /// The block row shows the blocked player's name and ID 42 from the login profile. Revocation
    /// sends RemoveBlackList with that ID. Without any reply, the row leaves the grid and the
    /// peer's block list empties.
    /// </summary>
    [Fact]
    public void J9_BlockListRevokeSendsRemoveAndDropsTheRow()
    {
        using (var game = new GameSession())
        {
            game.LogIn();
            Panel<HomePanel>("HomePanel").OnSettingButton();
            Panel<SettingPanel>("SettingPanel").OnBlockListButton();
            game.Frames();
            Transform grid = Find("BlockListPanel(Clone)").transform.Find("GridLayout");
            Transform row = grid.GetChild(0);
            Assert.Equal("Mallory", row.Find("BlockerName(Text)").GetComponent<Text>().text);
            Assert.Equal("42", row.Find("PlayerID(Text)").GetComponent<Text>().text);
            Click(row.Find("Revocation(Button)"));
            // Frames after the click let the row removal take effect before the grid's children
            // are counted.
            game.Frames();
            Assert.Equal(42, Value(LastSent("OpCode_BlackList"), "RemoveBlackList"));
            Assert.Equal(0, grid.childCount);
            Assert.Empty(PhotonEnginePeer.GetInstance().myBlackListList);
        }
    }

    /// <summary>
    /// Only Live01 is held: Live02's background button is disabled and shows its description text
    /// instead. Next stays disabled until a held event is selected.
    /// </summary>
    [Fact]
    public void J10_OnlyHeldLiveEventsCanBeChosen()
    {
        using (var game = new GameSession())
        {
            game.LogIn();
            Panel<HomePanel>("HomePanel").OnNextButton();
            game.Frames();
            var live = Panel<SelectLivePanel>("SelectLivePanel");
            Transform grid = live.transform.Find("GridLayout");
            Assert.Equal(new[] { "Live01", "Live02" }, grid.Cast<Transform>().Select(t => t.name));
            Assert.False(grid.Find("Live02/Background(Image)").GetComponent<Button>().interactable);
            Assert.False(Get<Button>(live, "nextButton").interactable);
            Assert.Equal("Coming soon", grid.Find("Live02/LiveEventDescription(Text)").GetComponent<Text>().text);

            // Selecting Live01 marks it, enables next and writes its app ID and channel into the
            // peer.
            Click(grid.Find("Live01/Background(Image)"));
            Assert.True(grid.Find("Live01/Selected(Image)").gameObject.activeSelf);
            Assert.True(Get<Button>(live, "nextButton").interactable);
            Assert.Equal("live01-app", PhotonEnginePeer.GetInstance().appID);
            Assert.Equal("live01", PhotonEnginePeer.GetInstance().channelName);
        }
    }

    /// <summary>
    /// Unlocking avatar 2 costs 100 points, as the confirmation hint states.
    /// </summary>
    [Fact]
    public void J11_AvatarsUnlockWithPointsAndNextLoadsTheRoom()
    {
        using (var game = new GameSession())
        {
            game.LogIn();
            Panel<HomePanel>("HomePanel").OnEventButton();
            game.Frames();
            var select = Panel<SelectAvatarPanel>("SelectAvatarPanel");
            Transform grid = select.transform.Find("GridLayout");
            Assert.Equal(new[] { "Avatar01", "Avatar02" }, grid.Cast<Transform>().Select(t => t.name));
            Assert.False(grid.Find("Avatar01/Unlock(Button)").gameObject.activeSelf);
            Assert.True(grid.Find("Avatar02/Unlock(Button)").gameObject.activeSelf);

            // Next with no avatar selected stays in scene 0; only after Avatar02 is selected does
            // it load build index 1 and record the avatar's name on the peer.
            select.OnNextButton();
            game.Frames();
            Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);

            Click(grid.Find("Avatar02/Unlock(Button)"));
            Assert.Equal("100を使用してアンロックしますか？", Text(select, "hintInfo"));
            // With 99 points the yes button sends nothing; with exactly 100 it sends a
            // PointCalculate of -100 for avatar 2.
            PhotonEnginePeer.GetInstance().myselfPlayerInfo.Point = 99;
            select.OnYesButton();
            Assert.Null(LastSent("OpCode_PointCalculate"));
            PhotonEnginePeer.GetInstance().myselfPlayerInfo.Point = 100;
            select.OnYesButton();
            var sent = LastSent("OpCode_PointCalculate");
            Assert.Equal(-100, Value(sent, "PointCalculate"));
            Assert.Equal(2, Value(sent, "AvatarID"));
            // The reply's PointCalculate of 0 becomes the player's point total, hides the unlock
            // button and adds avatar 2 to the owned list.
            game.Respond("OpCode_PointCalculate", "Success", "PointCalculate", 0);
            Assert.Equal(0, PhotonEnginePeer.GetInstance().myselfPlayerInfo.Point);
            Assert.False(grid.Find("Avatar02/Unlock(Button)").gameObject.activeSelf);
            Assert.Contains(2, PhotonEnginePeer.GetInstance().myAvatarList);

            grid.Find("Avatar02").GetComponent<Button>().onClick.Invoke();
            Assert.True(grid.Find("Avatar02/Selected(Image)").gameObject.activeSelf);
            select.OnNextButton();
            game.Frames();
            Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            Assert.Equal("Avatar02", PhotonEnginePeer.GetInstance().selectedAvatar);
        }
    }

    /// <summary>
    /// Logging in as a game manager adds a GMAvatar entry to the avatar grid alongside the regular
    /// avatars.
    /// </summary>
    [Fact]
    public void J11_GameManagersAlsoSeeTheirOwnAvatars()
    {
        using (var game = new GameSession())
        {
            game.LogIn(gameManager: true);
            Panel<HomePanel>("HomePanel").OnEventButton();
            game.Frames();
            Assert.NotNull(Find("SelectAvatarPanel(Clone)/GridLayout/GMAvatar"));
        }
    }
}
