/*
 * Runs a QR-code mobile payment inside a WinForms user control. SubmitQrCodePay asks _cashService
 * for an order on a background task, renders the returned code as an image, records the order,
 * notifies other windows, starts status polling and then registers handlers.
 * StartQrCodeWaitKeyAction fills _qrCodeWaitKeyAction with Enter and Esc actions plus three
 * outcome actions, and QrCodePayResult later runs one of the outcome actions for an incoming
 * message code. StartSleepWait is a countdown used by every outcome path; it ends early when the
 * shared _isSleepWaitLock flag is cleared. Most work runs off the UI thread, so label, image and
 * key-lock changes go through Invoke. When a control that completed a payment is disposed, a
 * key-simulation type is loaded by reflection from the entry assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MelreRo.FenneVex.PluginApi;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using System.Reflection;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Common.QrCodeHelper;
using System.Runtime.InteropServices;
using System.Diagnostics;
using MelreRo.FenneVex.Resources;
using System.Drawing;

namespace MelreRo.FenneVex.Module.MobilePay
{
    public partial class uc_QrCode : UserControl
    {
        /// <summary>
        /// Slot keys under which StartQrCodeWaitKeyAction stores the success, time-out and cancel
        /// handlers in _qrCodeWaitKeyAction, alongside the Enter and Esc entries.
        /// </summary>
        private const Int32 PaySuccessAction = 14;
        private const Int32 PayTimeOutAction = 15;
        private const Int32 PayCancelAction = 16;
        /// <summary>
        /// Message codes that QrCodePayResult matches: TradeSuccessMessage runs the success slot,
        /// TradeTimeOutMessage the time-out slot and TradeFailMessage the cancel slot.
        /// </summary>
        private const Int32 TradeTimeOutMessage = 1124;
        private const Int32 TradeFailMessage = 1125;
        private const Int32 TradeSuccessMessage = 1126;

        #region 条码二维码

        /// <summary>
        /// 提交二维码支付,获取新的二维码URL
        /// </summary>
        /// <param name="money">付款金额</param>
        /// <param name="payType">付款类型</param>
        private void SubmitQrCodePay(String money, PayTypeEnum payType)
        {
            // Read on the calling thread before the task starts, because reading Control.Handle
            // from the worker would be a cross-thread access; the value is later passed to
            // ValidateOrderStatus.
            var cashHandle = this.Handle;
            // Stays empty, and is sent empty to PayOrder, unless single vouchers are enabled,
            // MS_ALI_C is 0 and the parent channel control has a selected coupon.
            var strGoodDetail = string.Empty;
            //使用优惠券的时候提供支付宝优惠券参数
            if (GlobalCacheService.Instance.ProgramConfig.UseSingleVoucher
                && GlobalCacheService.Instance.ShopConfig.MS_ALI_C == 0)
            {
                var parent = this.Parent as PayChannelControl;
                if (parent != null&&parent.GetSelectedAliCouponInfo()!=null)
                {
                    strGoodDetail = parent.GetSelectedAliCouponInfo().ToParameterString();
                }  
            }
            // Everything from the order request onward runs on a task, so PayOrder, image creation
            // and the timed waits do not block the form; each UI change inside is marshalled back
            // with Invoke.
            Task.Factory.StartNew(() => {
                //开始生成二维码地址
                var payResult = _cashService.PayOrder(money, string.Empty, strGoodDetail, payType);
                // A failed order goes to the else branch, which shows the service message, waits 5
                // seconds and closes through _resultEnter.
                if (payResult.Result == ResultCode.成功)
                {
                    var printConfig = GlobalCacheService.Instance.PrintConfig;
                    var order = payResult.Data;
                    // A local copy of the returned order is kept in _resultOrderItem with IsPrint
                    // false; the success handler later fills in payment details and the print
                    // result on this same object.
                    _resultOrderItem = new OrderItem()
                    {
                        NickName = order.NickName,
                        ShopName = order.ShopName,
                        OrderId = order.OrderId,
                        PayMoney = order.PayMoney,
                        Buyer_Account = order.Buyer_Account,
                        AddTime = order.AddTime,
                        PayTime = order.PayTime,
                        PayStatus = order.PayStatus,
                        IsPrint = false,
                        Payment = order.Payment,
                        PayType = order.PayType,
                        Is_Refund = order.Is_Fefund,
                        RefundMoney = order.RefundMoney,
                        RefundTime = order.RefundTime,
                        Reason = order.Reason,
                        CouponDiscount = order.CouponDiscount,
                        StoreDiscount = order.StoreDiscount,
                        Dis_Name = order.Dis_Name,
                        TotalMoney = order.TotalMoney
                    };
                    // The third argument is QrCodeSavePath, a backslash, the order id and ".jpg";
                    // for example path C:\qr and id A1 give C:\qr\A1.jpg. The same string is
                    // stored in TemporaryObject further down. The background image is null for pay
                    // types that GetQrCodeBackgroupImage does not map.
                    var qrImage = QrCodeImageUtil.CreateQrImage(order.Qr_Code
                        , GetQrCodeBackgroupImage(payType)
                        , String.Format("{0}\\{1}.jpg", GlobalCacheService.Instance.QrCodeSavePath, _resultOrderItem.OrderId));

                    // A null image skips notification and polling and falls through to the
                    // image-failure message below.
                    if (qrImage != null)
                    {
                        //显示生成的订单二维码及相关操作
                        if (this != null && !this.IsDisposed)
                        {
                            this.Invoke(new Action(() =>
                            {

                                // The full QR image is scaled to a 231 by 231 thumbnail for the
                                // on-screen preview.
                                this.pbPayTypeResult.Image = qrImage.GetThumbnailImage(231, 231, null, IntPtr.Zero);
                                // The prompt mentions Enter only when IsQrCode is set, matching
                                // StartQrCodeWaitKeyAction, which gives Enter a print action only
                                // in that case.
                                lblPayTypeResultDescription.Text = printConfig.IsQrCode
                                                                ? "请扫描二维码付款\r\n[Enter]打印付款扫码单,[Esc]取消付款"
                                                                : "请扫描二维码付款,[Esc]取消付款";
                            }));
                        }

                        #region 写流水表
                        //检测是否是支付宝当面付或微信扫码付,如果是则把订单保存在本地
                        var waterService = _cashService as ICashWaterService;
                        // The order is saved locally only when _cashService also implements
                        // ICashWaterService; otherwise this step is skipped silently.
                        if (waterService != null)
                        {
                            waterService.AddOrderWaterItem(_resultOrderItem);
                        }
                        #endregion

                        #region 推送结果
                        // Two notification routes: with no master handle, the cash plugin form is
                        // found and sent the order id; with a master handle, a plain notification
                        // with zero arguments goes to that handle.
                        if (_masterHandle == IntPtr.Zero)
                        {
                            if (this != null && !this.IsDisposed)
                            {
                                this.Invoke(new Action(() =>
                                {
                                    // The search runs inside Invoke because it walks
                                    // Application.OpenForms and reads form handles, both of which
                                    // belong to the UI thread.
                                    var pluginMainHandle = IntPtr.Zero;
                                    //获取主程序窗口句柄(判断是否包含"IPluginFormHolder"接口，如果包含，则为主程序窗口)
                                    foreach (Form openForm in System.Windows.Forms.Application.OpenForms)
                                    {
                                        // Only the first open form that implements
                                        // IPluginFormHolder is examined; the break after its key
                                        // loop stops the outer search whether or not a cash form
                                        // was found.
                                        if (openForm is IPluginFormHolder)
                                        {
                                            var pluginForms = (openForm as IPluginFormHolder).GetPluginForms();
                                            // An empty or null plugin set ends the search, leaving
                                            // pluginMainHandle at zero.
                                            if (pluginForms == null || pluginForms.Count <= 0)
                                            {
                                                break;
                                            }
                                            // Keys are compared case-insensitively against "cash",
                                            // so "Cash" or "CASH" also match; the first match
                                            // wins.
                                            foreach (var pluginFormKey in pluginForms.Keys)
                                            {
                                                //只是判断btnMenuCash下面的字符串的小写
                                                if (pluginFormKey.ToLower() == "cash")
                                                {
                                                    BaseForm pluginForm = pluginForms[pluginFormKey];
                                                    pluginMainHandle = pluginForm.Handle;
                                                    break;
                                                }
                                            }
                                            break;
                                        }
                                    }
                                    // When no cash form was found, no result is pushed on this
                                    // route.
                                    if (pluginMainHandle != IntPtr.Zero)
                                    {
                                        //推送结果
                                        IntPtr orderIdPtr = Marshal.StringToHGlobalAnsi(_resultOrderItem.OrderId);
                                        // The order id is copied into unmanaged ANSI memory, and
                                        // the address is sent as a 32-bit integer, with 0 as the
                                        // middle argument.
                                        _cashService.NotifyCashResult(pluginMainHandle, 0, orderIdPtr.ToInt32());
                                    }
                                }
                                ));
                            }
                        }
                        else
                        {
                            //推送结果
                            _cashService.NotifyCashResult(_masterHandle, 0, 0);
                        }
                        //记录当前支付方式及订单号的临时变量
                        GlobalCacheService.Instance.TemporaryObject = String.Format("{0},{1}", _money, String.Format("{0}\\{1}.jpg", GlobalCacheService.Instance.QrCodeSavePath, _resultOrderItem.OrderId));
                        #endregion

                        //通知客户端显示轮询二维码
                        _cashService.NotifyCustomerFormAction(_mainHandle, 1);
                        //轮询订单付款状态
                        _cashService.ValidateOrderStatus(order.OrderId, cashHandle, payType);
                        //开始等待回车事件
                        StartQrCodeWaitKeyAction(_resultOrderItem, qrImage, _mainHandle, payType);
                        // Returning here keeps the success path out of the image-failure handling
                        // below; after this the outcome handlers wait for QrCodePayResult.
                        return;
                    }
                    // Image-failure path: the order was created but no QR image exists, so the
                    // user sees an error and the control closes after 5 seconds or earlier on
                    // Enter.
                    if (this != null && !this.IsDisposed)
                    {
                        //二维码图片生成失败,等待截取结果
                        this.Invoke(new Action(() =>
                        {
                            lblPayTypeResultDescription.Text = "付款失败:无法生成付款二维码.\r\n5秒后自动关闭,按[Enter]直接关闭";
                            this.pbPayTypeResult.Image = ImagesContainer.GetImage("icon_tiperror.png");
                        }));
                    }
                    // _paySetup is incremented once on each terminal outcome: both failure paths
                    // here and the success, time-out and cancel handlers.
                    _paySetup++;
                    //等待 5 秒,自动关闭
                    StartSleepWait(5);
                    if (this != null && !this.IsDisposed)
                    {
                        this.Invoke(new Action(() =>
                        {
                            // _resultEnter runs on the UI thread only after the wait, so the error
                            // stays visible for up to 5 seconds.
                            _resultEnter();
                        }));
                    }
                }
                else
                {
                    // Order-request failure: the service message is inserted into the label text
                    // before the same 5-second close sequence.
                    if (this != null && !this.IsDisposed)
                    {
                        //二维码生成失败,等待截取结果
                        this.Invoke(new Action(() =>
                        {
                            lblPayTypeResultDescription.Text = String.Format("付款失败:{0}.\r\n5秒后自动关闭,按[Enter]直接关闭", payResult.Message);
                            this.pbPayTypeResult.Image = ImagesContainer.GetImage("icon_tiperror.png");
                        }));
                    }
                    _paySetup++;
                    //等待 5 秒,自动关闭
                    StartSleepWait(5);
                    if (this != null && !this.IsDisposed)
                    {
                        this.Invoke(new Action(() =>
                        {
                            _resultEnter();
                        }));
                    }
                }
            });
        }

        /// <summary>
        /// Maps a pay type to a lowercase channel code. The variable starts as "alipay", so any
        /// type not listed below also returns "alipay"; for example 微信 returns "wxpay".
        /// </summary>
        private string GetPayMent(PayTypeEnum payType)
        {
            string payment = "alipay";
            switch (payType)
            {
                case PayTypeEnum.支付宝:
                    payment = "alipay";
                    break;
                case PayTypeEnum.微信:
                    payment = "wxpay";
                    break;
                case PayTypeEnum.翼支付:
                    payment = "best";
                    break;
                case PayTypeEnum.百度钱包:
                    payment = "bdpay";
                    break;
                default:
                    break;
            }
            return payment;
        }

        

        /// <summary>
        /// 获取二维码图片下的背景图片
        /// </summary>
        /// <param name="payType">支付方式</param>
        /// <returns>返回图片</returns>
        private Image GetQrCodeBackgroupImage(PayTypeEnum payType)
        {
            // Returns a background only for 支付宝, 微信 and 百度钱包; any other type, including 翼支付,
            // yields null.
            Image qrBackgoupImage = null;
            switch (payType)
            {
                case PayTypeEnum.支付宝:
                    qrBackgoupImage = ImagesContainer.GetImage("qr_alipay.png");
                    break;
                case PayTypeEnum.微信:
                    qrBackgoupImage = ImagesContainer.GetImage("qr_weixin.png");
                    break;
                case PayTypeEnum.百度钱包:
                    qrBackgoupImage = ImagesContainer.GetImage("qr_baidu.png");
                    break;
            }
            return qrBackgoupImage;
        }
        /// <summary>
        /// 获取银行名称
        /// </summary>
        /// <param name="banktype"></param>
        /// <returns></returns>
        private string GetBankTypeName(string banktype)
        {
            // Maps the codes "0", "3", "4" and "5" to short names; any other value, including
            // null, matches no case and returns an empty string.
            switch (banktype)
            {
                case "0"://支付宝
                   return "pay";
                case "3"://富友
                   return "fuiou";
                case "4"://网商
                   return "mybank";
                case "5"://和利
                   return "heli";
            }
            return string.Empty;
        }
        #endregion


        #region 通用功能

        /// <summary>
        /// 等待(按回车提前结束)
        /// </summary>
        /// <param name="second">等待时间(秒)</param>
        private void StartSleepWait(Int32 second)
        {
            // Blocks the calling thread, so calling it on the UI thread would freeze the form for
            // the whole wait. The flag is set first so that clearing it from elsewhere can end the
            // wait.
            this._isSleepWaitLock = true;
            if (this != null && !this.IsDisposed)
            {
                // Unlocking Enter here lets the user shorten every timed wait in this file,
                // including the ones that close the control.
                this.Invoke(new Action(() =>
                {
                    //允许按[回车]提前结束
                    IsLockEnter = false;
                }));
            }
            // The loop checks the flag five times per second: second = 5 gives 25 checks of 200
            // ms, about 5 seconds. Zero or a negative value skips the loop entirely.
            var pauseTime = second * 5;
            while (pauseTime > 0)
            {
                pauseTime--;
                // The wait ends at the next check once something else sets _isSleepWaitLock to
                // false.
                if (_isSleepWaitLock == false)
                {
                    break;
                }
                Thread.Sleep(200);
            }
            // Resetting after a full timeout keeps the flag from staying true into the next wait.
            _isSleepWaitLock = false;
        }

        /// <summary>
        /// 响应键盘事件
        /// </summary>
        /// <param name="orderItem">订单</param>
        /// <param name="qrCodeImage">二维码图片</param>
        /// <param name="mainHandle">客户端主程序句柄</param>
        /// <param name="payType">支付类型</param>
        private void StartQrCodeWaitKeyAction(OrderItem orderItem, Image qrCodeImage, IntPtr mainHandle, PayTypeEnum payType)
        {
            // Marks the control as waiting for a key or a result; QrCodePayResult and the Esc
            // action clear this flag again.
            _isWaitKeyActionStatus = true;
            var programConfig = GlobalCacheService.Instance.ProgramConfig;
            var printConfig = GlobalCacheService.Instance.PrintConfig;
            // With IsQrCode on, Enter prints a 结账单 voucher carrying the pay-type logo and a 180
            // pixel QR thumbnail; otherwise Enter does nothing.
            if (printConfig.IsQrCode)
            {
                _qrCodeWaitKeyAction[ActionKeyOver.回车键] = new Action(() =>
                {
                    //打印数据
                    var printTemp = new Dictionary<String, Image>();
                    // A printer name that contains "lpt" in any case selects the bmp logo variants
                    // in GetPrintLogoByPayType.
                    printTemp["logo"] = GetPrintLogoByPayType(printConfig.PrintName.ToLower().Contains("lpt"), payType);
                    printTemp["qrcode"] = qrCodeImage.GetThumbnailImage(180, 180, null, default(IntPtr));
                    _cashService.PrintVoucher(orderItem, PrintTypeEnum.结账单, printTemp);
                });
            }
            else
            {
                _qrCodeWaitKeyAction[ActionKeyOver.回车键] = new Action(() => { });
            }
            // Esc asks the service to cancel the order, locks both keys and replaces both key
            // actions with no-ops, so repeated presses do nothing while the cancel or payment
            // result is awaited.
            _qrCodeWaitKeyAction[ActionKeyOver.Esc键] = new Action(() =>
            {
                //取消订单
                _cashService.CancelOrderStatus();
                _isWaitKeyActionStatus = false;
                if (this != null && !this.IsDisposed)
                {
                    this.Invoke(new Action(() =>
                    {
                        lblPayTypeResultDescription.Text = "正在取消付款中...";
                        //闭锁按键,等待取消或支付结果
                        IsLockEnter = true;
                        IsLockEsc = true;
                    }));
                }
                //清理[回车]和[Esc]的事件
                _qrCodeWaitKeyAction[ActionKeyOver.回车键] = new Action(() => { });
                _qrCodeWaitKeyAction[ActionKeyOver.Esc键] = new Action(() => { });
            });
            if (this != null && !this.IsDisposed)
            {
                // Enter is unlocked only when it has a print action. Esc is always unlocked so the
                // payment can be cancelled while it waits.
                this.Invoke(new Action(() =>
                {
                    //如果是一维码支付,则允许[回车]打印
                    IsLockEnter = !printConfig.IsQrCode;
                    //允许[Esc]
                    IsLockEsc = false;
                }));
            }
            // Success handler: plays the sound if enabled, shows success, copies the paid status
            // into the order, prints, updates the local record, notifies other windows, waits
            // PayCompleteSecond and then closes.
            _qrCodeWaitKeyAction[PaySuccessAction] = new Action(() =>
            {
                if (GlobalCacheService.Instance.ProgramConfig.UseCashSoundEffect)
                {
                    if (GlobalCacheService.Instance.ProgramConfig.UseCustomCashSound)
                    {
                        SoundService.Instance.PlaySound(GlobalCacheService.Instance.ProgramConfig.CustomCashSoundPath);
                    }
                    else
                    {
                        // The default sound is StartupPath followed by \Sound\CashSuccess.wav; a
                        // custom path replaces it only when UseCustomCashSound is set.
                        SoundService.Instance.PlaySound(String.Format("{0}{1}", System.Windows.Forms.Application.StartupPath, "\\Sound\\CashSuccess.wav"));
                    }
                }
                _paySetup++;
                if (this != null && !this.IsDisposed)
                {
                    this.Invoke(new Action(() =>
                    {
                        // The label depends on whether printing is off, which is signalled by
                        // PrintName being the text "关闭打印功能".
                        lblPayTypeResultDescription.Text = printConfig.PrintName == "关闭打印功能"
                                                            ? String.Format("付款成功,{0}秒后自动关闭,按[Enter]直接关闭", programConfig.PayCompleteSecond)
                                                            : "付款成功,正在打印..";
                        pbPayTypeResult.Image = ImagesContainer.GetImage("icon_tipsuccess.png");
                        // The Disposed handler checks this flag, so key simulation runs only for a
                        // control that completed a payment.
                        currentPaySuccess = true;
                        //开发模式买单:将计算金额清零
                        if (GlobalCacheService.Instance.ProgramConfig.DistinguishMode == DistinguishMode.会员缩短)
                        {
                            // In this mode the cached amount is reset to "0.00" and the main
                            // form's _isfirst is set to false. The form is reached through
                            // dynamic, so _isfirst is bound only at run time.
                            GlobalCacheService.Instance.SmartMoneyValue = "0.00";
                            dynamic parentform = System.Windows.Forms.Control.FromHandle(_mainHandle);
                            parentform._isfirst = false;
                        }

                    }));
                }
                // The cast needs TemporaryObject to hold an OrderStatus at this point; otherwise
                // it throws InvalidCastException. Its fields overwrite payer, status, time,
                // amounts and discounts before printing.
                var orderStatus = (OrderStatus)GlobalCacheService.Instance.TemporaryObject;
                # region 支付成功后打印小票
                orderItem.Buyer_Account = orderStatus.Buyer_Account;
                orderItem.PayStatus = orderStatus.PayStatus;
                orderItem.PayTime = orderStatus.PayTime;
                orderItem.OrderId = orderStatus.OrderId;
                orderItem.Pri_Paymoney = orderStatus.Pri_PayMoney;
                orderItem.Is_Refund = orderStatus.Is_Refund;
                orderItem.CouponDiscount = orderStatus.CouponDiscount;
                orderItem.StoreDiscount = orderStatus.StoreDiscount;
                orderItem.Dis_Name = orderStatus.Dis_Name;
                orderItem.TotalMoney = orderStatus.TotalMoney;

                //打印小票
                orderItem.IsPrint = PrintDoubleVoucher(printConfig, orderItem, payType);
                //更新订单流水
                var waterService = _cashService as ICashWaterService;
                // Before the local record is updated, it is marked as one settled entry whose
                // settled amount equals PayMoney.
                if (waterService != null)
                {
                    orderItem.SuNum = 1;
                    orderItem.SuMoney = orderItem.PayMoney;
                    waterService.UpdateOrderWaterItem(orderItem);
                }
                // Same cash-form lookup as in SubmitQrCodePay. That route sends code 2, and code 1
                // as well only if a voucher printed; the master route below always sends both.
                if (_masterHandle == IntPtr.Zero)
                {
                    #region 推送电子秤的回传结果
                    if (this != null && !this.IsDisposed)
                    {
                        this.Invoke(new Action(() =>
                        {
                            var pluginMainHandle = IntPtr.Zero;
                            //获取主程序窗口句柄(判断是否包含"IPluginFormHolder"接口，如果包含，则为主程序窗口)
                            foreach (Form openForm in System.Windows.Forms.Application.OpenForms)
                            {
                                if (openForm is IPluginFormHolder)
                                {
                                    var pluginForms = (openForm as IPluginFormHolder).GetPluginForms();
                                    if (pluginForms == null || pluginForms.Count <= 0)
                                    {
                                        break;
                                    }
                                    foreach (var pluginFormKey in pluginForms.Keys)
                                    {
                                        //只是判断btnMenuCash下面的字符串的小写
                                        if (pluginFormKey.ToLower() == "cash")
                                        {
                                            BaseForm pluginForm = pluginForms[pluginFormKey];
                                            pluginMainHandle = pluginForm.Handle;
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }


                            if (pluginMainHandle != IntPtr.Zero)
                            {
                                //推送结果
                                IntPtr orderIdPtr = Marshal.StringToHGlobalAnsi(orderItem.OrderId);
                                // Each call passes the address of a fresh unmanaged copy of the
                                // order id, as on the order-creation route.
                                _cashService.NotifyCashResult(pluginMainHandle, 2, orderIdPtr.ToInt32());
                                if (orderItem.IsPrint)
                                {
                                    _cashService.NotifyCashResult(pluginMainHandle, 1, orderIdPtr.ToInt32());
                                }
                            }
                        }
                        ));
                    }
                    #endregion
                }
                else
                {
                    //通知主控及其他模块发送确认打印消息，结算产生的小票包括顾客联与商户联
                    _cashService.NotifyCashResult(_masterHandle, 2, 0);
                    // Both codes are sent to the master handle whatever the print result, with
                    // zero arguments.
                    _cashService.NotifyCashResult(_masterHandle, 1, 0);
                }
                #endregion
                //请求客户端显示操作
                _cashService.NotifyCustomerFormAction(mainHandle, 2);
                //等待指定秒数,自动关闭
                StartSleepWait(programConfig.PayCompleteSecond);
                // The control closes only after the wait, and the customer form then gets action
                // 0. Across this file, 1 follows the QR display, 2 is success, 3 is time-out and 4
                // is cancel.
                if (this != null && !this.IsDisposed)
                {
                    this.Invoke(new Action(() =>
                    {
                        _resultEnter();
                    }));
                }
                //取消关闭客户端命令
                _cashService.NotifyCustomerFormAction(mainHandle, 0);
            });
			// Time-out handler: no print and no local record update, only the message, customer
			// action 3, a 5-second wait, close, then action 0.
			_qrCodeWaitKeyAction[PayTimeOutAction] = new Action(() =>
			{
				_paySetup++;
				if (this != null && !this.IsDisposed)
				{
					this.Invoke(new Action(() =>
					{
						lblPayTypeResultDescription.Text = "付款超时,5秒后自动关闭,按[Enter]直接关闭";
						pbPayTypeResult.Image = ImagesContainer.GetImage("icon_tiperror.png");
					}));
				}
				//请求客户端显示操作
				_cashService.NotifyCustomerFormAction(mainHandle, 3);

				//等待 5 秒,自动关闭
				StartSleepWait(5);
				if (this != null && !this.IsDisposed)
				{
					this.Invoke(new Action(() =>
					{
						_resultEnter();
					}));
				}

				//取消关闭客户端命令
				_cashService.NotifyCustomerFormAction(mainHandle, 0);
			});
			// Cancel handler: the local record is marked with PayStatus 2 and a refund time of the
			// current Unix time before the usual 5-second close.
			_qrCodeWaitKeyAction[PayCancelAction] = new Action(() =>
			{
				_paySetup++;
				if (this != null && !this.IsDisposed)
				{
					this.Invoke(new Action(() =>
					{
						lblPayTypeResultDescription.Text = "取消订单付款成功,5秒后自动关闭,按[Enter]直接关闭";
						pbPayTypeResult.Image = ImagesContainer.GetImage("icon_tipcancel.png");
					}));
				}
				//更新订单流水：已撤销，撤销时间为现在
				var waterService = _cashService as ICashWaterService;
				if (waterService != null)
				{
					orderItem.PayStatus = 2;
					orderItem.RefundTime = UnixTimeUtil.GetUnixTime(DateTime.Now);
					waterService.UpdateOrderWaterItem(orderItem);
				}
				//请求客户端显示操作
				_cashService.NotifyCustomerFormAction(mainHandle, 4);

				//等待 5 秒,自动关闭
				StartSleepWait(5);
				if (this != null && !this.IsDisposed)
				{
					this.Invoke(new Action(() =>
					{
						_resultEnter();
					}));
				}

				//取消关闭客户端命令
				_cashService.NotifyCustomerFormAction(mainHandle, 0);
			});
		}

        /// <summary>
        /// 二维码付款结果
        /// </summary>
        /// <param name="message"></param>
		private void QrCodePayResult(Int32 message)
        {
            // Clears the waiting state, unlocks Enter so the upcoming wait can be shortened, locks
            // Esc and turns both key actions into no-ops. This relies on StartQrCodeWaitKeyAction
            // having stored the three outcome handlers first.
            _isWaitKeyActionStatus = false;
            if (this != null && !this.IsDisposed)
            {
                this.Invoke(new Action(() =>
                {
                    //支付后锁定按键
                    IsLockEnter = false;
                    IsLockEsc = true;
                }));
            }
            //清理[回车]和[Esc]的事件
            _qrCodeWaitKeyAction[ActionKeyOver.回车键] = new Action(() => { });
            _qrCodeWaitKeyAction[ActionKeyOver.Esc键] = new Action(() => { });
            // The chosen handler runs synchronously on the calling thread, including its timed
            // wait, so this method returns only after the handler finishes. Unknown codes only
            // apply the locking above.
            switch (message)
            {
                case TradeSuccessMessage:
                    _qrCodeWaitKeyAction[PaySuccessAction].Invoke();
                    break;
                case TradeTimeOutMessage:
                    _qrCodeWaitKeyAction[PayTimeOutAction].Invoke();
                    break;
                case TradeFailMessage:
                    _qrCodeWaitKeyAction[PayCancelAction].Invoke();
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// 支付成功后打印二联小票
        /// </summary>
        /// <param name="printConfig">打印配置信息</param>
        /// <param name="orderItem">当前结账订单</param>
        /// <param name="payType">当前支付方式</param>
        /// <returns>返回是否打印成功</returns>
        private Boolean PrintDoubleVoucher(PrintConfig printConfig, OrderItem orderItem, PayTypeEnum payType)
        {
            // Returns true when at least one copy printed. When printing is off it returns false
            // without touching the label.
            var isPrintValidate = false;
            if (printConfig.PrintName != "关闭打印功能")
            {
                //声明打印数据
                var printTemp = new Dictionary<String, Image>();
                printTemp["logo"] = GetPrintLogoByPayType(printConfig.PrintName.ToLower().Contains("lpt"), payType);
                //商户联
                if (printConfig.IsShoper)
                {
                    // The merchant copy prints first; on failure the label shows the service
                    // message and isPrintValidate stays false.
                    var printResult = _cashService.PrintVoucher(orderItem, PrintTypeEnum.商户联, printTemp);
                    if (printResult.Result != ResultCode.成功)
                    {
                        if (this != null && !this.IsDisposed)
                        {
                            this.Invoke(new Action(() =>
                            {
                                lblPayTypeResultDescription.Text = String.Format("商户联打印失败:{0}", printResult.Message);
                            }));
                        }
                    }
                    //打印成功
                    else
                    {
                        if (this != null && !this.IsDisposed)
                        {
                            this.Invoke(new Action(() =>
                            {
                                lblPayTypeResultDescription.Text = printConfig.IsCustomer
                                                                    ? "商户联打印完成,5秒后打印顾客联(按[Enter]直接打印)"
                                                                    : "打印完成,5秒后自动关闭,按[Enter]直接关闭";
                            }));
                        }
                        isPrintValidate = true;
                    }
                }
                //执行顾客联打印
                if (printConfig.IsCustomer)
                {
                    //如果商户联打印成功,等待顾客签收与收费员核对
                    if (isPrintValidate)
                    {
                        // The 5-second pause before the customer copy happens only after a
                        // successful merchant copy, and Enter can end it early.
                        StartSleepWait(5);
                    }
                    // The customer copy prints even when the merchant copy failed or was disabled.
                    var printResult = _cashService.PrintVoucher(orderItem, PrintTypeEnum.顾客联, printTemp);
                    if (this != null && !this.IsDisposed)
                    {
                        this.Invoke(new Action(() =>
                        {
                            if (printResult.Result != ResultCode.成功)
                            {
                                lblPayTypeResultDescription.Text = String.Format("顾客联打印失败:{0}\r\n5秒后自动关闭,按[Enter]直接关闭", printResult.Message);
                            }
                            else
                            {
                                lblPayTypeResultDescription.Text = "打印完成,5秒后自动关闭,按[Enter]直接关闭";
                                // isPrintValidate is captured by the lambda, and Invoke waits for
                                // the lambda to run, so the checks below see the update.
                                isPrintValidate = true;
                            }
                        }));
                    }
                }
                //是否打印 标题 抬头
                if (printConfig.IsShoper || printConfig.IsCustomer)
                {
                    if (printConfig.IsPrintHeader)
                    {
                        // The header is printed once, as the merchant type when IsShoper is set
                        // and otherwise as the customer type, whatever the copies' results.
                        _cashService.PrintTitle(orderItem, printConfig.IsShoper ? PrintTypeEnum.商户联 : PrintTypeEnum.顾客联, printTemp);
                    }
                }
                // If nothing printed, a generic failure text replaces any earlier message. For
                // example, with IsShoper set, the merchant copy failing and IsCustomer off, this
                // text is shown and false is returned.
                if (!isPrintValidate)
                {
                    if (this != null && !this.IsDisposed)
                    {
                        this.Invoke(new Action(() =>
                        {
                            lblPayTypeResultDescription.Text = "打印失败,请\"检查打印机\"或\"打印设置\"\r\n5秒后自动关闭,按[Enter]直接关闭";
                        }));
                    }
                }
            }
            return isPrintValidate;
        }

        /// <summary>
        /// 获取打印机头部图片
        /// </summary>
        /// <param name="isLpt">lpt打印驱动</param>
        /// <param name="payType">支付方式</param>
        /// <returns></returns>
        private Image GetPrintLogoByPayType(Boolean isLpt, PayTypeEnum payType)
        {
            // Returns a logo only for 支付宝, 微信 and 百度钱包, and null for any other type; isLpt chooses
            // between the bmp and jpg files.
            Image printHeader = null;
            switch (payType)
            {
                case PayTypeEnum.支付宝:
                    printHeader = ImagesContainer.GetImage(isLpt ? "logo_alipay_b.bmp" : "logo_alipay.jpg");
                    break;
                case PayTypeEnum.微信:
                    printHeader = ImagesContainer.GetImage(isLpt ? "logo_wxpay_b.bmp" : "logo_wxpay.jpg");
                    break;
                case PayTypeEnum.百度钱包:
                    printHeader = ImagesContainer.GetImage(isLpt ? "logo_baidu_b.bmp" : "logo_baidu.jpg");
                    break;
            }
            return printHeader;
        }

        #endregion

        #region 用户自定义
        #region 系统风格管理

        /// <summary>
        /// 初始化控件颜色
        /// </summary>
        private void InitControlColor()
        {
            InitChannelStyle();
        }

        /// <summary>
        /// 系统样式发生改变处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Instance_OnAppColorChanged(Object sender, EventArgs e)
        {
            // A change to the application colour re-applies the channel style through
            // InitControlColor.
            InitControlColor();
        }

        #endregion
        #endregion

        /// <summary>
        /// 控件销毁后执行后续操作(根据需求可扩展如后续功能)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uc_QrCode_Disposed(Object sender, EventArgs e)
        {
            // Key simulation runs only if this control's success handler set currentPaySuccess
            // before disposal.
            if (currentPaySuccess)
            {
                //增加指令模拟
                SimulateKeys();
            }
        }

        /// <summary>
        /// 增加指令模拟
        /// </summary>
        private void SimulateKeys()
        {
            // Nothing happens when no simulation config is cached or the list is empty.
            if (GlobalCacheService.Instance.SimulateConfigInfo == null
                || GlobalCacheService.Instance.SimulateConfigInfo.Count <= 0)
            {
                return;
            }
            Assembly assembly = Assembly.GetEntryAssembly();
            // The type is looked up by its full name in the entry assembly, ignoring case, and
            // constructed with the main handle. A second instance of the same type is created
            // next, and backaction and then Simulate are called on that second instance.
            var keySimulate = assembly.CreateInstance("MelreRo.FenneVex.App.Simulation.PayCompleteKeySimulate", true, BindingFlags.Instance | BindingFlags.Public | BindingFlags.CreateInstance, null, new object[] { this._mainHandle }, null, null);
            Type simulateType = keySimulate.GetType();
            object simulator = Activator.CreateInstance(simulateType, new object[] { this._mainHandle });
            MethodInfo backaction = simulateType.GetMethod("backaction");
            backaction.Invoke(simulator, new object[] { });

            MethodInfo simulateMethod = simulateType.GetMethod("Simulate");
            simulateMethod.Invoke(simulator, new object[] { });
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose; the base dispose
            // always runs last.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
