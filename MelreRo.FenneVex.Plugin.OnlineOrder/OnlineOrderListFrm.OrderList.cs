/*
 * Drives the online-order list. LoadMenuItem asks the server for the store's order types and adds
 * one nav label per type. SelectNavItem switches type: it resets the filters, rebuilds the header
 * labels and grid columns through InitListHeader, and loads page one. GetOrderData reads a page
 * from the local store, plain or filtered, fills one text cell per shown key through GetCellValue,
 * and lays out five page-number labels. The update label syncs changed orders for every type on a
 * worker thread and counts orders not seen before into _dicNewOrderItem, which turns their type
 * labels red. Shop and storepro orders progress through Sent rather than Din_Status, and
 * IsSentType switches on that throughout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;

namespace MelreRo.FenneVex.Plugin.OnlineOrder
{
    public partial class OnlineOrderListFrm
    {
        #region 状态与列

        /// <summary>
        /// 商城、门店商品订单的进度在 sent：0/1/2
        /// </summary>
        private static readonly string[] _sentStatusNames = { "未发货", "已发货", "已收货" };

        /// <summary>
        /// 操作列：把状态推进到下一步的按钮文字，下标为当前状态
        /// </summary>
        private static readonly string[] _orderActionNames = { "确认订单", "完成订单" };
        /// <summary>
        /// Both action arrays are indexed by the current status, so the button moves the order one
        /// step. With Din_Status 0 the cell shows 确认订单, with 1 it shows 完成订单, and with 2 or more it
        /// is empty. For sent types, 0 shows 发货, 1 shows 确认收货 and 2 shows nothing.
        /// </summary>
        private static readonly string[] _sentActionNames = { "发货", "确认收货" };

        /// <summary>
        /// 列头文字
        /// </summary>
        private static readonly Dictionary<string, string> _headerTexts = new Dictionary<string, string>
        {
            { "lblStatus", "订单状态" }, { "lblOrderTime", "下单时间" }, { "lblLinkPay", "联系电话" }, { "lblOpreateName", "操作人" },
            { "lblCouponPrice", "优惠金额" }, { "lblDefPrice", "实收金额" }, { "lblOrderNo", "订单号" }, { "lblRoomName", "包间" },
            { "lblTotalPrice", "消费金额" }, { "lblReserveName", "下单人" }, { "lblReserveTime", "预订时间" }, { "lblReserveNum", "人数" },
            { "lblTakeType", "取货方式" }, { "lblDeskNo", "桌号" }, { "lblOperation", "操作" }, { "lblOperation2", "打印" },
            { "lblPayStatus", "付款状态" }, { "lblSendStatus", "发货状态" }
        };

        /// <summary>
        /// 订单类型的显示名
        /// </summary>
        private static string GetOrderTypeName(OnlineOrderTypeEnum orderType)
        {
            // Any enum value not listed falls back to its identifier as the label text.
            switch (orderType)
            {
                case OnlineOrderTypeEnum.food:
                    return "餐饮";
                case OnlineOrderTypeEnum.waimai:
                    return "外卖";
                case OnlineOrderTypeEnum.book:
                    return "预订";
                case OnlineOrderTypeEnum.retail:
                    return "零售";
                case OnlineOrderTypeEnum.hotel:
                    return "酒店";
                case OnlineOrderTypeEnum.shop:
                    return "商城";
                case OnlineOrderTypeEnum.storepro:
                    return "门店商品";
                case OnlineOrderTypeEnum.groupon:
                    return "团购";
                default:
                    return orderType.ToString();
            }
        }

        /// <summary>
        /// 商城、门店商品订单按发货状态推进
        /// </summary>
        private bool IsSentType
        {
            // Reads _orderType, so the answer follows the tab chosen last in SelectNavItem.
            get { return _orderType == OnlineOrderTypeEnum.shop || _orderType == OnlineOrderTypeEnum.storepro; }
        }

        /// <summary>
        /// 当前类型要显示的列
        /// </summary>
        private List<string> GetShowKeys()
        {
            // Seven columns are common to every type, and each case appends its own. For example,
            // food ends with 11 keys and waimai with 9. Display order does not come from this
            // list: InitListHeader walks _listKey and only uses these keys as a filter.
            var keys = new List<string> { "lblOrderNo", "lblReserveName", "lblLinkPay", "lblOrderTime", "lblTotalPrice", "lblDefPrice", "lblPayStatus" };
            switch (_orderType)
            {
                case OnlineOrderTypeEnum.food:
                    keys.AddRange(new[] { "lblDeskNo", "lblReserveNum", "lblStatus", "lblOperation" });
                    break;
                case OnlineOrderTypeEnum.book:
                case OnlineOrderTypeEnum.hotel:
                    keys.AddRange(new[] { "lblReserveTime", "lblReserveNum", "lblStatus", "lblOperation" });
                    break;
                case OnlineOrderTypeEnum.waimai:
                    keys.AddRange(new[] { "lblStatus", "lblOperation" });
                    break;
                case OnlineOrderTypeEnum.retail:
                    keys.AddRange(new[] { "lblTakeType", "lblStatus", "lblOperation", "lblOperation2" });
                    break;
                case OnlineOrderTypeEnum.shop:
                case OnlineOrderTypeEnum.storepro:
                    keys.AddRange(new[] { "lblTakeType", "lblSendStatus", "lblOperation" });
                    break;
                // The default case covers groupon and any unlisted type. It adds a status column
                // but no operation column, so those orders cannot be advanced from a cell click.
                default:
                    keys.Add("lblStatus");
                    break;
            }
            return keys;
        }

        /// <summary>
        /// 订单当前的进度（商城、门店商品为发货状态）
        /// </summary>
        private int GetCurrentStatus(OnlineOrderItem item)
        {
            // Single source for "current step", shared by the operation cell text, the click that
            // advances it and the ticked item in the right-click menu.
            return IsSentType ? item.Sent : item.Din_Status;
        }

        /// <summary>
        /// Maps a column key to the cell text for one order. Keys without a case give an empty
        /// string.
        /// </summary>
        private string GetCellValue(string key, OnlineOrderItem item)
        {
            switch (key)
            {
                case "lblStatus":
                    return OnlineOrderService.GetStatusName(OnlineOrderService.OrderStatusNames, item.Din_Status);
                case "lblOrderTime":
                    // Time holds Unix seconds and is shown in local time to the minute.
                    return DateTimeOffset.FromUnixTimeSeconds(item.Time).LocalDateTime.ToString("yyyy-MM-dd HH:mm");
                case "lblLinkPay":
                    return item.Tel;
                case "lblDefPrice":
                    return item.ActualPrice;
                case "lblOrderNo":
                    return item.OrderId;
                case "lblTotalPrice":
                    return item.TotalPrice;
                case "lblReserveName":
                    return item.TrueName;
                case "lblReserveTime":
                    return item.Odate + " " + item.Otime;
                case "lblReserveNum":
                    return item.Num.ToString();
                case "lblTakeType":
                    // Only Dc_adr_type 1 means pickup. Every other value, including 0, shows home
                    // delivery.
                    return item.Dc_adr_type == 1 ? "到店自取" : "送货上门";
                case "lblDeskNo":
                    return item.TableNo;
                case "lblOperation":
                    string[] actions = IsSentType ? _sentActionNames : _orderActionNames;
                    int status = GetCurrentStatus(item);
                    // The bounds check makes the final step, and any value outside the array, give
                    // an empty cell. dgvDataList_CellClick treats an empty cell as nothing to do.
                    return status >= 0 && status < actions.Length ? actions[status] : string.Empty;
                case "lblOperation2":
                    return "打印";
                case "lblPayStatus":
                    return OnlineOrderService.GetStatusName(OnlineOrderService.PayStatusNames, item.PaId);
                case "lblSendStatus":
                    return OnlineOrderService.GetStatusName(_sentStatusNames, item.Sent);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 按当前类型建列头（pnlHeader 里的标签）和表格列
        /// </summary>
        private void InitListHeader()
        {
            // _removeListKey records the keys this type hides. The shown keys keep _listKey's
            // order.
            var showKeys = GetShowKeys();
            _removeListKey = _listKey.Where(x => !showKeys.Contains(x)).ToList();
            pnlHeader.Controls.Clear();
            dgvDataList.Columns.Clear();
            int left = 0;
            foreach (string key in _listKey.Except(_removeListKey))
            {
                Label lblHeader;
                // Header labels are cached in _dicLvHeader and reused on later type switches.
                // Controls.Clear only detaches them from pnlHeader.
                if (!_dicLvHeader.TryGetValue(key, out lblHeader))
                {
                    lblHeader = new Label()
                    {
                        Tag = key,
                        Text = _headerTexts[key],
                        AutoSize = false,
                        ForeColor = Color.White,
                        TextAlign = ContentAlignment.MiddleCenter,
                        Height = pnlHeader.Height
                    };
                    _dicLvHeader.Add(key, lblHeader);
                }
                // Order number and order time are 130 px wide and every other column is 80 px. For
                // example, waimai's 9 columns take 2×130 + 7×80 = 820 px. The grid column gets the
                // same width so each label sits over its cells.
                lblHeader.Width = key == "lblOrderNo" || key == "lblOrderTime" ? 130 : 80;
                lblHeader.Left = left;
                left += lblHeader.Width;
                pnlHeader.Controls.Add(lblHeader);
                // The column Name is the key. GetOrderData and the cell handlers read it back to
                // choose the text and the action.
                dgvDataList.Columns.Add(new DataGridViewTextBoxColumn()
                {
                    Name = key,
                    Width = lblHeader.Width,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    DefaultCellStyle = new DataGridViewCellStyle()
                    {
                        Alignment = DataGridViewContentAlignment.MiddleCenter,
                        ForeColor = key == "lblOperation" || key == "lblOperation2" ? ColorService.Instance.NormalColor : Color.Black
                    }
                });
            }
        }

        #endregion

        #region 初始化

        /// <summary>
        /// Both filter drop-downs start with 全部 at index 0, so a selected index equals status + 1.
        /// cmbOrderStatus only gets its real entries in SelectNavItem, once the type is known.
        /// </summary>
        private void InitStyle()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.BackColor = Color.White;
            cmbPayStatus.Items.Add("全部");
            cmbPayStatus.Items.AddRange(OnlineOrderService.PayStatusNames);
            cmbPayStatus.SelectedIndex = 0;
            cmbOrderStatus.Items.Add("全部");
            cmbOrderStatus.SelectedIndex = 0;
            // 退款提醒从后台线程 Invoke 到本窗体。宿主把窗体放进未选中的页签时它不会有句柄，
            // Mono 下 Invoke 便直接在后台线程上执行，提醒窗画不出来；所以在创建窗体的线程上先建好句柄
            this.CreateHandle();
        }

        /// <summary>
        /// 主题色：标题条、列头、按钮、当前页码、当前类型标签
        /// </summary>
        private void InitControlColor()
        {
            // Runs at the end of every page load and on theme change. The theme color is read
            // fresh each time, but grid column text colors set in InitListHeader change only when
            // the columns are rebuilt.
            Color normalColor = ColorService.Instance.NormalColor;
            label4.BackColor = normalColor;
            pnlHeader.BackColor = normalColor;
            foreach (var button in new[] { btnSearch, btnQuick, btnCatchNewOrder })
            {
                button.BackColor = normalColor;
                button.ForeColor = Color.White;
                button.FlatAppearance.BorderSize = 0;
            }
            lblUpdateOrder.ForeColor = normalColor;
            lblSetting.ForeColor = normalColor;
            foreach (var lblNum in new[] { lblNum1, lblNum2, lblNum3, lblNum4, lblNum5 })
            {
                // A page label is highlighted by comparing its text with the current page. For
                // example, with labels 3–7 and current page 5, only lblNum3 (text "5") turns
                // theme-colored.
                bool isCurrent = lblNum.Text == _page.CurrentPage.ToString();
                lblNum.BackColor = isCurrent ? normalColor : Color.White;
                lblNum.ForeColor = isCurrent ? Color.White : Color.Black;
            }
            // The nav tabs are recolored here too, so the selected and new-order tabs follow the
            // theme.
            DrawNewRedLabelBack();
        }

        private void Instance_OnAppColorChanged(object sender, EventArgs e)
        {
            InitControlColor();
        }

        private void OnlineOrderListFrm_Load(object sender, EventArgs e)
        {
            // 打开即可输入单号/电话搜索
            this.ActiveControl = txtSearchContent;
        }

        /// <summary>
        /// 每个门店开通的订单类型一个标签，选中第一个
        /// </summary>
        private void LoadMenuItem()
        {
            // The server request runs on the calling thread. If it fails, the strip stays empty,
            // no type is selected and no page is loaded.
            _pnlNavItem.Controls.Clear();
            var result = _onlineOrderService.GetShopType();
            if (result.Result == ResultCode.成功)
            {
                foreach (var orderType in result.Data)
                {
                    var lblNavItem = new Label()
                    {
                        Tag = orderType,
                        Text = GetOrderTypeName(orderType),
                        AutoSize = false,
                        Size = new Size(100, _pnlNavItem.Height),
                        Left = _pnlNavItem.Controls.Count * 100,
                        TextAlign = ContentAlignment.MiddleCenter,
                        Cursor = Cursors.Hand
                    };
                    // The index is looked up at click time from the label's position in
                    // _pnlNavItem.Controls. Each label was placed at that index × 100 px when it
                    // was added.
                    lblNavItem.Click += (sender, e) => SelectNavItem(_pnlNavItem.Controls.IndexOf((Control)sender));
                    _pnlNavItem.Controls.Add(lblNavItem);
                }
            }
            _pnlNavItem.Width = _pnlNavItem.Controls.Count * 100;
            pnlPersionMaker.Controls.Add(_pnlNavItem);
            if (_pnlNavItem.Controls.Count > 0)
            {
                SelectNavItem(0);
            }
        }

        /// <summary>
        /// 服务器时间（Unix 秒）；取不到时用本机时间
        /// </summary>
        private int GetServerTime()
        {
            // Any response Status other than 1 falls back to the local clock. The caller gets Unix
            // seconds either way and cannot tell which source was used.
            var commonResultRepository = new CommonResultRepository();
            var dic = commonResultRepository.GetParameters(GlobalCacheService.Instance.ProgramConfig.Key, GlobalCacheService.Instance.ProgramConfig.SecretKey);
            ResponseModel response = commonResultRepository.Request(ServerUrlConfig.GetTimeUrl, dic, true);
            return response.Status == 1 ? Convert.ToInt32(response.Data) : UnixTimeUtil.GetUnixTime(DateTime.Now);
        }

        #endregion

        #region 订单类型标签

        /// <summary>
        /// 切换到第 index 个订单类型：列、搜索条件随类型变，回到第一页，这个类型的新订单标记算看过
        /// </summary>
        private void SelectNavItem(int index)
        {
            // _tempLabelIndex is what the left and right arrow labels step from.
            _tempLabelIndex = index;
            var lblNavItem = _pnlNavItem.Controls[index];
            _orderType = (OnlineOrderTypeEnum)lblNavItem.Tag;
            int count;
            // Removing the type clears its red mark. The removed count is discarded.
            _dicNewOrderItem.TryRemove(_orderType, out count);
            // 选中的标签移进可见区域
            if (lblNavItem.Right + _pnlNavItem.Left > pnlPersionMaker.Width)
            {
                // Scroll example: pnlPersionMaker is 300 px wide, the strip sits at Left 0, and
                // the fourth label spans 300–400. Since 400 > 300, the strip moves to Left −100,
                // putting the label's right edge at the viewport's right edge.
                _pnlNavItem.Left = pnlPersionMaker.Width - lblNavItem.Right;
            }
            if (lblNavItem.Left + _pnlNavItem.Left < 0)
            {
                // The mirror case: a label left of the viewport shifts the strip so the label
                // starts at x = 0.
                _pnlNavItem.Left = -lblNavItem.Left;
            }
            txtSearchContent.Text = string.Empty;
            strSearchContent = string.Empty;
            // Resetting the stored filters, not only the controls, is what sends GetOrderData down
            // the unfiltered path.
            payStatus = 0;
            orderStatus = 0;
            cmbPayStatus.SelectedIndex = 0;
            cmbOrderStatus.Items.Clear();
            cmbOrderStatus.Items.Add("全部");
            // The 全部 entry is kept at index 0 so indices still equal status + 1 for whichever
            // status list this type uses.
            cmbOrderStatus.Items.AddRange(IsSentType ? _sentStatusNames : OnlineOrderService.OrderStatusNames);
            cmbOrderStatus.SelectedIndex = 0;
            lblOrderStatus.Text = IsSentType ? "发货状态" : "订单状态";
            lblGrouponOrderTip.Visible = _orderType == OnlineOrderTypeEnum.groupon;
            InitListHeader();
            // Set before loading, because the new type may have fewer pages than the old current
            // page.
            _page.CurrentPage = 1;
            GetOrderData();
        }

        private void lblNavLeft_Click(object sender, EventArgs e)
        {
            if (_tempLabelIndex > 0)
            {
                SelectNavItem(_tempLabelIndex - 1);
            }
        }

        private void lblNavRight_Click(object sender, EventArgs e)
        {
            // The arrows stop at either end of the strip rather than wrapping.
            if (_tempLabelIndex < _pnlNavItem.Controls.Count - 1)
            {
                SelectNavItem(_tempLabelIndex + 1);
            }
        }

        private void lblNavLeft_MouseEnter(object sender, EventArgs e)
        {
            ControlCommStyle.ControlMouseEnter(sender, e);
        }

        private void lblNavLeft_MouseLeave(object sender, EventArgs e)
        {
            ControlCommStyle.ControlMouseLeave(sender, e);
        }

        private void lblNavRight_MouseEnter(object sender, EventArgs e)
        {
            ControlCommStyle.ControlMouseEnter(sender, e);
        }

        private void lblNavRight_MouseLeave(object sender, EventArgs e)
        {
            ControlCommStyle.ControlMouseLeave(sender, e);
        }

        /// <summary>
        /// 有没看过的新订单的类型标签标红，当前类型用主题色
        /// </summary>
        private void DrawNewRedLabelBack()
        {
            // Red takes priority over the selected color. SelectNavItem and the sync callback
            // remove the current type from _dicNewOrderItem, so the selected tab shows in theme
            // color after either runs.
            foreach (Control lblNavItem in _pnlNavItem.Controls)
            {
                var orderType = (OnlineOrderTypeEnum)lblNavItem.Tag;
                if (_dicNewOrderItem.ContainsKey(orderType))
                {
                    lblNavItem.BackColor = Color.Red;
                    lblNavItem.ForeColor = Color.White;
                }
                else if (orderType == _orderType)
                {
                    lblNavItem.BackColor = ColorService.Instance.NormalColor;
                    lblNavItem.ForeColor = Color.White;
                }
                else
                {
                    lblNavItem.BackColor = Color.White;
                    lblNavItem.ForeColor = Color.Black;
                }
            }
        }

        #endregion

        #region 列表与分页

        /// <summary>
        /// 本地库里当前类型的一页（有搜索条件时按条件搜索），新的在前，并刷新页码
        /// </summary>
        private void GetOrderData()
        {
            // 状态下拉框第 0 项是"全部"，其后依次是状态 0、1、2…
            List<OnlineOrderItem> list = string.IsNullOrEmpty(strSearchContent) && payStatus == 0 && orderStatus == 0
                ? _onlineOrderLocalService.GetOnlineOrderItemList(_orderType, _page)
                : _onlineOrderLocalService.SearchOrderList(_orderType, strSearchContent, payStatus - 1, orderStatus - 1, _page);
            // The grid is rebuilt for each page. Every row keeps its OnlineOrderItem in Tag for
            // the paint, click and right-click handlers.
            dgvDataList.Rows.Clear();
            foreach (var item in list)
            {
                // Cell values are taken in column order, so each row matches the columns
                // InitListHeader built for the current type.
                int index = dgvDataList.Rows.Add(dgvDataList.Columns.Cast<DataGridViewColumn>().Select(x => (object)GetCellValue(x.Name, item)).ToArray());
                dgvDataList.Rows[index].Tag = item;
            }
            // The total and the page count both use _page.DataCount as it stands after the query
            // above.
            int pageCount = GetPageCount();
            lblPageTotalCount.Text = _page.DataCount.ToString();
            // 页码标签显示当前页附近的 5 页
            int start = Math.Max(1, Math.Min(_page.CurrentPage - 2, pageCount - 4));
            // Window example: with 12 pages and current page 11, start = max(1, min(9, 8)) = 8,
            // showing 8–12. With current page 2, min(0, 8) = 0 is raised to 1, showing 1–5. With 3
            // pages, labels 4 and 5 are hidden.
            var lblNums = new[] { lblNum1, lblNum2, lblNum3, lblNum4, lblNum5 };
            for (int i = 0; i < lblNums.Length; i++)
            {
                lblNums[i].Text = (start + i).ToString();
                lblNums[i].Visible = start + i <= pageCount;
            }
            // Runs last so the highlight compares against the page numbers just written.
            InitControlColor();
        }

        private int GetPageCount()
        {
            // Ceiling division with a floor of 1. Zero orders give 1 page; 50 orders at size 20
            // give (50 + 19) / 20 = 3 pages.
            return Math.Max(1, (_page.DataCount + _page.PageSize - 1) / _page.PageSize);
        }

        /// <summary>
        /// Shared by first, previous, next and last; any other sender counts as last. Previous and
        /// next are clamped to 1 and to the page count.
        /// </summary>
        private void lblPageNumClick(object sender, EventArgs e)
        {
            if (sender == lblFirst)
            {
                _page.CurrentPage = 1;
            }
            else if (sender == lblPre)
            {
                _page.CurrentPage = Math.Max(1, _page.CurrentPage - 1);
            }
            else if (sender == lblNext)
            {
                _page.CurrentPage = Math.Min(GetPageCount(), _page.CurrentPage + 1);
            }
            else
            {
                _page.CurrentPage = GetPageCount();
            }
            GetOrderData();
        }

        private void lblNumClick(object sender, EventArgs e)
        {
            // The label text is the page number GetOrderData wrote. Hidden labels beyond the page
            // count cannot be clicked.
            _page.CurrentPage = int.Parse(((Label)sender).Text);
            GetOrderData();
        }

        #endregion

        #region 更新订单

        /// <summary>
        /// 把服务器上各类型有变动的订单同步进本地库，再刷新列表；本地原来没有的订单算新订单
        /// </summary>
        private void lblUpdateOrder_Click(object sender, EventArgs e)
        {
            // The visible mask doubles as a busy flag, so a click during a running sync is
            // ignored. It is cleared in the invoked callback.
            if (lblMaskLayer.Visible)
            {
                return;
            }
            lblMaskLayer.Visible = true;
            // Types are collected from the nav labels on the UI thread before the worker starts.
            var orderTypes = _pnlNavItem.Controls.Cast<Control>().Select(x => (OnlineOrderTypeEnum)x.Tag).ToList();
            Task.Factory.StartNew(() =>
            {
                var newOrders = new List<OnlineOrderItem>();
                string message = string.Empty;
                foreach (var orderType in orderTypes)
                {
                    // 只取本地最新变动时间之后有变动的
                    int lastTime = _onlineOrderLocalService.GetLastOrderTime(orderType, "0", int.MaxValue.ToString());
                    // Requests 50 orders per page. A lastTime of 0 means nothing is stored for
                    // this type yet, and an empty string is sent in its place.
                    var page = new Page() { CurrentPage = 1, PageSize = 50 };
                    do
                    {
                        var result = _onlineOrderService.SyncOrder(orderType, lastTime == 0 ? string.Empty : lastTime.ToString(), string.Empty, string.Empty, page);
                        if (result.Result != ResultCode.成功)
                        {
                            message = result.Message;
                            // A failed page ends only this type's loop; the next type still syncs.
                            // Only the latest failure message is kept for display.
                            break;
                        }
                        // An order counts as new when its OrderId was not stored before this
                        // batch. That is why the lookup runs before
                        // AddOrUpdateOnlineOrderItemBatch saves it.
                        var oldOrderIds = _onlineOrderLocalService.GetOrderList(result.Data.Select(x => x.OrderId).ToList()).Select(x => x.OrderId).ToList();
                        var list = result.Data.Where(x => !oldOrderIds.Contains(x.OrderId)).ToList();
                        _onlineOrderLocalService.AddOrUpdateOnlineOrderItemBatch(orderType, result.Data);
                        if (list.Count > 0)
                        {
                            newOrders.AddRange(list);
                            // Counts accumulate per type across pages and earlier syncs until the
                            // type's tab is selected.
                            _dicNewOrderItem.AddOrUpdate(orderType, list.Count, (key, value) => value + list.Count);
                        }
                        // The loop continues while the pages fetched have not covered
                        // page.DataCount as left by SyncOrder. With 120 changed orders, pages 1–3
                        // are fetched, and after page 3 the test is 150 < 120, which ends it. If
                        // DataCount stays 0, only one page is fetched.
                        page.CurrentPage++;
                    } while ((page.CurrentPage - 1) * page.PageSize < page.DataCount);
                }
                // All UI state, including both new-order collections, is touched only inside this
                // Invoke, after every type has been synced.
                this.Invoke(new Action(() =>
                {
                    // This replaces the previous sync's list, so orders from an earlier update go
                    // back to normal color.
                    dicNewOrderItem = newOrders;
                    // 当前类型的新订单就显示在列表里（红字），标签不再标红
                    int count;
                    _dicNewOrderItem.TryRemove(_orderType, out count);
                    lblMaskLayer.Visible = false;
                    GetOrderData();
                    if (!string.IsNullOrEmpty(message))
                    {
                        LFMessageBox.Show(this, message);
                    }
                }));
            }).ContinueWith(t =>
            {
                // Reading Exception marks a fault as observed. The last continuation runs in every
                // case and disposes the fault-handling task, whether it ran or was cancelled.
                var ex = t.Exception;
            }, TaskContinuationOptions.OnlyOnFaulted).ContinueWith(t => t.Dispose());
        }

        #endregion

        #region 表格操作

        /// <summary>
        /// 列表不显示选中行，操作按单元格点击和右键
        /// </summary>
        private void dgvDataList_SelectionChanged(object sender, EventArgs e)
        {
            // Clearing on every change keeps rows from ever showing as selected.
            dgvDataList.ClearSelection();
        }

        /// <summary>
        /// 上次更新来的新订单用红字
        /// </summary>
        private void dgvDataList_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            var row = dgvDataList.Rows[e.RowIndex];
            var item = (OnlineOrderItem)row.Tag;
            // A row is red when its OrderId appears among the last sync's new orders. Color.Empty
            // lets the row fall back to the grid's default text color.
            Color foreColor = dicNewOrderItem.Any(x => x.OrderId == item.OrderId) ? Color.Red : Color.Empty;
            // 只在颜色变了时设置，设置会让这一行再画一次
            if (row.DefaultCellStyle.ForeColor != foreColor)
            {
                row.DefaultCellStyle.ForeColor = foreColor;
            }
        }

        /// <summary>
        /// 操作列推进订单状态，打印列打印小票
        /// </summary>
        private void dgvDataList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Negative indices come from clicks outside the data cells and are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            var item = (OnlineOrderItem)dgvDataList.Rows[e.RowIndex].Tag;
            string key = dgvDataList.Columns[e.ColumnIndex].Name;
            // The empty-string check skips orders already at their last step, matching the bounds
            // check in GetCellValue. The target is the current status plus one, for example Sent 0
            // → 1 when 发货 is clicked.
            if (key == "lblOperation" && (string)dgvDataList.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != string.Empty)
            {
                ChangeOrderStatus(item, GetCurrentStatus(item) + 1);
            }
            else if (key == "lblOperation2")
            {
                PrintOrder(item);
            }
        }

        private void dgvDataList_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Both operation columns share the lblOperation prefix, so one test covers the status
            // and print columns.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && dgvDataList.Columns[e.ColumnIndex].Name.StartsWith("lblOperation"))
            {
                dgvDataList.Cursor = Cursors.Hand;
            }
        }

        private void dgvDataList_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            dgvDataList.Cursor = Cursors.Default;
        }

        /// <summary>
        /// 右键订单行：详情、修改状态（子菜单为这个类型的各状态）
        /// </summary>
        private void dgvDataList_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }
            var hit = dgvDataList.HitTest(e.X, e.Y);
            if (hit.RowIndex < 0)
            {
                return;
            }
            var item = (OnlineOrderItem)dgvDataList.Rows[hit.RowIndex].Tag;
            // The clicked order is kept in the menu's Tag for tsmiDetail_Click, because Show
            // returns before any menu item is clicked.
            cmsRightCatalog.Tag = item;
            // The status submenu is rebuilt on each right-click so it matches the current type and
            // ticks the order's current step.
            tsmiUpdateStatus.DropDownItems.Clear();
            string[] names = IsSentType ? _sentStatusNames : OnlineOrderService.OrderStatusNames;
            for (int i = 0; i < names.Length; i++)
            {
                // Copying i into status gives each click handler its own value instead of the loop
                // variable.
                int status = i;
                var tsmiStatus = new ToolStripMenuItem(names[i]) { Checked = status == GetCurrentStatus(item) };
                tsmiStatus.Click += (s, a) => ChangeOrderStatus(item, status);
                tsmiUpdateStatus.DropDownItems.Add(tsmiStatus);
            }
            // Group-buy orders are view-only: the status submenu is disabled, and their columns
            // include no operation column.
            tsmiUpdateStatus.Enabled = _orderType != OnlineOrderTypeEnum.groupon;
            cmsRightCatalog.Show(dgvDataList, e.Location);
        }

        private void tsmiDetail_Click(object sender, EventArgs e)
        {
            // Fetches the detail from the server each time. Goods, address and remark come from
            // it, not from the row; a null Info list prints only the 商品 heading.
            var item = (OnlineOrderItem)cmsRightCatalog.Tag;
            var result = _onlineOrderService.GetOrderDetail(_orderType, item.OrderId);
            if (result.Result != ResultCode.成功)
            {
                LFMessageBox.Show(this, result.Message);
                return;
            }
            var detail = result.Data;
            var content = new StringBuilder();
            content.AppendLine(string.Format("订单号：{0}", detail.OrderId));
            content.AppendLine(string.Format("下单人：{0} {1}", detail.TrueName, detail.Tel));
            // GetCellValue is reused so the detail shows the time in the same local format as the
            // grid.
            content.AppendLine(string.Format("下单时间：{0}", GetCellValue("lblOrderTime", detail)));
            content.AppendLine(string.Format("{0}：{1}", IsSentType ? "发货状态" : "订单状态", IsSentType ? OnlineOrderService.GetStatusName(_sentStatusNames, detail.Sent) : OnlineOrderService.GetStatusName(OnlineOrderService.OrderStatusNames, detail.Din_Status)));
            content.AppendLine(string.Format("付款状态：{0}", OnlineOrderService.GetStatusName(OnlineOrderService.PayStatusNames, detail.PaId)));
            content.AppendLine(string.Format("地址：{0}", detail.Address));
            content.AppendLine(string.Format("备注：{0}", detail.Des));
            content.AppendLine("商品：");
            (detail.Info ?? new List<OnlineOrderItemInfo>()).ForEach(x => content.AppendLine(string.Format("  {0} × {1}  单价 {2}", x.Name, x.Count, x.Price)));
            content.AppendLine(string.Format("消费金额：{0}", detail.TotalPrice));
            content.AppendLine(string.Format("实收金额：{0}", detail.ActualPrice));
            // A plain form built on the fly. ShowDetailForm shows it modally and disposes it once
            // it closes.
            var detailFrm = new Form()
            {
                Text = "订单详情",
                Size = new Size(420, 460),
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false,
                MinimizeBox = false,
                ShowInTaskbar = false
            };
            detailFrm.Controls.Add(new TextBox() { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical, Text = content.ToString() });
            ShowDetailForm(detailFrm, null);
        }

        /// <summary>
        /// 改服务器上的订单状态，成功后存进本地库并刷新列表
        /// </summary>
        private void ChangeOrderStatus(OnlineOrderItem item, int status)
        {
            // Only one field changes: sent types move Sent and keep Din_Status, other types do the
            // reverse. Every other field goes back to the server as the item holds it.
            int dinStatus = IsSentType ? item.Din_Status : status;
            int sent = IsSentType ? status : item.Sent;
            var result = _onlineOrderService.UpdateOrderStatus(_orderType, item.OrderId, item.TableId, dinStatus, item.PaId, sent, item.Logistics, item.Logisticsid);
            if (result.Result != ResultCode.成功)
            {
                LFMessageBox.Show(this, result.Message);
                return;
            }
            // The item changes only after the server accepts. It is then saved locally and the
            // page is reloaded from the local store.
            item.Din_Status = dinStatus;
            item.Sent = sent;
            _onlineOrderLocalService.UpdateOnlineOrderItem(item);
            GetOrderData();
        }

        /// <summary>
        /// 按服务器上的订单详情（含商品）打印小票
        /// </summary>
        private void PrintOrder(OnlineOrderItem item)
        {
            // Only retail lists have the print column, matching PrintRetailOrder. The server
            // detail supplies the line items, and a failed fetch skips printing.
            var result = _onlineOrderService.GetOrderDetail(_orderType, item.OrderId);
            if (result.Result != ResultCode.成功)
            {
                LFMessageBox.Show(this, result.Message);
                return;
            }
            var printResult = _onlineOrderService.PrintRetailOrder(result.Data);
            if (printResult.Result != ResultCode.成功)
            {
                LFMessageBox.Show(this, printResult.Message);
            }
        }

        #endregion

        #region 搜索

        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Filters are stored only when 搜索 is clicked, so changing the controls without
            // searching leaves paging and reloads on the old filters.
            strSearchContent = txtSearchContent.Text.Trim();
            payStatus = cmbPayStatus.SelectedIndex;
            orderStatus = cmbOrderStatus.SelectedIndex;
            _page.CurrentPage = 1;
            GetOrderData();
        }

        /// <summary>
        /// 清空搜索条件，回到全部订单
        /// </summary>
        private void btnQuick_Click(object sender, EventArgs e)
        {
            txtSearchContent.Text = string.Empty;
            cmbPayStatus.SelectedIndex = 0;
            cmbOrderStatus.SelectedIndex = 0;
            // Reuses the search path with cleared controls, which stores empty filters and reloads
            // page one.
            btnSearch_Click(sender, e);
        }

        #endregion

        /// <summary>
        /// 以对话框打开子窗体（owner 为空时以本窗体所在的顶层窗体为主），关闭后释放
        /// </summary>
        private void ShowDetailForm(Form form, IWin32Window owner)
        {
            form.StartPosition = FormStartPosition.CenterParent;
            // TopLevelControl is the outermost window holding this form, so the dialog centers on
            // and blocks that window when this form is embedded.
            form.ShowDialog(owner ?? this.TopLevelControl);
            // A dialog shown with ShowDialog is not disposed when it closes, so it is disposed
            // here.
            form.Dispose();
        }
    }
}
