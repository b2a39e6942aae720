using System.Collections.Generic;

namespace MelreRo.FenneVex.Domain.Model
{
    /// <summary>
    /// 订单退款记录
    /// </summary>
    public class OrderRefundLog
    {
        public List<OrderRefundLogItem> List { get; set; }
    }

    /// <summary>
    /// 退款记录项
    /// </summary>
    public class OrderRefundLogItem
    {
        /// <summary>
        /// 退款时间(Unix秒)
        /// </summary>
        public string Refundtime { get; set; }

        /// <summary>
        /// 退款金额
        /// </summary>
        public string Refundmoney { get; set; }

        /// <summary>
        /// 退款原因
        /// </summary>
        public string Reason { get; set; }
    }
}
