/*
 * Drives one run of the game for a test. The constructor resets every static of the game and
 * points the player's folders at a fresh temporary folder. It registers the first screens, the UI
 * panel prefabs, the bundle objects and the room scene, optionally installs the repository's
 * assets, and starts an AssetServer whose URL it puts in an environment variable. Tests then
 * advance frames with Frames or Until, and act on panels with Find, Panel, Type and Click. They
 * play the game server with Respond, Answer and Raise, which turn names into codes through the
 * game's Main dictionaries and queue messages on the Photon peer. Dispose stops the server, resets
 * the host and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Cinemachine;
using Common;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One run of the game for a test: fresh player folders, a local asset server, the scenes and
/// prefabs built as the built game holds them, and the game server's side played through the
/// Photon stand-in.
/// </summary>
public sealed class GameSession : IDisposable
{
    /// <summary>
    /// Found once per test process by walking up from the test binaries' folder.
    /// </summary>
    public static readonly string RepoRoot = FindRepoRoot();
    /// <summary>
    /// A new Guid gives each session its own folder; Restart keeps it, so files survive a restart.
    /// </summary>
    public readonly string PlayerPath = Path.Combine(Path.GetTempPath(), "client-test-" + Guid.NewGuid().ToString("N"));
    public readonly AssetServer Server;
    /// <summary>
    /// The player's own user ID, used by Profile and as the first entry of AnswerRoom's player
    /// list.
    /// </summary>
    public const int MyUserID = 7;

    public GameSession(bool installAssets = true, string serverRoot = null)
    {
        // Restart must come first: it resets the host and then sets the paths that the next two
        // lines create and fill.
        Restart();
        Directory.CreateDirectory(Application.persistentDataPath);
        // The assets are copied into PlayerPath/StreamingAssets, the streaming assets path that
        // Restart set.
        if (installAssets) CopyFolder(Path.Combine(RepoRoot, "StreamingAssetsWIN"), Application.streamingAssetsPath);
        // With no serverRoot, the repository root is served, so the URL below reaches the
        // repository's own StreamingAssetsWIN.
        Server = new AssetServer(serverRoot ?? RepoRoot);
        // Set only after the server has started, because the URL contains the port it picked.
        Environment.SetEnvironmentVariable("COMPANY_DOWNLOAD_PATH", Server.Url + "StreamingAssetsWIN/");
        Environment.SetEnvironmentVariable("PHOTON_SERVER_ADDRESS", "127.0.0.1:5055");
    }

    /// <summary>A new start of the game, as after quitting: the player's folders stay.</summary>
    public void Restart()
    {
        // ResetStatics calls UnityHost.Reset, which drops every registration. It therefore runs
        // before the paths, screens, panels and room are registered again.
        ResetStatics();
        UnityHost.SetPaths(PlayerPath, Path.Combine(PlayerPath, "StreamingAssets"), Path.Combine(PlayerPath, "PersistentData"));
        Program.RegisterFirstScreens();
        RegisterPanels();
        RegisterRoom();
    }

    public void Dispose()
    {
        // Character01Controller's sync thread sends a change within 30 ms; it ends its last send
        // before the statics it reads go.
        System.Threading.Thread.Sleep(100);
        Server.Dispose();
        UnityHost.Reset();
        try
        {
            // An IOException while deleting is swallowed; the folder may then stay behind, but the
            // test still passes.
            Directory.Delete(PlayerPath, true);
        }
        catch (IOException)
        {
        }
    }

    #region 遊戲的進行

    public static PhotonPeer Peer => PhotonEnginePeer.Peer;

    public void Frames(int count = 1)
    {
        // Each RunFrame advances the game clock by its default 0.02 s.
        for (int i = 0; i < count; i++) UnityHost.RunFrame();
    }

    public void Until(Func<bool> done, string what)
    {
        // The deadline is real time. After 20 s the assert fails with a message naming what was
        // awaited, e.g. "timed out waiting for LoginPanel".
        DateTime deadline = DateTime.Now.AddSeconds(20);
        while (!done())
        {
            Assert.True(DateTime.Now < deadline, "timed out waiting for " + what);
            UnityHost.RunFrame();
            // The short sleep gives the asset server thread and other background threads time to
            // move on between frames.
            System.Threading.Thread.Sleep(2);
        }
    }

    public static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// Instantiated panels carry the "(Clone)" suffix; the null-conditional operator gives null
    /// when the panel is not open.
    /// </summary>
    public static T Panel<T>(string name) where T : Component => GameObject.Find(name + "(Clone)")?.GetComponent<T>();

    public static T Get<T>(object target, string field) => PrefabBuilder.Get<T>(target, field);

    public static string Text(object target, string field) => Get<Text>(target, field).text;

    public static void Type(object target, string field, string text) => Get<InputField>(target, field).text = text;

    /// <summary>
    /// Invokes the button's onClick listeners directly, without any pointer or event-system path.
    /// </summary>
    public static void Click(object target, string field) => Get<Button>(target, field).onClick.Invoke();

    public static void Click(Transform button) => button.GetComponent<Button>().onClick.Invoke();

    /// <summary>
    /// The prefix decides the dictionary: "OpCode_Login" is looked up among operation codes, and
    /// any other name among event codes.
    /// </summary>
    public static byte Code(string name) => name.StartsWith("OpCode_") ? Main.GetInstance().operationCodeDict[name] : Main.GetInstance().eventCodeDict[name];

    public static byte Param(string name) => Main.parameterCodeDict[name];

    public static List<OperationRequest> Sent(string operation) => Peer.SentOperations.Where(o => o.OperationCode == Code(operation)).ToList();

    /// <summary>
    /// Gives null when the game has not yet sent that operation, which Until uses as its wait
    /// condition.
    /// </summary>
    public static OperationRequest LastSent(string operation) => Sent(operation).LastOrDefault();

    public static object Value(OperationRequest request, string parameter) => request.Parameters[Param(parameter)];

    private static Dictionary<byte, object> Parameters(object[] pairs)
    {
        var parameters = new Dictionary<byte, object>();
        // pairs alternate key and value. A byte key is used as it is, and a string key is turned
        // into its code through Param; e.g. ("IcON-free" aside) ("IsGameManager", true) becomes {
        // Param("IsGameManager"): true }. An odd count reads past the end and throws.
        for (int i = 0; i < pairs.Length; i += 2) parameters[pairs[i] is byte key ? key : Param((string)pairs[i])] = pairs[i + 1];
        return parameters;
    }

    /// <summary>The server answers an operation; pairs are parameter name, value, ...</summary>
    public void Respond(string operation, string returnCode, params object[] pairs)
    {
        Answer(operation, returnCode, pairs);
        // The answer waits on the peer until the next Service(), so one frame is run to deliver
        // it.
        Frames();
    }

    /// <summary>The server's answer, handed on by the next Service().</summary>
    public static void Answer(string operation, string returnCode, params object[] pairs)
    {
        // The return code is looked up by name, e.g. "Success", in the game's returnCodeDict.
        Peer.ServerResponds(new OperationResponse { OperationCode = Code(operation), ReturnCode = Main.GetInstance().returnCodeDict[returnCode], Parameters = Parameters(pairs) });
    }

    /// <summary>The server raises an event; pairs are parameter name, value, ...</summary>
    public void Raise(string eventCode, params object[] pairs)
    {
        Peer.ServerRaises(new EventData { Code = Code(eventCode), Parameters = Parameters(pairs) });
        Frames();
    }

    public static PlayerInfo Profile(int userID = MyUserID, string playerName = "Alice", int point = 100)
    {
        // Only the ID, name and point vary between calls; every other field is the same each time.
        return new PlayerInfo { UserID = userID, PlayerName = playerName, Point = point, Coin = 5, Birthday = new DateTime(1990, 4, 1), Birthplace = "Tokyo", Gender = "女性", Comment = "Hi", FriendAmount = 2 };
    }

    /// <summary>
    /// PNG bytes of a new texture, used as the login answer's Icon.
    /// </summary>
    public static byte[] Picture(int width = 2, int height = 3) => new Texture2D(width, height).EncodeToPNG();

    /// <summary>From scene 0 to the open LoginPanel, the assets being current.</summary>
    public void StartGame()
    {
        SceneManager.LoadScene(0);
        // Waits until the download check has finished and LoginPanel is open, then runs one more
        // frame.
        Until(() => Panel<LoginPanel>("LoginPanel") != null, "LoginPanel");
        Frames();
    }

    /// <summary>Logs in and answers HomePanel's requests: owned avatars 1 and reactions 1.</summary>
    public void LogIn(bool gameManager = false, int point = 100)
    {
        StartGame();
        var login = Panel<LoginPanel>("LoginPanel");
        Type(login, "usernameIF", "alice");
        Type(login, "passwordIF", "secret");
        login.OnLoginButton();
        // SelfInfo is the JSON of Profile with the point asked for; the icon is a 2 by 3 PNG.
        Respond("OpCode_Login", "Success", "IsGameManager", gameManager, "AgoraToken", "token", "Icon", Picture(), "SelfInfo", JsonConvert.SerializeObject(Profile(point: point)));
        Frames();
        // The avatar and reaction lists are JSON arrays holding the single ID 1. The blacklist
        // holds one user, 42.
        Respond("OpCode_LoadAvatarAndReaction", "Success", "LoadAvatar", "[1]", "LoadReaction", "[1]");
        Respond("OpCode_BlackList", "Success", "ReadBlackList", JsonConvert.SerializeObject(new[] { new BlackList { otherID = 42, playername = "Mallory" } }));
    }

    /// <summary>Walks into the room and answers its first requests.</summary>
    public void EnterRoom(bool gameManager = false, params PlayerData[] others)
    {
        WalkIntoRoom(gameManager);
        AnswerRoom(others);
    }

    /// <summary>Goes from HomePanel through the live and avatar choice into the room, until it asks
    /// for the room's players.</summary>
    public void WalkIntoRoom(bool gameManager)
    {
        LogIn(gameManager);
        Panel<HomePanel>("HomePanel").OnNextButton();
        Frames();
        // Clicking Live01's background selects that live before Next is pressed.
        Click(Find("SelectLivePanel(Clone)").transform.Find("GridLayout/Live01/Background(Image)"));
        Panel<SelectLivePanel>("SelectLivePanel").OnNextButton();
        Frames();
        Find("SelectAvatarPanel(Clone)").transform.Find("GridLayout/Avatar01").GetComponent<Button>().onClick.Invoke();
        Panel<SelectAvatarPanel>("SelectAvatarPanel").OnNextButton();
        // Stops once the room has sent OpCode_SyncOtherPlayers, so a test can act before
        // AnswerRoom replies.
        Until(() => LastSent("OpCode_SyncOtherPlayers") != null, "the room's requests");
    }

    /// <summary>Answers the room's first requests: other players, friends, no stream.</summary>
    public void AnswerRoom(params PlayerData[] others)
    {
        // The list always starts with the player itself (ID 7, Avatar01), followed by the given
        // others.
        var players = new List<PlayerData> { new PlayerData { UserID = MyUserID, Username = "alice", PlayerName = "Alice", Avatar = "Avatar01" } };
        players.AddRange(others);
        Respond("OpCode_SyncOtherPlayers", "Success", "PlayerDataList", JsonConvert.SerializeObject(players));
        // Two friends: bob with friendState 1 and carol with friendState 0.
        Respond("OpCode_OnLine", "Success", "ReadFriendList", JsonConvert.SerializeObject(new[]
        {
            new Friend { friendID = 8, friendname = "bob", playername = "Bob", friendState = 1 },
            new Friend { friendID = 9, friendname = "carol", playername = "Carol", friendState = 0 }
        }));
        // Success with no parameters; this is the "no stream" answer.
        Respond("OpCode_RTMPStreamingLoad", "Success");
    }

    /// <summary>What the game writes to the console while run runs.</summary>
    public static string Captured(Action run)
    {
        System.IO.TextWriter console = Console.Out;
        var output = new StringWriter();
        // Only writes through Console go to the StringWriter until the finally block restores the
        // old writer.
        Console.SetOut(output);
        try
        {
            run();
        }
        finally
        {
            // Restored even when run throws, e.g. when Until's timeout assert fails inside it.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static PlayerData Other(int userID, string name, float x = 0, float z = 0, string agoraUid = null)
    {
        // PlayerName is the upper-cased name, e.g. "bob" gives "BOB". Y of the position is left at
        // its default.
        var player = new PlayerData { UserID = userID, Username = name, PlayerName = name.ToUpper(), Avatar = "Avatar02", GeneralRadius = 10, Position = new Vector3Data { X = x, Z = z } };
        // The Agora UID goes into CustomProperties only when one is given.
        if (agoraUid != null) player.CustomProperties["agoraVoiceUID"] = agoraUid;
        return player;
    }

    #endregion

    #region 預製物與場景: what the built game holds

    private static GameObject Build(string name, Type[] components, params string[] arrays)
    {
        return PrefabBuilder.Build(name, components, arrays);
    }

    private static void Prefab(string name, Type[] components, Action<GameObject> finish = null, params string[] arrays)
    {
        // Registered under "UIPanel/" plus the name. finish runs after Build and can change the
        // panel before it is handed back; arrays is passed on to PrefabBuilder unchanged.
        UnityHost.RegisterPrefab("UIPanel/" + name, () =>
        {
            GameObject panel = Build(name, components, arrays);
            finish?.Invoke(panel);
            return panel;
        });
    }

    /// <summary>A row or item prefab: children in this order, "name:Type" or a plain name.</summary>
    private static GameObject Template(string name, params string[] children)
    {
        var root = new GameObject(name);
        foreach (string child in children)
        {
            // "Icon:Image" gives the child Icon with an Image component, while a plain "Icon" gets
            // no component.
            string[] parts = child.Split(':');
            Assembly engine = typeof(GameObject).Assembly;
            // Each type name is looked up first in UnityEngine.UI and then in UnityEngine, within
            // the assembly that holds GameObject. A name found in neither gives a null entry.
            PrefabBuilder.Child(root.transform, parts[0], parts.Skip(1).Select(t => engine.GetType("UnityEngine.UI." + t) ?? engine.GetType("UnityEngine." + t)).ToArray());
        }
        return root;
    }

    private static void Grid(GameObject panel)
    {
        // GridLayout and a GridItem with a Button are added as children of the panel.
        PrefabBuilder.Child(panel.transform, "GridLayout");
        PrefabBuilder.Child(panel.transform, "GridItem", typeof(Button));
    }

    private static void RegisterPanels()
    {
        Prefab("TermsOfServicePanel", new[] { typeof(TermsOfServicePanel) });
        Prefab("RegisterPanel", new[] { typeof(RegisterPanel), typeof(RegisterRequest) }, panel =>
        {
            PrefabBuilder.Child(panel.transform.Find("HintImage"), "Hint");
            // A sprite made from a 4 by 4 texture is put on IconButton's Image.
            panel.transform.Find("IconButton").GetComponent<Image>().sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            GameObject group = PrefabBuilder.Child(panel.transform, "DatePickerGroup");
            var pickers = new List<DatePicker>();
            // Three pickers are made, in the order Year, Month, Day. Each gets its dateType set, a
            // DateItem template with a Button, and PrefabBuilder.Fill; they then make up
            // datePickerList in that order.
            foreach (DatePicker.DateType part in new[] { DatePicker.DateType.Year, DatePicker.DateType.Month, DatePicker.DateType.Day })
            {
                GameObject picker = PrefabBuilder.Child(group.transform, part + "Picker");
                DatePicker datePicker = picker.AddComponent<DatePicker>();
                PrefabBuilder.Set(datePicker, "dateType", part);
                PrefabBuilder.Set(datePicker, "dateItem", PrefabBuilder.Widget(new GameObject("DateItem"), typeof(Button)).gameObject);
                PrefabBuilder.Fill(picker);
                pickers.Add(datePicker);
            }
            DatePickerGroup datePickerGroup = group.AddComponent<DatePickerGroup>();
            datePickerGroup.datePickerList = pickers;
            // The fields year, month and day of the group each get a Button on a new child of the
            // same name.
            foreach (string button in new[] { "year", "month", "day" }) PrefabBuilder.Set(datePickerGroup, button, PrefabBuilder.Widget(PrefabBuilder.Child(group.transform, button), typeof(Button)));
        }, "inputFields=5", "toggles=4", "checkMarks=5", "sprites=2");
        Prefab("RegisterSuccessedPanel", new[] { typeof(RegisterSuccessedPanel) });
        Prefab("ChangePasswordPanel", new[] { typeof(ChangePasswordPanel), typeof(ChangePasswordRequest) });
        Prefab("ResetPasswordPanel", new[] { typeof(ResetPasswordPanel), typeof(ResetPasswordRequest) });
        Prefab("ResetPasswordMailSendedPanel", new[] { typeof(ResetPasswordMailSendedPanel) });
        Prefab("HomePanel", new[] { typeof(HomePanel), typeof(LoadAvatarAndReactionRequest), typeof(BlackListRequest), typeof(CanvasGroup) });
        Prefab("MyInfoPanel", new[] { typeof(MyInfoPanel), typeof(ChangeMyInfoRequest) }, null, "inputFields=3");
        Prefab("SettingPanel", new[] { typeof(SettingPanel) }, null, "tabs=3", "tabButtons=3");
        Prefab("BlockListPanel", new[] { typeof(BlockListPanel) }, panel =>
            PrefabBuilder.Set(panel.GetComponent<BlockListPanel>(), "blackItem", Template("BlackItem", "BlockerName(Text):Text", "PlayerID(Text):Text", "Revocation(Button):Button")));
        Prefab("SelectLivePanel", new[] { typeof(SelectLivePanel) }, panel =>
            PrefabBuilder.Set(panel.GetComponent<SelectLivePanel>(), "liveEventItem", Template("LiveEventItem", "Background(Image):Button", "Selected(Image):Image", "LiveEventDescription(Text):Text", "LiveEventHoldTime(Text):Text")));
        Prefab("SelectAvatarPanel", new[] { typeof(SelectAvatarPanel) });
        Prefab("FriendListPanel", new[] { typeof(FriendListPanel), typeof(FriendMessageRequest), typeof(AddFriendRequest) }, panel =>
        {
            GameObject friendItem = Template("FriendItem", "Icon:Image", "Playername:Text", "State:Text", "Message:Button");
            friendItem.AddComponent<CanvasGroup>();
            PrefabBuilder.Set(panel.GetComponent<FriendListPanel>(), "friendItem", friendItem);
            panel.transform.Find("FriendChannelChatText").name = "FriendChatText";
        }, "messageIcons=2");
        Prefab("MainPanel", new[] { typeof(MainPanel), typeof(CanvasGroup) }, panel =>
        {
            Transform micButton = panel.transform.Find("MicButton");
            // Passing false keeps the local position, so MicButton moves with its new parent
            // SizeChangeEntityTop instead of keeping its world spot.
            micButton.SetParent(panel.transform.Find("SizeChangeEntityTop"), false);
            micButton.gameObject.SetActive(false);
            micButton.gameObject.AddComponent<MicController>();
            PrefabBuilder.Fill(micButton.gameObject, "micSprites=2");
            // Both GM buttons start hidden, as does MicButton above.
            foreach (string button in new[] { "GmCommandButton", "GmEffectsButton" }) panel.transform.Find(button).gameObject.SetActive(false);
            PrefabBuilder.Child(panel.transform.Find("MessageCountImage"), "Count", typeof(Text));
        });
        Prefab("MainChatPanel", new[] { typeof(MainChatPanel), typeof(PublicMessageRequest) });
        Prefab("FriendApplyMessagePanel", new[] { typeof(FriendApplyMessagePanel), typeof(AddFriendResultRequest) }, panel =>
            PrefabBuilder.Set(panel.GetComponent<FriendApplyMessagePanel>(), "addFriendPanel", Template("AddFriendMessage", "Title:Text", "Message:Text", "Agree:Button", "Decline:Button")));
        Prefab("EmotionsPanel", new[] { typeof(EmotionsPanel), typeof(EmotionRequest) }, Grid);
        Prefab("GmUsersManagerPanel", new[] { typeof(GmUserManagerPanel), typeof(GmUserManagerRequest) }, panel =>
            PrefabBuilder.Set(panel.GetComponent<GmUserManagerPanel>(), "gmUserItem", Template("GmUserItem", "Number:Text", "Username:Text", "UserID:Text", "Mic:Button", "Transparent:Button", "Comment:Button", "GmArea:Button", "Kick:Button")));
        Prefab("GmCommandEffectsPanel", new[] { typeof(GmCommandEffectsPanel), typeof(GmCommandRTMPStreamingRequest), typeof(GmCommandGameEffectRequest) }, Grid);
        Prefab("UserInfoPanel", new[] { typeof(UserInfoPanel), typeof(LoadOtherInfoRequest), typeof(CanvasGroup) });
        Prefab("FriendApplyFromUserInfoPanel", new[] { typeof(FriendApplyFromUserInfoPanel), typeof(AddFriendRequest) });
        Prefab("BlockPanel", new[] { typeof(BlockPanel) });
        Prefab("ReportPanel", new[] { typeof(ReportPanel) }, null, "toggles=4");
        Prefab("ReportedPanel", new[] { typeof(ReportedPanel) });

        UnityHost.RegisterBundleObject("avatargrid", "AvatarGrid", () =>
        {
            GameObject grid = Template("AvatarGrid", "AvatarIcon(Image):Image", "Avatarname(Text):Text", "Selected(Image):Image", "Unlock(Button):Button");
            grid.AddComponent<Button>();
            // The unlock button holds the Point(Text) label; the same is done for ReactionGrid
            // below.
            PrefabBuilder.Child(grid.transform.Find("Unlock(Button)"), "Point(Text)", typeof(Text));
            return grid;
        });
        UnityHost.RegisterBundleObject("reactiongrid", "ReactionGrid", () =>
        {
            GameObject grid = Template("ReactionGrid", "ReactionClick(Button):Button", "ReactionInfo(Text):Text", "CoolingTime(Image):Image", "Unlock(Button):Button");
            PrefabBuilder.Child(grid.transform.Find("Unlock(Button)"), "Point(Text)", typeof(Text));
            // The cooling-time image starts hidden.
            grid.transform.Find("CoolingTime(Image)").gameObject.SetActive(false);
            return grid;
        });
        // Each foreach pass has its own avatar variable, so each lambda builds the object with its
        // own name: Avatar01, Avatar02 or GMAvatar.
        foreach (string avatar in new[] { "Avatar01", "Avatar02", "GMAvatar" }) UnityHost.RegisterBundleObject("avatarprefab", avatar, () => Avatar(avatar));
    }

    /// <summary>An avatar: its scripts, the name tag under UserCanvas, its own camera rig, the
    /// chat bubble above it and where emotions show.</summary>
    private static GameObject Avatar(string name)
    {
        var avatar = new GameObject(name);
        avatar.AddComponent<Animator>();
        avatar.AddComponent<CharacterController>();
        var controller = avatar.AddComponent<Character01Controller>();
        avatar.AddComponent<SpatialAudio>();
        GameObject userCanvas = PrefabBuilder.Child(avatar.transform, "UserCanvas", typeof(Collider));
        // The UserCanvas child is tagged "UsernamePanel".
        userCanvas.tag = "UsernamePanel";
        GameObject nameTag = PrefabBuilder.Child(userCanvas.transform, "Username", typeof(Text));
        PrefabBuilder.Set(avatar.GetComponent<CameraLookAt>(), "userCanvas", userCanvas.transform);
        GameObject rig = PrefabBuilder.Child(avatar.transform, "CM FreeLook1", typeof(CinemachineFreeLook));
        // The controller is given its rig's transform as userCamera.
        controller.userCamera = rig.transform;
        GameObject bubble = PrefabBuilder.Child(avatar.transform, "PublicChatText", typeof(Text));
        var headTop = bubble.AddComponent<HeadTopTextController>();
        PrefabBuilder.Set(headTop, "usernameText", nameTag);
        PrefabBuilder.Set(headTop, "publicChatText", bubble.GetComponent<RectTransform>());
        // The chat bubble starts hidden.
        bubble.SetActive(false);
        PrefabBuilder.Child(avatar.transform, "EmotionPosition");
        return avatar;
    }

    private static void RegisterRoom()
    {
        // Scene 1, the room, whose objects are all made before their Awake and OnEnable run.
        UnityHost.RegisterScene(1, () =>
        {
            var canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            PrefabBuilder.Set(canvas.AddComponent<EntranceOfGame>(), "canvasObj", canvas);
            new GameObject("EventSystem").AddComponent<EventSystem>();
            // These three are empty holders that other code finds by name.
            foreach (string name in new[] { "EffectGameObjectList", "PlayerInstanceList", "ObjectPoolList" }) new GameObject(name);
            new GameObject("PublicChatText").AddComponent<Text>();
            new GameObject("ChatScreenScrollRect").AddComponent<ScrollRect>();
            var camera = new GameObject("UserCamera");
            camera.AddComponent<CinemachineFreeLook>();
            new GameObject("Main Camera").AddComponent<Camera>();
            var controller = new GameObject("RequestsAndEventsController");
            // PlayerInstanceList is found by name, so the loop above must have created it before
            // this line.
            PrefabBuilder.Set(controller.AddComponent<PlayerController>(), "playerInstanceList", GameObject.Find("PlayerInstanceList").transform);
            foreach (Type type in new[]
            {
                typeof(SyncPlayerInstancesRequest), typeof(FriendListRequest), typeof(RTMPStreamingLoadRequest), typeof(QuitRoomRequest),
                typeof(PointCalculateRequest), typeof(SyncPositionRequest), typeof(SyncAnimationRequest), typeof(BlackListRequest),
                typeof(NewPlayerEnterEvent), typeof(SyncPlayerPositionEvent), typeof(PlayerOffLineEvent), typeof(PublicMessageEvent),
                typeof(FriendMessageEvent), typeof(FriendOnLineEvent), typeof(FriendOffLineEvent), typeof(AddFriendEvent),
                typeof(AddFriendResultEvent), typeof(EmotionEvent), typeof(GmUserManagerEvent), typeof(GmCommandRTMPStreamingEvent),
                typeof(GmCommandEffectEvent), typeof(MissionEvent),
            })
            {
                // Every request and event component of the room goes on this single controller
                // object.
                controller.AddComponent(type);
            }
            // The canvas can only be set once AddComponent has made these two components in the
            // loop above.
            controller.GetComponent<FriendOnLineEvent>().canvas = canvas.transform;
            controller.GetComponent<FriendOffLineEvent>().canvas = canvas.transform;
            new GameObject("AgoraController").AddComponent<AgoraController>();
        });
    }

    #endregion

    #region 重設

    /// <summary>
    /// Every static of the game goes back to its start value, as in a new process.
    /// </summary>
    private static void ResetStatics()
    {
        UnityHost.Reset();
        // Every session starts at a 1920 by 1080 screen.
        UnityHost.SetScreenSize(1920, 1080);
        agora_gaming_rtc.IRtcEngine.Destroy();
        EventSystem.current = null;
        Cursor.visible = true;
        // Every type of the game's assembly except open generic ones, whose statics cannot be set.
        IEnumerable<Type> types = typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters);
        // SingletonMonobehaviourPeer<> is open, so it is left out above. Its closed bases, e.g.
        // SingletonMonobehaviourPeer<X> for a class X deriving from it, each hold their own
        // statics and are added here.
        IEnumerable<Type> singletons = types.Select(t => t.BaseType).Where(b => b != null && b.IsGenericType && b.GetGenericTypeDefinition() == typeof(SingletonMonobehaviourPeer<>));
        foreach (Type target in types.Concat(singletons).ToList())
        {
            foreach (FieldInfo field in target.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Every non-const static goes to its default: 0, false or a zeroed struct for
                // value types, and null otherwise.
                if (!field.IsLiteral) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
            // Field initializers live in the type initializer, so running it again restores their
            // start values; e.g. a static list created inline is first set to null and then
            // rebuilt. Types without one have a null TypeInitializer and are skipped.
            target.TypeInitializer?.Invoke(null, null);
        }
    }

    private static string FindRepoRoot()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "StreamingAssetsWIN"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    public static void CopyFolder(string from, string to)
    {
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            // from.Length + 1 drops the source path plus its separator, so from must not end with
            // a separator. E.g. from "C:\r\A" with the file "C:\r\A\lua\Main.lua" gives
            // to\lua\Main.lua.
            string target = Path.Combine(to, file.Substring(from.Length + 1));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            // Existing files are overwritten. Empty folders are not copied, because only files are
            // listed.
            File.Copy(file, target, true);
        }
    }

    #endregion
}
