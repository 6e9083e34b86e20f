-- 代碼表: 與Common的enum同名同值, Main讀取這六個表後才繼續啟動
OperationCode = {
    Default = 0,
    OpCode_Login = 1,
    OpCode_Register = 2,
    OpCode_LoadAvatarAndReaction = 3,
    OpCode_SyncPosition = 4,
    OpCode_SyncOtherPlayers = 5,
    OpCode_SystemMessageSend = 6,
    OpCode_PublicMessageSend = 7,
    OpCode_FriendMessageSend = 8,
    OpCode_EmotionSend = 9,
    OpCode_OnLine = 10,
    OpCode_OffLine = 11,
    OpCode_AddFriend = 12,
    OpCode_AddFriendResult = 13,
    OpCode_ResetPassword = 14,
    OpCode_ChangePassword = 15,
    OpCode_SyncAnimation = 16,
    OpCode_PlayerDataCustomProperties = 17,
    OpCode_GmCommandVoiceChat = 18,
    OpCode_GmCommandRTMPStreaming = 19,
    OpCode_GmCommandUserManager = 20,
    OpCode_GmCommandGameEffect = 21,
    OpCode_RTMPStreamingLoad = 22,
    OpCode_ChangeMyInfo = 23,
    OpCode_LoadOtherInfo = 24,
    OpCode_LoadReaction = 25,
    OpCode_QuizGameCommand = 26,
    OpCode_BlackList = 27,
    OpCode_PointCalculate = 28,
    OpCode_SyncGameInstance = 40,
    OpCode_MiniGame = 41,
    OpCode_Mission = 42,
    VoiceRaiseEvent = 253,
}

EventCode = {
    EventCode_NewPlayer = 0,
    EventCode_SyncPosition = 1,
    EventCode_PlayerOffLine = 2,
    EventCode_PublicMessage = 3,
    EventCode_FriendMessageReceive = 4,
    EventCode_Emotion = 5,
    EventCode_SystemMessage = 6,
    EventCode_FriendOnLine = 7,
    EventCode_FriendOffLine = 8,
    EventCode_AddFriend = 9,
    EventCode_AddFriendResult = 10,
    EventCode_GmCommandRTMPStreaming = 11,
    EventCode_GmCommandUserManager = 12,
    EventCode_GmCommandGameEffect = 13,
    EventCode_PlayerDataCustomProperties = 14,
    EventCode_QuizGameCommand = 15,
    EventCode_Mission = 16,
}

ParameterCode = {
    Username = 0,
    UserID = 1,
    Password = 2,
    LoadAvatar = 3,
    LoadReaction = 4,
    X = 5,
    Y = 6,
    Z = 7,
    R = 8,
    SelectedAvatar = 9,
    PlayerDataList = 10,
    SystemMessage = 11,
    PublicMessage = 12,
    FriendMessage = 13,
    Emotion = 14,
    ReadFriendList = 15,
    SaveFriendList = 16,
    ChangeFriendList = 17,
    FriendOnLineInform = 18,
    FriendOffLineInform = 19,
    Friendname = 20,
    NewFriendID = 21,
    NewFriendname = 22,
    SelfInfo = 23,
    AddFriendResult = 24,
    AddFriendSuccess = 25,
    IsGameManager = 26,
    GmCommandText = 27,
    VoiceON = 28,
    VoiceOFF = 29,
    MuteAll = 30,
    NewPassword = 31,
    EmailAddress = 32,
    AnimationName = 33,
    Speed = 34,
    Direction = 35,
    Jump = 36,
    AnimationData = 37,
    VelocityX = 38,
    VelocityY = 39,
    VelocityZ = 40,
    Velocity = 41,
    AgoraUID = 42,
    AgoraToken = 43,
    GmCommandStreamingURL = 44,
    GmCommandBroadcasterUID = 45,
    GmCommandAppID = 46,
    GmCommandChannelName = 47,
    GmCommandUserManager = 48,
    GmCommandEffect = 49,
    RegistInfo = 50,
    Icon = 51,
    PlayerName = 52,
    PlayerID = 53,
    Birthday = 54,
    Birthplace = 55,
    Gender = 56,
    FriendAmount = 57,
    Comment = 58,
    BirthdayNotShow = 59,
    BirthplaceNotShow = 60,
    GenderNotShow = 61,
    OtherUserInfo = 62,
    IsTrueOrFalse = 63,
    FireworksName = 64,
    EmotionWaitTime = 65,
    ReactionName = 66,
    IsReaction = 67,
    ReadBlackList = 68,
    AddBlackList = 69,
    RemoveBlackList = 70,
    PointCalculate = 71,
    ReactionID = 72,
    AvatarID = 73,
    AvatarName = 74,
}

GmCodeCollection = {
    Default = 0,
    WinnerFirework = 1,
    OpenningFirework = 2,
    Voice = 3,
    MuteAll = 4,
    MakeUserTransparent = 5,
    RemoveComment = 6,
    MakeUserGM = 7,
    KickUser = 8,
    SelectCommandIndex = 9,
    GameIndex = 10,
    Quiz = 11,
    Null = 12,
}

UserState = {
    OffLineState = 0,
    OnLineState = 1,
    isGameManager = 2,
    notGameManager = 3,
}

ReturnCode = {
    Success = 0,
    Failed = 1,
    Logined = 2,
    WasAlreadyFriend = 3,
    Non_existent = 4,
    OffLine = 5,
    Authenticating = 6,
    AgreedOrDeclined = 7,
    Defult = 8,
}

-- 由Lua處理的事件與回應: EventCode_QuizGameCommand起的事件, OpCode_SyncGameInstance起的回應
EventHandlers = {}
OperationHandlers = {}

function EventResponseInLua(eventData)
    local handler = EventHandlers[eventData.Code]
    if handler ~= nil then
        handler(eventData)
    else
        print("No Lua handler for event code " .. eventData.Code)
    end
end

function OperationResponseInLua(operationResponse)
    local handler = OperationHandlers[operationResponse.OperationCode]
    if handler ~= nil then
        handler(operationResponse)
    else
        print("No Lua handler for operation code " .. operationResponse.OperationCode)
    end
end

-- 場景開始
function Scene00Start()
    print("Scene00Start")
end

function Scene01Start()
    print("Scene01Start")
end

local function GetAssetBundleManager()
    return CS.UnityEngine.GameObject.Find("AssetBundleManager"):GetComponent(typeof(CS.AssetBundleManager))
end

-- 面板的GridLayout下, 以隱藏的GridItem為樣板做出一個按鈕
local function NewGridItem(panel, name, text, onClick)
    local gridLayout = CS.FindChildGameObject.FindChildRecursively(panel.transform, "GridLayout")
    local gridItem = CS.FindChildGameObject.FindChildRecursively(panel.transform, "GridItem").gameObject
    local newObject = CS.UnityEngine.Object.Instantiate(gridItem, gridLayout)
    newObject.name = name
    newObject:SetActive(true)
    newObject:GetComponentInChildren(typeof(CS.UnityEngine.UI.Text)).text = text
    newObject:GetComponent(typeof(CS.UnityEngine.UI.Button)).onClick:AddListener(onClick)
    return newObject
end

local function DestroyGridItems(gridItemList)
    for _, gridItem in ipairs(gridItemList) do
        CS.UnityEngine.Object.Destroy(gridItem)
    end
end

-- 表情動畫: json/EmotionData每筆一個按鈕, 按下後由EmotionsPanel確認點數
local emotionGridList = {}

function EmotionGridInit()
    local emotionsPanel = CS.UnityEngine.GameObject.Find("EmotionsPanel(Clone)"):GetComponent(typeof(CS.EmotionsPanel))
    local emotionJSON = GetAssetBundleManager():LoadRes("json", "EmotionData", typeof(CS.UnityEngine.TextAsset))
    -- 表情與反應動畫的資料欄位相同(id, name, icon, price, waitTime)
    local emotionDataList = CS.Newtonsoft.Json.JsonConvert.DeserializeObject(emotionJSON.text, CS.System.Type.GetType("ReactionData[], Assembly-CSharp"))
    for i = 0, emotionDataList.Length - 1 do
        local emotionData = emotionDataList[i]
        table.insert(emotionGridList, NewGridItem(emotionsPanel, tostring(emotionData.id), emotionData.name, function()
            emotionsPanel:CheckPoint(emotionData.price, emotionData.id, emotionData.name, emotionData.waitTime)
        end))
    end
end

function EmotionGridDestroy()
    DestroyGridItems(emotionGridList)
    emotionGridList = {}
end

-- GM特效: fireworkseffects包中每個特效一個按鈕
local fireworksGridList = {}

function FireworksGridInit()
    local gmCommandEffectsPanel = CS.UnityEngine.GameObject.Find("GmCommandEffectsPanel(Clone)"):GetComponent(typeof(CS.GmCommandEffectsPanel))
    local loadAllGameObject = xlua.get_generic_method(CS.AssetBundleManager, "LoadAll")(CS.UnityEngine.GameObject)
    local fireworksList = loadAllGameObject(GetAssetBundleManager(), "fireworkseffects")
    for i = 0, fireworksList.Count - 1 do
        local fireworksName = fireworksList[i].name
        table.insert(fireworksGridList, NewGridItem(gmCommandEffectsPanel, fireworksName, fireworksName, function()
            gmCommandEffectsPanel:OnEffectButton(fireworksName)
        end))
    end
end

function FireworksGridDestory()
    DestroyGridItems(fireworksGridList)
    fireworksGridList = {}
end
