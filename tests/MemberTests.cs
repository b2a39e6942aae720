/*
 * Exercises the member plugin's detail view, its five action windows and the payment window's
 * member panel against the members section of the stub server's live data. Each scenario runs on
 * its own STA thread through OnUiThread. Tests read and edit the stub's member records directly
 * through Member, both to set up cases and to check the server-side result. Modal windows are
 * driven by ModalDriver: its UI-thread timer runs the steps built by Step strictly in order, and
 * it closes every message box while recording its text, so each test can compare the full sequence
 * of prompts. Controls are reached by name with Find and clicked through Click.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;
using MelreRo.FenneVex.Module.MobilePay;
using MelreRo.FenneVex.Plugin.Member;
using MelreRo.FenneVex.Plugin.Member.Controls;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MelreRo.FenneVex.Tests
{
    /// <summary>
    /// 会员插件（UCMemberDetail 与五个窗口）和付款窗口的会员面板（MemberPayChannelControl 里的 uc_MemberScanCode），
    /// 对着替身服务器的 members 节。模态窗口由 UI 线程上的定时器（ModalDriver）填写并点确定，提示框由它关闭并记下文字。
    /// </summary>
    [Collection("stub")]
    public class MemberTests
    {
        /// <summary>
        /// Text of the box each action shows when the session lacks the right, as asserted for all
        /// five buttons.
        /// </summary>
        private const string NoPermission = "提示：您还未拥有该权限功能，请联系客服！";

        private readonly StubFixture _stub;
        /// <summary>
        /// Shared by the detail control and the member panel, built on the real repository chain.
        /// </summary>
        private readonly IMemberService _memberService = new MemberService(new MemberRepository(new CommonResultRepository()));

        /// <summary>
        /// xUnit creates this class for each test, so the stub data is reset and the session set
        /// back to an administrator before each one; unlike CashPluginTests, the local database is
        /// not reset here.
        /// </summary>
        public MemberTests(StubFixture stub)
        {
            _stub = stub;
            stub.FreshData();
            var cache = GlobalCacheService.Instance;
            cache.ProgramConfig = new ProgramConfig { Key = _stub.Key, SecretKey = _stub.Secret };
            cache.PrintConfig = new PrintConfig { PrintName = "PDF" };
            cache.ShopConfig = new ShopConfig { ShopName = "示例便利店" };
            cache.Session = Staff((int)JobFlag.Administrator);
        }

        #region 会员详情

        [Fact]
        public void DetailShowsMemberByCardTypeRefreshesAndGoesBack()
        {
            OnUiThread(() =>
            {
                UCMemberDetail detail;
                // A normal card: the balances and score are shown, while the count, period and
                // expiry labels stay hidden.
                using (ShowDetail("800001", out detail))
                {
                    Shows(detail, "lblTrueName", "陈静");
                    Shows(detail, "lblMoney", "100.00");
                    Shows(detail, "lblFreemoney", "20.00");
                    Shows(detail, "lblAvailScore", "200");
                    Shows(detail, "lblCardType", "普通卡");
                    Shows(detail, "lblExpiredate", "无期限");
                    foreach (var name in new[] { "lblAvailTimes", "lblAvailTimesTitle", "lblAvailPeriods", "lblExpiredays", "lblCardExpiredate" })
                    {
                        Shows(detail, name, false);
                    }

                    // 刷新重新读服务器；返回调 ResultAction
                    Member(1)["money"] = 88.5m;
                    // The edit to the stub's record reaches the screen only through the refresh
                    // click, and the new balance is shown with two decimals: 88.5 appears as
                    // 88.50.
                    Click(Find<Label>(detail, "lblSyncData"));
                    Shows(detail, "lblMoney", "88.50");
                    bool back = false;
                    detail.ResultAction = () => back = true;
                    Click(Find<Label>(detail, "lblBackBtn"));
                    Assert.True(back);
                }

                using (ShowDetail("800002", out detail))
                {
                    // A count card shows the available-times label and hides the periods label;
                    // the third card shows periods instead.
                    Shows(detail, "lblCardType", "计次卡");
                    Shows(detail, "lblAvailTimes", true);
                    Shows(detail, "lblAvailTimes", "8");
                    Shows(detail, "lblAvailPeriods", false);
                }

                using (ShowDetail("800003", out detail))
                {
                    Shows(detail, "lblAvailPeriods", "09-12,14-18");
                    Shows(detail, "lblAvailPeriods", true);
                    Shows(detail, "lblAvailTimes", false);
                }

                // The driver is created before the detail view so that the not-found box raised
                // during loading is already watched. wait is false because the card label is not
                // expected to show an unknown number.
                using (var driver = new ModalDriver())
                using (var host = ShowDetail("899999", out detail, false))
                {
                    Wait.Until(() => driver.Messages.Count > 0);
                    Assert.Equal("会员不存在", driver.Messages.Single());

                    // 没有查到会员时动作窗口提示后关闭，会员详情还在并照常重新查询
                    Click(Find<Label>(detail, "lblMemRechargeBtn"));
                    // Messages keeps accumulating for the whole using block: the first load, then
                    // the action window's prompt, then the detail view querying again, three in
                    // all.
                    Wait.Until(() => driver.Messages.Count == 3);
                    Assert.Equal(new[] { "会员不存在", "提示：请先查询会员！", "会员不存在" }, driver.Messages);
                    Assert.True(host.Visible);
                }
            });
        }

        [Fact]
        public void EachActionIsRefusedWithoutPermissionAndOpensForAdministrator()
        {
            // Maps each action's label button to the window it should open for an administrator.
            var buttons = new Dictionary<string, Type>
            {
                { "lblMemPayBtn", typeof(PayOrderPreFrm) },
                { "lblMemRechargeBtn", typeof(RechargeFrm) },
                { "lblReScoreBtn", typeof(ReScoreFrm) },
                { "lblDelScore", typeof(DelScoreFrm) },
                { "lblSendCouponsBtn", typeof(SendCouponsFrm) }
            };
            OnUiThread(() =>
            {
                UCMemberDetail detail;
                using (ShowDetail("800001", out detail))
                {
                    foreach (var button in buttons)
                    {
                        // Job 0, with every rule at 0, must be refused for each button with
                        // exactly one box.
                        GlobalCacheService.Instance.Session = Staff(0);
                        using (var driver = new ModalDriver())
                        {
                            Click(Find<Label>(detail, button.Key));
                            Wait.Until(() => driver.Messages.Count > 0);
                            Assert.Equal(NoPermission, driver.Messages.Single());
                        }

                        GlobalCacheService.Instance.Session = Staff((int)JobFlag.Administrator);
                        bool opened = false;
                        // A custom step that matches the exact window type and cancels it. Step is
                        // not used here because it would wait for an enabled OK button.
                        using (var driver = new ModalDriver(() =>
                        {
                            var form = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType() == button.Value);
                            if (form == null) return null;
                            opened = true;
                            return () => Click(Find<Button>(form, "btnCancel"));
                        }))
                        {
                            Click(Find<Label>(detail, button.Key));
                            // Asserting right after Click relies on the window being modal: the
                            // driver cancels it inside the window's own message loop, so Click
                            // returns only after that has happened.
                            Assert.True(opened, button.Key);
                            // No message box means the administrator was not refused.
                            Assert.Empty(driver.Messages);
                        }
                    }
                }
            });
        }

        #endregion

        #region 五个窗口

        [Fact]
        public void RechargeGrantWriteOffAndSendCouponChangeTheServer()
        {
            OnUiThread(() =>
            {
                UCMemberDetail detail;
                // The first step waits until the rule list holds three rules, then submits an
                // invalid amount. The second runs only after that error box is closed: it picks
                // the rule with Id 2 and recharges 50.
                using (ShowDetail("800004", out detail))
                using (var driver = new ModalDriver(
                    Step<RechargeFrm>(f => Find<ComboBox>(f, "cmbRule").Items.Count == 3, f => Submit(f, "txtMoney", "abc")),
                    Step<RechargeFrm>(f => true, f =>
                    {
                        var rules = Find<ComboBox>(f, "cmbRule");
                        rules.SelectedItem = rules.Items.Cast<MemberRechargeRule>().Single(x => x.Id == 2);
                        Submit(f, "txtMoney", "50");
                    })))
                {
                    Click(Find<Label>(detail, "lblMemRechargeBtn"));
                    // The dialogs run inside the modal loop, so Messages is complete once Click
                    // returns; the refreshed labels are still polled.
                    Assert.Equal(new[] { "提示：请输入正确的充值金额！", "提示：充值成功！" }, driver.Messages);
                    // Recharging 50 under rule 2 brings the balance to 150.00 and the gift balance
                    // to 5.00, both on screen and in the stub record.
                    Wait.Until(() => Find<Label>(detail, "lblMoney").Text == "150.00");
                    Assert.Equal("5.00", Find<Label>(detail, "lblFreemoney").Text);
                    Assert.Equal(150m, (decimal)Member(4)["money"]);
                }

                using (ShowDetail("800005", out detail))
                {
                    // Waits for the three reasons to load, then grants 10 points, which the label
                    // then shows as 60.
                    using (var driver = new ModalDriver(
                        Step<ReScoreFrm>(f => Find<ComboBox>(f, "cmbReason").Items.Count == 3, f => Submit(f, "txtScore", "10"))))
                    {
                        Click(Find<Label>(detail, "lblReScoreBtn"));
                        Assert.Equal(new[] { "提示：授予积分成功！" }, driver.Messages);
                        Wait.Until(() => Find<Label>(detail, "lblAvailScore").Text == "60");
                    }

                    // One window is submitted three times. Empty input is refused, 100 points gets
                    // the insufficient-points reply because only 60 are available, and 5 succeeds,
                    // leaving 55.
                    using (var driver = new ModalDriver(
                        Step<DelScoreFrm>(f => true, f => Submit(f, "txtScore", "")),
                        Step<DelScoreFrm>(f => true, f => Submit(f, "txtScore", "100")),
                        Step<DelScoreFrm>(f => true, f => Submit(f, "txtScore", "5"))))
                    {
                        Click(Find<Label>(detail, "lblDelScore"));
                        Assert.Equal(new[] { "提示：请输入正确的核销积分！", "积分不足", "提示：积分核销成功！" }, driver.Messages);
                        Wait.Until(() => Find<Label>(detail, "lblAvailScore").Text == "55");
                        Assert.Equal(55, (int)Member(5)["avail_score"]);
                    }

                    // OK with no coupon selected is refused; the second step picks the first of
                    // the two coupons and sends it.
                    using (var driver = new ModalDriver(
                        Step<SendCouponsFrm>(f => Find<ComboBox>(f, "cmbCoupon").Items.Count == 2, f => Click(Find<Button>(f, "btnOk"))),
                        Step<SendCouponsFrm>(f => true, f =>
                        {
                            Find<ComboBox>(f, "cmbCoupon").SelectedIndex = 0;
                            Click(Find<Button>(f, "btnOk"));
                        })))
                    {
                        Click(Find<Label>(detail, "lblSendCouponsBtn"));
                        Assert.Equal(new[] { "提示：请选择要发放的卡券！", "提示：卡券发放成功！" }, driver.Messages);
                        // The coupon appears in the member's list, and the first coupon's num in
                        // the stub's coupon section reads 99 afterwards.
                        Assert.Equal("满50减5元券", (string)Member(5)["coupons"].Single()["title"]);
                        Assert.Equal(99, (int)_stub.Server.Data["members"]["coupons"][0]["num"]);
                    }
                }
            });
        }

        [Fact]
        public void ConsumeChargesTheDiscountedAmountAfterThePasswordAndPrintsTheVoucher()
        {
            OnUiThread(() =>
            {
                UCMemberDetail detail;
                // Four steps: amount 0 is refused, 30 opens the password window, a wrong password
                // is refused, and the right one completes the payment.
                using (ShowDetail("800006", out detail))
                using (var driver = new ModalDriver(
                    Step<PayOrderPreFrm>(f => true, f => Submit(f, "txtMoney", "0")),
                    Step<PayOrderPreFrm>(f => true, f => Submit(f, "txtMoney", "30")),
                    Step<PayOrderSecretFrm>(f => true, f => Submit(f, "txtPassword", "000000")),
                    Step<PayOrderSecretFrm>(f => true, f => Submit(f, "txtPassword", "888888"))))
                {
                    // The voucher prints while the dialogs are running, so TextOf wraps the whole
                    // click.
                    var voucher = PdfOutput.TextOf(() => Click(Find<Label>(detail, "lblMemPayBtn")));
                    Assert.Equal(new[] { "提示：请输入正确的消费金额！", "支付密码错误", "提示：消费成功！" }, driver.Messages);
                    // Entering 30 is charged as 27.00 according to the voucher, leaving 73.00 on
                    // the card in the stub record and on screen.
                    Assert.Equal(73m, (decimal)Member(6)["money"]);
                    Wait.Until(() => Find<Label>(detail, "lblMoney").Text == "73.00");
                    Assert.Contains("会员消费凭证", voucher);
                    Assert.Contains("会员卡号：800006", voucher);
                    Assert.Contains("实付金额：27.00", voucher);
                    Assert.Contains("卡内余额：73.00", voucher);
                }
            });
        }

        #endregion

        #region 付款窗口的会员面板

        [Fact]
        public void MemberPanelChargesAMemberFoundByPhoneAndRefusesOthers()
        {
            OnUiThread(() =>
            {
                using (var host = new Form { ClientSize = new Size(300, 350) })
                {
                    var pay = new MemberPayChannelControl();
                    int ended = 0;
                    // The callback counts completed payments: ended rises only when pay.Enter()
                    // returns 1.
                    pay.Init(_memberService, () => { if (pay.Enter() == 1) ended++; }, null);
                    host.Controls.Add(pay);
                    host.Show();
                    var scan = pay.Controls.OfType<uc_MemberScanCode>().Single();
                    var text = Find<TextBox>(pay, "txtBarCode");
                    var prompt = Find<Label>(pay, "lblPayTypeResultDescription");
                    // Each attempt sets the amount to 20 through Active, types the code and raises
                    // the scanner's Return handling, just as a scanned barcode would.
                    Action<string> enter = code =>
                    {
                        pay.Active("20");
                        text.Text = code;
                        scan.ScanCode(text, new KeyEventArgs(Keys.Return));
                    };

                    using (var driver = new ModalDriver(Step<PayOrderSecretFrm>(f => true, f => Submit(f, "txtPassword", "666666"))))
                    {
                        var voucher = PdfOutput.TextOf(() =>
                        {
                            // A phone number finds the member; after the password step the 20 is
                            // charged as 18 according to the voucher, leaving 82 in the stub
                            // record.
                            enter("13900000007");
                            Wait.Until(() => ended == 1 && driver.Messages.Count == 1);
                        });
                        Assert.True(pay.IsPaySuccess);
                        Assert.Equal("提示：消费成功！", driver.Messages.Single());
                        Assert.Equal(82m, (decimal)Member(7)["money"]);
                        Assert.Contains("持卡人：王芳", voucher);
                        Assert.Contains("实付金额：18", voucher);
                    }

                    // 卡号不是数字的会员在付款前出错：说出错，可以再扫
                    Member(4)["cardid"] = "V4";
                    // Each input is paired with the prompt it must produce: insufficient balance,
                    // an entry refused as not a valid card number, phone number or name, an
                    // unknown number, and the member whose card number was made non-numeric above.
                    var refusals = new Dictionary<string, string>
                    {
                        { "13900000008", "余额不足！" },
                        { "李娜", "输入正确的卡号/手机号/姓名" },
                        { "13999999999", "找不到该会员，请重新输入" },
                        { "800004", "付款出错，请重试！" }
                    };
                    foreach (var refusal in refusals)
                    {
                        enter(refusal.Key);
                        Wait.Until(() => prompt.Text == refusal.Value);
                        Assert.False(pay.IsPaySuccess);
                    }
                    // The insufficient-balance attempt left this member's balance at 5.
                    Assert.Equal(5m, (decimal)Member(8)["money"]);

                    // 输密码时余额已在别处花掉：服务器拒付，面板说付款失败，不结束
                    using (var driver = new ModalDriver(Step<PayOrderSecretFrm>(f => true, f => { Member(6)["money"] = 0m; Submit(f, "txtPassword", "888888"); })))
                    {
                        // The password step zeroes the balance in the stub record just before
                        // submitting, so the payment is refused. The text box stays editable and
                        // ended stays at 1.
                        enter("800006");
                        Wait.Until(() => prompt.Text == "付款失败！");
                    }
                    Assert.False(text.ReadOnly);
                    Assert.Equal(1, ended);

                    // 余额加赠送余额正好等于折后价时照付，余额付到 0
                    Member(8)["freemoney"] = 15m;
                    // No steps are queued, so the driver only closes message boxes. The 5 left
                    // from above plus the 15 gift balance covers the price, and the assertion
                    // expects both balances to reach 0.
                    using (var driver = new ModalDriver())
                    {
                        PdfOutput.TextOf(() =>
                        {
                            enter("13900000008");
                            Wait.Until(() => ended == 2 && driver.Messages.Count == 1);
                        });
                    }
                    Assert.Equal(0m, (decimal)Member(8)["money"] + (decimal)Member(8)["freemoney"]);
                }
            });
        }

        #endregion

        #region 帮助

        /// <summary>
        /// Builds a session with the given job and every PowerAction listed with Value 0, so
        /// sessions differ only in the job.
        /// </summary>
        private static SessionInfo Staff(int job)
        {
            return new SessionInfo
            {
                LoginName = "staff",
                Job = job,
                Rule_list = Enum.GetValues(typeof(PowerAction)).Cast<int>().Select(x => new UserPowerInfo { Key = x, Value = 0 }).ToList()
            };
        }

        /// <summary>
        /// Returns the live JObject in the stub's members list. Edits change what the stub answers
        /// next, and reads see what it stored. Single throws when the id is missing or repeated.
        /// </summary>
        private JObject Member(int id)
        {
            return ((JArray)_stub.Server.Data["members"]["list"]).Cast<JObject>().Single(x => (int)x["id"] == id);
        }

        /// <summary>
        /// 窗体上放一个 UCMemberDetail 并显示；wait 时等到卡号标签显示出该卡号
        /// </summary>
        private Form ShowDetail(string cardNum, out UCMemberDetail detail, bool wait = true)
        {
            var host = new Form { ClientSize = new Size(900, 650) };
            // The control is given the card number to load, and its first argument is passed as
            // null.
            var control = new UCMemberDetail(null, _memberService, cardNum) { Dock = DockStyle.Fill };
            host.Controls.Add(control);
            host.Show();
            if (wait)
            {
                // Waiting for the card label means loading has finished before the caller asserts;
                // callers expecting a missing member pass wait as false.
                Wait.Until(() => Find<Label>(control, "lblCardNum").Text == cardNum);
            }
            detail = control;
            return host;
        }

        /// <summary>
        /// 等到标签显示 text（标签在工作线程取数后经 Invoke 写入）
        /// </summary>
        private static void Shows(Control parent, string name, string text)
        {
            var label = Find<Label>(parent, name);
            Wait.Until(() => label.Text == text, 10);
        }

        private static void Shows(Control parent, string name, bool visible)
        {
            var label = Find<Label>(parent, name);
            Wait.Until(() => label.Visible == visible, 10);
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all nested controls; Single throws when the name is missing or used twice,
            // so a renamed or duplicated control fails the test at once.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// 像鼠标点击一样触发 Click（标签按钮和按钮都用它）
        /// </summary>
        private static void Click(Control control)
        {
            // Labels have no PerformClick, so the protected Control.OnClick is invoked by
            // reflection, which raises Click directly on any kind of control.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        private static void Submit(Form form, string textBoxName, string text)
        {
            Find<TextBox>(form, textBoxName).Text = text;
            // Types the value, then clicks OK from inside a step; ModalDriver closes any box that
            // follows on a later tick.
            Click(Find<Button>(form, "btnOk"));
        }

        /// <summary>
        /// 一步：TForm 打开、其确定按钮可用且 ready 成立时给出要做的 act，否则 null
        /// </summary>
        private static Func<Action> Step<TForm>(Func<TForm, bool> ready, Action<TForm> act) where TForm : Form
        {
            // The driver calls the returned factory on each tick; returning null leaves the step
            // at the head of the queue to be retried, so later steps never run early.
            return () =>
            {
                // Takes the first open form of that type or of a subclass.
                var form = System.Windows.Forms.Application.OpenForms.OfType<TForm>().FirstOrDefault();
                // A disabled OK button holds the step back, as does ready returning false, for
                // example while a combo box is still filling.
                if (form == null || !Find<Button>(form, "btnOk").Enabled || !ready(form))
                {
                    return null;
                }
                // The form is captured now, so the action acts on the window found in this tick.
                return () => act(form);
            };
        }

        /// <summary>
        /// 在一个新的 STA 线程上跑界面场景，异常带回测试线程
        /// </summary>
        private static void OnUiThread(Action body)
        {
            Exception error = null;
            // The scenario creates and pumps its controls on this thread, whose apartment is set
            // to STA as WinForms expects.
            var thread = new Thread(() =>
            {
                try
                {
                    body();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // A scenario stuck for three minutes fails here; the thread itself is not stopped.
            Assert.True(thread.Join(TimeSpan.FromMinutes(3)), "界面线程超时");
            if (error != null)
            {
                // Rethrows on the test thread with the original stack trace kept, so the failing
                // assertion inside the scenario is reported as it was.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>
        /// 模态窗口驱动：UI 线程上的定时器按顺序执行步骤，并关闭弹出的 LFMessageBox、记下其文字。
        /// 步骤经本线程的一个控件投递到消息队列里执行（Mono 的定时器在自己的 Tick 里弹出的模态窗口中不再触发；
        /// Mono 的 WindowsFormsSynchronizationContext 投递到第一个界面线程，不能用），
        /// 执行完前不取下一步。步骤超时（20 秒）时关掉所有模态窗口，免得测试卡住。
        /// </summary>
        private sealed class ModalDriver : IDisposable
        {
            /// <summary>
            /// A WinForms timer, so Tick runs on the thread that created the driver, including
            /// while that thread sits in a modal window's message loop.
            /// </summary>
            private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 100 };
            /// <summary>
            /// Step factories in order; the head is removed only once it yields an action.
            /// </summary>
            private readonly Queue<Func<Action>> _steps;
            /// <summary>
            /// A hidden control used only as a BeginInvoke target on this thread. Its handle is
            /// created in the constructor because BeginInvoke needs one.
            /// </summary>
            private readonly Control _poster = new Control();
            /// <summary>
            /// Message boxes already recorded. Closing by BeginInvoke takes effect later, so a box
            /// can still be listed on the next tick and must not be recorded twice.
            /// </summary>
            private readonly HashSet<Form> _closing = new HashSet<Form>();
            /// <summary>
            /// Set once at construction, so the 20 seconds cover the driver's whole life rather
            /// than each step.
            /// </summary>
            private readonly DateTime _deadline = DateTime.Now.AddSeconds(20);
            /// <summary>
            /// True from the moment a step is posted until it finishes, so no other step starts in
            /// between.
            /// </summary>
            private bool _busy;

            /// <summary>
            /// Texts of every message box closed, in the order they appeared; tests compare the
            /// list as a whole.
            /// </summary>
            public readonly List<string> Messages = new List<string>();

            /// <summary>
            /// Must be constructed on the UI thread that will pump messages, because the timer and
            /// the poster are bound to it.
            /// </summary>
            public ModalDriver(params Func<Action>[] steps)
            {
                _steps = new Queue<Func<Action>>(steps);
                _poster.CreateControl();
                _timer.Tick += (sender, e) => Tick();
                _timer.Start();
            }

            /// <summary>
            /// Each tick first records and closes new message boxes. Then, if nothing is running,
            /// no box is open and steps remain, it asks the head step for an action and posts it.
            /// </summary>
            private void Tick()
            {
                List<Form> forms;
                try
                {
                    // If OpenForms changes while it is being copied, the InvalidOperationException
                    // is swallowed and the tick is retried 100 ms later.
                    forms = System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList();
                }
                catch (InvalidOperationException)
                {
                    return;
                }
                // Message boxes are recognised by the type name MessageForm, and their text is
                // taken from the first Label.
                var messageForms = forms.Where(f => f.GetType().Name == "MessageForm").ToList();
                foreach (var form in messageForms.Where(f => _closing.Add(f)))
                {
                    Messages.Add(form.Controls.OfType<Label>().First().Text);
                    // Setting DialogResult on a modal form closes it; posting the change lets the
                    // current tick finish first.
                    form.BeginInvoke(new Action(() => form.DialogResult = DialogResult.OK));
                }
                // Steps wait while a posted step is still running or a box is open, so each step
                // sees the state after the previous prompt has gone.
                if (_busy || messageForms.Count > 0 || _steps.Count == 0)
                {
                    return;
                }
                // Past the deadline, pending steps are dropped and every modal form is closed,
                // which unblocks the code waiting on them.
                if (DateTime.Now > _deadline)
                {
                    _steps.Clear();
                    forms.Where(f => f.Modal).ToList().ForEach(f => f.BeginInvoke(new Action(f.Close)));
                    return;
                }
                // The head step decides whether it is ready; null leaves it queued for the next
                // tick.
                var action = _steps.Peek()();
                if (action == null)
                {
                    return;
                }
                _steps.Dequeue();
                _busy = true;
                // Posted rather than run inside Tick, so a modal window the action opens runs its
                // loop outside this Tick and the timer keeps firing there.
                _poster.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        action();
                    }
                    finally
                    {
                        // Reset in finally so that a step which throws does not block the
                        // remaining steps for good.
                        _busy = false;
                    }
                }));
            }

            /// <summary>
            /// Stops the timer before checking, then fails the test if any queued step never ran.
            /// </summary>
            public void Dispose()
            {
                _timer.Stop();
                _timer.Dispose();
                _poster.Dispose();
                Assert.True(_steps.Count == 0, "模态窗口的步骤没有走完");
            }
        }

        #endregion
    }
}
