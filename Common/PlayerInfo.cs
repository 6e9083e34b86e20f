using System;

namespace Common
{
    /// <summary>
    /// Profile record. The three NotShow flags are int rather than bool. Birthday is a non-nullable
    /// DateTime, so an unset value reads as DateTime.MinValue.
    /// </summary>
    [Serializable]
    public class PlayerInfo
    {
        /// <summary>
        /// 頭像
        /// </summary>
        public byte[] Icon { get; set; }

        /// <summary>
        /// 暱稱
        /// </summary>
        public string PlayerName { get; set; }

        /// <summary>
        /// UserID
        /// </summary>
        public int UserID { get; set; }

        /// <summary>
        /// Account name, kept separate from PlayerName, the nickname.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// 生日
        /// </summary>
        public DateTime Birthday { get; set; }

        /// <summary>
        /// 故鄉
        /// </summary>
        public string Birthplace { get; set; }

        /// <summary>
        /// 性別
        /// </summary>
        public string Gender { get; set; }

        /// <summary>
        /// 好友數
        /// </summary>
        public int FriendAmount { get; set; }

        /// <summary>
        /// 自我介紹
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// 生日是否公開
        /// </summary>
        public int BirthdayNotShow { get; set; }

        /// <summary>
        /// 故鄉是否公開
        /// </summary>
        public int BirthplaceNotShow { get; set; }

        /// <summary>
        /// 性別是否公開
        /// </summary>
        public int GenderNotShow { get; set; }

        /// <summary>
        /// 點數(類貨幣)
        /// </summary>
        public int Point { get; set; }

        /// <summary>
        /// 硬幣
        /// </summary>
        public int Coin { get; set; }
    }
}
