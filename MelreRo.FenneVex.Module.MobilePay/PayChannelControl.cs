/*
 * Hosts the barcode and QR-code payment panels side by side with a cash button, and optionally a
 * list of Alipay single-item coupons. Init wires every panel to the same cash service and
 * resultEnter callback. Active then stores the amount and shows the barcode panel. Enter, Esc and
 * GetResult go to whichever panel is active, or to the cash panel while a cash payment is running.
 * Coupons are fetched on a background task when the control loads, and at most one stays checked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;

namespace MelreRo.FenneVex.Module.MobilePay
{
    /// <summary>
    /// 移动支付通道容器(二维码、条码付款面板的父控件)：切换条码/二维码面板、现金收款、
    /// 转发按键，开启单品优惠时列出门店的支付宝单品优惠券
    /// </summary>
    public partial class PayChannelControl : UserControl
    {
        /// <summary>
        /// 付款面板通知容器确认
        /// </summary>
        public delegate void ResultEnter();

        #region 字段

        /// <summary>
        /// 当前选中的支付宝单品优惠券
        /// </summary>
        private AliCouponInfo _selectedAliCouponInfo;

        private ICashService _cashService;
        /// <summary>
        /// The amount from the latest Active call, passed again on every panel switch and every
        /// cash payment. It is null until Active has run.
        /// </summary>
        private string _money;

        /// <summary>
        /// 当前显示的付款面板(uc_ScanCode 或 uc_QrCode)
        /// </summary>
        private Control _activePanel;

        /// <summary>
        /// 现金收款进行中(此时的确认与结果属于现金)
        /// </summary>
        private bool _isCashPay;

        private uc_ScanCode ucScanCode;
        private uc_QrCode ucQrCode;
        private uc_CashPayType _ucCashPayType;
        private Button btnScanCode;
        private Button btnQrCode;
        private Button btnCash;
        private FlowLayoutPanel flpCoupon;

        #endregion

        public PayChannelControl()
        {
            InitializeComponent();
        }

        #region 对外 API

        /// <summary>
        /// 初始化各付款面板
        /// </summary>
        public void Init(ICashService cashService, IntPtr mainHandle, IntPtr masterHandle, ResultEnter resultEnter, Dictionary<string, Action> styleAction)
        {
            // The service is kept so that LoadSinCoupon can fetch coupons later.
            _cashService = cashService;
            ucScanCode.MainHandle = mainHandle;
            ucScanCode.MasterHandle = masterHandle;
            ucScanCode.Init(cashService, resultEnter, styleAction);
            ucQrCode.MainHandle = mainHandle;
            ucQrCode.MasterHandle = masterHandle;
            // Unlike the barcode panel, the QR panel also gets the shop's pay-channel authority
            // from the global cache.
            ucQrCode.Init(cashService, resultEnter, GlobalCacheService.Instance.ShopConfig.GetPayChannelAuthority(), styleAction);
            // The cash panel is created once here and reused by every click on the cash button.
            _ucCashPayType = new uc_CashPayType(cashService, mainHandle, masterHandle, resultEnter) { isInitInPayControl = true };
            // OnLoad reads this visibility to decide whether to fetch coupons.
            flpCoupon.Visible = GlobalCacheService.Instance.ProgramConfig.UseSingleVoucher;
        }

        /// <summary>
        /// 激活：显示条码面板
        /// </summary>
        public void Active(string money)
        {
            _money = money;
            ShowPanel(ucScanCode);
        }

        public void Up()
        {
            // Arrow keys reach only the QR panel; while the barcode panel is shown they are
            // ignored.
            if (_activePanel == ucQrCode)
            {
                ucQrCode.Up();
            }
        }

        public void Down()
        {
            if (_activePanel == ucQrCode)
            {
                ucQrCode.Down();
            }
        }

        /// <summary>
        /// 确认：返回当前面板的结果，0 未结束；二维码结束为2，条码和现金(已付款)为1
        /// </summary>
        public int Enter()
        {
            // The cash result counts as finished (1) only when its PayStatus is 1; any other
            // status returns 0.
            if (_isCashPay)
            {
                return _ucCashPayType.GetResult().PayStatus == 1 ? 1 : 0;
            }
            return _activePanel == ucQrCode ? ucQrCode.Enter() : ucScanCode.Enter();
        }

        /// <summary>
        /// 取消：返回当前面板的结果，0 未结束
        /// </summary>
        public int Esc()
        {
            return _activePanel == ucQrCode ? ucQrCode.Esc() : ucScanCode.Esc();
        }

        /// <summary>
        /// 当前面板的付款结果
        /// </summary>
        public OrderItem GetResult()
        {
            if (_isCashPay)
            {
                return _ucCashPayType.GetResult();
            }
            return _activePanel == ucQrCode ? ucQrCode.GetResult() : ucScanCode.GetResult();
        }

        /// <summary>
        /// 获取当前选中的支付宝单品优惠券,未选中时为null
        /// </summary>
        public AliCouponInfo GetSelectedAliCouponInfo()
        {
            return _selectedAliCouponInfo;
        }

        #endregion

        #region 面板切换

        private void ShowPanel(Control panel)
        {
            // Switching calls the panel's Active again with the stored amount, so the payment
            // attempt starts over on the newly shown panel.
            _activePanel = panel;
            ucScanCode.Visible = panel == ucScanCode;
            ucQrCode.Visible = panel == ucQrCode;
            if (panel == ucQrCode)
            {
                ucQrCode.Active(_money);
            }
            else
            {
                ucScanCode.Active(_money);
            }
        }

        private void btnCash_Click(object sender, EventArgs e)
        {
            // The flag is true only while CashOrder runs, so only Enter or GetResult calls made
            // during that call read the cash panel.
            _isCashPay = true;
            _ucCashPayType.CashOrder(_money);
            _isCashPay = false;
        }

        #endregion

        #region 单品优惠券

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (flpCoupon.Visible)
            {
                LoadSinCoupon();
            }
        }

        /// <summary>
        /// 取门店的单品优惠券，逐条显示
        /// </summary>
        private void LoadSinCoupon()
        {
            // The coupon request runs off the UI thread. Its items are added through Invoke,
            // because flpCoupon belongs to the UI thread.
            Task.Factory.StartNew(() =>
            {
                var result = _cashService.GetSinCouponList();
                if (result.Result == ResultCode.成功 && this != null && !this.IsDisposed)
                {
                    this.Invoke(new Action(() =>
                    {
                        foreach (var info in result.Data)
                        {
                            var skuItem = new uc_SkuItem(info);
                            skuItem.OnCheckedChanged += SkuItem_OnCheckedChanged;
                            flpCoupon.Controls.Add(skuItem);
                        }
                    }));
                }
            });
        }

        /// <summary>
        /// 只保留一张选中的优惠券
        /// </summary>
        private void SkuItem_OnCheckedChanged(object sender, SkuItemCheckedChanged e)
        {
            // Every other item is unchecked, which keeps the selection to a single coupon.
            foreach (uc_SkuItem skuItem in flpCoupon.Controls)
            {
                if (skuItem != sender)
                {
                    skuItem.IsChecked = false;
                }
            }
            // Unchecking the current coupon clears the selection to null.
            _selectedAliCouponInfo = e.IsChecked ? e.Data : null;
        }

        #endregion

        #region 界面

        private void InitializeComponent()
        {
            this.ucScanCode = new uc_ScanCode();
            this.ucQrCode = new uc_QrCode();
            this.btnScanCode = new Button();
            this.btnQrCode = new Button();
            this.btnCash = new Button();
            this.flpCoupon = new FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // btnScanCode / btnQrCode / btnCash
            // 
            this.btnScanCode.Name = "btnScanCode";
            this.btnScanCode.Text = "条码支付";
            this.btnScanCode.Location = new Point(5, 10);
            this.btnScanCode.Size = new Size(100, 40);
            this.btnScanCode.TabStop = false;
            this.btnScanCode.Click += (sender, e) => ShowPanel(ucScanCode);
            this.btnQrCode.Name = "btnQrCode";
            this.btnQrCode.Text = "二维码支付";
            this.btnQrCode.Location = new Point(5, 60);
            this.btnQrCode.Size = new Size(100, 40);
            this.btnQrCode.TabStop = false;
            this.btnQrCode.Click += (sender, e) => ShowPanel(ucQrCode);
            this.btnCash.Name = "btnCash";
            this.btnCash.Text = "现金支付";
            this.btnCash.Location = new Point(5, 110);
            this.btnCash.Size = new Size(100, 40);
            this.btnCash.TabStop = false;
            this.btnCash.Click += btnCash_Click;
            // 
            // ucScanCode / ucQrCode
            // 
            this.ucScanCode.Name = "ucScanCode";
            this.ucScanCode.Location = new Point(110, 0);
            this.ucQrCode.Name = "ucQrCode";
            this.ucQrCode.Location = new Point(110, 0);
            this.ucQrCode.Visible = false;
            // 
            // flpCoupon
            // 
            this.flpCoupon.Name = "flpCoupon";
            this.flpCoupon.Dock = DockStyle.Right;
            this.flpCoupon.Width = 340;
            this.flpCoupon.FlowDirection = FlowDirection.TopDown;
            this.flpCoupon.WrapContents = false;
            this.flpCoupon.AutoScroll = true;
            // 
            // PayChannelControl
            // 
            this.Controls.Add(this.btnScanCode);
            this.Controls.Add(this.btnQrCode);
            this.Controls.Add(this.btnCash);
            this.Controls.Add(this.ucScanCode);
            this.Controls.Add(this.ucQrCode);
            this.Controls.Add(this.flpCoupon);
            this.Name = "PayChannelControl";
            this.Size = new Size(800, 400);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
