namespace MelreRo.FenneVex.Domain.Config
{
    /// <summary>
    /// 小票打印配置
    /// </summary>
    public class PrintConfig
    {
        /// <summary>
        /// 打印机名称("关闭打印功能"表示不打印)
        /// </summary>
        public string PrintName { get; set; }

        /// <summary>
        /// 打印Logo
        /// </summary>
        public bool IsLogo { get; set; }

        /// <summary>
        /// 商户联标题
        /// </summary>
        public string PrintShoper { get; set; }

        /// <summary>
        /// 顾客联标题
        /// </summary>
        public string PrintCustomer { get; set; }

        /// <summary>
        /// 打印门店名
        /// </summary>
        public bool IsShopName { get; set; }

        /// <summary>
        /// 打印订单条码
        /// </summary>
        public bool IsBarCode { get; set; }

        /// <summary>
        /// 打印底部广告
        /// </summary>
        public bool IsFootAd { get; set; }

        /// <summary>
        /// 广告内容
        /// </summary>
        public string AdContent { get; set; }

        /// <summary>
        /// 广告图片
        /// </summary>
        public string AdImage { get; set; }

        /// <summary>
        /// 打印小票后再打印抬头单(PrintTitle)
        /// </summary>
        public bool IsPrintHeader { get; set; }

        /// <summary>
        /// 抬头单内容
        /// </summary>
        public string PrintHeaderContent { get; set; }

        /// <summary>
        /// 打印商户联
        /// </summary>
        public bool IsShoper { get; set; }

        /// <summary>
        /// 打印顾客联
        /// </summary>
        public bool IsCustomer { get; set; }

        /// <summary>
        /// 打印扫码结账单(扫码前的二维码单)
        /// </summary>
        public bool IsQrCode { get; set; }
    }
}
