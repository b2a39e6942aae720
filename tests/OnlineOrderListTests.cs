/*
 * Runs the online order list form on its own UI thread against a shared stub server and checks it
 * end to end: paging, search, status changes, receipt printing and the refund reminder. Each test
 * gets fresh stub data, a fresh database and global cache settings from the constructor, then
 * drives the form only through OrderWindow. OrderWindow marshals every control access onto the
 * form's thread with Ui and raises clicks through reflection on protected handlers. Expected order
 * lists are rebuilt from the stub's JSON under a lock on its data, because the server may touch
 * that data at the same time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MelreRo.FenneVex.App;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;
using MelreRo.FenneVex.Plugin.OnlineOrder;
using MelreRo.FenneVex.Plugin.OnlineOrder.Controls;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MelreRo.FenneVex.Tests
{
    /// <summary>
    /// 在线订单插件(OnlineOrderListFrm)在 Xvfb 下对着替身服务器运行：
    /// 窗体在自己的 UI 线程上运行，测试线程用 Invoke 操作它
    /// </summary>
    [Collection("stub")]
    public class OnlineOrderListTests
    {
        private readonly StubFixture _stub;

        /// <summary>
        /// Runs before every test, so orders added or statuses changed by one test do not leak into
        /// the next.
        /// </summary>
        public OnlineOrderListTests(StubFixture stub)
        {
            _stub = stub;
            stub.FreshData();
            StubFixture.FreshDb();
            // The form reads its keys and print settings from the GlobalCacheService singleton, so
            // these must be set before any OrderWindow is created.
            var cache = GlobalCacheService.Instance;
            cache.ProgramConfig = new ProgramConfig() { Key = stub.Key, SecretKey = stub.Secret };
            cache.ShopConfig = new ShopConfig() { ShopName = "示例便利店" };
            cache.PrintConfig = new PrintConfig() { PrintName = "PDF" };
            cache.OnlineOrderPrintConfig = new OnlineOrderPrintConfig() { IsPrintHeader = true, PrintHeaderContent = "示例便利店", OrderTypeJson = "{\"food\":1,\"waimai\":1}" };
            cache.NavigateConfig = new NavigateConfig() { Navigates = new List<NavigateItem>() { new NavigateItem() { Name = "OnlineOrder" } } };
        }

        /// <summary>
        /// The live JSON array held by the stub server; callers must hold the lock on Server.Data
        /// while reading or changing it.
        /// </summary>
        private JArray StubOrders
        {
            get { return (JArray)_stub.Server.Data["onlineOrders"]; }
        }

        /// <summary>
        /// 替身上的零售订单号，新的在前
        /// </summary>
        private List<string> RetailOrderIds(Func<JToken, bool> match = null)
        {
            lock (_stub.Server.Data)
            {
                // Ordering by "time" descending mirrors the newest-first order the grid is
                // expected to show.
                return StubOrders.Where(x => (string)x["order_type"] == "retail" && (match == null || match(x)))
                    .OrderByDescending(x => (int)x["time"]).Select(x => (string)x["orderid"]).ToList();
            }
        }

        /// <summary>
        /// 替身上再加 15 张零售订单（共 19 张），其中 3 张的电话含 "38001"
        /// </summary>
        private void AddRetailOrders()
        {
            lock (_stub.Server.Data)
            {
                for (int i = 1; i <= 15; i++)
                {
                    // Each new order is a deep copy of R20250101002, so it carries the same items
                    // and type; only the id, times and phone differ.
                    var order = (JObject)StubOrders.First(x => (string)x["orderid"] == "R20250101002").DeepClone();
                    order["orderid"] = "R202501020" + i.ToString("00");
                    order["time"] = 1735800000 + i * 60;
                    order["addtime"] = (1735800000 + i * 60).ToString();
                    // Only i = 5, 10 and 15 get the 138… prefix, e.g. i = 5 gives "13800138005"
                    // and i = 10 gives "138001380010", both containing "38001", while i = 3 gives
                    // "13700000003", which does not.
                    order["tel"] = i % 5 == 0 ? "1380013800" + i : "1370000000" + i;
                    StubOrders.Add(order);
                }
            }
        }

        [Fact]
        public void UpdateListsRetailOrdersByPageSearchNarrowsAndStatusChangeIsSaved()
        {
            // Orders are added before the window opens so the first sync already sees all 19.
            AddRetailOrders();
            using (var window = new OrderWindow())
            {
                window.UpdateOrders();
                window.SelectTab("零售");
                var retail = RetailOrderIds();
                Assert.Equal(19, retail.Count);
                // With 19 orders the first page holds the 13 newest and the next page the
                // remaining 6.
                Assert.Equal(retail.Take(13), window.GridOrderIds());
                Assert.Equal("19", window.Ui(() => window.Field<Label>("lblPageTotalCount").Text));
                // 新订单红字，只到下一次更新：再更新一次没有新订单，就没有红字行
                Assert.Contains(System.Drawing.Color.Red, window.RowColors());
                // A second sync that finds no new orders must clear the red marking set by the
                // first one.
                window.UpdateOrders();
                Assert.DoesNotContain(System.Drawing.Color.Red, window.RowColors());
                window.Ui(() => window.Click(window.Field<Label>("lblNext")));
                Assert.Equal(retail.Skip(13), window.GridOrderIds());

                // 按电话片段搜索，页码总数跟着搜索结果
                window.Ui(() =>
                {
                    window.Field<TextBox>("txtSearchContent").Text = "38001";
                    window.Field<Button>("btnSearch").PerformClick();
                });
                var found = RetailOrderIds(x => ((string)x["tel"]).Contains("38001"));
                // 4 rather than 3, because one of the stub's initial retail orders also has a
                // phone containing "38001".
                Assert.Equal(4, found.Count);
                Assert.Equal(found, window.GridOrderIds());
                Assert.Equal("4", window.Ui(() => window.Field<Label>("lblPageTotalCount").Text));

                // 右键菜单"修改状态"：改在替身上，也存进本地行
                string orderId = found[0];
                // Row 0 holds found[0], since search results keep the same newest-first order.
                window.SetStatusByMenu(0, "已完成");
                lock (_stub.Server.Data)
                {
                    // "已完成" is expected to map to din_status 2, both on the server and in the
                    // local repository row.
                    Assert.Equal(2, (int)StubOrders.First(x => (string)x["orderid"] == orderId)["din_status"]);
                }
                Assert.Equal(2, new OnlineOrderRepository(new CommonResultRepository()).GetOnlineOrderDetailByOrderId(OnlineOrderTypeEnum.retail, orderId).Din_Status);
                Assert.Equal("已完成", window.Cell(0, "lblStatus"));
            }
        }

        [Fact]
        public void RetailReceiptPrintsTheSummedItemCount()
        {
            using (var window = new OrderWindow())
            {
                window.UpdateOrders();
                window.SelectTab("零售");
                // Looked up by id because the row position depends on the other orders' times.
                int row = window.GridOrderIds().IndexOf("R20250101002");
                // Clicking the second operation cell prints the receipt; PdfOutput captures the
                // text sent to the "PDF" printer set in the constructor.
                var text = PdfOutput.TextOf(() => window.Ui(() => window.ClickCell(row, "lblOperation2")));
                Assert.Contains("R20250101002", text);
                Assert.Contains("代购", text);
                // 8 is the sum of the quantities of the items on R20250101002, not the number of
                // item lines.
                Assert.Contains("合计数量：8", text);
            }
        }

        [Fact]
        public void RefundReminderNamesTheOrderAndAgreeingEndsTheRequest()
        {
            // The refund reminder only runs when IsOpenRefund is on, so it must be set before the
            // form is shown.
            GlobalCacheService.Instance.OnlineOrderPrintConfig.IsOpenRefund = true;
            lock (_stub.Server.Data)
            {
                _stub.Server.Data["orderRefunds"] = new JArray(new JObject { ["diningtype"] = 2, ["orderid"] = "W20250101003", ["addtime"] = "2025-01-01 15:00:00", ["refundmoney"] = "25.00", ["refundreason"] = "少送了一份", ["status"] = 0 });
            }
            // 测试里入口程序集是测试宿主：像 LoadAssembly 那样把 App 程序集放进 assemblys（排在它加的那个前面）；
            // 窗体像主窗体那样放在未选中的页签里
            using (var window = new OrderWindow(frm => ((List<Assembly>)typeof(OnlineOrderListFrm).GetField("assemblys", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm)).Add(typeof(NotifyFrm).Assembly), true))
            {
                // 显示时查一次退款申请，之后每 30 秒一次：给两次查询的时间
                NotifyFrm notifyFrm = null;
                // The reminder appears asynchronously after the check, so it is polled through
                // Application.OpenForms on the UI thread until it exists.
                Wait.Until(() => (notifyFrm = window.Ui(() => System.Windows.Forms.Application.OpenForms.OfType<NotifyFrm>().FirstOrDefault())) != null, 70);
                // InvokeRequired is read on the form's thread, so false means the reminder was
                // created on that same thread rather than on a worker.
                Assert.False(window.Ui(() => notifyFrm.InvokeRequired), "reminder not on the UI thread");
                Assert.Contains("单号：W20250101003", window.Ui(() => notifyFrm.Controls.Find("lblContent", true)[0].Text));

                window.Ui(() => ((Button)notifyFrm.Controls.Find("btnHandle", true)[0]).PerformClick());
                var btnAgree = (Button)window.Ui(() => notifyFrm.Controls.Find("btnAgree", true)[0]);
                // The Agree button only appears once handling has loaded the refund details, so
                // the test waits for it before reading the content.
                Wait.Until(() => window.Ui(() => btnAgree.Visible));
                Assert.Contains("暂无退款记录", window.Ui(() => notifyFrm.Controls.Find("lblContent", true)[0].Text));
                window.Ui(() => btnAgree.PerformClick());
                // Agreeing closes and disposes the reminder; only after that are the stub's refund
                // status and log checked.
                Wait.Until(() => window.Ui(() => notifyFrm.IsDisposed));
                lock (_stub.Server.Data)
                {
                    Assert.Equal(1, (int)_stub.Server.Data["orderRefunds"][0]["status"]);
                    Assert.Contains(_stub.Server.Data["refundLogs"], x => (string)x["orderid"] == "W20250101003");
                }
            }
        }

        /// <summary>
        /// 在线订单窗体在自己的 STA 线程上运行
        /// </summary>
        private class OrderWindow : WindowThread
        {
            /// <summary>
            /// Set inside the Start callback on the window thread; only read it from other threads
            /// through Ui.
            /// </summary>
            public OnlineOrderListFrm Frm { get; private set; }

            /// <param name="beforeShow">显示前对窗体做的事</param>
            /// <param name="inHiddenTab">像主窗体那样嵌在页签里（放在第二个、未选中的页签）</param>
            public OrderWindow(Action<OnlineOrderListFrm> beforeShow = null, bool inHiddenTab = false)
            {
                // Everything in the callback runs on the window thread; the returned form is the
                // one that thread runs.
                Start(() =>
                {
                    // A single service instance is passed for both service parameters of the form.
                    var service = new OnlineOrderService(new OnlineOrderRepository(new CommonResultRepository()), new OnlineOrderRepository(new CommonResultRepository()));
                    Frm = new OnlineOrderListFrm(null, service, service, new OtherService(new OtherRespository(new CommonResultRepository())));
                    beforeShow?.Invoke(Frm);
                    if (!inHiddenTab)
                    {
                        return Frm;
                    }
                    var tabControl = new TabControl() { Dock = DockStyle.Fill };
                    tabControl.TabPages.Add(new TabPage("收银流水"));
                    tabControl.TabPages.Add(new TabPage("在线订单"));
                    // A form can only be placed inside another control when it is not top level.
                    Frm.TopLevel = false;
                    Frm.Dock = DockStyle.Fill;
                    tabControl.TabPages[1].Controls.Add(Frm);
                    var host = new Form() { ClientSize = new System.Drawing.Size(1000, 680) };
                    host.Controls.Add(tabControl);
                    // A child form stays hidden until shown, even when its host form is shown.
                    Frm.Show();
                    return host;
                });
            }

            /// <summary>
            /// 窗体的私有字段（控件）
            /// </summary>
            public T Field<T>(string name)
            {
                // Throws if no private instance field has that name, since GetField then returns
                // null.
                return (T)typeof(OnlineOrderListFrm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Frm);
            }

            /// <summary>
            /// 与鼠标点击同样引发 Click 事件
            /// </summary>
            public void Click(Control control)
            {
                // Labels have no PerformClick, so the protected OnClick is called directly to
                // raise Click.
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
            }

            /// <summary>
            /// 点"更新订单"，等同步结束
            /// </summary>
            public void UpdateOrders()
            {
                Ui(() => Click(Field<Label>("lblUpdateOrder")));
                // The sync counts as finished once the mask layer over the form is hidden again.
                Wait.Until(() => Ui(() => !Field<Label>("lblMaskLayer").Visible));
            }

            public void SelectTab(string name)
            {
                // Single throws unless exactly one navigation item has that text.
                Ui(() => Click(Field<Panel>("_pnlNavItem").Controls.Cast<Control>().Single(x => x.Text == name)));
            }

            public List<string> GridOrderIds()
            {
                // Each row's Tag must be an OnlineOrderItem, otherwise the cast throws.
                return Ui(() => Field<DataGridViewEx>("dgvDataList").Rows.Cast<DataGridViewRow>().Select(x => ((OnlineOrderItem)x.Tag).OrderId).ToList());
            }

            /// <summary>
            /// 画一遍表格后各行的字色
            /// </summary>
            public List<System.Drawing.Color> RowColors()
            {
                return Ui(() =>
                {
                    var grid = Field<DataGridViewEx>("dgvDataList");
                    // Refresh paints the grid synchronously, so colors set while painting are in
                    // place before they are read.
                    grid.Refresh();
                    return grid.Rows.Cast<DataGridViewRow>().Select(x => x.DefaultCellStyle.ForeColor).ToList();
                });
            }

            public string Cell(int row, string column)
            {
                return Ui(() => (string)Field<DataGridViewEx>("dgvDataList").Rows[row].Cells[column].Value);
            }

            /// <summary>
            /// 与鼠标点击单元格同样引发 CellClick 事件
            /// </summary>
            public void ClickCell(int row, string column)
            {
                // Not wrapped in Ui: callers must already be on the window thread, as
                // RetailReceiptPrintsTheSummedItemCount is.
                var grid = Field<DataGridViewEx>("dgvDataList");
                typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns[column].Index, row) });
            }

            /// <summary>
            /// 在第 row 行上右键，点"修改状态"下的某个状态
            /// </summary>
            public void SetStatusByMenu(int row, string status)
            {
                Ui(() =>
                {
                    var grid = Field<DataGridViewEx>("dgvDataList");
                    // With cutOverflow false the full cell rectangle is returned, and clicking 5
                    // pixels inside it lands on row "row".
                    var cell = grid.GetCellDisplayRectangle(0, row, false);
                    // Raising MouseClick with the right button is what opens the row's context
                    // menu; Assert.True below checks that it opened.
                    typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Right, 1, cell.X + 5, cell.Y + 5, 0) });
                    var menu = Field<ContextMenuStrip>("cmsRightCatalog");
                    Assert.True(menu.Visible);
                    Field<ToolStripMenuItem>("tsmiUpdateStatus").DropDownItems.Cast<ToolStripItem>().Single(x => x.Text == status).PerformClick();
                    // The menu is closed explicitly so it does not stay open for later steps.
                    menu.Close();
                });
            }
        }
    }
}
