/*
 * Records a cash payment. It shows a cash-entry dialog, and when the dialog is confirmed it asks
 * the cash service to create the order and fills an OrderItem from the reply. It then plays a
 * success sound if configured, prints the enabled vouchers, and adds the order to the water list
 * when the service supports it. Finally it notifies a window, with a search of the open forms when
 * no master handle was given. The result callback runs after every CashOrder call, and GetResult
 * then returns the order item kept in shared state.
 */
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.PluginApi;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Module.MobilePay
{
    public class uc_CashPayType
    {
        #region 属性字段

        /// <summary>
        /// Invoked at the end of every CashOrder call, whether the dialog was confirmed or
        /// cancelled.
        /// </summary>
        private PayChannelControl.ResultEnter resultEnter;
        private ICashService cashService;
        /// <summary>
        /// Replaced only when the dialog returns OK, so after a cancel GetResult still returns the
        /// previous or initial empty item.
        /// </summary>
        private OrderItem orderItem;
        //收银码发送句柄
        private IntPtr mainHandle = IntPtr.Zero;
        //收银结果接收句柄
        private IntPtr masterHandle = IntPtr.Zero;
        //用于标记是否维护在桌面中
        public bool isInitInPayControl = false;

        #endregion

        #region 入口及结果接口

        /// <summary>
        /// Either handle may be IntPtr.Zero; a zero master handle makes CashOrder look up the
        /// "cash" plugin form instead.
        /// </summary>
        public uc_CashPayType(ICashService _cashService, IntPtr _mainHandle, IntPtr _masterHandle, PayChannelControl.ResultEnter _resultEnter)
        {
            this.cashService = _cashService;
            this.mainHandle = _mainHandle;
            this.masterHandle = _masterHandle;
            this.orderItem = new OrderItem();
            this.resultEnter = _resultEnter;
        }

        public void CashOrder(string money)
        {
            var form = new LFCashForm(money, mainHandle);
            if (isInitInPayControl)
            {
                form.IsInMainPayControl = true;
            }
            else
            {
                form.IsInMainPayControl = false;
            }
            // Blocks until the dialog closes; the amount and remark are only used after it returns
            // OK.
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                var printCfg = GlobalCacheService.Instance.PrintConfig;
                orderItem = new OrderItem();

                // The trailing arguments are fixed values for every cash order.
                var ret = cashService.NewCashPay("pay.order", GlobalCacheService.Instance.ProgramConfig.Key, money, form.Remark, GlobalCacheService.Instance.GuidValue, GlobalCacheService.Instance.ProgramConfig.SecretKey, 0, "", "", "");

                // ret.Data is read whatever Result says; only PayStatus and the sound depend on
                // success.
                orderItem.OrderId = ret.Data.orderid;
                orderItem.Company = ret.Data.company;
                orderItem.NickName = ret.Data.nickname;
                orderItem.ShopName = ret.Data.shopname;
                orderItem.Payment = "cash";
                orderItem.Buyer_Account = "现金支付";
                // Parsed with the current culture, so "12.50" becomes 12.5 and non-numeric text
                // throws before anything is stored or printed.
                orderItem.PayMoney = Single.Parse(money);
                orderItem.Is_Refund = 0;
                orderItem.PayType = 2;
                orderItem.Remarks = form.Remark;
                // paytime must be an integer string; PayTime simply copies it.
                orderItem.AddTime = Int32.Parse(ret.Data.paytime);
                orderItem.PayTime = orderItem.AddTime;
                // Status 1 marks success and 2 failure; the sound plays only on success.
                if (ret.Result == ResultCode.Success)
                {
                    orderItem.PayStatus = 1;
                    if (GlobalCacheService.Instance.ProgramConfig.UseCashSoundEffect)
                    {
                        if (GlobalCacheService.Instance.ProgramConfig.UseCustomCashSound)
                            SoundService.Instance.PlaySound(GlobalCacheService.Instance.ProgramConfig.CustomCashSoundPath);
                        else
                            SoundService.Instance.PlaySound(string.Format("{0}{1}", System.Windows.Forms.Application.StartupPath, "\\Sound\\CashSuccess.wav"));
                    }
                }
                else
                {
                    orderItem.PayStatus = 2;
                }
                orderItem.Pri_Paymoney = Single.Parse(ret.Data.pri_paymoney);
                // IsPrint decides below whether the second notification is sent.
                orderItem.IsPrint = PrintDoubleVoucher(printCfg, orderItem, PayTypeEnum.Cash);

                // The water list is updated only when the cash service also implements
                // ICashWaterService.
                var waterService = cashService as ICashWaterService;
                if (waterService != null)
                {
                    waterService.AddOrderWaterItem(orderItem);
                }

                #region 消息通知
                // Only the first open form that is an IPluginFormHolder is examined; the outer
                // break ends the search even if that holder has no "cash" form.
                if (masterHandle == IntPtr.Zero)
                {
                    IntPtr cashFormHandle = IntPtr.Zero;
                    foreach (Form item in System.Windows.Forms.Application.OpenForms)
                    {
                        if (item is IPluginFormHolder)
                        {
                            var pluginformHolder = item as IPluginFormHolder;
                            var forms = pluginformHolder.GetPluginForms();
                            if (forms != null && forms.Count > 0)
                            {
                                foreach (var key in forms.Keys)
                                {
                                    // Keys are matched case-insensitively, so "Cash" or "CASH"
                                    // also qualify.
                                    if (key.ToLower() == "cash")
                                    {
                                        cashFormHandle = forms[key].Handle;
                                        break;
                                    }
                                }
                            }
                            break;
                        }
                    }
                    if (cashFormHandle != IntPtr.Zero)
                    {
                        // The order id is copied to unmanaged ANSI memory and its address passed
                        // as the message value; code 0 reports the result and code 1 that vouchers
                        // printed.
                        IntPtr id = Marshal.StringToHGlobalAnsi(orderItem.OrderId);
                        cashService.NotifyCashResult(cashFormHandle, 0, id.ToInt32());
                        if (orderItem.IsPrint)
                        {
                            cashService.NotifyCashResult(cashFormHandle, 1, id.ToInt32());
                        }
                    }
                }
                else
                {
                    // With a master handle both notifications carry 0 instead of the order id.
                    cashService.NotifyCashResult(masterHandle, 0, 0);
                    if (orderItem.IsPrint)
                    {
                        cashService.NotifyCashResult(masterHandle, 1, 0);
                    }
                }
                #endregion
            }
            // Disposal and the callback also run when the dialog was cancelled.
            form.Dispose();
            resultEnter.Invoke();
        }

        public OrderItem GetResult()
        {
            return orderItem;
        }

        #endregion

        /// <summary>
        /// Returns true only when every enabled voucher printed; for example merchant-only returns
        /// the merchant result, and with neither flag set it returns false.
        /// </summary>
        private bool PrintDoubleVoucher(PrintConfig printConfig, OrderItem orderItem, PayTypeEnum payType)
        {
            bool ret = false;
            bool sellerRet = false;
            bool customerRet = false;

            // This PrintName value switches printing off, so with any flag set the method returns
            // false.
            if (printConfig.PrintName != "关闭打印功能")
            {
                // The same empty image dictionary is passed to every print call.
                Dictionary<string, Image> ims = new Dictionary<string, Image>();
                if (printConfig.IsShoper)
                {
                    var sellerResult = cashService.PrintVoucher(orderItem, PrintTypeEnum.Merchant, ims, false);
                    sellerRet = sellerResult.Result == ResultCode.Success;
                }
                if (printConfig.IsCustomer)
                {
                    // Waits five seconds between the two vouchers only if the merchant one
                    // succeeded; this blocks the calling thread.
                    if (sellerRet)
                    {
                        Thread.Sleep(5000);
                    }
                    var customerResult = cashService.PrintVoucher(orderItem, PrintTypeEnum.Customer, ims, false);
                    customerRet = customerResult.Result == ResultCode.Success;
                }

                if (printConfig.IsShoper || printConfig.IsCustomer)
                {
                    if (printConfig.IsPrintHeader)
                    {
                        // The title prints once, as merchant if enabled, otherwise customer, and
                        // its result is not counted.
                        cashService.PrintTitle(orderItem, printConfig.IsShoper ? PrintTypeEnum.Merchant : PrintTypeEnum.Customer, ims);
                    }
                }
            }
            if (printConfig.IsCustomer && printConfig.IsShoper)
            {
                ret = sellerRet && customerRet;
            }
            else if (printConfig.IsShoper)
            {
                ret = sellerRet;
            }
            else if (printConfig.IsCustomer)
            {
                ret = customerRet;
            }
            return ret;
        }
    }
}
