namespace Common
{
    /// <summary>
    /// /GM模式用的Code
    /// </summary>
    public enum GmCodeCollection : byte
    {
        /// <summary>
        /// GM語音模式用的Default
        /// </summary>
        Default,

        /// <summary>
        /// 結尾煙火
        /// </summary>
        WinnerFirework,

        /// <summary>
        /// 開幕煙火
        /// </summary>
        OpenningFirework,

        /// <summary>
        /// 指定語音模式
        /// </summary>
        Voice,

        /// <summary>
        /// 讓全部人靜音
        /// </summary>
        MuteAll,

        /// <summary>
        /// 讓全部人消失
        /// </summary>
        MakeUserTransparent,

        /// <summary>
        /// 刪除玩家在公開頻道發的話
        /// </summary>
        RemoveComment,

        /// <summary>
        /// 讓某玩家變成遊戲管理員
        /// </summary>
        MakeUserGM,

        /// <summary>
        /// 踢除某玩家
        /// </summary>
        KickUser,

        /// <summary>
        /// GM強制功能用
        /// </summary>
        SelectCommandIndex,

        /// <summary>
        /// 啟動小遊戲用
        /// </summary>
        GameIndex,

        /// <summary>
        /// Implicitly 11, and Null is 12. Default is 0, so a zero byte reads as Default, not Null.
        /// Nothing here is pinned, so reordering changes the codes that follow.
        /// </summary>
        Quiz,

        /// <summary>
        /// 空
        /// </summary>
        Null
    }
}
