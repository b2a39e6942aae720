/*
 * Carries an order-placement result: shop names, order number and amount, payment and refund
 * state, discounts and a QR code string. PayStatus 1 means paid, times are Unix seconds readable
 * with UnixTimeUtil.ToTimeString, and null amounts stay distinct from zero.
 */
namespace MelreRo.FenneVex.Domain.Model
{
    /// <summary>
    /// 下单结果
    /// </summary>
    public class SimplyOrderInfo
    {
        public string NickName { get; set; }

        public string ShopName { get; set; }

        public string OrderId { get; set; }

        public float? PayMoney { get; set; }

        public string Buyer_Account { get; set; }

        /// <summary>
        /// 下单时间(Unix秒)
        /// </summary>
        public int AddTime { get; set; }

        /// <summary>
        /// 付款时间(Unix秒)
        /// </summary>
        public int PayTime { get; set; }

        /// <summary>
        /// 付款状态 1已付款
        /// </summary>
        public int? PayStatus { get; set; }

        public string Payment { get; set; }

        public int? PayType { get; set; }

        /// <summary>
        /// 是否退款
        /// </summary>
        public int Is_Fefund { get; set; }

        /// <summary>
        /// RefundMoney stays null and RefundTime 0 when no refund value is set.
        /// </summary>
        public float? RefundMoney { get; set; }

        public int RefundTime { get; set; }

        public string Reason { get; set; }

        public float? CouponDiscount { get; set; }

        public float? StoreDiscount { get; set; }

        public string Dis_Name { get; set; }

        public float? TotalMoney { get; set; }

        /// <summary>
        /// 二维码内容
        /// </summary>
        public string Qr_Code { get; set; }
    }
}
