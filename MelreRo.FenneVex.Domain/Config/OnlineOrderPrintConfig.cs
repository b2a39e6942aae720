namespace MelreRo.FenneVex.Domain.Config
{
    /// <summary>
    /// 在线订单打印配置
    /// </summary>
    public class OnlineOrderPrintConfig
    {
        /// <summary>
        /// 打印标题
        /// </summary>
        public bool IsPrintHeader { get; set; }

        /// <summary>
        /// 标题内容
        /// </summary>
        public string PrintHeaderContent { get; set; }

        /// <summary>
        /// 打印订单条码
        /// </summary>
        public bool IsPrintOrderBarCode { get; set; }

        /// <summary>
        /// 条码宽度
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// 条码高度
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// 打印底部备注
        /// </summary>
        public bool IsFootAd { get; set; }

        /// <summary>
        /// 底部备注内容
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// 开启的订单类型,JSON 如 {"food":1,"waimai":1}
        /// </summary>
        public string OrderTypeJson { get; set; }

        /// <summary>
        /// 开启退款提醒
        /// </summary>
        public bool IsOpenRefund { get; set; }

        /// <summary>
        /// 自动验码
        /// </summary>
        public bool IsAutoCheckCode { get; set; }

        /// <summary>
        /// 自动打印新订单
        /// </summary>
        public bool IsAutoNewOrderPrint { get; set; }

        /// <summary>
        /// 自动打印新订单的起始时间(服务器时间,Unix秒)
        /// </summary>
        public int AutoPrintNewOrderStartTime { get; set; }

        /// <summary>
        /// 自动打印已付款订单
        /// </summary>
        public bool IsAutoPrint { get; set; }

        /// <summary>
        /// 自动打印已付款订单的起始时间(服务器时间,Unix秒)
        /// </summary>
        public int AutoPrintSuccessOrderStartTime { get; set; }
    }
}
