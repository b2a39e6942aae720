/*
 * Shows one day's orders in two list views, a detailed view and a simple view, by merging local
 * water records with server orders whose OrderId is not stored locally. The constructor sets
 * default dates, and Load runs the first query; a CashResultMessage window message sent to the
 * form reruns it. Each row keeps its OrderItem in Tag, and sub-item positions are fixed per view
 * so other handlers can read columns by index. The refund fields are filled by the refund button
 * and read by the refund thread; the summary fields are filled by the summary query and read when
 * printing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.PluginApi;

namespace MelreRo.FenneVex.Plugin.Cash
{
    /// <summary>
    /// 收银流水插件：当天流水列表、重打小票、店员授权退款、汇总查询与打印
    /// </summary>
    public partial class CashPlugInFrm : BaseForm
    {
        #region 字段

        /// <summary>
        /// Injected through the constructor: _cashService for server orders and summaries,
        /// _cashWaterService for local water records.
        /// </summary>
        private readonly ICashService _cashService;
        private readonly ICashWaterService _cashWaterService;
        private readonly IUserService _userService;

        /// <summary>
        /// 退款线程运行中
        /// </summary>
        private bool isRefunding;

        /// <summary>
        /// 正在退款的行（SubItems[1] 订单号，Tag 为 OrderItem）
        /// </summary>
        private ListViewItem item;

        /// <summary>
        /// 退款金额
        /// </summary>
        private float refundMoney;

        /// <summary>
        /// 退款原因
        /// </summary>
        private string reason;

        /// <summary>
        /// 授权店员账号
        /// </summary>
        private string shopAccount;

        /// <summary>
        /// 授权店员密码
        /// </summary>
        private string shopPassword;

        /// <summary>
        /// 最近一次汇总查询的结果，未查询时为 null
        /// </summary>
        private SettlementItem summarymodel;

        /// <summary>
        /// 汇总开始时间（打印用）
        /// </summary>
        private string summarytime_s;

        /// <summary>
        /// 汇总结束时间（打印用）
        /// </summary>
        private string summarytime_e;

        #endregion

        public CashPlugInFrm(ICashService cashService, ICashWaterService cashWaterService, IUserService userService)
        {
            InitializeComponent();
            _cashService = cashService;
            _cashWaterService = cashWaterService;
            _userService = userService;
            // Query date defaults to today; the summary range defaults to the whole day, from
            // 00:00:00 to 23:59:59, via AddDays(1).AddSeconds(-1).
            dtpQueryDate.Value = DateTime.Today;
            dtpSummaryStart.Value = DateTime.Today;
            dtpSummaryEnd.Value = DateTime.Today.AddDays(1).AddSeconds(-1);
        }

        private void CashPlugInFrm_Load(object sender, EventArgs e)
        {
            // The query handler ignores its sender and arguments, so passing nulls is how it is
            // reused here and after a refund.
            btnQuery_Click(null, null);
        }

        /// <summary>
        /// 付款面板通知收银结果（CashService.CashResultMessage）时刷新列表；不读取 LParam 里的订单号指针
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // The message id comes from CashService; base.WndProc runs afterwards in every case,
            // so normal message handling continues.
            if (m.Msg == CashService.CashResultMessage)
            {
                btnQuery_Click(null, null);
            }
            base.WndProc(ref m);
        }

        #region 流水查询

        /// <summary>
        /// 查询所选日期的流水：本地流水（新的在前），加上服务器上有而本地没有的订单，按下单时间倒序
        /// </summary>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            // Date drops the time of day, so the range always starts at midnight of the picked
            // day.
            DateTime day = dtpQueryDate.Value.Date;
            int startTime = UnixTimeUtil.GetUnixTime(day);
            // The end is the last second of the day: if midnight gives 1000, the next midnight
            // gives 87400 and the end is 87399.
            int endTime = UnixTimeUtil.GetUnixTime(day.AddDays(1)) - 1;

            // Local records come first, so for an OrderId present in both sources, the local
            // version is kept.
            List<OrderItem> orderItems = _cashWaterService.GetOrderWaterList(startTime, endTime);
            var serverResult = _cashService.GetOrderList(startTime, endTime);
            // If the server call fails or returns no data, only the local list is shown, in the
            // order the local service returned it.
            if (serverResult.Result == ResultCode.成功 && serverResult.Data != null)
            {
                // Server orders whose OrderId is already local are skipped; sorting by AddTime,
                // newest first, happens only in this merge branch.
                var localIds = new HashSet<string>(orderItems.Select(x => x.OrderId));
                orderItems = orderItems.Concat(serverResult.Data.Where(x => !localIds.Contains(x.OrderId)))
                    .OrderByDescending(x => x.AddTime).ToList();
            }

            // Redrawing is suspended while both lists are rebuilt; each BeginUpdate is paired with
            // an EndUpdate below.
            lvWaterList.BeginUpdate();
            lvSimpleList.BeginUpdate();
            lvWaterList.Items.Clear();
            lvSimpleList.Items.Clear();
            // Both views get the same 1-based row number for the same order, so a selection means
            // the same order in either view.
            for (int i = 0; i < orderItems.Count; i++)
            {
                lvWaterList.Items.Add(CreateWaterListItem(orderItems[i], i + 1, true));
                lvSimpleList.Items.Add(CreateWaterListItem(orderItems[i], i + 1, false));
            }
            lvWaterList.EndUpdate();
            lvSimpleList.EndUpdate();
        }

        /// <summary>
        /// 生成一行：列位置即 PrintClick 读取的位置，waterContentView 为明细视图（plWaterContentContainer）的列序
        /// </summary>
        private ListViewItem CreateWaterListItem(OrderItem orderItem, int index, bool waterContentView)
        {
            var listViewItem = new ListViewItem(index.ToString());
            listViewItem.Tag = orderItem;
            var subItems = listViewItem.SubItems;
            // Column 1 carries the shop name in its Tag in addition to the order id text.
            subItems.Add(new ListViewItem.ListViewSubItem(listViewItem, orderItem.OrderId) { Tag = orderItem.ShopName });  //1
            subItems.Add(ToMoneyText(orderItem.PayMoney));                                                                  //2
            subItems.Add(ToMoneyText(orderItem.Pri_Paymoney));                                                              //3
            // Column 4 differs by view: the detail view shows the pay type name, and the simple
            // view shows the buyer account.
            subItems.Add(waterContentView ? CashService.GetPayTypeName(orderItem.Payment) : orderItem.Buyer_Account);      //4
            // The text is the formatted time, while Tag keeps the raw Unix value for code that
            // needs the number.
            subItems.Add(new ListViewItem.ListViewSubItem(listViewItem, UnixTimeUtil.ToTimeString(orderItem.AddTime)) { Tag = orderItem.AddTime });  //5
            subItems.Add(GetPayStatusName(orderItem));                                                                      //6
            // Columns 7–10 hold different fields in each view, so readers of these positions must
            // know which view the row came from.
            if (waterContentView)
            {
                subItems.Add(orderItem.Buyer_Account);                                                                      //7
                subItems.Add(orderItem.ShopName);                                                                           //8
                subItems.Add(orderItem.NickName);                                                                           //9
                subItems.Add(orderItem.PayTime.ToString());                                                                 //10
            }
            else
            {
                subItems.Add(CashService.GetPayTypeName(orderItem.Payment));                                                //7
                subItems.Add(orderItem.NickName);                                                                           //8
                subItems.Add(orderItem.PayTime.ToString());                                                                 //9
                subItems.Add(orderItem.Payment);                                                                            //10
            }
            // From column 11 onward, both views use the same positions.
            subItems.Add(orderItem.PayType.ToString());                                                                     //11
            subItems.Add(orderItem.RefundNum.ToString());                                                                   //12
            subItems.Add(ToMoneyText(orderItem.RefundMoney));                                                               //13
            subItems.Add(orderItem.RefundTime.ToString());                                                                  //14
            subItems.Add(orderItem.Reason);                                                                                 //15
            subItems.Add(ToMoneyText(orderItem.CouponDiscount));                                                            //16
            subItems.Add(ToMoneyText(orderItem.StoreDiscount));                                                             //17
            subItems.Add(orderItem.Dis_Name);                                                                               //18
            subItems.Add(ToMoneyText(orderItem.TotalMoney));                                                                //19
            return listViewItem;
        }

        /// <summary>
        /// 切换明细视图与简洁视图
        /// </summary>
        private void btnSwitchView_Click(object sender, EventArgs e)
        {
            // The new state is derived from the detail panel, and the two panels are always set
            // opposite, so exactly one is visible.
            bool showWaterContent = !plWaterContentContainer.Visible;
            plWaterContentContainer.Visible = showWaterContent;
            plSimpleContentContainer.Visible = !showWaterContent;
            // The button text names the view a click will switch to.
            btnSwitchView.Text = showWaterContent ? "简洁视图" : "明细视图";
        }

        /// <summary>
        /// 当前视图中选中的行，未选中为 null
        /// </summary>
        private ListViewItem GetCurrentListSelectRow()
        {
            ListView listView = plWaterContentContainer.Visible ? lvWaterList : lvSimpleList;
            // Only the first selected row is used if more than one is selected.
            return listView.SelectedItems.Count > 0 ? listView.SelectedItems[0] : null;
        }

        /// <summary>
        /// 授权失败后清空密码并重新查询
        /// </summary>
        private void refresSearch()
        {
            // Clears the password so it must be typed again, then requeries to show current order
            // status.
            txtStaffPassword.Text = string.Empty;
            btnQuery_Click(null, null);
        }

        /// <summary>
        /// 退款后更新本地流水
        /// </summary>
        private void UpdateLocalDBDataInfo(OrderItem orderItem)
        {
            // Only the local water store is changed here; server data comes from the next query.
            _cashWaterService.UpdateOrderWaterItem(orderItem);
        }

        #endregion
    }
}
