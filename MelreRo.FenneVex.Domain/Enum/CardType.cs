namespace MelreRo.FenneVex.Domain.Enum
{
    /// <summary>
    /// 会员卡类型
    /// </summary>
    public enum CardType
    {
        /// <summary>
        /// 普通卡
        /// </summary>
        Normal = 1,

        /// <summary>
        /// 计次卡
        /// </summary>
        Timing = 2,

        /// <summary>
        /// 期限卡
        /// </summary>
        Period = 3
    }
}
