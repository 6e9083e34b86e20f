namespace Common
{
    /// <summary>
    /// Short-backed and numbered implicitly from Success 0 to Defult 8. Inserting a member shifts
    /// every later code the other side compares against.
    /// </summary>
    public enum ReturnCode : short
    {
        Success,

        /// <summary>
        /// 失敗
        /// </summary>
        Failed,

        /// <summary>
        /// 該帳號已經登入
        /// </summary>
        Logined,

        /// <summary>
        /// 已是好友
        /// </summary>
        WasAlreadyFriend,

        /// <summary>
        /// 不存在
        /// </summary>
        Non_existent,

        /// <summary>
        /// 離線狀態
        /// </summary>
        OffLine,

        /// <summary>
        /// 已送出申請,等待對方回應
        /// </summary>
        Authenticating,

        /// <summary>
        /// 好友申請已通過或已拒絕
        /// </summary>
        AgreedOrDeclined,

        /// <summary>
        /// 預設Code
        /// </summary>
        Defult
    }
}
