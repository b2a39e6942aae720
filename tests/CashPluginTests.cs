/*
 * Drives the cash plugin's list, refund, summary and settlement windows against the stub server
 * and checks the receipt text that PdfOutput.TextOf captures. The constructor runs before every
 * test: it resets the stub data and the local database, then fills the GlobalCacheService
 * singleton with the configuration and cashier session that the forms and CashService read.
 * Helpers create payments through the same CashService and reach the forms' private controls by
 * reflection. They also close any modal box a click raises, so the test thread is not left
 * blocked. Every form shown is disposed when the test ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;
using MelreRo.FenneVex.Plugin.Cash;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MelreRo.FenneVex.Tests
{
    /// <summary>
    /// 收银插件：CashPlugInFrm 和 AccountFrm 在 Xvfb 下对着替身服务器，小票打到队列 PDF。
    /// 窗体建在测试线程上，等待时由测试线程处理消息（退款和结算线程 Invoke 回来的操作在这里执行）
    /// </summary>
    [Collection("stub")]
    public class CashPluginTests : IDisposable
    {
        /// <summary>
        /// Payment code passed to PayOrder together with PayTypeEnum.Ali for every barcode payment
        /// in these tests.
        /// </summary>
        private const string AlipayCode = "280000000000000001";

        /// <summary>
        /// Passed to CashPlugInFrm for both of its service parameters, and also used by the tests
        /// themselves to create and read orders.
        /// </summary>
        private readonly CashService _cashService = new CashService();
        /// <summary>
        /// Every form opened through Show, kept so that Dispose can close it and no window outlives
        /// its test.
        /// </summary>
        private readonly List<Form> _forms = new List<Form>();

        /// <summary>
        /// Collection("stub") makes xUnit share the StubFixture with the other classes in that
        /// collection and run them one at a time. That matters because the fixture data and
        /// GlobalCacheService are global state.
        /// </summary>
        public CashPluginTests(StubFixture stub)
        {
            stub.FreshData();
            StubFixture.FreshDb();
            var cache = GlobalCacheService.Instance;
            // Key and SecretKey come from the fixture, so requests signed with them carry the
            // values the stub checks; TimeOut is held as a string.
            cache.ProgramConfig = new ProgramConfig { Key = stub.Key, SecretKey = stub.Secret, TimeOut = "10" };
            cache.GuidValue = "test-terminal";
            // Receipts go to the printer named PDF, whose output PdfOutput.TextOf turns back into
            // text in the tests below.
            cache.PrintConfig = new PrintConfig { PrintName = "PDF", IsShopName = true };
            cache.OnlineOrderPrintConfig = new OnlineOrderPrintConfig();
            cache.ShopConfig = new ShopConfig { ShopName = "示例便利店", DeviceName = "收银台1" };
            cache.Session = new SessionInfo { LoginName = "cashier01", UId = 3 };
        }

        public void Dispose()
        {
            _forms.ForEach(form => form.Dispose());
        }

        #region 帮助

        /// <summary>
        /// 条码付款，照 uc_ScanCode 的顺序：下单、取详情、记本地流水
        /// </summary>
        private OrderItem BarCodePay(string money)
        {
            // Three calls in a chain: PayOrder creates the order and yields its id, GetOrderDetail
            // fetches the full OrderItem by that id, and AddOrderWaterItem keeps it locally. The
            // list and refund tests then find that record by OrderId.
            var orderItem = _cashService.GetOrderDetail(_cashService.PayOrder(money, AlipayCode, string.Empty, PayTypeEnum.Ali).Data.OrderId, PayTypeEnum.Ali).Data;
            _cashService.AddOrderWaterItem(orderItem);
            return orderItem;
        }

        private T Show<T>(T form) where T : Form
        {
            // Registered before Show, so Dispose closes the form even if a later step or assertion
            // throws.
            _forms.Add(form);
            form.Show();
            return form;
        }

        private CashPlugInFrm NewCashPlugInFrm()
        {
            return Show(new CashPlugInFrm(_cashService, _cashService, new UserService(new UserRepository(new CommonResultRepository()))));
        }

        private static T Get<T>(Form form, string name)
        {
            // Reads a private instance field of the form by name, usually a designer control.
            // GetField returns null for an unknown name, so a renamed control shows up here as a
            // NullReferenceException.
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private static ListViewItem Row(CashPlugInFrm form, string listName, string orderId)
        {
            // Finds the row whose SubItems[1] holds the order id, in either view, or returns null
            // when there is none, which lets Wait.Until poll until a refresh has filled the list.
            return Get<ListView>(form, listName).Items.Cast<ListViewItem>().FirstOrDefault(x => x.SubItems[1].Text == orderId);
        }

        /// <summary>
        /// 执行 action，其间弹出的模态提示框由计时器读出文字后关掉；返回提示文字
        /// </summary>
        private static string CloseDialogDuring(Action action)
        {
            string text = null;
            // Forms open before the action are noted, so that only a newly opened modal form
            // counts as the dialog, not the plugin form or any other window.
            var openBefore = System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList();
            // A WinForms timer ticks on this thread, so it can fire while action() is blocked
            // inside a modal box's own message loop and close the box from there.
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) =>
                {
                    // Each tick takes the first new modal form; if the action raises a second box
                    // later, its text replaces the first, so the last box captured is the one
                    // returned.
                    var dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && !openBefore.Contains(f));
                    if (dialog == null)
                    {
                        return;
                    }
                    // Mono 的 MessageBox 把正文放在 msgbox_text；LFMessageBox 放在 Label 里
                    var field = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    text = field != null ? (string)field.GetValue(dialog) : string.Join(" ", dialog.Controls.Cast<Control>().Select(c => c.Text));
                    dialog.Close();
                };
                timer.Start();
                // action() runs synchronously, so when it opens a modal box the call returns only
                // after the timer has closed that box.
                action();
                // Also covers boxes raised later from another thread, with 5 passed as the timeout
                // for the text to appear.
                Wait.Until(() => text != null, 5);
            }
            return text;
        }

        #endregion

        #region 流水列表、重打

        [Fact]
        public void List_ShowsPaymentsAfterNotify_AndReprintsBothCopiesFromBothViews()
        {
            var form = NewCashPlugInFrm();
            var orderItem = BarCodePay("10.00");
            // Creates an order directly on the server through NewCashPay, with no
            // AddOrderWaterItem call, so it has no local record and the list must still show it.
            var serverOnly = _cashService.NewCashPay("pay.order", GlobalCacheService.Instance.ProgramConfig.Key, "5.00", "", "test-terminal", GlobalCacheService.Instance.ProgramConfig.SecretKey, 0, "", "", "").Data;

            // 付款面板通知插件窗体后列表刷新：本地流水和服务器上的订单都在
            _cashService.NotifyCashResult(form.Handle, 0, 0);
            // The list refreshes after NotifyCashResult reaches the form through its window
            // handle, so the row is polled for rather than read at once.
            Wait.Until(() => Row(form, "lvWaterList", orderItem.OrderId) != null);
            var row = Row(form, "lvWaterList", orderItem.OrderId);
            // Detailed-view columns used here: 1 is the order id, 2 the amount, 4 the payment
            // channel and 6 the status. The Tag holds the OrderItem itself.
            Assert.Equal("10.00", row.SubItems[2].Text);
            Assert.Equal("支付宝", row.SubItems[4].Text);
            Assert.Equal("成功", row.SubItems[6].Text);
            Assert.Equal(orderItem.OrderId, ((OrderItem)row.Tag).OrderId);
            Assert.Equal("5.00", Row(form, "lvWaterList", serverOnly.orderid).SubItems[2].Text);

            // The reprint menu item works on the selected row, so the row is selected before
            // PerformClick.
            row.Selected = true;
            // TextOf runs the click and returns the printed text, so the merchant copy's title,
            // order id, channel and buyer account can be checked.
            string text = PdfOutput.TextOf(() => Get<ToolStripMenuItem>(form, "tsmiMerchant").PerformClick());
            Assert.Contains("商户联(重打)", text);
            Assert.Contains(orderItem.OrderId, text);
            Assert.Contains("支付方式：支付宝条码支付", text);
            Assert.Contains("支付账号：" + orderItem.Buyer_Account, text);

            // 简洁视图的列序不同，重打的小票相同
            Get<Button>(form, "btnSwitchView").PerformClick();
            // The simple view is a separate ListView, so the row is selected again there before
            // the customer copy is reprinted.
            Row(form, "lvSimpleList", orderItem.OrderId).Selected = true;
            text = PdfOutput.TextOf(() => Get<ToolStripMenuItem>(form, "tsmiCustomer").PerformClick());
            Assert.Contains("顾客联(重打)", text);
            Assert.Contains(orderItem.OrderId, text);
            Assert.Contains("支付方式：支付宝条码支付", text);
            Assert.Contains("支付账号：" + orderItem.Buyer_Account, text);
            Assert.Contains("商户：示例店", text);
        }

        #endregion

        #region 退款

        /// <summary>
        /// 选中订单的行，填退款金额、原因和店员账号密码，按退款
        /// </summary>
        private static void StartRefund(CashPlugInFrm form, string orderId, string money, string account, string password)
        {
            // The order must already be listed: if it is not, Row returns null and setting
            // Selected throws, so callers refresh the list first.
            Row(form, "lvWaterList", orderId).Selected = true;
            Get<TextBox>(form, "txtRefundMoney").Text = money;
            Get<TextBox>(form, "txtReason").Text = "退货";
            Get<TextBox>(form, "txtStaffAccount").Text = account;
            Get<TextBox>(form, "txtStaffPassword").Text = password;
            Get<Button>(form, "btnRefund").PerformClick();
        }

        [Fact]
        public void Refund_StaffWithRule3_RefundsAndPrints_StaffWithoutRightIsRefused()
        {
            var form = NewCashPlugInFrm();
            var orderItem = BarCodePay("10.00");
            // Loads the newly paid order into lvWaterList so that StartRefund can select it.
            Get<Button>(form, "btnQuery").PerformClick();

            // The status column changes only when the refund finishes, so the wait sits inside
            // TextOf and the refund slip printed at that point is captured.
            string text = PdfOutput.TextOf(() =>
            {
                StartRefund(form, orderItem.OrderId, "3.00", "cashier01", "111111");
                Wait.Until(() => Row(form, "lvWaterList", orderItem.OrderId)?.SubItems[6].Text == "已退款");
            });
            Assert.Contains("商户联[退款单]", text);
            // Worked example: 10.00 paid and 3.00 refunded leaves 7.00 in column 3 and 3.00 in
            // column 13. The server order and the local record then both hold Pri_Paymoney 7.
            Assert.Contains("退款金额：3", text);
            var row = Row(form, "lvWaterList", orderItem.OrderId);
            Assert.Equal("7.00", row.SubItems[3].Text);
            Assert.Equal("3.00", row.SubItems[13].Text);
            Assert.Equal(7f, _cashService.GetOrderItemByOrderIdFromServer(orderItem.OrderId).Pri_Paymoney);
            Assert.Equal(7f, _cashService.GetOrderItemByOrderId(orderItem.OrderId).Pri_Paymoney);

            // 重打已退款的行是退款单
            row.Selected = true;
            text = PdfOutput.TextOf(() => Get<ToolStripMenuItem>(form, "tsmiMerchant").PerformClick());
            // Once refunded, the row reprints as a refund slip marked as a reprint.
            Assert.Contains("商户联[退款单](重打)", text);
            Assert.Contains(orderItem.OrderId, text);

            // rule_id "1,2" 的店员和密码错误都没有退款权限
            Assert.Equal("无权限或者授权失败！", CloseDialogDuring(() => StartRefund(form, orderItem.OrderId, "1.00", "cashier02", "222222")));
            Assert.Equal("无权限或者授权失败！", CloseDialogDuring(() => StartRefund(form, orderItem.OrderId, "1.00", "cashier01", "000000")));
            // The server still shows 7 paid and a single refund, so neither refused attempt
            // reached it.
            var serverOrder = _cashService.GetOrderItemByOrderIdFromServer(orderItem.OrderId);
            Assert.Equal(7f, serverOrder.Pri_Paymoney);
            Assert.Equal(1, serverOrder.RefundNum);
        }

        #endregion

        #region 汇总

        [Fact]
        public void SummaryPrint_NeedsAQueryFirst_ThenPrintsThePeriodsTotals()
        {
            var form = NewCashPlugInFrm();
            // Printing before any query is refused with a modal box, which CloseDialogDuring
            // closes, returning its text.
            Assert.Equal("请先查询汇总，再打印！", CloseDialogDuring(() => Get<Button>(form, "btnSummaryPrint").PerformClick()));

            BarCodePay("10.00");
            Get<Button>(form, "btnSummaryQuery").PerformClick();
            // The expected totals are read directly from the service over the same start and end
            // the pickers hold, converted with UnixTimeUtil.GetUnixTime, so they match what the
            // form queried.
            var expected = _cashService.Get_MerSummaryList(
                UnixTimeUtil.GetUnixTime(Get<DateTimePicker>(form, "dtpSummaryStart").Value).ToString(),
                UnixTimeUtil.GetUnixTime(Get<DateTimePicker>(form, "dtpSummaryEnd").Value).ToString()).Data;
            // A nonzero count shows the payment above falls inside the pickers' default range, so
            // the slip check below compares real totals.
            Assert.True(expected.Total_paid_count > 0);

            string text = PdfOutput.TextOf(() => Get<Button>(form, "btnSummaryPrint").PerformClick());
            Assert.Contains("汇总单", text);
            Assert.Contains("收款笔数：" + expected.Total_paid_count, text);
            // Amounts are printed with two decimals, hence ToString("f2") on the expected total.
            Assert.Contains("订单金额：" + expected.Total_paymoney.ToString("f2"), text);
        }

        #endregion

        #region 结算

        [Fact]
        public void Settle_PrintsTheShiftsSettlement_ThenAnEmptyShiftShowsNoData()
        {
            BarCodePay("10.00");
            var programConfig = GlobalCacheService.Instance.ProgramConfig;
            // The shift summary is read before settling, because after settlement the same request
            // finds no data, as the second half of this test shows.
            var shift = JObject.Parse(_cashService.Get_MerSummery(programConfig.Key, programConfig.SecretKey, "mer.summary", programConfig.Key, "", "", "test-terminal"));

            var accountFrm = Show(new AccountFrm(_cashService));
            string text = PdfOutput.TextOf(() =>
            {
                // The settlement reports back through the loading label once it finishes, so
                // waiting for the final text inside TextOf also captures the printed slip.
                Get<Button>(accountFrm, "btnSure").PerformClick();
                Wait.Until(() => Get<Label>(accountFrm, "lblLoading").Text == "结算完成，结算单已打印");
            });
            Assert.Contains("结算单", text);
            Assert.Contains("收款笔数：" + (int)shift["total_paid_count"], text);
            Assert.Contains("实收金额：" + ((decimal)shift["total_pri_paymoney"]).ToString("f2"), text);

            // A second window settles again with no payments since the first; this gives the
            // no-data message and leaves the loading label empty.
            accountFrm = Show(new AccountFrm(_cashService));
            Get<Button>(accountFrm, "btnSure").PerformClick();
            Wait.Until(() => Get<Label>(accountFrm, "lblShowMessage").Text != string.Empty);
            Assert.Equal("提示：该时间内暂无结算数据！", Get<Label>(accountFrm, "lblShowMessage").Text);
            Assert.Equal(string.Empty, Get<Label>(accountFrm, "lblLoading").Text);
        }

        #endregion
    }
}
