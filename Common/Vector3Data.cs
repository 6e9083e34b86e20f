namespace Common
{
    /// <summary>
    /// Plain float triple with no dependency on Unity's Vector3 type.
    /// </summary>
    [System.Serializable]
    public class Vector3Data
    {
        /// <summary>
        /// 座標X
        /// </summary>
        public float X { get; set; }

        /// <summary>
        /// 座標Y
        /// </summary>
        public float Y { get; set; }

        /// <summary>
        /// 座標Z
        /// </summary>
        public float Z { get; set; }
    }
}
