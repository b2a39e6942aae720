/*
 * Plain settings bag for the client program with no logic of its own: every member only stores a
 * value. Properties with explicit backing fields start from the initial values set on those
 * fields, while the auto-properties start at null, zero or false. ServerUrlConfig reads the three
 * server address strings from an instance through its ProgramConfig setter; the other members are
 * not read in this class.
 */
namespace MelreRo.FenneVex.Domain.Config
{
    /// <summary>
    /// 程序配置
    /// </summary>
    public class ProgramConfig
    {
        /// <summary>
        /// API KEY
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// API SECRETKEY
        /// </summary>
        public string SecretKey { get; set; }

        /// <summary>
        /// Lf API KEY
        /// </summary>
        public string LfKey { get; set; }

        /// <summary>
        /// Lf API SECRETKEY
        /// </summary>
        public string LfSecretKey { get; set; }

        /// <summary>
        /// Kept as a string; nothing here parses it or checks that it is a number.
        /// </summary>
        public string TimeOut { get; set; }

        public bool IsTop { get; set; }

        public bool IsStartMin { get; set; }

        public bool IsShowSuperficialForm { get; set; }

        public bool IsAnotherScreen { get; set; }

        /// <summary>
        /// Key settings such as this one are plain strings with no format check here.
        /// </summary>
        public string BossKey { get; set; }

        public string ScreenBossKey { get; set; }

        public string ScreenMemberKey { get; set; }

        public string PrintLastCashKey { get; set; }

        /// <summary>
        /// Held as one unparsed string.
        /// </summary>
        public string XYWH { get; set; }

        /// <summary>
        /// Any int is accepted; no range is enforced here.
        /// </summary>
        public int OcrType { get; set; }

        public string OcrLang { get; set; }

        /// <summary>
        /// 服务器Host
        /// </summary>
        public string ServerUrl { get; set; }

        /// <summary>
        /// When this is null or empty, ServerUrlConfig falls back to its built-in default for
        /// NewServerUrl instead of using it.
        /// </summary>
        public string NewServerUrl { get; set; }

        /// <summary>
        /// A null or empty value makes ServerUrlConfig use its built-in plug-in address.
        /// </summary>
        public string PlugInServerUrl { get; set; }

        /// <summary>
        /// 服务器端口
        /// </summary>
        public int ServerPort { get; set; }

        /// <summary>
        /// ServerUrlConfig does not read either port; only the URL strings feed its base addresses.
        /// </summary>
        public int PlugInServerPort { get; set; }

        /// <summary>
        /// 开机自启动
        /// </summary>
        public bool IsAutoStart { get; set; }

        /// <summary>
        /// 是否使用单凭证
        /// </summary>
        public bool UseSingleVoucher { get; set; }

        public bool QuickSingleVoucher { get; set; }

        /// <summary>
        /// Starts true on construction, unlike the auto-property flags above, which start false.
        /// </summary>
        private bool useSettlementNotify = true;
        /// <summary>
        /// 是否使用退款订单提醒
        /// </summary>
        public bool UseSettlementNotify
        {
            get { return useSettlementNotify; }
            set { useSettlementNotify = value; }
        }

        /// <summary>
        /// 是否使用收款音效
        /// </summary>
        private bool useCashSoundEffect = true;
        public bool UseCashSoundEffect
        {
            get { return useCashSoundEffect; }
            set { useCashSoundEffect = value; }
        }

        //-1:未设置 1开启 0关闭
        private int useSettlementNotifyNew = -1;
        /// <summary>
        /// An int rather than a bool so that -1 can stand apart from an explicit 0; any other int
        /// is stored unchanged.
        /// </summary>
        public int UseSettlementNotifyNew
        {
            get { return useSettlementNotifyNew; }
            set { useSettlementNotifyNew = value; }
        }

        /// <summary>
        /// 收款音效
        /// </summary>
        private bool useCustomCashSound = false;
        public bool UseCustomCashSound
        {
            get { return useCustomCashSound; }
            set { useCustomCashSound = value; }
        }

        /// <summary>
        /// Starts as an empty string rather than null, so reading it before it is set never gives
        /// null.
        /// </summary>
        private string customCashSoundPath = string.Empty;
        public string CustomCashSoundPath
        {
            get { return customCashSoundPath; }
            set { customCashSoundPath = value; }
        }


        /// <summary>
        /// 识别方式
        /// </summary>
        private DistinguishMode distinguishMode;
        /// <summary>
        /// Starts at the enum's zero value until assigned.
        /// </summary>
        public DistinguishMode DistinguishMode
        {
            get { return distinguishMode; }
            set { distinguishMode = value; }
        }

        private string receivePortName = string.Empty;
        /// <summary>
        /// 数据接收端口
        /// </summary>
        public string ReceivePortName
        {
            get { return receivePortName; }
            set { receivePortName = value; }
        }

        private string readPortName = string.Empty;
        /// <summary>
        /// 识读器端口
        /// </summary>
        public string ReadPortName
        {
            get { return readPortName; }
            set { readPortName = value; }
        }

        /// <summary>
        /// Starts true, the opposite of a bool auto-property's default.
        /// </summary>
        private bool useCustomScreenPort = true;
        public bool UseCustomScreenPort
        {
            get { return useCustomScreenPort; }
            set { useCustomScreenPort = value; }
        }

        private string customScreenPortName = string.Empty;
        /// <summary>
        /// 电子屏端口
        /// </summary>
        public string CustomScreenPortName
        {
            get { return customScreenPortName; }
            set { customScreenPortName = value; }
        }

        /// <summary>
        /// The baud rate is stored as text; nothing here converts it or checks it.
        /// </summary>
        private string customScreenPortBaudRate = string.Empty;
        /// <summary>
        /// 电子屏波特率
        /// </summary>
        public string CustomScreenPortBaudRate
        {
            get { return customScreenPortBaudRate; }
            set { customScreenPortBaudRate = value; }
        }

        //是否启用优惠
        public bool UseDiscount { get; set; }

        private string processName = string.Empty;
        /// <summary>
        /// 程序名
        /// </summary>
        public string ProcessName
        {
            get { return processName; }
            set { processName = value; }
        }


        private string processDesc = string.Empty;
        /// <summary>
        /// 程序描述
        /// </summary>
        public string ProcessDesc
        {
            get { return processDesc; }
            set { processDesc = value; }
        }


        /// <summary>
        /// Defaults to "1"; the property takes any string, so values other than "1" or "2" are not
        /// rejected here.
        /// </summary>
        private string issingleprocess = "1";
        /// <summary>
        /// 是否单进程 1单进程 2多进程
        /// </summary>
        public string IsSingleProcess
        {
            get { return issingleprocess; }
            set { issingleprocess = value; }
        }

        /// <summary>
        /// Defaults to 5 seconds; zero or negative values are stored as they are.
        /// </summary>
        private int payCompleteSecond = 5;
        /// <summary>
        /// 统一界面支付成功后界面显示时间。单位秒。
        /// </summary>
        public int PayCompleteSecond
        {
            get { return payCompleteSecond; }
            set { payCompleteSecond = value; }
        }

        private bool _autoupdate = true;
        /// <summary>
        /// 是否自动更新
        /// </summary>
        public bool isautoupdate
        {

            get { return _autoupdate; }
            set { _autoupdate = value; }
        }
    }
}
