/*
 * Walks a player through the room scene: entering, other players' sync, own movement, public and
 * friend chat, friend requests, profile actions, emotions, reactions, game-manager tools, voice,
 * camera, leaving, and settings. Each test opens a `GameSession` in a `using` block. It drives the
 * UI through panel methods or `Click`, injects server events with `game.Raise` and answers
 * requests with `game.Respond`. It then checks outgoing requests through `Sent`, `LastSent` and
 * `Value`. `Frames` and `RunFrame` advance the game loop, and `Until` waits for a condition that
 * may take several frames.
 */
using System;
using System.IO;
using System.Linq;
using agora_gaming_rtc;
using Cinemachine;
using Common;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameSession;

public class RoomTests
{
    /// <summary>
    /// Avatars sit under this parent, each named by its user ID. Tests find a player by that name.
    /// </summary>
    private static Transform Players => Find("PlayerInstanceList").transform;

    /// <summary>
    /// The engine is looked up again on every access, so after a scene change it reflects whatever
    /// `AgoraController` then holds.
    /// </summary>
    private static IRtcEngine Engine => Find("AgoraController").GetComponent<AgoraController>().rtcEngine;

    [Fact]
    public void J12_EnteringTheRoomOpensMainPanelSpawnsTheOwnAvatarAndAsksForTheRoom()
    {
        using (var game = new GameSession())
        {
            // Entering the room is captured so the scene-start log line can be checked.
            string output = Captured(() => game.EnterRoom());
            Assert.Contains("Scene01Start", output);
            Assert.NotNull(Panel<MainPanel>("MainPanel"));
            // `MessageController` has to point at the main panel's public chat text, or later
            // public messages would go nowhere visible.
            Assert.Equal(Find("PublicChatText").GetComponent<Text>(), MessageController.GetInstance().publicChatText);
            Transform me = Players.Find(MyUserID.ToString());
            Assert.Equal("Alice", me.Find(MyUserID + "/Username").GetComponent<Text>().text);
            // The avatar request carries the player as JSON under `SelectedAvatar`. Its custom
            // properties are expected to hold the voice UID that `PhotonEnginePeer` owns.
            var own = JsonConvert.DeserializeObject<PlayerData>((string)Value(LastSent("OpCode_SyncOtherPlayers"), "SelectedAvatar"));
            Assert.Equal("Avatar01", own.Avatar);
            Assert.Equal(PhotonEnginePeer.GetInstance().Uid, own.CustomProperties["agoraVoiceUID"]);
            Assert.NotNull(LastSent("OpCode_OnLine"));
            Assert.Equal("live01", Value(LastSent("OpCode_RTMPStreamingLoad"), "GmCommandChannelName"));
            // No streaming component exists until a game manager sets a stream (see J22).
            Assert.Null(Find("Canvas").GetComponent<RTMPStreaming>());
        }
    }

    [Fact]
    public void J13_OtherPlayersAreSpawnedMovedAnimatedAndRemoved()
    {
        using (var game = new GameSession())
        {
            // The game-manager flag is needed so the managed user list (`gmUserItemList`) is
            // filled as players arrive.
            game.WalkIntoRoom(gameManager: true);
            game.Raise("EventCode_NewPlayer", "SelectedAvatar", JsonConvert.SerializeObject(Other(9, "carol")));
            Assert.NotNull(Players.Find("9"));
            // The room answer repeats player 9, who already came in through the new-player event.
            // Only 8 is added, so there is one "9" object and the managed list keeps arrival
            // order: 9, then 8.
            game.AnswerRoom(Other(9, "carol"), Other(8, "bob"));
            Assert.Equal("BOB", Players.Find("8/8/Username").GetComponent<Text>().text);
            Assert.Single(Players.Cast<Transform>(), t => t.name == "9");
            Assert.Equal(new[] { 9, 8 }, PhotonEnginePeer.GetInstance().gmUserItemList.Select(u => u.userID));

            var moved = Other(8, "bob", 3, 4);
            moved.RotationY = 90;
            moved.AnimationValue_Speed = 1;
            moved.IsJump = true;
            moved.ReactionName = "Wave";
            // One sync event carries position, rotation and animation flags. They land on bob's
            // transform and `Animator`: (3, 4) becomes position (3, 0, 4), and `Wave` becomes an
            // `Animator` bool of that name.
            game.Raise("EventCode_SyncPosition", "PlayerDataList", JsonConvert.SerializeObject(new[] { moved }));
            Transform bob = Players.Find("8");
            Assert.Equal(new Vector3(3, 0, 4), bob.position);
            Assert.Equal(90, bob.eulerAngles.y, 3);
            Assert.Equal(1, bob.GetComponent<Animator>().GetFloat("Speed"));
            Assert.True(bob.GetComponent<Animator>().GetBool("Jump"));
            Assert.True(bob.GetComponent<Animator>().GetBool("Wave"));

            // Going offline removes the avatar object, the `playerDict` entry and the managed list
            // entry. Only carol (9) is left.
            game.Raise("EventCode_PlayerOffLine", "UserID", 8);
            Assert.Null(Players.Find("8"));
            Assert.False(PhotonEnginePeer.GetInstance().playerDict.ContainsKey(8));
            Assert.Equal(new[] { 9 }, PhotonEnginePeer.GetInstance().gmUserItemList.Select(u => u.userID));
        }
    }

    [Fact]
    public void J14_OwnMovementFollowsTheAxesAndIsSent()
    {
        using (var game = new GameSession())
        {
            game.EnterRoom();
            // The first two frames let the own avatar and its input handling start before the axis
            // is set.
            game.Frames(2);
            Transform me = Players.Find(MyUserID.ToString());
            UnityHost.SetAxis("Vertical", 1);
            game.Frames(10);
            // Ten frames with the vertical axis at 1 are expected to move the avatar more than 0.5
            // along z, set `Speed` to 1 and start the footstep audio.
            Assert.True(me.position.z > 0.5f);
            Assert.Equal(1, me.GetComponent<Animator>().GetFloat("Speed"));
            Assert.True(SoundController.GetInstance().GetComponent<AudioSource>().isPlaying);
            // Position and animation sends may arrive frames after the move, so these checks wait
            // rather than assert at once.
            game.Until(() => Sent("OpCode_SyncPosition").Any(s => (float)Value(s, "Z") > 0.1f), "the position sent");
            game.Until(() => Sent("OpCode_SyncAnimation").Any(s => (float)Value(s, "Speed") == 1), "the speed sent");

            UnityHost.SetAxis("Vertical", 0);
            UnityHost.SetAxis("Horizontal", 1);
            Vector3 before = me.position;
            game.Frames(30);
            // The horizontal axis turns the avatar to a yaw of 90° and moves it along x by more
            // than 1 over 30 frames. z stays equal when rounded to whole units.
            Assert.Equal(90, me.eulerAngles.y, 0);
            Assert.True(me.position.x - before.x > 1f);
            Assert.Equal(before.z, me.position.z, 0);
            UnityHost.SetAxis("Horizontal", 0);
            game.Frames();
            // With both axes at 0, the footstep audio is expected to stop after one frame.
            Assert.False(SoundController.GetInstance().GetComponent<AudioSource>().isPlaying);
            Transform reaction = Find("MainPanel(Clone)/GridLayout/1/ReactionClick(Button)").transform;
            Click(reaction);
            game.Frames(2);
            Assert.True(me.GetComponent<Animator>().GetBool("Wave"));
            // After the reaction plays, the clicked flag is reset so the reaction is not played
            // again.
            Assert.False(Panel<MainPanel>("MainPanel").isReactionButtionClicked);
            game.Until(() => Sent("OpCode_SyncAnimation").Any(s => (string)Value(s, "ReactionName") == "Wave"), "the reaction sent");
            // The pause gives any late duplicate send time to arrive before checking that exactly
            // one send has `IsReaction` set.
            System.Threading.Thread.Sleep(100);
            Assert.Single(Sent("OpCode_SyncAnimation"), s => (bool)Value(s, "IsReaction"));
        }
    }

    [Fact]
    public void J15_PublicChatIsSentAndShownOrKeptWhileHidden()
    {
        using (var game = new GameSession())
        {
            // One other player, 8, is present so public messages have a sender avatar for the chat
            // bubble.
            game.EnterRoom(false, Other(8, "bob"));
            Panel<MainPanel>("MainPanel").OnChatButton();
            game.Frames();
            var chat = Panel<MainChatPanel>("MainChatPanel");
            chat.chatInput.text = "hello";
            chat.OnSendButton();
            // `OnSendButton` alone sends nothing here. The message goes out after Return is
            // pressed and frames run.
            Assert.Null(LastSent("OpCode_PublicMessageSend"));
            UnityHost.PressKey(KeyCode.Return);
            for (int i = 0; i < 30; i++) game.Frames();
            // Exactly one public message is sent. It carries the text, a username containing the
            // own name, and the own user ID.
            var sent = Assert.Single(Sent("OpCode_PublicMessageSend"));
            Assert.Equal("hello", Value(sent, "PublicMessage"));
            Assert.Contains("Alice", (string)Value(sent, "Username"));
            Assert.Equal(MyUserID, Value(sent, "UserID"));

            // The incoming message joins the `Username` and `PublicMessage` parameters into one
            // chat line. It goes to the chat panel, the main panel text and a bubble above sender
            // 8.
            game.Raise("EventCode_PublicMessage", "Username", "Bob: ", "PublicMessage", "hi all", "UserID", 8);
            Assert.Equal("Bob: hi all", chat.publicChannelChatText.text);
            Assert.Equal("Bob: hi all", MessageController.GetInstance().publicChatText.text);
            Transform bubble = Players.Find("8/PublicChatText");
            Assert.True(bubble.gameObject.activeSelf);
            Assert.Equal("hi all", bubble.GetComponent<Text>().text);
            // While the bubble shows, the sender's name label is hidden. Once the bubble times out
            // the label returns.
            Assert.False(Players.Find("8/8/Username").gameObject.activeSelf);
            game.Until(() => !bubble.gameObject.activeSelf, "the bubble hidden");
            Assert.True(Players.Find("8/8/Username").gameObject.activeSelf);
            // A new message reuses the same bubble object and replaces its text.
            game.Raise("EventCode_PublicMessage", "Username", "Bob: ", "PublicMessage", "again", "UserID", 8);
            Assert.Equal("again", bubble.GetComponent<Text>().text);

            // With the chat panel hidden, incoming lines collect in `tempPublicChannelChatText`.
            // Reopening the panel shows earlier and held lines joined in order.
            chat.OnHideButton();
            game.Raise("EventCode_PublicMessage", "Username", "Bob: ", "PublicMessage", "later", "UserID", 8);
            Assert.Equal("Bob: later", MessageController.GetInstance().tempPublicChannelChatText.ToString());
            Panel<MainPanel>("MainPanel").OnChatButton();
            Assert.Equal("Bob: hi allBob: againBob: later", Panel<MainChatPanel>("MainChatPanel").publicChannelChatText.text);

            // Setting `message` to 0 is expected to stop incoming public messages from reaching
            // the chat text.
            GameManager.GetInstance().settingData.message = 0;
            game.Raise("EventCode_PublicMessage", "Username", "Bob: ", "PublicMessage", "dropped", "UserID", 8);
            Assert.DoesNotContain("dropped", MessageController.GetInstance().publicChatText.text);
        }
    }

    [Fact]
    public void J16_FriendListShowsStatesAndUnreadChatsAndSendsMessages()
    {
        using (var game = new GameSession())
        {
            game.EnterRoom();
            // An unread friend message raises `messageCount` to 1. Opening the friend list resets
            // it to 0.
            game.Raise("EventCode_FriendMessageReceive", "FriendMessage", "\nBob: hello", "Friendname", "bob");
            Assert.Equal(1, MessageController.GetInstance().messageCount);
            Panel<MainPanel>("MainPanel").OnFriendListButton();
            game.Frames();
            var friends = Panel<FriendListPanel>("FriendListPanel");
            // The first two items are taken as bob and carol. Child 1 holds the name, child 2 the
            // state label and child 3 the message icon.
            Transform bob = friends.friendItemList[0].transform, carol = friends.friendItemList[1].transform;
            Assert.Equal("Bob", bob.GetChild(1).GetComponent<Text>().text);
            Assert.Equal("接続中", bob.GetChild(2).GetComponent<Text>().text);
            Assert.Equal("オフライン", carol.GetChild(2).GetComponent<Text>().text);
            // An offline friend's item is drawn at half opacity.
            Assert.Equal(0.5f, carol.GetComponent<CanvasGroup>().alpha);
            // The first icon marks unread messages. Opening the chat switches it to the second
            // icon.
            Assert.Same(friends.messageIcons[0], bob.GetChild(3).GetComponent<Image>().sprite);
            Assert.Equal(0, MessageController.GetInstance().messageCount);

            Click(bob.GetChild(3));
            Assert.True(friends.friendChatPanel.activeSelf);
            Assert.Equal("\nBob: hello", friends.friendChannelChatText.text);
            Assert.Same(friends.messageIcons[1], bob.GetChild(3).GetComponent<Image>().sprite);
            friends.messageInput.text = "hi bob";
            // The sent message is expected to end with the typed text, and the stored history for
            // bob keeps it.
            friends.OnSendButton();
            var sent = LastSent("OpCode_FriendMessageSend");
            Assert.Equal("bob", Value(sent, "Friendname"));
            Assert.EndsWith("hi bob", (string)Value(sent, "FriendMessage"));
            game.Raise("EventCode_FriendMessageReceive", "FriendMessage", "\nBob: how are you", "Friendname", "bob");
            Assert.EndsWith("how are you", friends.friendChannelChatText.text);
            Assert.Contains("hi bob", MessageController.GetInstance().friendMessageDictionary["bob"].friendMessage.ToString());

            // Offline and online events flip the state labels in place on the existing items.
            game.Raise("EventCode_FriendOffLine", "FriendOffLineInform", "bob");
            Assert.Equal("オフライン", bob.GetChild(2).GetComponent<Text>().text);
            game.Raise("EventCode_FriendOnLine", "FriendOnLineInform", "carol");
            Assert.Equal("接続中", carol.GetChild(2).GetComponent<Text>().text);
            // Answering the online request with a new friend list keeps bob's stored history and
            // adds an entry for dave.
            game.Respond("OpCode_OnLine", "Success", "ReadFriendList", JsonConvert.SerializeObject(new[] { new Friend { friendname = "bob" }, new Friend { friendname = "dave" } }));
            Assert.Contains("hi bob", MessageController.GetInstance().friendMessageDictionary["bob"].friendMessage.ToString());
            Assert.True(MessageController.GetInstance().friendMessageDictionary.ContainsKey("dave"));
        }
    }

    [Fact]
    public void J17_FriendRequestsAreSentCountedAnsweredAndAgreedOnesAdded()
    {
        using (var game = new GameSession())
        {
            game.EnterRoom();
            Panel<MainPanel>("MainPanel").OnFriendListButton();
            game.Frames();
            var friends = Panel<FriendListPanel>("FriendListPanel");
            // With an empty name field, `AddFriend` sends nothing.
            friends.AddFriend();
            Assert.Null(LastSent("OpCode_AddFriend"));
            friends.addFriendInput.text = "dave";
            friends.selfInfoInput.text = "met at the live";
            friends.AddFriend();
            Assert.Equal("dave", Value(LastSent("OpCode_AddFriend"), "NewFriendname"));
            // Each response code sets its own hint message on the friend panel.
            game.Respond("OpCode_AddFriend", "Authenticating");
            Assert.Equal("フレンド申請を送信しました", friends.hintMessage.text);
            game.Respond("OpCode_AddFriend", "Non_existent");
            Assert.Equal("該当のフレンドが見つかりません", friends.hintMessage.text);
            friends.OnHideButton();

            // The same request from erin arrives twice. The main panel's message button is still
            // expected to show a count of 1.
            game.Raise("EventCode_AddFriend", "NewFriendname", "erin", "SelfInfo", "hello");
            game.Raise("EventCode_AddFriend", "NewFriendname", "erin", "SelfInfo", "hello");
            game.Frames();
            var main = Panel<MainPanel>("MainPanel");
            Assert.Equal("新着フレンド申請1件", Get<Button>(main, "messageButton").GetComponentInChildren<Text>().text);
            main.OnMessageButton();
            game.Frames();
            Transform row = Find("FriendApplyMessagePanel(Clone)/GridLayout").transform.GetChild(0);
            Assert.Equal("erinさんからフレンド申請が来ています", row.GetChild(0).GetComponent<Text>().text);
            // Child 2 of the request row is the accept button. Accepting sends `Agreed` and sets
            // the pending request count back to 0.
            Click(row.GetChild(2));
            Assert.Equal("Agreed", Value(LastSent("OpCode_AddFriendResult"), "AddFriendResult"));
            Assert.Equal(0, MessageController.GetInstance().friendApplyCount);

            // The result event is raised with this return-code value as a raw parameter key, taken
            // from the Lua-side table `returnCodeDict` that the other test file checks against the
            // enum.
            byte agreedKey = (byte)Main.GetInstance().returnCodeDict["AgreedOrDeclined"];
            // An agreed result carrying a `Friend` JSON adds erin to the friend state list and
            // opens a message history for her.
            game.Raise("EventCode_AddFriendResult", agreedKey, "Agreed", "AddFriendSuccess", JsonConvert.SerializeObject(new Friend { friendID = 10, friendname = "erin", playername = "Erin", friendState = 1 }));
            Assert.Contains(PhotonEnginePeer.GetInstance().friendStateDataList, f => f.friendname == "erin");
            Assert.True(MessageController.GetInstance().friendMessageDictionary.ContainsKey("erin"));
        }
    }

    [Fact]
    public void J18_AnotherPlayersInfoIsShownAndCanBeBlockedReportedAndAsked()
    {
        using (var game = new GameSession())
        {
            game.EnterRoom(false, Other(8, "bob"));
            // A right click while pointing at bob's avatar model requests his profile by user ID.
            UnityHost.PointAt(Players.Find("8/8").gameObject);
            UnityHost.PressKey(KeyCode.Mouse1);
            game.Frames();
            Assert.Equal(8, Value(LastSent("OpCode_LoadOtherInfo"), "UserID"));
            PlayerInfo bobInfo = Profile(8, "Bob");
            // With the birthday hidden flag set to 1, the birthday text is expected to be empty.
            // The other fields and the 6-pixel-wide icon are still shown.
            bobInfo.BirthdayNotShow = 1;
            game.Respond("OpCode_LoadOtherInfo", "Success", "OtherUserInfo", JsonConvert.SerializeObject(bobInfo), "Icon", Picture(6, 6));
            var info = Panel<UserInfoPanel>("UserInfoPanel");
            Assert.Equal("Bob", Text(info, "playerNameText"));
            Assert.Equal("8", Text(info, "playerIDText"));
            Assert.Equal("", Text(info, "birthdayText"));
            Assert.Equal("Tokyo", Text(info, "birthplaceText"));
            Assert.Equal(6, Get<Image>(info, "icon").sprite.texture.width);

            info.OnBlockButton();
            var block = Panel<BlockPanel>("BlockPanel");
            Assert.Equal("Bobさんを本当にブロックしますか?", Text(block, "usernameText"));
            // Confirming the block sends bob's ID, adds him to the own block list and drops him
            // from the friend state list. The info panel becomes interactable again.
            block.OnYesButton();
            Assert.Equal(8, Value(LastSent("OpCode_BlackList"), "AddBlackList"));
            Assert.Contains(PhotonEnginePeer.GetInstance().myBlackListList, b => b.otherID == 8);
            Assert.DoesNotContain(PhotonEnginePeer.GetInstance().friendStateDataList, f => f.friendID == 8);
            Assert.True(info.GetComponent<CanvasGroup>().interactable);

            info.OnReportButton();
            var report = Panel<ReportPanel>("ReportPanel");
            // Ticking the second toggle is expected to record exactly one reason line in
            // `reportCollection`.
            Get<Toggle[]>(report, "toggles")[1].isOn = true;
            report.OnYesButton();
            Assert.Equal("B:暴言\n", Get<string>(report, "reportCollection"));
            Assert.NotNull(Panel<ReportedPanel>("ReportedPanel"));
            Panel<ReportedPanel>("ReportedPanel").OnHideButton();

            info.OnFriendApplyButton();
            var apply = Panel<FriendApplyFromUserInfoPanel>("FriendApplyFromUserInfoPanel");
            Type(apply, "commentInputField", "let's be friends");
            // The request made from the profile carries bob's ID and the typed comment.
            apply.OnYesButton();
            var sent = LastSent("OpCode_AddFriend");
            Assert.Equal(8, Value(sent, "NewFriendID"));
            Assert.Equal("let's be friends", Value(sent, "SelfInfo"));
            info.OnHideButton();
            Assert.Null(Panel<UserInfoPanel>("UserInfoPanel"));
        }
    }

    [Fact]
    public void J19_EmotionsCheckPointsAreSentShownAndCooledDown()
    {
        using (var game = new GameSession())
        {
            // The first frame lets the room finish loading before the emotions panel opens.
            game.EnterRoom(false, Other(8, "bob"));
            game.Frames();
            Panel<MainPanel>("MainPanel").OnEmotionButton();
            game.Frames();
            var emotions = Panel<EmotionsPanel>("EmotionsPanel");
            Transform grid = emotions.transform.Find("GridLayout");
            // The panel is expected to list two emotions, named 1 and 2.
            Assert.Equal(new[] { "1", "2" }, grid.Cast<Transform>().Select(t => t.name));

            // A balance of 20 is below the 30 cost of emotion 2, so the hint panel opens instead
            // of the confirm text.
            PhotonEnginePeer.GetInstance().myselfPlayerInfo.Point = 20;
            Click(grid.Find("2"));
            Assert.True(Get<GameObject>(emotions, "hintPanel").activeSelf);
            PhotonEnginePeer.GetInstance().myselfPlayerInfo.Point = 100;
            Click(grid.Find("2"));
            Assert.Equal("30を消費して", Text(emotions, "pointText"));
            Assert.Equal("Heartを出しますか？", Text(emotions, "itemNameText"));
            // Confirming sends emotion 2 with a 5-second wait and a point change of -30. The
            // response of 70 (100 − 30) shows on the main panel.
            emotions.OnYesButton();
            var sent = LastSent("OpCode_EmotionSend");
            Assert.Equal(2, Value(sent, "Emotion"));
            Assert.Equal(5, Value(sent, "EmotionWaitTime"));
            Assert.Equal(-30, Value(LastSent("OpCode_PointCalculate"), "PointCalculate"));
            game.Respond("OpCode_PointCalculate", "Success", "PointCalculate", 70);
            Assert.Equal("70", Text(Panel<MainPanel>("MainPanel"), "pointText"));

            // A second emotion during the 5-second wait sends nothing. About 6 seconds of frames
            // (6 × 1.01) end the wait and the pool is ready again.
            emotions.OnEmotionButton(1, 3);
            Assert.Single(Sent("OpCode_EmotionSend"));
            for (int i = 0; i < 6; i++) UnityHost.RunFrame(1.01f);
            Assert.True(EmotionObjectPool.GetInstance().isReady);

            // Another player's emotion shows a pooled clone under that player. After 4 seconds,
            // past its 3-second wait time, it is hidden and moved back to the pool parent.
            game.Raise("EventCode_Emotion", "Emotion", 1, "EmotionWaitTime", 3, "UserID", 8);
            Transform bubble = Players.Find("8/EmotionPosition").GetChild(0);
            Assert.Equal("1(Clone)", bubble.name);
            Assert.True(bubble.gameObject.activeSelf);
            for (int i = 0; i < 4; i++) UnityHost.RunFrame(1f);
            Assert.False(bubble.gameObject.activeSelf);
            Assert.Same(Find("ObjectPoolList").transform, bubble.parent);

            // Hiding the panel is expected to clear the emotion grid.
            emotions.OnHideButton();
            game.Frames();
            Assert.Equal(0, grid.childCount);
        }
    }

    [Fact]
    public void J20_ReactionsPlayStartTheSharedCoolDownAndUnlockWithPoints()
    {
        using (var game = new GameSession())
        {
            game.EnterRoom();
            var main = Panel<MainPanel>("MainPanel");
            Transform grid = main.transform.Find("GridLayout");
            // Reaction 1 starts unlocked. Reaction 2 still shows its unlock button.
            Assert.Equal("Wave", grid.Find("1/ReactionInfo(Text)").GetComponent<Text>().text);
            Assert.False(grid.Find("1/Unlock(Button)").gameObject.activeSelf);
            Assert.True(grid.Find("2/Unlock(Button)").gameObject.activeSelf);

            // Playing reaction 1 starts a cool-down shown on every reaction slot, including slot
            // 2. About 4 seconds of frames clear it.
            Click(grid.Find("1/ReactionClick(Button)"));
            Assert.Equal("Wave", main.sendReactionName);
            Assert.True(grid.Find("2/CoolingTime(Image)").gameObject.activeSelf);
            for (int i = 0; i < 4; i++) UnityHost.RunFrame(1f);
            Assert.False(grid.Find("1/CoolingTime(Image)").gameObject.activeSelf);

            Click(grid.Find("2/Unlock(Button)"));
            Assert.Equal("50を使用してアンロックしますか？", Text(main, "hintInfo"));
            // The unlock costs 50, so a balance of 49 sends nothing. At 100 it sends -50 for
            // reaction 2, and the response of 50 hides the unlock button.
            PhotonEnginePeer.GetInstance().myselfPlayerInfo.Point = 49;
            main.OnYesButton();
            Assert.Null(LastSent("OpCode_PointCalculate"));
            PhotonEnginePeer.GetInstance().myselfPlayerInfo.Point = 100;
            main.OnYesButton();
            var sent = LastSent("OpCode_PointCalculate");
            Assert.Equal(2, Value(sent, "ReactionID"));
            Assert.Equal(-50, Value(sent, "PointCalculate"));
            game.Respond("OpCode_PointCalculate", "Success", "PointCalculate", 50);
            Assert.Equal("50", Text(main, "pointText"));
            Assert.False(grid.Find("2/Unlock(Button)").gameObject.activeSelf);
        }
    }

    [Fact]
    public void J21_GameManagersToggleEachUsersCodesAndTheVoiceEventShowsTheMic()
    {
        using (var game = new GameSession())
        {
            // Only game managers get the command button. bob (8) fills the first row of the
            // managed user list.
            game.EnterRoom(gameManager: true, Other(8, "bob"));
            var main = Panel<MainPanel>("MainPanel");
            Assert.True(Get<Button>(main, "gmCommandButton").gameObject.activeSelf);
            main.OnGMCommandButton();
            game.Frames();
            Transform row = Find("GmUsersManagerPanel(Clone)/GridLayout").transform.GetChild(0);
            // The ID column is expected to be zero-padded to three digits.
            Assert.Equal("001", row.GetChild(0).GetComponent<Text>().text);
            Assert.Equal("bob", row.GetChild(1).GetComponent<Text>().text);
            // Child 3 toggles voice for the row's user. The first click sends true and the second
            // false. Child 7 sends the kick code.
            Click(row.GetChild(3));
            var sent = LastSent("OpCode_GmCommandUserManager");
            Assert.Equal(Main.GetInstance().gmCodeCollectionDict["Voice"], Value(sent, "GmCommandUserManager"));
            Assert.Equal(8, Value(sent, "UserID"));
            Assert.Equal(true, Value(sent, "IsTrueOrFalse"));
            Click(row.GetChild(3));
            Assert.Equal(false, Value(LastSent("OpCode_GmCommandUserManager"), "IsTrueOrFalse"));
            Click(row.GetChild(7));
            Assert.Equal(Main.GetInstance().gmCodeCollectionDict["KickUser"], Value(LastSent("OpCode_GmCommandUserManager"), "GmCommandUserManager"));

            GameObject mic = Get<Button>(main, "micButton").gameObject;
            // A voice event aimed at this client hides the mic button when false and shows it when
            // true.
            game.Raise("EventCode_GmCommandUserManager", "GmCommandUserManager", Main.GetInstance().gmCodeCollectionDict["Voice"], "IsTrueOrFalse", false);
            Assert.False(mic.activeSelf);
            game.Raise("EventCode_GmCommandUserManager", "GmCommandUserManager", Main.GetInstance().gmCodeCollectionDict["Voice"], "IsTrueOrFalse", true);
            Assert.True(mic.activeSelf);
        }
    }

    [Fact]
    public void J22_GameManagersFireEffectsAndSetAndRemoveTheStream()
    {
        using (var game = new GameSession())
        {
            game.EnterRoom(gameManager: true);
            Panel<MainPanel>("MainPanel").OnGmEffectsButton();
            game.Frames();
            var effects = Panel<GmCommandEffectsPanel>("GmCommandEffectsPanel");
            Transform grid = effects.transform.Find("GridLayout");
            Assert.Equal(new[] { "OpenningFirework", "WinnerFirework" }, grid.Cast<Transform>().Select(t => t.name));
            Click(grid.Find("WinnerFirework"));
            Assert.Equal("WinnerFirework", Value(LastSent("OpCode_GmCommandGameEffect"), "FireworksName"));
            game.Raise("EventCode_GmCommandGameEffect", "FireworksName", "WinnerFirework");
            // The same effect arrives twice, but only one clone is expected under
            // `EffectGameObjectList`.
            game.Raise("EventCode_GmCommandGameEffect", "FireworksName", "WinnerFirework");
            Assert.Equal(new[] { "WinnerFirework(Clone)" }, Find("EffectGameObjectList").transform.Cast<Transform>().Select(t => t.name));

            Type(effects, "streamingURLInputField", "rtmp://127.0.0.1/live");
            Type(effects, "broadcasterUIDInputField", "1234");
            // The stream request carries the typed broadcaster UID and an app ID that the test
            // expects to be "live01-app".
            effects.OnRTMPInfoSendButton();
            var sent = LastSent("OpCode_GmCommandRTMPStreaming");
            Assert.Equal("1234", Value(sent, "GmCommandBroadcasterUID"));
            Assert.Equal("live01-app", Value(sent, "GmCommandAppID"));
            // Setting the stream adds the streaming component and a video view for UID 1234, and
            // unmutes that remote video.
            game.Raise("EventCode_GmCommandRTMPStreaming", "GmCommandStreamingURL", "rtmp://127.0.0.1/live", "GmCommandBroadcasterUID", "1234");
            Assert.NotNull(Find("Canvas").GetComponent<RTMPStreaming>());
            Assert.Equal(1234u, Find("Canvas/VideoView1234").GetComponent<VideoSurface>().Uid);
            Assert.False(Engine.RemoteVideoMuted[1234]);

            // Removing the stream sends the same UID. The same event then removes the component
            // and view and mutes that remote audio.
            effects.OnRTMPInfoRemoveButton();
            Assert.Equal("1234", Value(LastSent("OpCode_GmCommandRTMPStreaming"), "GmCommandBroadcasterUID"));
            game.Raise("EventCode_GmCommandRTMPStreaming", "GmCommandStreamingURL", "rtmp://127.0.0.1/live", "GmCommandBroadcasterUID", "1234");
            Assert.Null(Find("Canvas").GetComponent<RTMPStreaming>());
            Assert.Null(Find("Canvas/VideoView1234"));
            Assert.True(Engine.RemoteAudioMuted[1234]);
        }
    }

    [Fact]
    public void J23_VoiceJoinsWithTheSavedVolumesTalksOnlyWhilePushedAndPlacesOtherVoices()
    {
        using (var game = new GameSession())
        {
            // Settings are written before entering so the room loads them: mic 35 and overall 70
            // become the engine's recording and playback volumes.
            var saved = new SettingData { friendRequest = 1, message = 1, characterName = 1, allVolume = 70, micVolume = 35, streamingVolume = 60, seVolume = 60, viewAngle = 60 };
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "settingData.fun"), JsonConvert.SerializeObject(saved));
            // Each other player carries an Agora UID so that voice positions can be looked up by
            // UID later.
            game.EnterRoom(gameManager: true, Other(8, "bob", agoraUid: "555"), Other(9, "carol", agoraUid: "556"));
            Assert.Equal("live01", Engine.ChannelName);
            Assert.Equal(35, Engine.RecordingSignalVolume);
            Assert.Equal(70, Engine.PlaybackSignalVolume);
            // The local mic starts off and each push toggles it.
            Assert.False(Engine.LocalAudioEnabled);
            var mic = Find("MainPanel(Clone)/SizeChangeEntityTop/MicButton").GetComponent<MicController>();
            mic.OnTalkButton();
            Assert.True(Engine.LocalAudioEnabled);
            mic.OnTalkButton();
            Assert.False(Engine.LocalAudioEnabled);
            mic.OnTalkButton();
            // A voice-off event from a game manager turns the mic off even while it is pushed.
            game.Raise("EventCode_GmCommandUserManager", "GmCommandUserManager", Main.GetInstance().gmCodeCollectionDict["Voice"], "IsTrueOrFalse", false);
            Assert.False(Engine.LocalAudioEnabled);

            // bob at x = 4 is expected to get pan 1 and gain 60. carol at x = −20 is expected to
            // get pan −1 and gain 0.
            game.Raise("EventCode_SyncPosition", "PlayerDataList", JsonConvert.SerializeObject(new[] { Other(8, "bob", x: 4), Other(9, "carol", x: -20) }));
            game.Frames(2);
            var bob = Engine.GetAudioEffectManager().RemoteVoicePositions[555];
            Assert.Equal(1, bob.Key, 3);
            Assert.Equal(60, bob.Value, 3);
            var carol = Engine.GetAudioEffectManager().RemoteVoicePositions[556];
            Assert.Equal(-1, carol.Key, 3);
            Assert.Equal(0, carol.Value, 3);
        }
    }

    [Fact]
    public void J24_CameraTakesItsFieldOfViewFromTheSettingsTurnsOnlyWhileDraggingAndTagsFaceIt()
    {
        using (var game = new GameSession())
        {
            game.EnterRoom(false, Other(8, "bob"));
            game.Frames(2);
            var freeLook = Find("UserCamera").GetComponent<CinemachineFreeLook>();
            // The shared camera's field of view is 60. The test expects that value to come from
            // the settings.
            Assert.Equal(60, freeLook.m_Lens.FieldOfView);
            var rig = Players.Find(MyUserID + "/CM FreeLook1").GetComponent<CinemachineFreeLook>();
            // Holding the left button gives the own rig axis speeds (100, 1) and hides the cursor.
            // Releasing it sets the x speed to 0 and shows the cursor again.
            UnityHost.HoldKey(KeyCode.Mouse0, true);
            game.Frames();
            Assert.Equal(100, rig.m_XAxis.m_MaxSpeed);
            Assert.Equal(1, rig.m_YAxis.m_MaxSpeed);
            Assert.False(Cursor.visible);
            UnityHost.HoldKey(KeyCode.Mouse0, false);
            game.Frames();
            Assert.Equal(0, rig.m_XAxis.m_MaxSpeed);
            Assert.True(Cursor.visible);
            // Only the own avatar gets a free-look rig.
            Assert.Null(Players.Find("8/CM FreeLook1"));

            // With the camera moved to x = 10, the other player's model is expected to turn toward
            // it, so its forward vector points to −x.
            Find("UserCamera").transform.position = new Vector3(10, 0, 0);
            game.Frames();
            Vector3 facing = Players.Find("8/8").rotation * Vector3.forward;
            Assert.Equal(-1, facing.x, 3);
        }
    }

    [Fact]
    public void J25_LeavingSendsQuitLeavesVoiceAndReturnsToHome()
    {
        using (var game = new GameSession())
        {
            game.EnterRoom();
            IRtcEngine engine = Engine;
            // Going back sends the offline request and leaves the voice channel. It also removes
            // the voice, player and camera handlers from the setting-change event.
            Panel<MainPanel>("MainPanel").OnBackButton();
            Assert.Equal(MyUserID, Value(LastSent("OpCode_OffLine"), "UserID"));
            Assert.False(engine.InChannel);
            Assert.DoesNotContain(GameManager.GetInstance().onSettingValueChange.GetInvocationList(), d => d.Target is AgoraController || d.Target is PlayerController || d.Target is CameraLookAt);
            game.Frames(2);
            // After two frames the scene at index 0 is active with the home panel, and the player
            // dictionary is empty.
            Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            Assert.NotNull(Panel<HomePanel>("HomePanel"));
            Assert.Null(Panel<LoginPanel>("LoginPanel"));
            Assert.Empty(PhotonEnginePeer.GetInstance().playerDict);
            // A friend event after leaving must not log an error, though the room's panels are
            // gone.
            Assert.DoesNotContain("Error", Captured(() => game.Raise("EventCode_FriendOnLine", "FriendOnLineInform", "bob")));
        }
    }

    [Fact]
    public void J8_EachSettingIsWrittenNotifiedAndSavedOnExit()
    {
        using (var game = new GameSession())
        {
            game.EnterRoom();
            game.Frames(2);
            Panel<MainPanel>("MainPanel").OnSettingButton();
            var setting = Panel<SettingPanel>("SettingPanel");
            Assert.Equal("ON", Text(setting, "characterNameOnOrOff"));
            Get<Slider>(setting, "characterNameSlider").value = 0;
            // Each setting is written by setting the slider first, then calling the handler with
            // the setting's name.
            setting.OnBasicSetting("CharacterName");
            Assert.False(Players.Find(MyUserID + "/" + MyUserID + "/Username").gameObject.activeSelf);

            setting.ChangeTab(1);
            // The overall volume is expected to start at 60%.
            Assert.Equal("60%", Text(setting, "allVolumeText"));
            Get<Slider>(setting, "allVolumeSlider").value = 50;
            setting.OnSoundSetting("AllVolume");
            Get<Slider>(setting, "micVolumeSlider").value = 30;
            setting.OnSoundSetting("MicVolume");
            Get<Slider>(setting, "seVolumeSlider").value = 80;
            setting.OnSoundSetting("SEVolume");
            Assert.Equal(50, Engine.PlaybackSignalVolume);
            Assert.Equal(30, Engine.RecordingSignalVolume);
            // The effects volume is 0.8 × 0.5 = 0.4, from 80% effects at 50% overall.
            Assert.Equal(0.4f, SoundController.GetInstance().GetComponent<AudioSource>().volume, 3);

            setting.ChangeTab(2);
            Get<Slider>(setting, "viewAngleSlider").value = 45;
            setting.OnOperationSetting("ViewAngle");
            Assert.Equal(45, Find("UserCamera").GetComponent<CinemachineFreeLook>().m_Lens.FieldOfView);

            // Leaving the setting panel saves the file, which holds all five changed values.
            setting.OnBackButton();
            var saved = JsonConvert.DeserializeObject<SettingData>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "settingData.fun")));
            Assert.Equal(new[] { 0, 50, 30, 80, 45 }, new[] { saved.characterName, saved.allVolume, saved.micVolume, saved.seVolume, saved.viewAngle });
        }
    }
}
