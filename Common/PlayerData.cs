using System;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Serializable snapshot of one player. Position and GameObject start null, so read them only
    /// after they have been set.
    /// </summary>
    [System.Serializable]
    public class PlayerData
    {
        /// <summary>
        /// 玩家座標
        /// </summary>
        public Vector3Data Position { get; set; }

        /// <summary>
        /// 玩家旋轉
        /// </summary>
        public float RotationY { get; set; }

        /// <summary>
        /// 使用者名稱
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// 使用者ID
        /// </summary>
        public int UserID { get; set; }

        /// <summary>
        /// 角色名稱
        /// </summary>
        public string PlayerName { get; set; }

        /// <summary>
        /// Photon Client ID
        /// </summary>
        public int ConnectId { get; set; }

        /// <summary>
        /// Avatar 名稱
        /// </summary>
        public string Avatar { get; set; }

        /// <summary>
        /// 是否為遊戲管理員
        /// </summary>
        public bool IsGameManager { get; set; }

        /// <summary>
        /// GM強制語音半徑
        /// </summary>
        public float GMRadius { get; set; }

        /// <summary>
        /// 一般語音半徑
        /// </summary>
        public float GeneralRadius { get; set; }

        /// <summary>
        /// unity GameObject.name
        /// </summary>
        public object GameObject { get; set; }

        /// <summary>
        /// 自訂屬性
        /// </summary>
        public Dictionary<object, object> CustomProperties;

        /// <summary>
        /// 反應動畫名稱
        /// </summary>
        public string ReactionName { get; set; }

        /// <summary>
        /// 動畫狀態機移動速度值
        /// </summary>
        public float AnimationValue_Speed { get; set; }

        /// <summary>
        /// 是否為反應動畫
        /// </summary>
        public bool IsReaction { get; set; }

        /// <summary>
        /// 是否跳躍
        /// </summary>
        public bool IsJump { get; set; }

        /// <summary>
        /// 動畫狀態機Boolean值
        /// </summary>
        public bool AnimationData { get; set; }

        /// <summary>
        /// Animation.value的變數型態
        /// </summary>
        public int AnimationType { get; set; }

        /// <summary>
        /// 玩家Avatar名稱
        /// </summary>
        public string SelectAvatar { get; set; }

        /// <summary>
        /// 玩家移動速度
        /// </summary>
        public float Velocity;

        /// <summary>
        /// Compares UserID only, not ConnectId. A fresh instance has UserID 0, so it matches a
        /// caller passing 0.
        /// </summary>
        public bool IsMine(int userID)
        {
            return UserID == userID;
        }

        /// <summary>
        /// CustomProperties is created here so callers can add entries without a null check. Its
        /// keys are object, so lookups depend on each key's own Equals and GetHashCode.
        /// </summary>
        public PlayerData()
        {
            CustomProperties = new Dictionary<object, object>();
        }
    }
}
