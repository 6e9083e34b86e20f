namespace Common
{
    /// <summary>
    /// Byte codes naming each value in a request or event. Implicit numbering runs from 0 to 47 up
    /// to GmCommandChannelName, and RegistInfo restarts at 50. Adding a member mid-block shifts
    /// every later code.
    /// </summary>
    public enum ParameterCode : byte
    {
        /// <summary>
        /// 使用者
        /// </summary>
        Username,

        /// <summary>
        /// 用戶ID
        /// </summary>
        UserID,

        /// <summary>
        /// 密碼
        /// </summary>
        Password,

        /// <summary>
        /// Avatar
        /// </summary>
        LoadAvatar,

        /// <summary>
        /// 閹割式的角色模型
        /// </summary>
        LoadReaction,

        #region 對應PlayerData的Position

        /// <summary>
        /// X, Y and Z take 5, 6 and 7, and R takes 8.
        /// </summary>
        X,
        Y,
        Z,
        R,

        #endregion 對應PlayerData的Position

        /// <summary>
        /// 所選角色
        /// </summary>
        SelectedAvatar,

        PlayerDataList,

        SystemMessage,

        /// <summary>
        /// 公開頻道
        /// </summary>
        PublicMessage,

        /// <summary>
        /// 私人頻道
        /// </summary>
        FriendMessage,

        Emotion,

        /// <summary>
        /// 讀取好友列表
        /// </summary>
        ReadFriendList,

        /// <summary>
        /// 儲存好友列表
        /// </summary>
        SaveFriendList,

        /// <summary>
        /// 修改好友列表
        /// </summary>
        ChangeFriendList,

        /// <summary>
        /// 好友上線通知
        /// </summary>
        FriendOnLineInform,

        /// <summary>
        /// 好友下線通知
        /// </summary>
        FriendOffLineInform,

        Friendname,

        NewFriendID,

        /// <summary>
        /// 新朋友名稱
        /// </summary>
        NewFriendname,

        /// <summary>
        /// 自己的資料
        /// </summary>
        SelfInfo,

        /// <summary>
        /// 添加個朋友回應
        /// </summary>
        AddFriendResult,

        /// <summary>
        /// 添加朋友成功
        /// </summary>
        AddFriendSuccess,

        /// <summary>
        /// 是否為遊戲管理員,true 或 false
        /// </summary>
        IsGameManager,

        /// <summary>
        /// gm事件的文字
        /// </summary>
        GmCommandText,

        /// <summary>
        /// 開啟語音聊天室
        /// </summary>
        VoiceON,

        /// <summary>
        /// 關閉語音聊天室
        /// </summary>
        VoiceOFF,

        /// <summary>
        /// 讓全部語音靜音
        /// </summary>
        MuteAll,

        /// <summary>
        /// 新密碼
        /// </summary>
        NewPassword,

        /// <summary>
        /// 電子信箱
        /// </summary>
        EmailAddress,

        /// <summary>
        /// 動畫狀態機
        /// </summary>
        AnimationName,

        /// <summary>
        /// 移動速度 動畫狀態機 0~3
        /// </summary>
        Speed,

        /// <summary>
        /// 角色移動方向
        /// </summary>
        Direction,

        /// <summary>
        /// 跳躍
        /// </summary>
        Jump,

        /// <summary>
        /// 其他動畫
        /// </summary>
        AnimationData,

        #region 對應PlayerData的Velocity

        /// <summary>
        /// VelocityX to VelocityZ take 38 to 40 and Velocity takes 41. PlayerData.Velocity holds a
        /// single float.
        /// </summary>
        VelocityX,
        VelocityY,
        VelocityZ,
        Velocity,

        #endregion 對應PlayerData的Velocity

        #region 串流

        /// <summary>
        /// 奧拉個人id
        /// </summary>
        AgoraUID,

        /// <summary>
        /// 奧拉Token
        /// </summary>
        AgoraToken,

        /// <summary>
        /// 串流的網址
        /// </summary>
        GmCommandStreamingURL,

        /// <summary>
        /// 主持人ID
        /// </summary>
        GmCommandBroadcasterUID,

        /// <summary>
        /// 應用程式ID
        /// </summary>
        GmCommandAppID,

        /// <summary>
        /// 頻道名稱
        /// </summary>
        GmCommandChannelName,

        #endregion 串流

        #region 個人資訊

        /// <summary>
        /// 玩家訊息
        /// </summary>
        RegistInfo = 50,

        /// <summary>
        /// 頭像
        /// </summary>
        Icon,

        /// <summary>
        /// 暱稱
        /// </summary>
        PlayerName,

        /// <summary>
        /// 玩家ID
        /// </summary>
        PlayerID,

        /// <summary>
        /// 生日
        /// </summary>
        Birthday,

        /// <summary>
        /// 故鄉
        /// </summary>
        Birthplace,

        /// <summary>
        /// 性別
        /// </summary>
        Gender,

        /// <summary>
        /// 好友數
        /// </summary>
        FriendAmount,

        /// <summary>
        /// 自我介紹
        /// </summary>
        Comment,

        /// <summary>
        /// 生日不公開
        /// </summary>
        BirthdayNotShow,

        /// <summary>
        /// 故鄉不公開
        /// </summary>
        BirthplaceNotShow,

        /// <summary>
        /// 性別不公開
        /// </summary>
        GenderNotShow,

        /// <summary>
        /// 其他人資訊
        /// </summary>
        OtherUserInfo,

        #endregion 個人資訊

        /// <summary>
        /// Avatar GM強制攤位管理跳出GM介面
        /// </summary>
        GmCommandUserManager = 48,

        /// <summary>
        /// 48 and 49 fill the gap between GmCommandChannelName 47 and RegistInfo 50, so no value
        /// repeats.
        /// </summary>
        GmCommandEffect = 49,

        /// <summary>
        /// 是否為真,是不是
        /// </summary>
        IsTrueOrFalse = 63,

        /// <summary>
        /// 特效名稱
        /// </summary>
        FireworksName,

        /// <summary>
        /// IsTrueOrFalse is pinned at 63, right after OtherUserInfo 62, so FireworksName is 64 and
        /// this is 65.
        /// </summary>
        EmotionWaitTime,

        ReactionName,

        IsReaction,

        /// <summary>
        /// ReadBlackList to RemoveBlackList take 68 to 70. Members added at the end continue from
        /// 71 and must stay below 256.
        /// </summary>
        ReadBlackList,

        AddBlackList,

        RemoveBlackList,

        /// <summary>
        /// 點數增減,回應時為新的點數
        /// </summary>
        PointCalculate,

        ReactionID,

        AvatarID,

        AvatarName,
    }
}
