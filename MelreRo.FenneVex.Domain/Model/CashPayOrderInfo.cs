/*
 * Holds a cash payment result with every value as text, so paytime must become a number before
 * UnixTimeUtil.ToTimeString and pri_paymoney before arithmetic.
 */
namespace MelreRo.FenneVex.Domain.Model
{
    /// <summary>
    /// 现金收款结果
    /// </summary>
    public class CashPayOrderInfo
    {
        public string orderid { get; set; }

        public string company { get; set; }

        public string nickname { get; set; }

        public string shopname { get; set; }

        /// <summary>
        /// 付款时间(Unix秒)
        /// </summary>
        public string paytime { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public string pri_paymoney { get; set; }
    }
}
