namespace Common
{
    /// <summary>
    /// Byte-backed, so every code must stay within 0 to 255. Client and server must agree on each
    /// number, so an existing member must never be renumbered or reordered when it has no explicit
    /// value.
    /// </summary>
    public enum OperationCode : byte
    {
        /// <summary>
        /// Default is 0, then Login 1 and Register 2 by implicit numbering. From there on values
        /// are explicit and out of source order, with 14 and 15 listed before 3.
        /// </summary>
        Default,
        /// <summary>
        /// 登入
        /// </summary>
        OpCode_Login,

        /// <summary>
        /// 註冊
        /// </summary>
        OpCode_Register,

        /// <summary>
        /// 忘記密碼
        /// </summary>
        OpCode_ResetPassword = 14,

        /// <summary>
        /// 修改密碼
        /// </summary>
        OpCode_ChangePassword = 15,

        /// <summary>
        /// 讀取Avatar
        /// </summary>
        OpCode_LoadAvatarAndReaction = 3,

        /// <summary>
        /// Client - 同步座標
        /// </summary>
        OpCode_SyncPosition = 4,

        /// <summary>
        /// Server - 同步使用者資訊
        /// </summary>
        OpCode_SyncOtherPlayers = 5,

        /// <summary>
        /// Client發出Animator的Event
        /// </summary>
        OpCode_SyncAnimation = 16,

        /// <summary>
        /// 系統訊息
        /// </summary>
        OpCode_SystemMessageSend = 6,

        /// <summary>
        /// 公開聊天頻道
        /// </summary>
        OpCode_PublicMessageSend = 7,

        /// <summary>
        /// 私人聊天頻道
        /// </summary>
        OpCode_FriendMessageSend = 8,

        /// <summary>
        /// 表情符號
        /// </summary>
        OpCode_EmotionSend = 9,

        /// <summary>
        /// 好友上線
        /// </summary>
        OpCode_OnLine = 10,

        /// <summary>
        /// 好友下線
        /// </summary>
        OpCode_OffLine = 11,

        /// <summary>
        /// 加好友
        /// </summary>
        OpCode_AddFriend = 12,

        /// <summary>
        /// 加好友回應
        /// </summary>
        OpCode_AddFriendResult = 13,

        /// <summary>
        /// PlayerData客製化
        /// </summary>
        OpCode_PlayerDataCustomProperties = 17,

        /// <summary>
        /// 閹割式Avatar
        /// </summary>
        OpCode_LoadReaction = 25,

        /// <summary>
        /// 語音聊天
        /// </summary>
        OpCode_GmCommandVoiceChat = 18,

        /// <summary>
        /// 串流
        /// </summary>
        OpCode_GmCommandRTMPStreaming = 19,

        /// <summary>
        /// 遊戲管理介面
        /// </summary>
        OpCode_GmCommandUserManager = 20,

        /// <summary>
        /// GM特效
        /// </summary>
        OpCode_GmCommandGameEffect = 21,

        /// <summary>
        /// 是否有串流功能
        /// </summary>
        OpCode_RTMPStreamingLoad = 22,

        /// <summary>
        /// 修改個人資訊
        /// </summary>
        OpCode_ChangeMyInfo = 23,

        OpCode_LoadOtherInfo = 24,

        /// <summary>
        /// 知識王
        /// </summary>
        OpCode_QuizGameCommand = 26,

        /// <summary>
        /// 黑名單控制
        /// </summary>
        OpCode_BlackList = 27,

        /// <summary>
        /// 點數計算
        /// </summary>
        OpCode_PointCalculate = 28,

        #region 情境遊戲

        /// <summary>
        /// Jumps to 40, leaving 29 to 39 unassigned.
        /// </summary>
        OpCode_SyncGameInstance = 40,

        /// <summary>
        /// Implicitly 41, one past SyncGameInstance. Mission follows as 42.
        /// </summary>
        OpCode_MiniGame,

        OpCode_Mission,

        #endregion 情境遊戲

        #region Agora

        /// <summary>
        /// 同處於一個遊戲空間中的二人透過此Code尋求語音組件UID配對
        /// </summary>
        VoiceRaiseEvent = 253,

        #endregion Agora
    }
}
