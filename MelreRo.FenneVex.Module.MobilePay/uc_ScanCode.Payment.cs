/*
 * Reads a scanned or typed payment barcode in this panel, picks the wallet from its first two
 * characters, and runs the charge on a background task that submits the order, polls it while
 * pending, prints receipts and notifies the main cashier window and the customer display. The key
 * handler sets the locks (read-only box, IsLockEsc) before starting the task, and the worker
 * releases them through Invoke, since every control update must run on the UI thread. The fields
 * _resultOrderItem, _isCancelBarCodePay, _isSleepWaitLock, IsLockEsc and IsLockEnter carry state
 * between the worker and the UI thread. OnLoad attaches the key handler, so scanning only works
 * after the control has loaded.
 */
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Resources;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MelreRo.FenneVex.PluginApi;

namespace MelreRo.FenneVex.Module.MobilePay
{
    public partial class uc_ScanCode : UserControl
    {
        /// <summary>
        /// 条码识别付款
        /// </summary>
        void ScanCode(Object sender, KeyEventArgs e)
        {
            // Once a code is accepted the box is made read-only, so later key presses return here
            // and cannot start a second payment while one is in flight. The box becomes writable
            // again only in the default branch, the Bestpay failure paths, or when a coupon check
            // fails.
            if (txtBarCode.ReadOnly)
                return;
            //识别条码
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
            {
                String barCode = ((TextBox)sender).Text;
                // The length check uses the trimmed text, but the untrimmed text is what gets sent
                // on and whose first two characters pick the wallet. A 16-character code passes,
                // while a 15-character or blank entry falls to the else branch below.
                if (!string.IsNullOrEmpty(barCode) && barCode.Trim().Length > 15)
                {
                    // The prefix selects the switch branch: 25–30 is Alipay, 10–15 is WeChat, 31
                    // is Baidu and 51 is Bestpay. For example, "1345…" gives "13" and is charged
                    // as PayTypeEnum.Wx, and an unlisted prefix such as "99" goes to default.
                    string type = barCode.Substring(0, 2);
                    bool isValid = true;
                    AliCouponInfo currentSelectAliCouponInfo = null;
                    // A selected Alipay coupon is looked up only in single-voucher mode when the
                    // parent is a PayChannelControl. Otherwise currentSelectAliCouponInfo stays
                    // null, no coupon detail is sent, and isValid stays true.
                    if (GlobalCacheService.Instance.ProgramConfig.UseSingleVoucher)
                    {
                        var payChannelControl = this.Parent as PayChannelControl;
                        if (payChannelControl != null)
                        {
                            //付款前验证
                            currentSelectAliCouponInfo = payChannelControl.GetSelectedAliCouponInfo();
                            // With MS_ALI_C equal to 0, a selected coupon is allowed only with an
                            // Alipay prefix (25–30). With any other value, a selected coupon
                            // blocks every scan, Alipay included. In both cases the box is cleared
                            // but not locked, so the cashier can scan again.
                            if (GlobalCacheService.Instance.ShopConfig.MS_ALI_C == 0)
                            {
                                if (currentSelectAliCouponInfo != null && type != "25" && type != "26" && type != "27" && type != "28" && type != "29" && type != "30")
                                {
                                    isValid = false;
                                    txtBarCode.Text = string.Empty;
                                    LFMessageBox.Show(this, "优惠单品只能用于支付宝支付");
                                }
                            }
                            else
                            {
                                if (currentSelectAliCouponInfo != null)
                                {
                                    isValid = false;
                                    txtBarCode.Text = string.Empty;
                                    LFMessageBox.Show(this, "优惠单品只能用于支付宝支付");
                                }
                            }
                        }
                    }
                    if (isValid)
                    {
                        // These three locks are set before the switch. The default branch undoes
                        // them at once, while the wallet branches leave them in place until the
                        // worker releases them.
                        txtBarCode.ReadOnly = true;
                        lblPayTypeResultDescription.Text = "扫描成功,正在验证付款..";
                        this.IsLockEsc = true;
                        switch (type)
                        {
                            //支付宝
                            case "25":
                            case "26":
                            case "27":
                            case "28":
                            case "29":
                            case "30":
                            {
                                String strJsonGoodDetail = string.Empty;
                                // Coupon detail is sent only on the Alipay path. Every other
                                // wallet passes an empty string.
                                if (currentSelectAliCouponInfo != null)
                                    strJsonGoodDetail = currentSelectAliCouponInfo.ToParameterString();
                                // The charge runs on a pool thread so that waiting on the server,
                                // polling and printing do not freeze the form. The OnlyOnFaulted
                                // continuation reads t.Exception, which marks a fault as observed.
                                // The last continuation disposes the task it follows.
                                Task.Factory.StartNew(() => this.SubmitBarCodePayNew(this._money, barCode, strJsonGoodDetail, PayTypeEnum.Ali)).ContinueWith(t => { var exception = t.Exception; }, TaskContinuationOptions.OnlyOnFaulted).ContinueWith(t => t.Dispose());
                                break;
                            }
                            //微信
                            case "10":
                            case "11":
                            case "12":
                            case "13":
                            case "14":
                            case "15":
                            {
                                // Same background pattern as Alipay, with no coupon detail.
                                Task.Factory.StartNew(() => this.SubmitBarCodePayNew(this._money, barCode, string.Empty, PayTypeEnum.Wx)).ContinueWith(t => { var exception = t.Exception; }, TaskContinuationOptions.OnlyOnFaulted).ContinueWith(t => t.Dispose());
                                break;
                            }
                            //百度钱包
                            case "31":
                            {
                                // Same background pattern, charged as PayTypeEnum.Bd.
                                Task.Factory.StartNew(() => this.SubmitBarCodePayNew(this._money, barCode, string.Empty, PayTypeEnum.Bd)).ContinueWith(t => { var exception = t.Exception; }, TaskContinuationOptions.OnlyOnFaulted).ContinueWith(t => t.Dispose());
                                break;
                            }
                            //翼支付
                            case "51":
                            {
                                // The Bestpay branch checks the merchant's channel list before
                                // charging. Anything thrown inside it is logged, ends the attempt
                                // and unlocks the panel.
                                Task.Factory.StartNew(() =>
                                {
                                    try
                                    {
                                        //获取商家通道开通列表
                                        int huiYiFUPayment = 0;
                                        // CommercialPayList is read as text, split on commas, and
                                        // searched for the entry containing "pay.best". If no
                                        // entry matches, best is null and the Replace below throws
                                        // into the catch, which unlocks the panel again.
                                        string[] payTypes = GlobalCacheService.Instance.CommercialPayList.ToString().Split(',');
                                        // Worked example: an entry such as "\"pay.best\":1" has
                                        // its quotes stripped to pay.best:1 and is split on ':' to
                                        // give "1", which parses to 1.
                                        string best = payTypes.Where(w => w.Contains("pay.best")).FirstOrDefault();
                                        best = best.Replace("\"", "");
                                        // If the matched entry has no colon, or the text after the
                                        // first colon is not a whole number, this throws into the
                                        // catch as well.
                                        huiYiFUPayment = int.Parse(best.Split(':')[1]);
                                        // Only the value 1 lets the charge go ahead as
                                        // PayTypeEnum.Hui. Any other number shows the message and
                                        // unlocks the panel.
                                        if (huiYiFUPayment != 1)
                                        {
                                            // This runs on a worker thread. The early return skips
                                            // SubmitBarCodePayNew, so the message is shown and the
                                            // locks are undone here on the UI thread, as for an
                                            // unknown prefix.
                                            this.Invoke(new Action(() =>
                                            {
                                                LFMessageBox.Show(this, "商家未开通翼支付通道。");
                                                txtBarCode.Text = string.Empty;
                                                txtBarCode.ReadOnly = false;
                                                IsLockEsc = false;
                                            }));
                                            return;
                                        }
                                        // This call runs on the same worker thread.
                                        // SubmitBarCodePayNew handles its own exceptions, so this
                                        // catch is reached mainly by the channel lookup above.
                                        SubmitBarCodePayNew(this._money, barCode, string.Empty, PayTypeEnum.Hui);
                                    }
                                    catch (Exception ex)
                                    {
                                        // Whatever the cause, the cashier sees the same "channel
                                        // not opened" message. The log keeps the actual exception.
                                        LogUtil.BehaviorLog("翼支付支付异常", ex);
                                        this.Invoke(new Action(() =>
                                        {
                                            LFMessageBox.Show(this, "商家未开通翼支付通道。");
                                            txtBarCode.Text = string.Empty;
                                            txtBarCode.ReadOnly = false;
                                            IsLockEsc = false;
                                        }));
                                    }
                                }).ContinueWith(t => { var exception = t.Exception; }, TaskContinuationOptions.OnlyOnFaulted).ContinueWith(t => t.Dispose());
                                break;
                            }
                            // Unknown prefix: the locks set above are undone, and SuppressKeyPress
                            // stops the Enter or Tab from reaching the box. Focus returns to the
                            // box so the next scan lands there.
                            default:
                            {
                                txtBarCode.ReadOnly = false;
                                IsLockEsc = false;
                                e.SuppressKeyPress = true;
                                ((TextBox)sender).Text = string.Empty;
                                lblPayTypeResultDescription.Text = "无效条码,请重新扫描/输入";
                                txtBarCode.Focus();
                                break;
                            }
                        }
                        return;
                    }
                }
                else
                {
                    // A blank or too-short code never set any locks, so the box is only cleared
                    // and the message shown.
                    e.SuppressKeyPress = true;
                    ((TextBox)sender).Text = string.Empty;
                    lblPayTypeResultDescription.Text = "条码不符合,请重新扫描/输入";
                }
            }
        }

        /// <summary>
        /// 付款方式
        /// </summary>
        /// <param name="payType"></param>
        /// <returns></returns>
        private String GetPayMent(PayTypeEnum payType)
        {
            // The initial value makes "alipay" the result for any PayTypeEnum value not listed in
            // the switch.
            String payment = "alipay";
            switch (payType)
            {
                case PayTypeEnum.Ali:
                    payment = "alipay";
                    break;
                case PayTypeEnum.Wx:
                    payment = "wxpay";
                    break;
                case PayTypeEnum.Hui:
                    payment = "best";
                    break;
                case PayTypeEnum.Bd:
                    payment = "bdpay";
                    break;
            }
            return payment;
        }



        /// <summary>
        /// 获取支付类型 0 支付通 ， 3 富友， 4 民生，5 合利宝
        /// </summary>
        /// <param name="banktype"></param>
        /// <returns></returns>
        private String GetBankTypeName(String banktype)
        {
            // Maps a channel code to its gateway name. Any code outside 0, 3, 4 and 5, including
            // null, returns an empty string.
            switch (banktype)
            {
                case "0":
                    return "pay";
                case "3":
                    return "fuiou";
                case "4":
                    return "mybank";
                case "5":
                    return "heli";
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// 自动按键
        /// </summary>
        private void SimulateKeys()
        {
            // Runs only when simulation entries are configured. The simulator type is looked up by
            // name in the entry assembly, ignoring case, and constructed with _mainHandle.
            if (GlobalCacheService.Instance.SimulateConfigInfo != null && GlobalCacheService.Instance.SimulateConfigInfo.Count > 0)
            {
                Assembly assembly = Assembly.GetEntryAssembly();
                //按键模拟
                Object keySimulate = assembly.CreateInstance("MelreRo.FenneVex.App.Simulation.PayCompleteKeySimulate", true, BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.Public, null, new Object[] { _mainHandle }, null, null);
                // Assembly.CreateInstance returns null when the type is not found, and GetType
                // would then throw a NullReferenceException to the caller.
                Type simulateType = keySimulate.GetType();

                //创建实例对象
                object simulator = Activator.CreateInstance(simulateType, new Object[] { _mainHandle });
                //调用方法
                MethodInfo mi = simulateType.GetMethod("backaction");
                // The order is fixed: backaction first, then Simulate, each with no arguments. If
                // either method name is missing, GetMethod returns null and the Invoke throws.
                mi.Invoke(simulator, new object[] { });//调用之

                mi = simulateType.GetMethod("Simulate");//调用方法
                mi.Invoke(simulator, new Object[] { });//调用之
            }
        }

        /// <summary>
        /// 提交条码付款路由
        /// </summary>
        /// <param name="money"></param>
        /// <param name="dynamicId"></param>
        void SubmitBarCodePayNew(String money, String dynamicId, String strJsonGoodDetail, PayTypeEnum payType)
        {
            // This runs on a worker thread, so every control update goes through Invoke. Any
            // exception is logged and shown, and Enter or Esc then closes the panel.
            try
            {
                ProgramConfig programConfig = GlobalCacheService.Instance.ProgramConfig;
                // This blocks the worker until the server answers. A non-success result goes to
                // the failure branch. On success, PayStatus 1 means the payment is already paid,
                // and any other status starts the polling loop.
                ResultModel<SimplyOrderInfo> barCodeResult = _cashService.PayOrder(money, dynamicId, strJsonGoodDetail, payType);
                if ((this != null) && (!this.IsDisposed))
                {
                    this.Invoke(new Action(() =>
                    {
                        // Runs on the UI thread whatever the result, pushing the barcode box to
                        // the back of the parent's z-order once the server has replied.
                        txtBarCode.SendToBack();
                    }));
                }
                PrintConfig printConfig = GlobalCacheService.Instance.PrintConfig;
                if (barCodeResult.Result == ResultCode.Success)
                {
                    SimplyOrderInfo orderInfo = barCodeResult.Data;
                    // The item is first built from the order summary, so later steps still have
                    // data if the detail call fails. IsPrint starts false and is set only after
                    // printing.
                    _resultOrderItem = new OrderItem();
                    this._resultOrderItem.NickName = orderInfo.NickName;
                    this._resultOrderItem.ShopName = orderInfo.ShopName;
                    this._resultOrderItem.OrderId = orderInfo.OrderId;
                    this._resultOrderItem.PayMoney = orderInfo.PayMoney;
                    this._resultOrderItem.Buyer_Account = orderInfo.Buyer_Account;
                    this._resultOrderItem.AddTime = orderInfo.AddTime;
                    this._resultOrderItem.PayTime = orderInfo.PayTime;
                    this._resultOrderItem.PayStatus = orderInfo.PayStatus;
                    this._resultOrderItem.IsPrint = false;
                    this._resultOrderItem.Payment = orderInfo.Payment;
                    this._resultOrderItem.PayType = orderInfo.PayType;
                    this._resultOrderItem.Is_Refund = orderInfo.Is_Fefund;                      //是否退款
                    this._resultOrderItem.RefundMoney = orderInfo.RefundMoney;                  //退款金额
                    this._resultOrderItem.RefundTime = orderInfo.RefundTime;                    //退款时间
                    this._resultOrderItem.Reason = orderInfo.Reason;                            //退款原因
                    this._resultOrderItem.Pri_Paymoney = orderInfo.PayMoney;                    //客显金额
                    this._resultOrderItem.CouponDiscount = orderInfo.CouponDiscount;
                    this._resultOrderItem.StoreDiscount = orderInfo.StoreDiscount;
                    this._resultOrderItem.Dis_Name = orderInfo.Dis_Name;
                    this._resultOrderItem.TotalMoney = orderInfo.TotalMoney;
                    // PayStatus 1 is treated as paid at once. Any other status, such as a customer
                    // still confirming on the phone, falls to the polling branch.
                    if (orderInfo.PayStatus == 1)
                    {
                        // A successful detail call replaces the whole item, so the fields copied
                        // above survive only when the detail call fails.
                        ResultModel<OrderItem> detailResult = _cashService.GetOrderDetail(this._resultOrderItem.OrderId, payType);                                           //获取订单详情
                        if (detailResult.Result == ResultCode.Success)
                        {
                            this._resultOrderItem = detailResult.Data;
                        }
                        if ((this != null) && (!this.IsDisposed))
                        {
                            this.Invoke(new Action(() =>
                            {
                                // The "closed printing" sentinel in PrintName decides the text:
                                // "printing…" when a printer is set, otherwise a countdown using
                                // PayCompleteSecond.
                                lblPayTypeResultDescription.Text = printConfig.PrintName != "关闭打印功能" ? "付款成功,正在打印..." : string.Format("付款成功,{0}秒后自动关闭,按[Enter]直接关闭", programConfig.PayCompleteSecond);
                                pbPayTypeResult.Image = ImagesContainer.GetImage("icon_tipsuccess.png");
                                this.currentPaySuccess = true;
                            }));
                        }
                        //付款成功音効
                        if (GlobalCacheService.Instance.ProgramConfig.UseCashSoundEffect)
                        {
                            // The custom sound path is used only when both switches are on.
                            // Otherwise the bundled WAV file under the startup folder is played.
                            if (GlobalCacheService.Instance.ProgramConfig.UseCustomCashSound)
                            {
                                SoundService.Instance.PlaySound(GlobalCacheService.Instance.ProgramConfig.CustomCashSoundPath);
                            }
                            else
                            {
                                SoundService.Instance.PlaySound(System.Windows.Forms.Application.StartupPath + "\\Sound\\CashSuccess.wav");
                            }
                        }
                        //设计价格
                        float su = 0;
                        // TryParse leaves su at 0 for unparsable text. Example: SuMoney null with
                        // money "12.50" gives 12.5. SuMoney 3 with the same money gives 15.5, and
                        // SuNum goes up by one.
                        float.TryParse(money, out su);
                        this._resultOrderItem.SuMoney = this._resultOrderItem.SuMoney.HasValue ? (this._resultOrderItem.SuMoney + su) : su;
                        this._resultOrderItem.SuNum += 1;
                        // Printing comes before the notifications because IsPrint decides whether
                        // the second "printed" message is sent.
                        this._resultOrderItem.IsPrint = PrintDoubleVoucher(printConfig, this._resultOrderItem, payType);
                        // The water list is updated only when the cash service also implements
                        // ICashWaterService. Otherwise the step is skipped silently.
                        ICashWaterService cashWaterService = this._cashService as ICashWaterService;
                        if (cashWaterService != null)
                        {
                            cashWaterService.AddOrderWaterItem(this._resultOrderItem);
                        }
                        // Without a stored master handle, the cashier window is located on the UI
                        // thread, where OpenForms and form handles are read.
                        if (this._masterHandle == IntPtr.Zero)
                        {
                            if ((this != null) && (!this.IsDisposed))
                            {
                                this.Invoke(new Action(() =>
                                {
                                    IntPtr masterHandle = IntPtr.Zero;
                                    //查找收银主窗体
                                    foreach (Form form in System.Windows.Forms.Application.OpenForms)
                                    {
                                        if (form as IPluginFormHolder != null)
                                        {
                                            // Only the first IPluginFormHolder found is examined.
                                            // An empty or null plugin list also stops the search,
                                            // and masterHandle then stays zero, so no cashier
                                            // notice is sent.
                                            Dictionary<String, BaseForm> pluginForms = (form as IPluginFormHolder).GetPluginForms();
                                            if (pluginForms == null || pluginForms.Count <= 0)
                                                break;
                                            foreach (String key in pluginForms.Keys)
                                            {
                                                // The key comparison ignores case, so "Cash" and
                                                // "CASH" both match.
                                                if (key.ToLower() == "cash")
                                                {
                                                    BaseForm pluginForm = pluginForms[key];
                                                    masterHandle = pluginForm.Handle;
                                                    break;
                                                }
                                            }
                                            break;
                                        }
                                    }
                                    if (masterHandle != IntPtr.Zero)
                                    {
                                        //通知收银主界面，客显付款成功结果
                                        IntPtr ptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(this._resultOrderItem.OrderId);
                                        this._cashService.NotifyCashResult(masterHandle, 0, ptr.ToInt32());
                                        if (this._resultOrderItem.IsPrint)
                                        {
                                            this._cashService.NotifyCashResult(masterHandle, 1, ptr.ToInt32());
                                        }
                                    }
                                }));
                            }
                        }
                        else
                        {
                            //通知收银主界面，客显付款成功结果
                            this._cashService.NotifyCashResult(this._masterHandle, 0, 0);
                            if (this._resultOrderItem.IsPrint)
                            {
                                this._cashService.NotifyCashResult(this._masterHandle, 1, 0);
                            }
                        }
                        //通知客显付款成功
                        this._cashService.NotifyCustomerFormAction(this._mainHandle, 2);
                    }
                    else
                    {
                        // Pending payment: the cancel flag is cleared so the loop below runs, and
                        // Esc is unlocked so the cashier can cancel as the label says. The loop
                        // stops when the flag becomes true.
                        this._isCancelBarCodePay = false;
                        if ((this != null) && (!this.IsDisposed))
                        {
                            this.Invoke(new Action(() =>
                            {
                                this.IsLockEsc = false;
                                this.lblPayTypeResultDescription.Text = "扫描成功,正在验证付款(Esc取消验证)";
                            }));
                        }
                        // TimeOut counts polling rounds of about one second each (a request plus a
                        // 1000 ms sleep). Example: TimeOut 30 allows 30 status checks and then
                        // times out, and TimeOut 0 times out before any check.
                        Int32 barCodeTimeOut = Convert.ToInt32(GlobalCacheService.Instance.ProgramConfig.TimeOut);
                        // cancelBarTime records how the loop ended: 1 is paid, 0 is timeout, and 2
                        // (the initial value) means the loop stopped because the cancel flag was
                        // set.
                        Int32 cancelBarTime = 2;
                        while (!this._isCancelBarCodePay)
                        {
                            //付款超时
                            if (barCodeTimeOut <= 0)
                            {
                                cancelBarTime = 0;
                                break;
                            }
                            // A successful status call counts as paid. The steps below repeat the
                            // immediate-success path: detail, SuMoney and SuNum, printing, water
                            // list and notifications.
                            ResultModel<OrderStatus> statusResult = this._cashService.GetOrderStatus(orderInfo.OrderId, payType);
                            if (statusResult.Result == ResultCode.Success)
                            {
                                ResultModel<OrderItem> detailResult = _cashService.GetOrderDetail(this._resultOrderItem.OrderId, payType);                                           //获取订单详情
                                if (detailResult.Result == ResultCode.Success)
                                {
                                    this._resultOrderItem = detailResult.Data;
                                }
                                float su = 0;
                                float.TryParse(money, out su);
                                this._resultOrderItem.SuMoney = this._resultOrderItem.SuMoney.HasValue ? (this._resultOrderItem.SuMoney + su) : su;
                                // The flag is set before break so that the cancel check also reads
                                // the payment as finished.
                                this._isCancelBarCodePay = true;
                                this._resultOrderItem.SuNum += 1;
                                // Buyer account and pay status come from the status reply and
                                // override whatever the detail call returned.
                                this._resultOrderItem.Buyer_Account = statusResult.Data.Buyer_Account;
                                this._resultOrderItem.PayStatus = statusResult.Data.PayStatus;
                                if ((this != null) && (!this.IsDisposed))
                                {
                                    this.Invoke(new Action(() =>
                                    {
                                        // Esc is locked again once the payment is confirmed, so it
                                        // can no longer be cancelled while printing and notifying.
                                        this.IsLockEsc = true;
                                        this.lblPayTypeResultDescription.Text = printConfig.PrintName != "关闭打印功能" ? "付款成功,正在打印..." : string.Format("付款成功,{0}秒后自动关闭,按[Enter]直接关闭", programConfig.PayCompleteSecond);
                                        pbPayTypeResult.Image = ImagesContainer.GetImage("icon_tipsuccess.png");
                                        this.currentPaySuccess = true;
                                    }));
                                }
                                ICashWaterService cashWaterService = this._cashService as ICashWaterService;
                                if (cashWaterService != null)
                                {
                                    cashWaterService.AddOrderWaterItem(this._resultOrderItem);
                                }
                                this._resultOrderItem.IsPrint = PrintDoubleVoucher(printConfig, this._resultOrderItem, payType);

                                if (this._masterHandle == IntPtr.Zero)
                                {
                                    if ((this != null) && (!this.IsDisposed))
                                    {
                                        this.Invoke(new Action(() =>
                                        {
                                            IntPtr masterHandle = IntPtr.Zero;
                                            //查找收银主窗体
                                            foreach (Form form in System.Windows.Forms.Application.OpenForms)
                                            {
                                                if (form as IPluginFormHolder != null)
                                                {
                                                    Dictionary<String, BaseForm> pluginForms = (form as IPluginFormHolder).GetPluginForms();
                                                    if (pluginForms == null || pluginForms.Count <= 0)
                                                        break;
                                                    foreach (String key in pluginForms.Keys)
                                                    {
                                                        if (key.ToLower() == "cash")
                                                        {
                                                            BaseForm pluginForm = pluginForms[key];
                                                            masterHandle = pluginForm.Handle;
                                                            break;
                                                        }
                                                    }
                                                    break;
                                                }
                                            }
                                            if (masterHandle != IntPtr.Zero)
                                            {
                                                //通知收银主界面，客显付款成功结果
                                                IntPtr ptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(this._resultOrderItem.OrderId);
                                                this._cashService.NotifyCashResult(masterHandle, 0, ptr.ToInt32());
                                                if (this._resultOrderItem.IsPrint)
                                                {
                                                    this._cashService.NotifyCashResult(masterHandle, 1, ptr.ToInt32());
                                                }
                                            }
                                        }));
                                    }
                                }
                                else
                                {
                                    //通知收银主界面，客显付款成功结果
                                    this._cashService.NotifyCashResult(this._masterHandle, 0, 0);
                                    if (this._resultOrderItem.IsPrint)
                                    {
                                        this._cashService.NotifyCashResult(this._masterHandle, 1, 0);
                                    }
                                }
                                //通知客显付款成功
                                this._cashService.NotifyCustomerFormAction(this._mainHandle, 2);
                                //付款成功
                                cancelBarTime = 1;
                                break;
                            }
                            // A failed status call just uses up one round and retries after the
                            // sleep.
                            barCodeTimeOut--;
                            Thread.Sleep(1000);
                        }
                        // Forced true on every exit from the loop, so the cancel flag ends set
                        // after timeout, success or cancel.
                        this._isCancelBarCodePay = true;
                        if (cancelBarTime == 0)
                        {
                            if ((this != null) && (!this.IsDisposed))
                            {
                                this.Invoke(new Action(() =>
                                {
                                    // The timeout text reuses the message from the original
                                    // PayOrder reply, not from the last status poll.
                                    this.lblPayTypeResultDescription.Text = String.Format("付款超时失败:{0}.\r\n5秒后自动关闭,按[Enter]直接关闭", barCodeResult.Message);
                                    pbPayTypeResult.Image = ImagesContainer.GetImage("icon_tiperror.png");
                                }));
                            }
                            //通知客显付款失败
                            this._cashService.NotifyCustomerFormAction(this._mainHandle, 3);
                        }
                        else if (cancelBarTime == 2)
                        {
                            //取消订单付款
                            if ((this != null) && (!this.IsDisposed))
                            {
                                this.Invoke(new Action(() =>
                                {
                                    this.lblPayTypeResultDescription.Text = "取消订单付款成功,5秒后自动关闭,按[Enter]直接关闭";
                                    pbPayTypeResult.Image = ImagesContainer.GetImage("icon_tipcancel.png");
                                }));
                            }
                            //通知客显取消收款
                            this._cashService.NotifyCustomerFormAction(this._mainHandle, 4);
                        }
                    }
                }
                else
                {
                    if ((this != null) && (!this.IsDisposed))
                    {
                        this.Invoke(new Action(() =>
                        {
                            this.lblPayTypeResultDescription.Text = String.Format("付款失败:{0}.\r\n5秒后自动关闭,按[Enter]直接关闭", barCodeResult.Message);
                            pbPayTypeResult.Image = ImagesContainer.GetImage("icon_tiperror.png");
                        }));
                    }
                    //通知客显付款失败
                    this._cashService.NotifyCustomerFormAction(this._mainHandle, 3);
                }
                // Every path without an exception reaches this wait: paid, timed out, cancelled or
                // refused. Enter is unlocked inside StartSleepWait, and afterwards _resultEnter
                // runs on the UI thread and the display gets code 0.
                StartSleepWait(programConfig.PayCompleteSecond);
                if ((this != null) && (!this.IsDisposed))
                {
                    this.Invoke(new Action(() =>
                    {
                        this._resultEnter.Invoke();
                    }));
                }
                //通知客显付款最终成功
                this._cashService.NotifyCustomerFormAction(this._mainHandle, 0);
            }
            catch (Exception ex)
            {
                // The exception path skips the closing wait, _resultEnter and the final display
                // notice. The panel stays open until the cashier closes it.
                LogUtil.ErrorLog("扫码付款异常", ex);
                this._isCancelBarCodePay = true;
                if ((this != null) && (!this.IsDisposed))
                {
                    this.Invoke(new Action(() =>
                    {
                        this.lblPayTypeResultDescription.Text = String.Format("付款失败:{0}.\r\n按[Enter]直接关闭", ex.Message);
                        pbPayTypeResult.Image = ImagesContainer.GetImage("icon_tiperror.png");
                        this.IsLockEnter = false;
                        this.IsLockEsc = false;
                    }));
                }
            }
        }

        /// <summary>
        /// 打印双联
        /// </summary>
        /// <param name="printConfig"></param>
        /// <param name="orderItem"></param>
        /// <param name="payType"></param>
        /// <returns></returns>
        bool PrintDoubleVoucher(PrintConfig printConfig, OrderItem orderItem, PayTypeEnum payType)
        {
            // The result reflects the last copy printed. With both copies enabled, merchant OK and
            // customer failed gives false, and merchant failed with customer OK gives true. If
            // printing is on but both copies are disabled, the result is false and the failure
            // text is shown.
            Boolean isPrintSuccess = false;
            if (printConfig.PrintName != "关闭打印功能")
            {
                Dictionary<String, Image> replaceValue = new Dictionary<String, Image>();
                // A printer name containing "lpt", in any case, selects the BMP logo variants;
                // other printers get the JPG ones.
                replaceValue["logo"] = this.GetPrintLogoByPayType(printConfig.PrintName.ToLower().Contains("lpt"), payType);
                //商户联
                if (printConfig.IsShoper)
                {
                    ResultModel<String> printResult = this._cashService.PrintVoucher(orderItem, PrintTypeEnum.Merchant, replaceValue, false);
                    isPrintSuccess = (printResult.Result == ResultCode.Success);
                    if ((this != null) && (!this.IsDisposed))
                    {
                        this.Invoke(new Action(() =>
                        {
                            if (printResult.Result == ResultCode.Success)
                            {
                                this.lblPayTypeResultDescription.Text = (printConfig.IsCustomer ? "商户联打印完成,5秒后打印顾客联(按[Enter]直接打印)" : "打印完成,5秒后自动关闭,按[Enter]直接关闭");
                            }
                            else
                            {
                                this.lblPayTypeResultDescription.Text = String.Format("商户联打印失败:{0}", printResult.Message);
                            }
                        }));
                    }
                }
                //顾客联
                if (printConfig.IsCustomer)
                {
                    //两联打印，且商户联已经打印
                    if (isPrintSuccess)
                    {
                        // The pause before the customer copy happens only after a successful
                        // merchant copy. Clearing _isSleepWaitLock ends it early.
                        StartSleepWait(5);
                    }
                    ResultModel<String> printResult = this._cashService.PrintVoucher(orderItem, PrintTypeEnum.Customer, replaceValue, false);
                    isPrintSuccess = (printResult.Result == ResultCode.Success);
                    if ((this != null) && (!this.IsDisposed))
                    {
                        this.Invoke(new Action(() =>
                        {
                            if (printResult.Result == ResultCode.Success)
                            {
                                this.lblPayTypeResultDescription.Text = "打印完成,5秒后自动关闭,按[Enter]直接关闭";
                            }
                            else
                            {
                                this.lblPayTypeResultDescription.Text = String.Format("顾客联打印失败:{0}\r\n5秒后自动关闭,按[Enter]直接关闭", printResult.Message);
                            }
                        }));
                    }
                }
                //打印抬头
                if (printConfig.IsShoper || printConfig.IsCustomer)
                {
                    if (printConfig.IsPrintHeader)
                    {
                        // The header uses the merchant type whenever the merchant copy is enabled,
                        // and the customer type only when the merchant copy is disabled.
                        this._cashService.PrintTitle(orderItem, printConfig.IsShoper ? PrintTypeEnum.Merchant : PrintTypeEnum.Customer, replaceValue);
                    }
                }
                // Any failure overwrites the per-copy messages shown above with a general
                // printer-check message.
                if (!isPrintSuccess)
                {
                    if ((this != null) && (!this.IsDisposed))
                    {
                        this.Invoke(new Action(() =>
                        {
                            this.lblPayTypeResultDescription.Text = "打印失败,请\"检查打印机\"或\"打印设置\"\r\n5秒后自动关闭,按[Enter]直接关闭";
                        }));
                    }
                }

            }
            return isPrintSuccess;
        }

        /// <summary>
        /// 根据付款方式获取
        /// </summary>
        /// <param name="payType"></param>
        /// <returns></returns>
        private Image GetPrintLogoByPayType(Boolean isLpt, PayTypeEnum payType)
        {
            // Pay types not listed below leave the logo null, and the null is stored under "logo"
            // as it is.
            Image image = null;
            switch (payType)
            {
                case PayTypeEnum.Ali:
                    image = ImagesContainer.GetImage(isLpt ? "logo_alipay_b.bmp" : "logo_alipay.jpg");
                    break;
                case PayTypeEnum.Wx:
                    image = ImagesContainer.GetImage(isLpt ? "logo_wxpay_b.bmp" : "logo_wxpay.jpg");
                    break;
                case PayTypeEnum.Bd:
                    image = ImagesContainer.GetImage(isLpt ? "logo_baidu_b.bmp" : "logo_baidu.jpg");
                    break;
                case PayTypeEnum.Hui:
                    image = ImagesContainer.GetImage(isLpt ? "logo_yizhifu_b.bmp" : "logo_yizhifu.jpg");
                    break;
            }
            return image;
        }

        /// <summary>
        /// 睡眠等待
        /// </summary>
        /// <param name="second"></param>
        private void StartSleepWait(Int32 second)
        {
            // The wait runs second × 5 slices of 200 ms. For example, 5 gives 25 slices, about 5
            // seconds, and zero or a negative value returns at once. Clearing _isSleepWaitLock
            // elsewhere ends the wait within one slice.
            this._isSleepWaitLock = true;
            if ((this != null) && (!this.IsDisposed))
            {
                this.Invoke(new Action(() =>
                {
                    // Enter is unlocked at the start of the wait so the cashier can skip the
                    // countdown.
                    this.IsLockEnter = false;
                }));
            }
            Int32 pauseTime = second * 5;
            while (pauseTime > 0)
            {
                pauseTime--;
                if (!_isSleepWaitLock)
                {
                    break;
                }
                Thread.Sleep(200);
            }
            // Reset on every exit, so a later call always starts with the lock set again.
            this._isSleepWaitLock = false;
        }

        #region 重写事件
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The key handler is attached on load, not in the constructor, so scans are handled
            // only after the control has loaded.
            this.txtBarCode.KeyDown += ScanCode;
            ColorService.Instance.OnAppColorChanged += Instance_OnAppColorChanged;
        }
        #endregion
    }
}
