namespace MelreRo.FenneVex.Domain.Model
{
    /// <summary>
    /// 结算汇总
    /// </summary>
    public class SettlementItem
    {
        /// <summary>
        /// 收款笔数
        /// </summary>
        public int Total_paid_count { get; set; }

        /// <summary>
        /// 订单金额
        /// </summary>
        public decimal Total_paymoney { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal Total_pri_paymoney { get; set; }

        /// <summary>
        /// 退款金额
        /// </summary>
        public decimal Total_refund_money { get; set; }

        /// <summary>
        /// 撤销金额
        /// </summary>
        public decimal Total_cancel_money { get; set; }
    }
}
