/*
 * Runs a refund for the selected list row: it logs in with the shop credentials to get the staff
 * id and permissions, checks that the rule list grants entry "3", then sends the refund with order
 * details taken from the row's Tag. On success it updates the order record, prints a receipt and
 * writes the returned order id into the row. On failure it sets the row's id cell to "0". Each
 * outcome branch clears isRefunding, and all UI work goes through Invoke; the form fields item,
 * refundMoney and reason must be set before the call.
 */
using System;
using System.Windows.Forms;
using MelreRo.FenneVex.PluginApi;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Model;
using System.Data.Common;
using MelreRo.FenneVex.Infrastructure;
using MelreRo.FenneVex.Domain;
using Newtonsoft.Json.Linq;

namespace MelreRo.FenneVex.Plugin.Cash
{
    public partial class CashPlugInFrm : BaseForm
    {
        /// <summary>
        /// 退款接口
        /// </summary>
        /// <param name="obj"></param>
        private void AuthorizeAndRefund(object obj)
        {
            string staffId = string.Empty;

            // Set before the login call; each of the three outcome branches below sets it back to
            // false.
            isRefunding = true;
            string json = _userService.NewStaffLogin(shopAccount, shopPassword, "");
            bool authorized = false;
            if (!string.IsNullOrEmpty(json))
            {
                dynamic msgobj = JsonHelper.Deserialize<dynamic>(json) as JObject;
                var message = msgobj.message;
                var job=msgobj.job;
                bool hasRefundRight = true;
                // Job 2 skips the rule check, so hasRefundRight stays true.
                if (job != 2)
                {
                    var rule_id = msgobj.rule_id;
                    // For staff whose job is not 2, a missing or empty rule_id denies the refund.
                    if (rule_id != null && rule_id.Value != "")
                    {
                        string rule = rule_id.Value;
                        // IndexOf greater than 0 needs a comma after the first character. "1,3,5"
                        // grants the right and "1,5" denies it. ",3" falls through to the
                        // single-value check and is denied because it is not exactly "3".
                        if(rule.IndexOf(",")>0)
                        {
                            string[] rules=rule.Split(',');
                            foreach(string r in rules)
                            {
                                // Break on "3" so that earlier non-matching entries, which set
                                // hasRefundRight to false, do not deny a permission the list contains.
                                if (r == "3")
                                {
                                    hasRefundRight = true;
                                    break;
                                }
                                else
                                {
                                    hasRefundRight = false;
                                }
                            }
                        }
                        else if (rule != "3")
                        {
                            hasRefundRight = false;
                        }
                    }
                    else
                    {
                        hasRefundRight = false;
                    }
                }
                // The login must report SUCCESS as well; mid becomes the staff id sent with the
                // refund.
                if (message == "SUCCESS" && hasRefundRight)
                {
                    staffId = msgobj.mid;
                    authorized = true;
                }
            }

            if (authorized)
            {
                string orderDataType = string.Empty;
                string orderTradeno = string.Empty;
                string orderAddtime = string.Empty;

                if (item.Tag != null)
                {
                    MelreRo.FenneVex.Domain.Model.OrderItem od = item.Tag as MelreRo.FenneVex.Domain.Model.OrderItem;
                    if (od != null)
                    {
                        // For example, Bank_Type "b" with Payment "p" gives "b.p.refund_order". If
                        // the Tag is not an OrderItem, all three values stay empty.
                        if (od.Payment == "cash") orderDataType = "refund.order";
                        else orderDataType = od.Bank_Type + "." + od.Payment + ".refund_order";
                        orderTradeno = od.TradeNo;
                        orderAddtime = od.AddTime.ToString();
                    }
                }

                //退款
                string refundJson = this._cashService.NewRefund(item.SubItems[1].Text, refundMoney, reason, staffId, GetPayTypeEnum(item.SubItems[4].Text)
                    , orderDataType, orderTradeno, orderAddtime, GlobalCacheService.Instance.GuidValue);
                dynamic jsonStatus = JsonHelper.Deserialize<dynamic>(refundJson) as JObject;
                // An empty or non-object answer counts as a failed refund.
                var refundMessage = jsonStatus?.message;
                if (refundMessage == "SUCCESS")
                {
                    // The stored order record is preferred; if there is none, the OrderItem held
                    // in the row's Tag is used.
                    var orderItem = _cashWaterService.GetOrderItemByOrderId(item.SubItems[1].Text) ?? (MelreRo.FenneVex.Domain.Model.OrderItem)item.Tag;
                    isRefunding = false;

                    orderItem.OrderId = jsonStatus.orderid;
                    orderItem.Is_Refund = jsonStatus.is_refund;

                    // The earlier refunded total is kept so the receipt shows only this refund and
                    // the stored total then becomes cumulative. For example, an earlier 5 plus a
                    // new 3 prints 3 and stores 8.
                    float earlierRefundMoney = orderItem.RefundMoney == null ? 0 : (float)(orderItem.RefundMoney);

                    orderItem.RefundMoney = jsonStatus.refundmoney;
                    orderItem.RefundTime = jsonStatus.refundtime;
                    orderItem.Reason = reason;
                    // Subtracts only this refund, rounded to two decimals through a string: 20
                    // minus 3.5 gives 16.50, which is parsed back to 16.5.
                    orderItem.Pri_Paymoney = float.Parse((Convert.ToDecimal(orderItem.Pri_Paymoney - orderItem.RefundMoney)).ToString("F2"));

                    orderItem.RefundNum += 1;
                    this.PrintDataInfo(orderItem, "已退款", "已退款");
                    orderItem.RefundMoney = earlierRefundMoney + orderItem.RefundMoney;
                    // The stored record and the row are updated only when the server's orderid
                    // matches the row's order id column.
                    if (jsonStatus != null && item.SubItems[1].Text == jsonStatus.orderid.Value)
                    {
                        UpdateLocalDBDataInfo(orderItem);
                        if (this != null && !this.IsDisposed)
                        {
                            this.Invoke(new Action(() =>
                            {
                                item.SubItems[1].Text = orderItem.OrderId;
                            }));
                        }
                    }
                }
                else
                {
                    isRefunding = false;
                    if (this != null && !this.IsDisposed)
                    {
                        this.Invoke(new Action(() =>
                        {
                            // Marks the row as failed by setting its order id cell to "0".
                            item.SubItems[1].Text = "0";
                        }));
                    }
                }
                //再统一刷新一次查询结果
                if (this != null && !this.IsDisposed)
                {
                    this.Invoke(new Action(() =>
                    {
                        // Runs the query handler with null arguments to reload the list after
                        // either result.
                        btnQuery_Click(null, null);
                    }));
                }
            } 
            else
            {
                isRefunding = false;
                if (this != null && !this.IsDisposed)
                {
                    this.Invoke(new Action(() =>
                    {
                        MessageBox.Show(this, "无权限或者授权失败！");
                    }));
                    // Invoke waits for the message box to be dismissed, so the search refreshes
                    // only after the user closes it.
                    this.Invoke(new Action(refresSearch));
                }
            }
        }
    }
}
