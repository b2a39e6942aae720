/*
 * Provides a user control where the cashier picks one of up to three QR code payment channels:
 * Alipay at slot 0, WeChat at slot 1 and Baidu wallet at slot 2. The choice is made with the mouse
 * or through the host's Up, Down, Enter and Esc calls, after which a waiting panel is shown while
 * the payment is submitted. Init must run first: it stores the cash service, the result callback
 * and the channel map whose true values mark enabled channels, and it wires mouse handlers and
 * lock style actions. Active then resets per-payment state and highlights the current slot. Enter
 * moves _paySetup from 0 (choosing) to 1 (waiting), and three trade message codes are handed to
 * QrCodePayResult on a task. Enter and Esc return 2 to tell the host the flow has ended, and 0
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;

using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Infrastructure;
using MelreRo.FenneVex.Resources;
using MelreRo.FenneVex.PluginApi;


namespace MelreRo.FenneVex.Module.MobilePay
{
    public partial class uc_QrCode : UserControl
    {
        #region 自定义
        /// <summary>
        /// 是否完成功能了
        /// </summary>
        private bool currentPaySuccess = false;

        /// <summary>
        /// 设置窗口句柄
        /// </summary>
        private IntPtr _mainHandle;

        /// <summary>
        /// 父窗口句柄
        /// </summary>
        private IntPtr _masterHandle;

        /// <summary>
        /// 当前价格
        /// </summary>
        private string _money;

        /// <summary>
        /// 当前支付操作顺序
        /// </summary>
        private int _paySetup = 0;

        /// <summary>
        /// 当前选中
        /// </summary>
        private int _activeSetup = 0;

        /// <summary>
        /// 结果进入
        /// </summary>
        private PayChannelControl.ResultEnter _resultEnter;

        /// <summary>
        /// 是否锁定确认动作
        /// </summary>
        private bool _isLockEnter = false;

        /// <summary>
        /// 是否锁定取消动作
        /// </summary>
        private bool _isLockEsc = false;

        /// <summary>
        /// 收银服务
        /// </summary>
        private ICashService _cashService;

        /// <summary>
        /// 支持的支付渠道
        /// </summary>
        private Dictionary<String, bool> _payChannel;

        /// <summary>
        /// 某些等待状态下的键盘动作
        /// </summary>
        private Dictionary<int, Action> _qrCodeWaitKeyAction;

        /// <summary>
        /// 结果 Model
        /// </summary>
        private OrderItem _resultOrderItem;

        /// <summary>
        /// 按钮样式
        /// </summary>
        private Dictionary<String, Action> _enterStyleAction;

        /// <summary>
        /// 取消按钮样式
        /// </summary>
        private Dictionary<String, Action> _escStyleAction;

        /// <summary>
        /// 当前是否是等待处于锁定状态
        /// </summary>
        private bool _isSleepWaitLock = false;

        /// <summary>
        /// 等待键盘操作状态
        /// </summary>
        private bool _isWaitKeyActionStatus = false;
        #endregion

        #region 构造函数

        public uc_QrCode()
        {
            InitializeComponent();

            // Starts with an empty channel map so the ContainsKey checks in the styling and
            // navigation code find no keys, instead of failing on null, until Init supplies the
            // real map.
            _payChannel = new Dictionary<String, bool>();

            // Color setup waits for Load, when the child controls exist and the control is about
            // to be shown.
            this.Load += new EventHandler(uc_QrCode_Load);
        }

        void uc_QrCode_Load(object sender, EventArgs e)
        {
            InitControlColor();
            // Subscribes to app-wide color changes so the theme can be reapplied later; the
            // handler is Instance_OnAppColorChanged.
            ColorService.Instance.OnAppColorChanged += new EventHandler(Instance_OnAppColorChanged);
        }



        #endregion

        #region 通信

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // These three message codes are handled here and are not passed on to
                // base.WndProc; every other message goes to the default handling.
                case TradeTimeOutMessage:
                case TradeFailMessage:
                case TradeSuccessMessage:
                    // m is a ref parameter, and a lambda cannot capture it, so the code is copied
                    // into a local first.
                    int messageCode = m.Msg;
                    // QrCodePayResult runs as a started task, so the window procedure returns
                    // without waiting for the result to be processed.
                    Task.Factory.StartNew(() =>
                    {
                        QrCodePayResult(messageCode);
                    });
                    break;

                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        #endregion

        #region 属性

        /// <summary>
        /// 父窗口句柄
        /// </summary>
        public IntPtr MainHandle
        {
            set {
                // Write-only; the handle is only stored here.
                _mainHandle = value;
            }
        }

        /// <summary>
        /// 父窗口句柄
        /// </summary>
        public IntPtr MasterHandle
        {
            set
            {
                _masterHandle = value;
            }
        }

        /// <summary>
        /// 锁定回车
        /// </summary>
        public bool IsLockEnter
        {
            set {

                // The flag is set before the style action runs. Both style maps are created in
                // InitEvent, so setting this property before Init throws NullReferenceException.
                _isLockEnter = value;

                if (value)
                {
                    // The lock and unlock entries are no-ops unless Init received replacements for
                    // them in its styleAction map.
                    _enterStyleAction["lock"]();
                }
                else
                {
                    _enterStyleAction["unlock"]();
                }
            }
        }

        /// <summary>
        /// 锁定退出
        /// </summary>
        public bool IsLockEsc
        {
            set {
                // Same pattern as IsLockEnter: the flag is stored first, then the matching Esc
                // style action from InitEvent or Init runs.
                _isLockEsc = value;

                if (value)
                {
                    _escStyleAction["lock"]();
                }
                else
                {
                    _escStyleAction["unlock"]();
                }
            }
        }

        #endregion

        #region 获取执行结果

        /// <summary>
        /// 获取执行结果
        /// </summary>
        /// <returns></returns>
        public OrderItem GetResult()
        {
            // Active sets this to null, so callers must handle null until a result has been
            // stored.
            return _resultOrderItem;
        }
        #endregion

        #region 界面初始化
        /// <summary>
        /// 初始化样式
        /// </summary>
        private void InitStyle() {
            // Both the selection panel and the result panel use the same background image.
            plPayTypeContainer.BackgroundImage = ImagesContainer.GetImage("result_bg.jpg");
            plPayTypeResultContainer.BackgroundImage = ImagesContainer.GetImage("result_bg.jpg");

            // Channel buttons are restyled after the backgrounds, using the current channel map
            // and color theme.
            this.InitChannelStyle();
        }

        /// <summary>
        /// 初始化支付渠道样式
        /// </summary>
        private void InitChannelStyle() {
            // A channel is styled only if its key is present. True picks the normal image for the
            // current theme, false picks the disabled image, which does not depend on the theme,
            // and an absent key leaves the PictureBox image unchanged. A theme other than blue,
            // orange or green also leaves an enabled channel's image unchanged.
            if (_payChannel.ContainsKey("alipay"))
            {
                if (_payChannel["alipay"])
                {
                    #region 个性化显示
                    if (ColorService.Instance.ColorType == ColorType.blue)
                    {
                        pbAlipay.Image = ImagesContainer.GetImage("blue.btn_alipay_normal.png");
                    }
                    else if (ColorService.Instance.ColorType == ColorType.orange)
                    {
                        pbAlipay.Image = ImagesContainer.GetImage("orange.btn_alipay_normal.png");
                    }
                    else if (ColorService.Instance.ColorType == ColorType.green)
                    {
                        pbAlipay.Image = ImagesContainer.GetImage("green.btn_alipay_normal.png");
                    }
                    #endregion
                }
                else
                {
                    pbAlipay.Image = ImagesContainer.GetImage("btn_alipay_disable.png");
                }
            }
            // WeChat follows the same rules as Alipay, under the key "wx".
            if (_payChannel.ContainsKey("wx"))
            {
                if (_payChannel["wx"])
                {
                    #region 个性化显示
                    if (ColorService.Instance.ColorType == ColorType.blue)
                    {
                        pbWX.Image = ImagesContainer.GetImage("blue.btn_wxpay_normal.png");
                    }
                    else if (ColorService.Instance.ColorType == ColorType.orange)
                    {
                        pbWX.Image = ImagesContainer.GetImage("orange.btn_wxpay_normal.png");
                    }
                    else if (ColorService.Instance.ColorType == ColorType.green)
                    {
                        pbWX.Image = ImagesContainer.GetImage("green.btn_wxpay_normal.png");
                    }
                    #endregion
                }
                else
                {
                    pbWX.Image = ImagesContainer.GetImage("btn_wxpay_disable.png");
                }
            }
            // Baidu wallet follows the same rules, under the key "bd".
            if (_payChannel.ContainsKey("bd"))
            {
                if (_payChannel["bd"])
                {
                    #region 个性化显示
                    if (ColorService.Instance.ColorType == ColorType.blue)
                    {
                        pbBD.Image = ImagesContainer.GetImage("blue.btn_baidu_normal.png");
                    }
                    else if (ColorService.Instance.ColorType == ColorType.orange)
                    {
                        pbBD.Image = ImagesContainer.GetImage("orange.btn_baidu_normal.png");
                    }
                    else if (ColorService.Instance.ColorType == ColorType.green)
                    {
                        pbBD.Image = ImagesContainer.GetImage("green.btn_baidu_normal.png");
                    }
                    #endregion
                }
                else
                {
                    pbBD.Image = ImagesContainer.GetImage("btn_baidu_disable.png");
                }
            }
        }

        /// <summary>
        /// 初始化事件监听
        /// </summary>
        private void InitEvent() {
            // Both style maps start with no-op lock and unlock entries, so IsLockEnter and
            // IsLockEsc can always index them. Init overwrites entries afterward when the caller
            // supplies replacements.
            _enterStyleAction = new Dictionary<string, Action> { 
                { 
                    "lock", () => { }
                },
                { 
                    "unlock", () => { }
                }
            };

            _escStyleAction = new Dictionary<string, Action> { 
                { 
                    "lock", () => { }
                },
                { 
                    "unlock", () => { }
                }
            };

            #region 二维码按钮事件处理
            // Handlers are attached only to channels that are enabled when this runs. A disabled
            // or absent channel's button gets no mouse handling, so clicking it does nothing.
            if (_payChannel.ContainsKey("alipay") && _payChannel["alipay"])
            {
                #region 支付宝二维码支付
                pbAlipay.MouseEnter += delegate(object sender, EventArgs e)
                {
                    // Hover and leave swap between the hover and normal images only when this
                    // button is not the active slot, so the active highlight survives the mouse
                    // passing over it.
                    if (_activeSetup != 0)
                    {
                        #region 个性化显示
                        if (ColorService.Instance.ColorType == ColorType.blue)
                        {
                            pbAlipay.Image = ImagesContainer.GetImage("blue.btn_alipay_hover.png");
                        }
                        else if (ColorService.Instance.ColorType == ColorType.orange)
                        {
                            pbAlipay.Image = ImagesContainer.GetImage("orange.btn_alipay_hover.png");
                        }
                        else if (ColorService.Instance.ColorType == ColorType.green)
                        {
                            pbAlipay.Image = ImagesContainer.GetImage("green.btn_alipay_hover.png");
                        }
                        #endregion
                    }
                };

                pbAlipay.MouseLeave += delegate(object sender, EventArgs e)
                {
                    if (_activeSetup != 0)
                    {
                        #region 个性化显示
                        if (ColorService.Instance.ColorType == ColorType.blue)
                        {
                            pbAlipay.Image = ImagesContainer.GetImage("blue.btn_alipay_normal.png");
                        }
                        else if (ColorService.Instance.ColorType == ColorType.orange)
                        {
                            pbAlipay.Image = ImagesContainer.GetImage("orange.btn_alipay_normal.png");
                        }
                        else if (ColorService.Instance.ColorType == ColorType.green)
                        {
                            pbAlipay.Image = ImagesContainer.GetImage("green.btn_alipay_normal.png");
                        }
                        #endregion
                    }
                };

                // Pressing always shows the active image, whichever slot is current.
                pbAlipay.MouseDown += delegate(object sender, MouseEventArgs e)
                {
                    #region 个性化显示
                    if (ColorService.Instance.ColorType == ColorType.blue)
                    {
                        pbAlipay.Image = ImagesContainer.GetImage("blue.btn_alipay_active.png");
                    }
                    else if (ColorService.Instance.ColorType == ColorType.orange)
                    {
                        pbAlipay.Image = ImagesContainer.GetImage("orange.btn_alipay_active.png");
                    }
                    else if (ColorService.Instance.ColorType == ColorType.green)
                    {
                        pbAlipay.Image = ImagesContainer.GetImage("green.btn_alipay_active.png");
                    }
                    #endregion
                };

                pbAlipay.Click += delegate(object sender, EventArgs e)
                {
                    // Before switching, the previously active button is passed to
                    // NavigateStyleTool.ImageMouseUp with a synthetic left-button event at 0,0.
                    // GetSetupControl falls forward from disabled slots and returns null for -1,
                    // in which case nothing is reset.
                    if (_activeSetup != 0)
                    {
                        PictureBox activePictureBox = GetSetupControl(_activeSetup);
                        if (activePictureBox != null)
                        {
                            NavigateStyleTool.ImageMouseUp(activePictureBox, new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0));
                        }
                    }

                    // Alipay is selected without the coupon check that the other two channels
                    // perform. Enter then submits it, unless Enter is locked or the step is no
                    // longer 0.
                    _activeSetup = 0; 
                    Enter();
                };
                #endregion
            }

            if (_payChannel.ContainsKey("wx") && _payChannel["wx"])
            {
                #region 微信二维码支付
                pbWX.MouseEnter += delegate(object sender, EventArgs e)
                {
                    // Same hover rule as Alipay, with slot 1 as the active one to protect.
                    if (_activeSetup != 1)
                    {
                        #region 个性化显示
                        if (ColorService.Instance.ColorType == ColorType.blue)
                        {
                            pbWX.Image = ImagesContainer.GetImage("blue.btn_wxpay_hover.png");
                        }
                        else if (ColorService.Instance.ColorType == ColorType.orange)
                        {
                            pbWX.Image = ImagesContainer.GetImage("orange.btn_wxpay_hover.png");
                        }
                        else if (ColorService.Instance.ColorType == ColorType.green)
                        {
                            pbWX.Image = ImagesContainer.GetImage("green.btn_wxpay_hover.png");
                        }
                        #endregion
                    }
                };

                pbWX.MouseLeave += delegate(object sender, EventArgs e)
                {
                    if (_activeSetup != 1)
                    {
                        #region 个性化显示
                        if (ColorService.Instance.ColorType == ColorType.blue)
                        {
                            pbWX.Image = ImagesContainer.GetImage("blue.btn_wxpay_normal.png");
                        }
                        else if (ColorService.Instance.ColorType == ColorType.orange)
                        {
                            pbWX.Image = ImagesContainer.GetImage("orange.btn_wxpay_normal.png");
                        }
                        else if (ColorService.Instance.ColorType == ColorType.green)
                        {
                            pbWX.Image = ImagesContainer.GetImage("green.btn_wxpay_normal.png");
                        }
                        #endregion
                    }
                };

                // Pressing always shows the WeChat active image.
                pbWX.MouseDown += delegate(object sender, MouseEventArgs e)
                {
                    #region 个性化显示
                    if (ColorService.Instance.ColorType == ColorType.blue)
                    {
                        pbWX.Image = ImagesContainer.GetImage("blue.btn_wxpay_active.png");
                    }
                    else if (ColorService.Instance.ColorType == ColorType.orange)
                    {
                        pbWX.Image = ImagesContainer.GetImage("orange.btn_wxpay_active.png");
                    }
                    else if (ColorService.Instance.ColorType == ColorType.green)
                    {
                        pbWX.Image = ImagesContainer.GetImage("green.btn_wxpay_active.png");
                    }
                    #endregion
                };

                pbWX.Click += delegate(object sender, EventArgs e)
                {
                    // Resets the previously active button, as the Alipay click does, even if the
                    // coupon check below then blocks the payment.
                    if (_activeSetup != 1)
                    {
                        PictureBox activePictureBox = GetSetupControl(_activeSetup);
                        if (activePictureBox != null)
                        {
                            NavigateStyleTool.ImageMouseUp(activePictureBox, new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0));
                        }
                    }

                    //是否可以支付
                    bool canPay = true;
                    // In single-voucher mode with ShopConfig.MS_ALI_C equal to 1, a selected
                    // Alipay coupon on the parent PayChannelControl blocks this channel. A message
                    // box says the discounted item can only be paid with Alipay. If the parent is
                    // not a PayChannelControl or no coupon is selected, payment goes ahead.
                    if (GlobalCacheService.Instance.ProgramConfig.UseSingleVoucher
                        && GlobalCacheService.Instance.ShopConfig.MS_ALI_C == 1)
                    {
                        #region 是否可以支付
                        //取得支付方式选择控件
                        PayChannelControl payChannelControl = this.Parent as PayChannelControl;

                        if (payChannelControl != null)
                        {
                            AliCouponInfo ali = payChannelControl.GetSelectedAliCouponInfo();

                            if(ali != null)
                            {
                                canPay = false;
                                LFMessageBox.Show(this, "优惠单品只能用于支付宝支付");
                            }
                        }
                        #endregion
                    }


                    // _activeSetup changes only when payment is allowed, so a blocked click leaves
                    // the previous slot selected.
                    if (canPay)
                    {
                        _activeSetup = 1;
                        Enter();
                    }

                };
                #endregion
            }

            if (_payChannel.ContainsKey("bd") && _payChannel["bd"])
            {
                #region 百度钱包
                pbBD.MouseEnter += delegate(object sender, EventArgs e)
                {
                    // Same hover rule, with slot 2 as the active one to protect.
                    if (_activeSetup != 2)
                    {
                        #region 个性化显示
                        if (ColorService.Instance.ColorType == ColorType.blue)
                        {
                            pbBD.Image = ImagesContainer.GetImage("blue.btn_baidu_hover.png");
                        }
                        else if (ColorService.Instance.ColorType == ColorType.orange)
                        {
                            pbBD.Image = ImagesContainer.GetImage("orange.btn_baidu_hover.png");
                        }
                        else if (ColorService.Instance.ColorType == ColorType.green)
                        {
                            pbBD.Image = ImagesContainer.GetImage("green.btn_baidu_hover.png");
                        }
                        #endregion
                    }
                };

                pbBD.MouseLeave += delegate(object sender, EventArgs e)
                {
                    if (_activeSetup != 2)
                    {
                        #region 个性化显示
                        if (ColorService.Instance.ColorType == ColorType.blue)
                        {
                            pbBD.Image = ImagesContainer.GetImage("blue.btn_baidu_normal.png");
                        }
                        else if (ColorService.Instance.ColorType == ColorType.orange)
                        {
                            pbBD.Image = ImagesContainer.GetImage("orange.btn_baidu_normal.png");
                        }
                        else if (ColorService.Instance.ColorType == ColorType.green)
                        {
                            pbBD.Image = ImagesContainer.GetImage("green.btn_baidu_normal.png");
                        }
                        #endregion
                    }
                };

                // Pressing always shows the Baidu wallet active image.
                pbBD.MouseDown += delegate(object sender, MouseEventArgs e)
                {
                    #region 个性化显示
                    if (ColorService.Instance.ColorType == ColorType.blue)
                    {
                        pbBD.Image = ImagesContainer.GetImage("blue.btn_baidu_active.png");
                    }
                    else if (ColorService.Instance.ColorType == ColorType.orange)
                    {
                        pbBD.Image = ImagesContainer.GetImage("orange.btn_baidu_active.png");
                    }
                    else if (ColorService.Instance.ColorType == ColorType.green)
                    {
                        pbBD.Image = ImagesContainer.GetImage("green.btn_baidu_active.png");
                    }
                    #endregion
                };

                pbBD.Click += delegate(object sender, EventArgs e)
                {
                    if (_activeSetup != 2)
                    {
                        PictureBox activePictureBox = GetSetupControl(_activeSetup);
                        if (activePictureBox != null)
                        {
                            NavigateStyleTool.ImageMouseUp(activePictureBox, new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0));
                        }
                    }

                    //是否可以支付
                    bool canPay = true;
                    // Same coupon rule as the WeChat click: a selected Alipay coupon blocks Baidu
                    // wallet and shows the same message.
                    if (GlobalCacheService.Instance.ProgramConfig.UseSingleVoucher
                        && GlobalCacheService.Instance.ShopConfig.MS_ALI_C == 1)
                    {
                        #region 是否可以支付
                        //取得支付方式选择控件
                        PayChannelControl payChannelControl = this.Parent as PayChannelControl;

                        if (payChannelControl != null)
                        {
                            AliCouponInfo ali = payChannelControl.GetSelectedAliCouponInfo();

                            if (ali != null)
                            {
                                canPay = false;
                                LFMessageBox.Show(this, "优惠单品只能用于支付宝支付");
                            }
                        }
                        #endregion
                    }


                    // Slot 2 is stored and submitted only when the coupon rule allows it.
                    if (canPay)
                    {
                        _activeSetup = 2;
                        Enter();
                    }
                };
                #endregion
            }



            #endregion

            // Cleanup on disposal is handled by uc_QrCode_Disposed.
            this.Disposed += new EventHandler(uc_QrCode_Disposed);
        }

        #endregion

        #region 对外 API

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="cashService"></param>
        public void Init(ICashService cashService, PayChannelControl.ResultEnter resultEnter, Dictionary<String, bool> payChannel, Dictionary<String, Action> styleAction)
        {
            // Each Init restarts at slot 0; Active later resolves it to the first enabled slot
            // from there.
            _activeSetup = 0;

            _resultEnter = resultEnter;

            // The caller's dictionary is kept by reference, not copied. Later changes the caller
            // makes to it affect styling and navigation here, but mouse handlers stay as wired by
            // this Init.
            _payChannel = payChannel;

            _cashService = cashService;

            this.InitStyle();
            
            // InitEvent must run before the styleAction overrides below. It recreates both style
            // maps with no-op entries, so running it afterward would erase the replacements.
            this.InitEvent();

            // Only the four known keys are read. Any missing key keeps its no-op default, and a
            // null map keeps all four.
            if (styleAction != null)
            {
                if (styleAction.ContainsKey("lockEnterStyle"))
                {
                    _enterStyleAction["lock"] = styleAction["lockEnterStyle"];
                }

                if (styleAction.ContainsKey("unLockEnterStyle"))
                {
                    _enterStyleAction["unlock"] = styleAction["unLockEnterStyle"];
                }

                if (styleAction.ContainsKey("lockEscStyle"))
                {
                    _escStyleAction["lock"] = styleAction["lockEscStyle"];
                }

                if (styleAction.ContainsKey("unLockEscStyle"))
                {
                    _escStyleAction["unlock"] = styleAction["unLockEscStyle"];
                }
            }
        }

        /// <summary>
        /// 选择图片项
        /// </summary>
        /// <param name="activeSetup"></param>
        /// <returns></returns>
        private PictureBox GetSetupControl(int activeSetup) {

            PictureBox setupControl = null;

            // Resolves a slot to its button, falling forward to the next slot when the requested
            // one is disabled or absent. For example, with alipay false and wx true, slot 0
            // recurses to slot 1 and returns pbWX. With bd false, slot 2 returns null. Values
            // outside 0..2, including -1, return null.
            switch (activeSetup)
            {
                case 0:
                    if (_payChannel.ContainsKey("alipay") && _payChannel["alipay"])
                    {
                        setupControl = pbAlipay;
                    } 
                    else
                    {
                        // The pre-increment passes the next slot number to the recursive call.
                        // Recursion ends at slot 2, which has no further fallback.
                        return GetSetupControl(++activeSetup);
                    }
                    break;

                case 1:
                    if (_payChannel.ContainsKey("wx") && _payChannel["wx"])
                    {
                        setupControl = pbWX;
                    } 
                    else
                    {
                        // From WeChat the fallback is Baidu wallet, the last slot.
                        return GetSetupControl(++activeSetup);
                    }
                    break;

                case 2:
                    if (_payChannel.ContainsKey("bd") && _payChannel["bd"])
                    {
                        setupControl = pbBD;
                    }
                    break;
            }

            return setupControl;
        }

        /// <summary>
        /// 激活控件
        /// </summary>
        private void ActiveControl(int activeSetup) {

            // Any is false on an empty map, so a map with no channels, or with all values false,
            // sets the selection to -1. Enter then does nothing in the choosing step.
            bool hasPayFunction = _payChannel.Any(b => b.Value);

            if (!hasPayFunction)
            {
                _activeSetup = -1;
                return;
            }

            // Requests outside 0..2 leave _activeSetup unchanged.
            if (activeSetup >= 0 && activeSetup <= 2)
            {
                PictureBox activePictureBox = GetSetupControl(activeSetup);

                if (activePictureBox != null)
                {
                    // Every channel image is first reset to its normal or disabled look, so only
                    // the chosen button ends up showing the active image.
                    this.InitChannelStyle();

                    #region 个性化显示
                    if (ColorService.Instance.ColorType == ColorType.blue)
                    {
                        if (activePictureBox == pbAlipay)
                        {
                            pbAlipay.Image = ImagesContainer.GetImage("blue.btn_alipay_active.png");
                        }
                        else if (activePictureBox == pbWX)
                        {
                            pbWX.Image = ImagesContainer.GetImage("blue.btn_wxpay_active.png");
                        }
                        else if (activePictureBox == pbBD)
                        {
                            pbBD.Image = ImagesContainer.GetImage("blue.btn_baidu_active.png");
                        }
                    }
                    else if (ColorService.Instance.ColorType == ColorType.orange)
                    {
                        if (activePictureBox == pbAlipay)
                        {
                            pbAlipay.Image = ImagesContainer.GetImage("orange.btn_alipay_active.png");
                        }
                        else if (activePictureBox == pbWX)
                        {
                            pbWX.Image = ImagesContainer.GetImage("orange.btn_wxpay_active.png");
                        }
                        else if (activePictureBox == pbBD)
                        {
                            pbBD.Image = ImagesContainer.GetImage("orange.btn_baidu_active.png");
                        }
                    }
                    else if (ColorService.Instance.ColorType == ColorType.green)
                    {
                        if (activePictureBox == pbAlipay)
                        {
                            pbAlipay.Image = ImagesContainer.GetImage("green.btn_alipay_active.png");
                        }
                        else if (activePictureBox == pbWX)
                        {
                            pbWX.Image = ImagesContainer.GetImage("green.btn_wxpay_active.png");
                        }
                        else if (activePictureBox == pbBD)
                        {
                            pbBD.Image = ImagesContainer.GetImage("green.btn_baidu_active.png");
                        }
                    }
                    #endregion

                    // _activeSetup is set from the button actually returned, which may be a later
                    // slot than requested because of the fall-forward. For example, a request for
                    // 0 with Alipay disabled and WeChat enabled stores 1. If GetSetupControl
                    // returned null, _activeSetup keeps its old value.
                    if (activePictureBox == pbAlipay)
                    {
                        _activeSetup = 0;
                        return;
                    }
                    else if (activePictureBox == pbWX)
                    {
                        _activeSetup = 1;
                        return;
                    }
                    else if (activePictureBox == pbBD)
                    {
                        _activeSetup = 2;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 激活窗口
        /// </summary>
        public void Active(String money)
        {
            // Keeps the amount string as given; it is later passed unchanged to SubmitQrCodePay.
            _money = money;

            // A result from an earlier payment is cleared, so GetResult returns null until a new
            // one is stored.
            _resultOrderItem = null;

            // A new wait-key map drops any Enter or Esc actions left over from a previous payment.
            _qrCodeWaitKeyAction = new Dictionary<int, Action>();

            // Restyles the buttons in case the theme or the channel map changed since the last
            // activation.
            this.InitStyle();

            // Each activation starts on the selection panel, even if the previous one ended on the
            // result panel.
            plPayTypeContainer.Visible = true;
            plPayTypeResultContainer.Visible = false;
            // Re-highlights the kept slot, resolved forward to the first enabled one from there.
            ActiveControl(_activeSetup);
        }

        /// <summary>
        /// 上
        /// </summary>
        public void Up()
        {
            // Navigation works only in the choosing step; during the waiting and result steps Up
            // is ignored.
            if (_paySetup == 0)
            {
                int upIndex = 0;

                // From slot 2 the move is 1 if WeChat is enabled, otherwise 2 if Alipay is
                // enabled. For example, with WeChat disabled and Alipay enabled this gives
                // ActiveControl(0). If neither is enabled, upIndex stays 0 and the same slot is
                // highlighted again.
                if (_activeSetup == 2) // wx 或者 alipay
                {
                    if (_payChannel.ContainsKey("wx") && _payChannel["wx"])
                    {
                        upIndex = 1;
                    }
                    else if (_payChannel.ContainsKey("alipay") && _payChannel["alipay"])
                    {
                        upIndex = 2;
                    }
                }
                else if (_activeSetup == 1) // alipay 或者 lock
                {
                    // From slot 1 the only way up is Alipay; if it is disabled the selection stays
                    // put.
                    if (_payChannel.ContainsKey("alipay") && _payChannel["alipay"])
                    {
                        upIndex = 1;
                    }
                }

                // At slot 0 nothing is subtracted, so Up there just re-highlights the current
                // button.
                ActiveControl(_activeSetup - upIndex);
            }
        }

        /// <summary>
        /// 下
        /// </summary>
        public void Down()
        {
            // Like Up, Down works only in the choosing step.
            if (_paySetup == 0)
            {
                int downIndex = 0;

                // From slot 0 the move is 1 if WeChat is enabled, otherwise 2 if Baidu wallet is
                // enabled. For example, with WeChat disabled and Baidu enabled this gives
                // ActiveControl(2).
                if (_activeSetup == 0) // wx 或者 bd
                {
                    if (_payChannel.ContainsKey("wx") && _payChannel["wx"])
                    {
                        downIndex = 1;
                    }
                    else if (_payChannel.ContainsKey("bd") && _payChannel["bd"])
                    {
                        downIndex = 2;
                    }
                }
                else if (_activeSetup == 1) // bd 或者 lock
                {
                    // From slot 1 the only way down is Baidu wallet; if it is disabled the
                    // selection stays put.
                    if (_payChannel.ContainsKey("bd") && _payChannel["bd"])
                    {
                        downIndex = 1;
                    }
                }

                // At slot 2 nothing is added, so Down there just re-highlights the current button.
                ActiveControl(_activeSetup + downIndex);
            }
        }

        /// <summary>
        /// 确认
        /// </summary>
        public int Enter()
        {
            // While Enter is locked, Enter returns 0 with no effect; this covers both clicks and
            // host key presses.
            if (_isLockEnter)
            {
                return 0;
            }

            // _paySetup is the step: 0 is choosing, 1 is waiting and 2 is the result.
            switch (_paySetup)
            {
                #region 准备支付
                case 0:

                    // With no enabled channel there is nothing to submit.
                    if (_activeSetup == -1) return 0;

                    // The defaults match slot 0.
                    string channelName = "支付宝";

                    PayTypeEnum pay = PayTypeEnum.Alipay;
                    switch (_activeSetup)
                    {
                        case 0:
                            channelName = "支付宝";
                            pay = PayTypeEnum.Alipay;
                            break;

                        case 1:
                            pay = PayTypeEnum.Wechatpay;
                            channelName = "微信";
                            break;

                        case 2:
                            pay = PayTypeEnum.Baidupay;
                            channelName = "百度钱包";
                            break;
                    }

                    // The old QR image is cleared and the text reads "Fetching {channel} payment
                    // QR code..." before the result panel is shown, so nothing from an earlier
                    // payment stays visible.
                    pbPayTypeResult.Image = null;
                    lblPayTypeResultDescription.Text = String.Format("正在获取{0}支付二维码...", channelName);

                    //切换界面
                    plPayTypeContainer.Visible = false;
                    plPayTypeResultContainer.Visible = true;

                    // The step moves to 1 and both buttons are locked before SubmitQrCodePay is
                    // called, so Enter or Esc arriving during submission is ignored.
                    _paySetup++;
                    //锁定按钮
                    IsLockEnter = true;
                    IsLockEsc = true;

                    SubmitQrCodePay(_money, pay);
                    break;
                #endregion

                #region 等待成功
                case 1:
                    // In the waiting step, Enter does something only while _isWaitKeyActionStatus
                    // is set. It then runs the action stored under Keys.Enter, which must be in
                    // the map created by Active, or the lookup throws KeyNotFoundException. Enter
                    // returns 0 in this case.
                    if (_isWaitKeyActionStatus)
                    {
                        _qrCodeWaitKeyAction[(int)Keys.Enter]();
                    }
                    break;
                #endregion

                #region 结果返回
                case 2:
                    // _isSleepWaitLock swallows exactly one Enter: the first press clears it and
                    // returns 0, and the next press finishes the flow.
                    if (_isSleepWaitLock)
                    {
                        _isSleepWaitLock = false;
                        return 0;
                    }
                    else
                    {
                        #region 初始化数据
                        // Finishing resets to the choosing step at slot 0 and unlocks both
                        // buttons, then returns 2 so the host knows the flow has ended.
                        _activeSetup = 0;
                        _paySetup = 0;

                        IsLockEnter = false;
                        IsLockEsc = false;
                        #endregion

                        return 2;
                    }
                #endregion
            }

            // Every path that does not finish the flow reports 0.
            return 0;
        }


        /// <summary>
        /// 取消
        /// </summary>
        /// <returns></returns>
        public int Esc()
        {
            // While Esc is locked it returns 0 and does nothing.
            if (_isLockEsc)
            {
                return 0;
            }
            else
            {
                // In a waiting state, Esc runs the action stored under Keys.Escape and returns 0
                // to keep the control open. Otherwise it returns 2, the same value Enter uses to
                // end the flow. Esc never resets _paySetup or _activeSetup.
                if (_isWaitKeyActionStatus)
                {
                    _qrCodeWaitKeyAction[(int)Keys.Escape]();
                    return 0;
                }
                else
                {
                    return 2;
                }
            }
        }

        #endregion
    }
}
