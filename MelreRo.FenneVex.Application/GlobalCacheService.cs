using System.Collections.Generic;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Model;

namespace MelreRo.FenneVex.Application
{
    /// <summary>
    /// 全局缓存（进程内单例）
    /// </summary>
    public class GlobalCacheService
    {
        private static readonly GlobalCacheService _instance = new GlobalCacheService();

        public static GlobalCacheService Instance
        {
            get { return _instance; }
        }

        #region 配置

        /// <summary>
        /// 程序配置
        /// </summary>
        public ProgramConfig ProgramConfig { get; set; }

        /// <summary>
        /// 门店配置
        /// </summary>
        public ShopConfig ShopConfig { get; set; }

        /// <summary>
        /// 小票打印配置
        /// </summary>
        public PrintConfig PrintConfig { get; set; }

        /// <summary>
        /// 在线订单打印配置
        /// </summary>
        public OnlineOrderPrintConfig OnlineOrderPrintConfig { get; set; }

        /// <summary>
        /// 导航配置
        /// </summary>
        public NavigateConfig NavigateConfig { get; set; }

        /// <summary>
        /// 支付后模拟按键配置
        /// </summary>
        public List<SimulationConfig> SimulateConfigInfo { get; set; }

        #endregion

        #region 会话

        /// <summary>
        /// 登录会话
        /// </summary>
        public SessionInfo Session { get; set; }

        /// <summary>
        /// 终端 guid（随支付/退款/结算请求发送）
        /// </summary>
        public string GuidValue { get; set; }

        /// <summary>
        /// 商户支付通道开关（JSON，如 {"pay_alipay":"1","mybank_wxpay":"0"}）
        /// </summary>
        public object CommercialPayList { get; set; }

        #endregion

        #region 临时数据

        /// <summary>
        /// 临时对象："money," / "money,qrPath" 字符串、OrderItem 或 OrderStatus
        /// </summary>
        public object TemporaryObject { get; set; }

        /// <summary>
        /// 二维码图片保存目录
        /// </summary>
        public string QrCodeSavePath { get; set; }

        /// <summary>
        /// 会员缩短支付后的金额
        /// </summary>
        public string SmartMoneyValue { get; set; }

        /// <summary>
        /// 当前处理退款的订单号
        /// </summary>
        public string CurrentRefundOrderID { get; set; }

        /// <summary>
        /// 当前处理退款的订单类型
        /// </summary>
        public string CurrentRefundOrderType { get; set; }

        #endregion
    }
}
