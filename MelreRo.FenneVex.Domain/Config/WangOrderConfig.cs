/*
 * Stores per-merchant order handling and receipt printing settings with no logic of its own. The
 * monitoring, notify and auto-print flags start true, while the flags for printing the customer,
 * shop and kitchen copies start false. Each copy has a header that starts with its own default
 * text and a printer name that starts empty.
 */
#region

using MelreRo.FenneVex.Domain.Model;

#endregion

namespace MelreRo.FenneVex.Domain.Config
{
    /// <summary>
    /// 商家网站订单配置
    /// </summary>
    public class WangOrderConfig
    {
        /// <summary>
        /// 支付宝商家PID
        /// </summary>
        private string aliPID = string.Empty;

        public string AliPID
        {
            get { return aliPID; }
            set { aliPID = value; }
        }

        /// <summary>
        /// Starts null until a store is assigned.
        /// </summary>
        private WangCommodityStore store;

        public WangCommodityStore Store
        {
            get { return store; }
            set { store = value; }
        }

        /// <summary>
        /// 自动监测订单
        /// </summary>
        private bool autoMonitorOrder = true;

        /// <summary>
        /// Defaults to true on construction.
        /// </summary>
        public bool AutoMonitorOrder
        {
            get { return autoMonitorOrder; }
            set { autoMonitorOrder = value; }
        }


        /// <summary>
        /// 新订单提醒
        /// </summary>
        private bool newOrderNotify = true;

        public bool NewOrderNotify
        {
            get { return newOrderNotify; }
            set { newOrderNotify = value; }
        }

        /// <summary>
        /// 自动打印新订单
        /// </summary>
        private bool autoPrintNew = true;

        public bool AutoPrintNew
        {
            get { return autoPrintNew; }
            set { autoPrintNew = value; }
        }

        /// <summary>
        /// 自动打印已付款订单
        /// </summary>
        private bool autoPrintPay = true;

        public bool AutoPrintPay
        {
            get { return autoPrintPay; }
            set { autoPrintPay = value; }
        }

        /// <summary>
        /// 自定义打印行数
        /// </summary>
        private bool printLine = true;

        public bool PrintLine
        {
            get { return printLine; }
            set { printLine = value; }
        }

        /// <summary>
        /// Defaults to 4; nothing here checks that the count is positive.
        /// </summary>
        private int printLineCount = 4;

        public int PrintLineCount
        {
            get { return printLineCount; }
            set { printLineCount = value; }
        }

        #region 票据打印定制

        /// <summary>
        /// 打印客户联
        /// </summary>
        private bool isPrintCustomer;

        /// <summary>
        /// Starts false, so no copy is printed unless one of these flags is turned on.
        /// </summary>
        public bool IsPrintCustomer
        {
            get { return isPrintCustomer; }
            set { isPrintCustomer = value; }
        }

        /// <summary>
        /// Default header text for this copy, replaced by any assigned value, including an empty
        /// one.
        /// </summary>
        private string customerHeader = "客户联";

        public string CustomerHeader
        {
            get { return customerHeader; }
            set { customerHeader = value; }
        }

        /// <summary>
        /// Starts as an empty string, not null.
        /// </summary>
        private string customerPrintName = string.Empty;

        public string CustomerPrintName
        {
            get { return customerPrintName; }
            set { customerPrintName = value; }
        }

        /// <summary>
        /// 打印商户联
        /// </summary>
        private bool isPrintShoper;

        public bool IsPrintShoper
        {
            get { return isPrintShoper; }
            set { isPrintShoper = value; }
        }

        /// <summary>
        /// Default header for the shop copy; no validation on assignment.
        /// </summary>
        private string shoperHeader = "商户联";

        public string ShoperHeader
        {
            get { return shoperHeader; }
            set { shoperHeader = value; }
        }

        private string shoperPrintName = string.Empty;

        public string ShoperPrintName
        {
            get { return shoperPrintName; }
            set { shoperPrintName = value; }
        }

        /// <summary>
        /// 打印厨房联
        /// </summary>
        private bool isPrintKitchener;

        public bool IsPrintKitchener
        {
            get { return isPrintKitchener; }
            set { isPrintKitchener = value; }
        }

        /// <summary>
        /// Default header for the kitchen copy; the setter stores any value unchanged.
        /// </summary>
        private string kitchenerHeader = "厨房联";

        public string KitchenerHeader
        {
            get { return kitchenerHeader; }
            set { kitchenerHeader = value; }
        }

        private string kitchenerPrintName = string.Empty;

        public string KitchenerPrintName
        {
            get { return kitchenerPrintName; }
            set { kitchenerPrintName = value; }
        }

        #endregion
    }
}
