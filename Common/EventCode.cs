namespace Common
{
    /// <summary>
    /// Numbered implicitly from EventCode_NewPlayer 0 to EventCode_QuizGameCommand 15, so new
    /// events belong at the end.
    /// </summary>
    public enum EventCode : byte
    {
        /// <summary>
        /// 新玩家登入
        /// </summary>
        EventCode_NewPlayer,

        /// <summary>
        /// 同步座標
        /// </summary>
        EventCode_SyncPosition,

        /// <summary>
        /// 其他玩家登出
        /// </summary>
        EventCode_PlayerOffLine,

        /// <summary>
        /// 公開聊天頻道
        /// </summary>
        EventCode_PublicMessage,

        /// <summary>
        /// 收到好友私聊訊息
        /// </summary>
        EventCode_FriendMessageReceive,

        /// <summary>
        /// 表情符號
        /// </summary>
        EventCode_Emotion,

        /// <summary>
        /// 系統訊息
        /// </summary>
        EventCode_SystemMessage,

        /// <summary>
        /// 好友上線
        /// </summary>
        EventCode_FriendOnLine,

        /// <summary>
        /// 好友下線
        /// </summary>
        EventCode_FriendOffLine,

        /// <summary>
        ///  添加好友
        /// </summary>
        EventCode_AddFriend,

        /// <summary>
        /// 添加好友回應
        /// </summary>
        EventCode_AddFriendResult,

        /// <summary>
        /// GM命令-串流
        /// </summary>
        EventCode_GmCommandRTMPStreaming,

        /// <summary>
        /// GM命令-攤位管理
        /// </summary>
        EventCode_GmCommandUserManager,

        /// <summary>
        /// GM命令-遊戲特效
        /// </summary>
        EventCode_GmCommandGameEffect,

        /// <summary>
        /// This is 14, while OperationCode.OpCode_PlayerDataCustomProperties is 17. The two enums
        /// are numbered independently.
        /// </summary>
        EventCode_PlayerDataCustomProperties,

        EventCode_QuizGameCommand,

        /// <summary>
        /// 任務
        /// </summary>
        EventCode_Mission,
    }
}
