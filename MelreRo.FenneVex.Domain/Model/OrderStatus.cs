/*
 * Gives one order's payment state: payer, whether and when it was paid, amounts with discounts,
 * and a refund flag. A nullable amount left null means no value was given, unlike an explicit
 * zero.
 */
namespace MelreRo.FenneVex.Domain.Model
{
    /// <summary>
    /// 订单状态
    /// </summary>
    public class OrderStatus
    {
        public string OrderId { get; set; }

        public string Buyer_Account { get; set; }

        /// <summary>
        /// 付款状态 1已付款
        /// </summary>
        public int? PayStatus { get; set; }

        /// <summary>
        /// 付款时间(Unix秒)
        /// </summary>
        public int PayTime { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public float? Pri_PayMoney { get; set; }

        public int Is_Refund { get; set; }

        public float? CouponDiscount { get; set; }

        public float? StoreDiscount { get; set; }

        public string Dis_Name { get; set; }

        public float? TotalMoney { get; set; }
    }
}
