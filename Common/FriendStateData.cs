namespace Common
{
    /// <summary>
    /// One row per user and friend pair, keyed by UserID and FriendID. FriendState uses 0 for a
    /// pending request, 1 for friends and 2 for blocked.
    /// </summary>
    [System.Serializable]
    public class FriendStateData
    {
        /// <summary>
        /// id
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 玩家UserID
        /// </summary>
        public int UserID { get; set; }

        /// <summary>
        /// 玩家用戶名
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// 玩家好友的的UserID
        /// </summary>
        public int FriendID { get; set; }

        /// <summary>
        /// 玩家好友的的用戶名
        /// </summary>
        public string Friendname { get; set; }

        /// <summary>
        /// 0:等待對方好友申請的回應 , 1:好友 ,  2:封鎖
        /// </summary>
        public int FriendState { get; set; }
    }
}
