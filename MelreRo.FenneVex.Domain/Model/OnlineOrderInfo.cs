namespace MelreRo.FenneVex.Domain.Model
{
    /// <summary>
    /// 在线订单退款申请
    /// </summary>
    public class OnlineOrderInfo
    {
        /// <summary>
        /// 订单类型 1餐饮 2外卖
        /// </summary>
        public int DiningType { get; set; }

        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderID { get; set; }

        /// <summary>
        /// 下单时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 退款金额
        /// </summary>
        public string ReFundMoney { get; set; }

        /// <summary>
        /// 退款原因
        /// </summary>
        public string ReFundReason { get; set; }
    }
}
