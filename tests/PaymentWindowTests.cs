/*
 * Each test first gives the process-wide GlobalCacheService a known configuration, then either
 * opens a PayWindow, which builds PayFrm on its own thread and is driven through Ui calls, scans,
 * key presses and clicks, or calls CashService directly. Outcomes are checked in three places: the
 * form's EndCode and Result, the payment record held in the stub server's data (ServerPayment),
 * and the local order record (AssertWater). CustomerPays posts to the stub server to mark an order
 * paid, which is what lets QR and large-amount orders finish. Modal prompts opened by the window
 * are found with WaitForm and closed by setting DialogResult on their own thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using MelreRo.FenneVex.App;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;
using MelreRo.FenneVex.Module.MobilePay;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MelreRo.FenneVex.Tests
{
    /// <summary>
    /// 付款窗口(PayFrm)在 Xvfb 下对着替身服务器运行：
    /// 窗口在自己的 UI 线程上运行，测试线程用 Invoke 操作它，按键走 PreProcessMessage + WndProc(和真实按键同一路径)；
    /// 窗口测试走不到的收银服务分支(大额条码付款、二维码超时)直接调 CashService
    /// </summary>
    [Collection("stub")]
    public class PaymentWindowTests
    {
        /// <summary>
        /// Both codes are 18 digits. Which channel a code takes comes from the code itself: the
        /// coupon test shows WechatCode refused where AlipayCode pays.
        /// </summary>
        private const string AlipayCode = "281234567890123456";
        private const string WechatCode = "131234567890123456";

        private readonly StubFixture _fixture;

        public PaymentWindowTests(StubFixture fixture)
        {
            _fixture = fixture;
            fixture.FreshData();
            StubFixture.FreshDb();
            var cache = GlobalCacheService.Instance;
            // The cache is a singleton shared by all tests, so every field a test relies on is set
            // again here. Tests that need another TimeOut, PrintName or Session change it after
            // construction.
            cache.ProgramConfig = new ProgramConfig() { Key = fixture.Key, SecretKey = fixture.Secret, TimeOut = "30", UseSingleVoucher = true, UseCashSoundEffect = false, PayCompleteSecond = 1 };
            cache.PrintConfig = new PrintConfig() { PrintName = "关闭打印功能", IsShoper = true, IsCustomer = true };
            cache.ShopConfig = new ShopConfig() { Ali_C = 1, WX_C = 1, MS_ALI_C = 0 };
            // Only these two channels are listed. The bestpay test relies on the list having no
            // entry for that channel.
            cache.CommercialPayList = "{\"pay_alipay\":\"1\",\"pay_wxpay\":\"1\"}";
            cache.SimulateConfigInfo = new List<SimulationConfig>();
            cache.GuidValue = Guid.NewGuid().ToString("N");
            cache.QrCodeSavePath = Path.Combine(Path.GetTempPath(), "fennevex-qrcode");
            // The folder is created up front, so code that writes into QrCodeSavePath finds it
            // already there.
            Directory.CreateDirectory(cache.QrCodeSavePath);
        }

        #region 启动

        [Fact]
        public void StartReadsSettingsSignsInAndFillsTheCache()
        {
            // Start overwrites what the constructor put in the cache. For example, PrintName
            // becomes "PDF", so these assertions check values loaded from config.json.
            Assert.True(Program.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "config.json")));
            var cache = GlobalCacheService.Instance;
            Assert.False(string.IsNullOrEmpty(cache.Session.LoginName));
            Assert.NotNull(cache.Session.Rule_list);
            Assert.NotNull(cache.ShopConfig);
            Assert.Contains("alipay", cache.CommercialPayList.ToString());
            Assert.Equal("PDF", cache.PrintConfig.PrintName);
            Assert.Contains(cache.NavigateConfig.Navigates, n => n.Name == "OnlineOrder");
            Assert.NotNull(cache.OnlineOrderPrintConfig);
            Assert.NotNull(cache.SimulateConfigInfo);
            Assert.False(string.IsNullOrEmpty(cache.GuidValue));
            Assert.True(Directory.Exists(cache.QrCodeSavePath));

            // 设置里的服务器地址对所有地址都生效，哪怕之前已经取过
            Assert.StartsWith("http://api2.cashpoint.example/", ServerUrlConfig.NewBarCodePayUrl);
            // ServerUrl feeds the UserApi addresses and NewServerUrl feeds the payapi ones. The
            // finally block resets ProgramConfig so later tests do not build addresses from these
            // hosts.
            try
            {
                ServerUrlConfig.ProgramConfig = new ProgramConfig() { ServerUrl = "http://other.example", NewServerUrl = "http://other2.example" };
                Assert.Equal("http://other.example/UserApi/Order/getShopType", ServerUrlConfig.GetShopTypeUrl);
                Assert.Equal("http://other2.example/payapi/cash/pay_order", ServerUrlConfig.GetNewCashPayUrl);
                Assert.Equal("http://other2.example/payapi/pay/barcode", ServerUrlConfig.NewBarCodePayUrl);
            }
            finally
            {
                ServerUrlConfig.ProgramConfig = new ProgramConfig();
            }
        }

        #endregion

        #region 条码付款

        [Fact]
        public void AlipayCodePaysAndShortCodeIsRefused()
        {
            using (var window = new PayWindow("12.50"))
            {
                // A 15-digit code is rejected before any payment. The message is shown in the scan
                // panel and the window stays open for another scan.
                window.Scan("123456789012345");
                Assert.Equal("条码不符合,请重新扫描/输入", window.Ui(() => window.Find<Label>("lblPayTypeResultDescription", "ucScanCode").Text));
                Assert.False(window.Closed);

                window.Scan(AlipayCode);
                window.WaitClosed();
                // EndCode is 1 when a barcode or cash payment closes the window. The QR tests
                // below end with 2, and so does a cancel.
                Assert.Equal(1, window.Frm.EndCode);
                Assert.Equal(1, window.Frm.Result.PayStatus);
                AssertWater(window.Frm.Result.OrderId, 1);
            }
        }

        [Fact]
        public void BestpayCodeWithTheChannelOffIsRefusedAndTheNextCodePays()
        {
            _fixture.Server.Data["payChannels"]["pay.best"] = "0";
            var repository = new CommonResultRepository();
            // Fetches the merchant's channel list from the server as raw text, with pay.best set
            // to "0". The loop then tries that list and the constructor's list, which has no entry
            // at all.
            string channelOff = repository.Request(ServerUrlConfig.GetMerchantPayTypeList, repository.GetParameters(_fixture.Key, _fixture.Secret), true).Data.ToString();
            using (var window = new PayWindow("12.50"))
            {
                // 通道列表里没有翼支付一项(构造函数里的列表)，和翼支付通道关着一样
                foreach (var payList in new[] { GlobalCacheService.Instance.CommercialPayList, channelOff })
                {
                    GlobalCacheService.Instance.CommercialPayList = payList;
                    window.Scan("511234567890123456");
                    // The refusal is a modal form titled "提示". Setting its DialogResult through
                    // its own BeginInvoke closes it without the test thread blocking.
                    var messageForm = window.WaitForm<Form>(f => f.Text == "提示");
                    Assert.Equal("商家未开通翼支付通道。", window.Ui(() => messageForm.Controls.OfType<Label>().First().Text));
                    messageForm.BeginInvoke(new Action(() => messageForm.DialogResult = DialogResult.OK));
                    // 提示关闭后条码框解锁，可以再扫
                    Wait.Until(() => window.Ui(() => !window.Find<ScanCodeTextBoxEx>("txtBarCode", "ucScanCode").ReadOnly));
                }

                window.Scan(AlipayCode);
                window.WaitClosed();
                Assert.Equal(1, window.Frm.Result.PayStatus);
            }
        }

        [Fact]
        public void AFaultWhileVerifyingIsShownAndEnterCloses()
        {
            // 设置里的超时留空：等顾客确认的大额单在轮询前出错
            GlobalCacheService.Instance.ProgramConfig.TimeOut = "";
            // 1200.00 takes the large-amount path, where the payment waits for the buyer to
            // confirm. The empty TimeOut makes that wait fail, and the failure shows as a "付款失败:"
            // message.
            using (var window = new PayWindow("1200.00"))
            {
                window.Scan(WechatCode);
                Wait.Until(() => window.Ui(() => window.Find<Label>("lblPayTypeResultDescription", "ucScanCode").Text).StartsWith("付款失败:"));
                window.Press(Keys.Enter);
                window.WaitClosed();
            }
        }

        [Fact]
        public void BarCodePay_LargeAmount_IsPaidOnlyAfterTheBuyerConfirms()
        {
            var cashService = new CashService();
            // The large amount is accepted (Success) but not paid: PayStatus stays 0 until the
            // buyer confirms.
            var payResult = cashService.PayOrder("1200.00", WechatCode, string.Empty, PayTypeEnum.Wx);
            Assert.Equal(ResultCode.Success, payResult.Result);
            Assert.Equal(0, payResult.Data.PayStatus);

            // Polling before the buyer pays returns 失败. After CustomerPays, the same poll returns
            // Success with PayStatus 1.
            Assert.Equal(ResultCode.失败, cashService.GetOrderStatus(payResult.Data.OrderId, PayTypeEnum.Wx).Result);
            CustomerPays(payResult.Data.OrderId);
            var status = cashService.GetOrderStatus(payResult.Data.OrderId, PayTypeEnum.Wx);
            Assert.Equal(ResultCode.Success, status.Result);
            Assert.Equal(1, status.Data.PayStatus);
        }

        #endregion

        #region 二维码付款

        [Fact]
        public void QrOrderPaidByTheCustomerEndsWithTwo()
        {
            using (var window = new PayWindow("8.80"))
            {
                // Returns the order id that the QR panel created, so CustomerPays can settle that
                // exact order.
                string orderId = window.StartQrCode();
                CustomerPays(orderId);
                window.WaitClosed();
                Assert.Equal(2, window.Frm.EndCode);
                Assert.Equal(1, window.Frm.Result.PayStatus);
                AssertWater(orderId, 1);
            }
        }

        [Fact]
        public void EscWhileWaitingCancelsTheOrderOnTheServer()
        {
            using (var window = new PayWindow("6.00"))
            {
                string orderId = window.StartQrCode();
                // Esc 在开始等待付款(Esc 解锁)之前按下不起作用，所以按到出现"正在取消"为止
                Wait.Until(() =>
                {
                    window.Press(Keys.Escape);
                    return !window.Ui(() => window.Find<Label>("lblPayTypeResultDescription", "ucQrCode").Text).StartsWith("请扫描二维码付款");
                });
                window.WaitClosed();
                Assert.Equal(2, window.Frm.EndCode);
                var payment = ServerPayment(orderId);
                // The stub's paystatus 2 and the local record's PayStatus 2 show that cancelling
                // reaches both sides. RefundTime holds Unix seconds, converted to a local date and
                // compared with today.
                Assert.Equal(2, (int)payment["paystatus"]);
                var water = AssertWater(orderId, 2);
                Assert.Equal(DateTime.Today, DateTimeOffset.FromUnixTimeSeconds(water.RefundTime).LocalDateTime.Date);
            }
        }

        [Fact]
        public void QrCodePay_NotPaidInTime_Posts1124()
        {
            GlobalCacheService.Instance.ProgramConfig.TimeOut = "2";
            var cashService = new CashService();
            var payResult = cashService.PayOrder("6.00", string.Empty, string.Empty, PayTypeEnum.Baidupay);
            var catcher = new MessageCatcher();
            // The catcher's Handle is where ValidateOrderStatus sends its result messages. With
            // TimeOut "2" and nobody paying, 1124 has up to 6 seconds to arrive, and 1126 must
            // never arrive.
            cashService.ValidateOrderStatus(payResult.Data.OrderId, catcher.Handle, PayTypeEnum.Baidupay);

            Wait.Until(() => catcher.Messages.Contains(1124), 6);
            Assert.DoesNotContain(1126, catcher.Messages);
        }

        #endregion

        #region 现金

        [Fact]
        public void CashWithRemarkEndsPaid()
        {
            // Printing goes to the PDF queue here, so the receipts can be read back. Session gets
            // a login name just for this test.
            GlobalCacheService.Instance.PrintConfig.PrintName = "PDF";
            GlobalCacheService.Instance.Session = new SessionInfo { LoginName = "cashier01" };
            using (var window = new PayWindow("20.00"))
            {
                // The click opens the cash form modally, so it is posted with BeginInvoke. The Ui
                // call then returns at once, and the form is picked up with WaitForm.
                window.Ui(() => window.Frm.BeginInvoke(new Action(() => window.Find<Button>("btnCash", "PayChannelControl").PerformClick())));
                var cashForm = window.WaitForm<LFCashForm>();
                var tip = window.Ui(() => window.Find<Label>("lblTip", cashForm));
                // An empty amount and a non-numeric amount each show the same tip and leave the
                // cash form open.
                foreach (var amount in new[] { "", "abc" })
                {
                    window.Ui(() => { window.Find<TextBox>("txtAmount", cashForm).Text = amount; window.Find<Button>("btnOk", cashForm).PerformClick(); });
                    Assert.Equal("请输入正确的实收金额", window.Ui(() => tip.Text));
                    Assert.True(window.Ui(() => cashForm.Visible));
                }
                // 商户联和顾客联都印出这笔付款的支付时间
                var receipts = PdfOutput.TextOf(() => window.Ui(() =>
                {
                    window.Find<TextBox>("txtAmount", cashForm).Text = "20.00";
                    window.Find<TextBox>("txtRemark", cashForm).Text = "找零0元";
                    window.Find<Button>("btnOk", cashForm).PerformClick();
                }), 2);
                // Splitting on the label counts its occurrences. Two receipts, each holding one,
                // give 3 pieces, and 3 minus 1 is 2.
                Assert.Equal(2, receipts.Split(new[] { "支付时间：" + DateTime.Now.ToString("yyyy-MM-dd") }, StringSplitOptions.None).Length - 1);
                Assert.Contains("支付方式：现金", receipts);
                Assert.DoesNotContain("二维码支付", receipts);
                window.WaitClosed();
                Assert.Equal(1, window.Frm.EndCode);
                Assert.Equal(1, window.Frm.Result.PayStatus);
                Assert.Equal("找零0元", window.Frm.Result.Remarks);
                AssertWater(window.Frm.Result.OrderId, 1);
            }
        }

        #endregion

        #region 单品优惠券

        [Fact]
        public void SelectedCouponGoesWithAlipayAndIsRefusedWithWechat()
        {
            using (var window = new PayWindow("12.50"))
            {
                var coupon = window.SelectFirstCoupon();

                // Posted with BeginInvoke because the refusal prompt is modal and would otherwise
                // block the Ui call until it closes.
                window.Ui(() => window.Frm.BeginInvoke(new Action(() => window.ScanOnUi(WechatCode))));
                var messageForm = window.WaitForm<Form>(f => f.Text == "提示");
                Assert.Contains(window.Ui(() => messageForm.Controls.OfType<Label>().ToList()), l => l.Text == "优惠单品只能用于支付宝支付");
                window.Ui(() => messageForm.DialogResult = DialogResult.OK);
                // After the prompt is dismissed, the scan box is cleared and the window stays
                // open, so the next scan starts clean.
                Assert.Equal(string.Empty, window.Ui(() => window.Find<ScanCodeTextBoxEx>("txtBarCode", "ucScanCode").Text));
                Assert.False(window.Closed);

                window.Scan(AlipayCode);
                window.WaitClosed();
                Assert.Equal(1, window.Frm.Result.PayStatus);
                var payment = ServerPayment(window.Frm.Result.OrderId);
                // goods_detail on the server equals the coupon's parameter string, which proves
                // the selected coupon went out with the Alipay payment.
                Assert.Equal(coupon.ToParameterString(), (string)payment["goods_detail"]);
            }
        }

        #endregion

        #region 付款后指令模拟

        [Fact]
        public void SimulateClicksTheControlAtTheConfiguredPoint()
        {
            int clicks = 0;
            Button button = null;
            // A plain form with one button takes the place of the main window. The button sits at
            // 40,60 in the form's client area, and the form is placed at 50,50 on screen.
            using (var window = new WindowThread(() =>
            {
                button = new Button() { Location = new System.Drawing.Point(40, 60), Size = new System.Drawing.Size(100, 30) };
                button.Click += (sender, e) => clicks++;
                return new Form() { StartPosition = FormStartPosition.Manual, Location = new System.Drawing.Point(50, 50), ClientSize = new System.Drawing.Size(300, 200), Controls = { button } };
            }))
            {
                window.Ui(() =>
                {
                    // PointToScreen and button.Parent.Handle must run on the window's thread. The
                    // target is a point 10,10 inside the button, given in screen coordinates.
                    var point = button.PointToScreen(new System.Drawing.Point(10, 10));
                    GlobalCacheService.Instance.SimulateConfigInfo = new List<SimulationConfig>
                    {
                        new SimulationConfig() { Type = ActionType.点击, Location = point.X + "," + point.Y, Frequency = 2 }
                    };
                    var simulate = new MelreRo.FenneVex.App.Simulation.PayCompleteKeySimulate(button.Parent.Handle);
                    simulate.backaction();
                    simulate.Simulate();
                });
            }
            // Frequency 2 on a single click entry gives exactly two Click events. The count is
            // read after the window thread is disposed.
            Assert.Equal(2, clicks);
        }

        #endregion

        #region 帮助

        /// <summary>
        /// 替身服务器上的付款记录
        /// </summary>
        private JObject ServerPayment(string orderId)
        {
            lock (_fixture.Server.Data)
            {
                // Reads under a lock on the shared Data object. DeepClone hands back a copy, so
                // later server changes cannot alter what the test checks. First throws if no
                // payment has this order id.
                return (JObject)_fixture.Server.Data["payments"].First(p => (string)p["orderid"] == orderId).DeepClone();
            }
        }

        /// <summary>
        /// 替身的"顾客手机付款"
        /// </summary>
        private static void CustomerPays(string orderId)
        {
            using (var client = new WebClient())
            {
                // UploadString sends a POST with an empty body. The order id in the query string
                // is the only input.
                client.UploadString("http://api2.cashpoint.example/stub/customer-pay?orderid=" + orderId, "");
            }
        }

        /// <summary>
        /// 记下发给它的二维码付款结果消息（1124 超时、1126 已付）
        /// </summary>
        private class MessageCatcher : Control
        {
            public readonly List<int> Messages = new List<int>();

            protected override void WndProc(ref Message m)
            {
                // Only 1124 and 1126 are recorded and swallowed. All other messages go on to the
                // base handler, so the control keeps its normal window behaviour.
                if (m.Msg == 1124 || m.Msg == 1126)
                {
                    Messages.Add(m.Msg);
                    return;
                }
                base.WndProc(ref m);
            }
        }

        private static OrderItem AssertWater(string orderId, int payStatus)
        {
            // Reads the local record through a new CashService and returns it, so callers can
            // check more fields such as RefundTime.
            var water = new CashService().GetOrderItemByOrderId(orderId);
            Assert.NotNull(water);
            Assert.Equal(payStatus, water.PayStatus);
            return water;
        }

        /// <summary>
        /// 付款窗口在自己的 STA 线程上运行，主窗体句柄用一个隐藏窗体代替
        /// </summary>
        private class PayWindow : WindowThread
        {
            public PayFrm Frm { get; private set; }

            public PayWindow(string money)
            {
                Start(() =>
                {
                    // The hidden form only supplies the handle that PayFrm takes. Disposing it
                    // together with Frm keeps it from outliving the window.
                    var mainForm = new Form();
                    Frm = new PayFrm(new CashService(), new MemberService(new MemberRepository(new CommonResultRepository())), mainForm.Handle, money);
                    Frm.Disposed += (sender, e) => mainForm.Dispose();
                    return Frm;
                });
            }

            /// <summary>
            /// 按名称找控件(在名为 inside 的控件或给定窗体里)
            /// </summary>
            public T Find<T>(string name, string inside) where T : Control
            {
                // PayChannelControl is found by type, as Frm's first child of that type. Any other
                // value is a control name searched through all descendants. Both paths throw if
                // nothing matches.
                Control root = inside == "PayChannelControl" ? Frm.Controls.OfType<PayChannelControl>().First() : Frm.Controls.Find(inside, true).First();
                return Find<T>(name, root);
            }

            public T Find<T>(string name, Control root) where T : Control
            {
                return (T)root.Controls.Find(name, true).First();
            }

            /// <summary>
            /// 按键发给窗体(走窗体的按键转发)
            /// </summary>
            public void Press(Keys key)
            {
                // The key goes to the form itself, so form-level key handling sees it first, as it
                // would with the form active.
                Ui(() => PressKey(Frm, key));
            }

            /// <summary>
            /// 扫码：付款码写入条码框并在框里按回车
            /// </summary>
            public void Scan(string code)
            {
                Ui(() => ScanOnUi(code));
            }

            /// <summary>
            /// Must run on the window's thread. It is called directly inside BeginInvoke when a
            /// modal prompt would block Ui.
            /// </summary>
            public void ScanOnUi(string code)
            {
                var textBox = Find<ScanCodeTextBoxEx>("txtBarCode", "ucScanCode");
                textBox.Text = code;
                PressKey(textBox, Keys.Return);
            }

            /// <summary>
            /// 切到二维码面板，回车生成订单，等二维码显示出来，返回订单号
            /// </summary>
            public string StartQrCode()
            {
                // Click the QR channel, press Enter to create the order, then wait for the scan
                // prompt. Only then does GetResult hold the order id.
                Ui(() => Find<Button>("btnQrCode", "PayChannelControl").PerformClick());
                Press(Keys.Enter);
                Wait.Until(() => Ui(() => Find<Label>("lblPayTypeResultDescription", "ucQrCode").Text).StartsWith("请扫描二维码付款"));
                return Ui(() => Frm.Controls.OfType<PayChannelControl>().First().GetResult().OrderId);
            }

            /// <summary>
            /// 等优惠券列表加载后点第一张，返回选中的优惠券
            /// </summary>
            public AliCouponInfo SelectFirstCoupon()
            {
                // Coupons load after the window opens, so it waits until the panel has children.
                Wait.Until(() => Ui(() => Find<FlowLayoutPanel>("flpCoupon", "PayChannelControl").Controls.Count) > 0);
                return Ui(() =>
                {
                    var item = (uc_SkuItem)Find<FlowLayoutPanel>("flpCoupon", "PayChannelControl").Controls[0];
                    // OnClick is protected, so it is invoked by reflection to raise the same Click
                    // path a user's click would. Assert.Same then checks that the selected coupon
                    // is the very object the item shows.
                    typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item, new object[] { EventArgs.Empty });
                    var selected = Frm.Controls.OfType<PayChannelControl>().First().GetSelectedAliCouponInfo();
                    Assert.Same(item.Info, selected);
                    return selected;
                });
            }

            public T WaitForm<T>(Func<T, bool> match = null) where T : Form
            {
                T form = null;
                // Polls OpenForms on the window's thread, skips PayFrm itself, and returns the
                // first form of type T that passes the optional match.
                Wait.Until(() => (form = Ui(() => System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(f => f != Frm && (match == null || match(f))))) != null);
                return form;
            }

            /// <summary>
            /// 与消息循环相同的按键路径：先 PreProcessMessage(ProcessCmdKey 等)，未处理再交给控件的 WndProc
            /// </summary>
            private static void PressKey(Control control, Keys key)
            {
                // 0x0100 is WM_KEYDOWN and 0x0102 is WM_CHAR. WindowTarget.OnMessage hands each
                // message to the control's window procedure only when PreProcessMessage did not
                // consume the key.
                var message = Message.Create(control.Handle, 0x0100, (IntPtr)key, IntPtr.Zero);
                if (!control.PreProcessMessage(ref message))
                {
                    control.WindowTarget.OnMessage(ref message);
                    if (key == Keys.Return)
                    {
                        // TranslateMessage 随后发出的 WM_CHAR
                        var charMessage = Message.Create(control.Handle, 0x0102, (IntPtr)13, IntPtr.Zero);
                        control.WindowTarget.OnMessage(ref charMessage);
                    }
                }
            }
        }

        #endregion
    }
}
