namespace MelreRo.FenneVex.Domain.Model
{
    /// <summary>
    /// 会员折扣计算结果
    /// </summary>
    public class MemberDiscountInfo
    {
        /// <summary>
        /// 折后金额
        /// </summary>
        public string ActualPrice { get; set; }

        /// <summary>
        /// 折扣率
        /// </summary>
        public string Discountrate { get; set; }
    }
}
