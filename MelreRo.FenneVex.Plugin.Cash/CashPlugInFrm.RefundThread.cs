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
        private void ObjectThreadConn(object obj)
        {
            // Stays empty unless the login check succeeds; the refund request then carries it as
            // the staff identifier.
            string _orderid = string.Empty;

            // Set before the login call. Each outcome below resets it to false.
            isRefunding = true;
            string json = _userService.NewStaffLogin(shopAccount, shopPassword, "");
            bool _success = false;
            if (!string.IsNullOrEmpty(json))
            {
                dynamic msgobj = JsonHelper.Deserialize<dynamic>(json) as JObject;
                var message = msgobj.message;
                var job=msgobj.job;
                bool flag = true;
                // Job 2 skips the rule check, so flag stays true.
                if (job != 2)
                {
                    var rule_id = msgobj.rule_id;
                    if (rule_id != null && rule_id.Value != "")
                    {
                        string rule = rule_id.Value;
                        // A comma after the first character means a list: any entry equal to "3"
                        // grants permission. A single value must be exactly "3". For example,
                        // "1,3" passes and "5" fails.
                        if(rule.IndexOf(",")>0)
                        {
                            string[] rules=rule.Split(',');
                            foreach(string r in rules)
                            {
                                // Break on "3" so that earlier non-matching entries, which set
                                // flag to false, do not deny a permission the list contains.
                                if (r == "3")
                                {
                                    flag = true;
                                    break;
                                }
                                else
                                {
                                    flag = false;
                                }
                            }
                        }
                        else if (rule != "3")
                        {
                            flag = false;
                        }
                    }
                    else
                    {
                        flag = false;
                    }
                }
                if (message == "SUCCESS" && flag)
                {
                    _orderid = msgobj.mid;
                    _success = true;
                }
            }

            if (_success)
            {
                string orderDataType = string.Empty;
                string orderTradeno = string.Empty;
                string orderAddtime = string.Empty;

                if (item.Tag != null)
                {
                    MelreRo.FenneVex.Domain.Model.OrderItem od = item.Tag as MelreRo.FenneVex.Domain.Model.OrderItem;
                    if (od != null)
                    {
                        // Non-cash orders build the type from the bank and payment, giving
                        // "<Bank_Type>.<Payment>.refund_order".
                        if (od.Payment == "cash") orderDataType = "refund.order";
                        else orderDataType = od.Bank_Type + "." + od.Payment + ".refund_order";
                        orderTradeno = od.TradeNo;
                        orderAddtime = od.AddTime.ToString();
                    }
                }

                //退款
                string json1 = this._cashService.NewRefund(item.SubItems[1].Text, refundMoney, reason, _orderid, GetPayTypeEnum(item.SubItems[4].Text)
                    , orderDataType, orderTradeno, orderAddtime, GlobalCacheService.Instance.GuidValue);
                dynamic jsonStatus = JsonHelper.Deserialize<dynamic>(json1) as JObject;
                // An empty or non-object answer counts as a failed refund.
                var success = jsonStatus?.message;
                if (success == "SUCCESS")
                {
                    dynamic orderStatus1 = jsonStatus;
                    var orderItem1 = _cashWaterService.GetOrderItemByOrderId(item.SubItems[1].Text) ?? (MelreRo.FenneVex.Domain.Model.OrderItem)item.Tag;
                    isRefunding = false;

                    orderItem1.OrderId = orderStatus1.orderid;
                    orderItem1.Is_Refund = orderStatus1.is_refund;

                    // Keep the previously refunded total, because the next lines overwrite
                    // RefundMoney with this refund's amount.
                    float refundMoney1 = orderItem1.RefundMoney == null ? 0 : (float)(orderItem1.RefundMoney);

                    orderItem1.RefundMoney = orderStatus1.refundmoney;
                    orderItem1.RefundTime = orderStatus1.refundtime;
                    orderItem1.Reason = reason;
                    // Deducts only this refund and rounds to 2 decimals, e.g. 10.00 - 3.50 = 6.50.
                    orderItem1.Pri_Paymoney = float.Parse((Convert.ToDecimal(orderItem1.Pri_Paymoney - orderItem1.RefundMoney)).ToString("F2"));

                    orderItem1.RefundNum += 1;
                    // Printed before RefundMoney is accumulated, so the receipt shows this
                    // refund's amount rather than the running total.
                    this.PrintDataInfo(orderItem1, "已退款", "已退款");
                    // Running total, e.g. earlier 2.00 plus this 3.00 gives 5.00.
                    orderItem1.RefundMoney = refundMoney1 + orderItem1.RefundMoney;
                    // The local record is written only when the order id returned by the server
                    // matches the selected row.
                    if (orderStatus1 != null && item.SubItems[1].Text == orderStatus1.orderid.Value)
                    {
                        UpdateLocalDBDataInfo(orderItem1);
                        if (this != null && !this.IsDisposed)
                        {
                            // This method runs off the UI thread, so control updates are
                            // marshalled through Invoke.
                            this.Invoke(new Action(() =>
                            {
                                item.SubItems[1].Text = orderItem1.OrderId;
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
                            // A failed refund marks the row's order id column as "0".
                            item.SubItems[1].Text = "0";
                        }));
                    }
                }
                //再统一刷新一次查询结果
                if (this != null && !this.IsDisposed)
                {
                    this.Invoke(new Action(() =>
                    {
                        // Re-run the query whether the refund succeeded or not, so the list
                        // reflects the server state.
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
                        // Covers both an empty login response and a missing refund permission.
                        MessageBox.Show(this, "无权限或者授权失败！");
                    }));
                    this.Invoke(new Action(refresSearch));
                }
            }
        }
    }
}
