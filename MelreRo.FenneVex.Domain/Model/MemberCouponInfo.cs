namespace MelreRo.FenneVex.Domain.Model
{
    /// <summary>
    /// 门店可发放的卡券
    /// </summary>
    public class MemberCouponInfo
    {
        public int Id { get; set; }

        /// <summary>
        /// 卡券名称
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 剩余数量
        /// </summary>
        public int Num { get; set; }
    }
}
