/*
 * A WinForms panel for member payment. It takes a scanned or typed member barcode, card number,
 * phone or name and looks up exactly one member. It then checks the balance against the discounted
 * price and asks for the payment password when the member needs one. Finally it charges the order,
 * prints a voucher and reports back through the host's delegates. Init must run first: it stores
 * the member service and the host's ResultEnter/ResultHide delegates and builds the lock/unlock
 * style actions that the IsLockEnter and IsLockEsc setters call. Active then opens the input for
 * an amount string; the lookup runs on a worker task started by ScanCode (Enter or Tab) or by
 * paycode, with the text box's ReadOnly flag as the busy marker both share.
 */
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using MelreRo.FenneVex.Domain.Enum;

namespace MelreRo.FenneVex.Module.MobilePay
{
    /// <summary>
    /// Keeps one payment's state at a time: _memberInfo is overwritten by each lookup and is also
    /// handed to the password dialog, and _money holds the amount string given to the last Active
    /// call.
    /// </summary>
    public class uc_MemberScanCode : UserControl
    {
        private IntPtr _mainHandle = IntPtr.Zero;
        private IntPtr _masterHandle = IntPtr.Zero;
        private IMemberService _memberService;
        private MemberInfo _memberInfo;
        private string _money;
        /// <summary>
        /// Search paging sent with every member lookup: first page, up to 14 rows. The payment flow
        /// accepts the result only when it holds exactly one member.
        /// </summary>
        private Page _page = new Page() { CurrentPage = 1, PageSize = 14 };
        /// <summary>
        /// Delegates from Init. _resultEnter runs on Escape and after a successful payment;
        /// _resultHide runs after a successful payment, before the success message box.
        /// </summary>
        private MemberPayChannelControl.ResultEnter _resultEnter;
        private MemberPayChannelControl.ResultHide _resultHide;
        /// <summary>
        /// Read by Enter; written only through IsLockEnter, which also runs the matching style
        /// action.
        /// </summary>
        private bool _isLockEnter = false;
        /// <summary>
        /// Style callbacks keyed "lock" and "unlock". They stay null until Init calls InitEvent, so
        /// setting IsLockEnter or IsLockEsc before Init throws NullReferenceException.
        /// </summary>
        private Dictionary<string, Action> _enterStyleAction;
        /// <summary>
        /// Read by Esc; written only through IsLockEsc, which also runs the matching style action.
        /// </summary>
        private bool _isLockEsc = false;
        private Dictionary<string, Action> _escStyleAction;
        /// <summary>
        /// Starts false. Active and the first Esc set it to true; while it is false, Esc shows the
        /// cancelling text and returns 0 instead of 1.
        /// </summary>
        private bool _isCancelBarCodePay = false;

        /// <summary>
        /// Set when Escape is pressed in ScanCode, so that the next Enter call returns 1 even with
        /// Enter locked or the box empty; Enter clears it again.
        /// </summary>
        private bool isEscKey = false;


        public uc_MemberScanCode()
        {
            InitializeComponent();
         }

        #region 属性设置
        /// <summary>
        /// 设置主窗口句柄
        /// </summary>
        public IntPtr MainHandle
        {
            set
            {
                _mainHandle = value;
            }
        }

        /// <summary>
        /// 设置主窗口句柄
        /// </summary>
        public IntPtr MasterHandle
        {
            set
            {
                _masterHandle = value;
            }
        }

        /// <summary>
        /// 锁定/解锁Enter按钮
        /// </summary>
        public bool IsLockEnter
        {
            set
            {
                // The flag is stored before the style action runs, so a callback that reads the
                // control's state sees the new value.
                _isLockEnter = value;
                if (value)
                {
                    _enterStyleAction["lock"]();
                }
                else
                {
                    _enterStyleAction["unlock"]();
                }
            }
        }

        /// <summary>
        /// 锁定/解锁Esc按钮
        /// </summary>
        public bool IsLockEsc
        {
            set
            {
                _isLockEsc = value;
                if (value)
                {
                    _escStyleAction["lock"]();
                }
                else
                {
                    _escStyleAction["unlock"]();
                }
            }
        }
        #endregion

        #region 初始化事件&方法
        /// <summary>
        /// 初始化样式
        /// </summary>
        private void InitStyle()
        {
            // Called from both Init and Active, so each activation restores the scan prompt text
            // and refreshes the theme image.
            plPayTypeResultContainer.BackgroundImage = ImagesContainer.GetImage("result_bg.jpg");
            lblPayTypeResultDescription.Text = "扫描会员条码或输入完整的会员卡号/手机号/姓名";
            InitControlColor();
        }

        /// <summary>
        /// 初始化事件
        /// </summary>
        private void InitEvent()
        {
            // No-op defaults let the IsLock setters run even when the host passes no style
            // entries; Init then replaces only the keys the host supplied.
            _enterStyleAction = new Dictionary<string, Action>
            {
                { "lock", () => { } },
                { "unlock", () => { } }
            };
            _escStyleAction = new Dictionary<string, Action>
            {
                { "lock", () => { } },
                { "unlock", () => { } }
            };
        }
        #endregion

        /// <summary>
        /// 扫描会员条形码
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">事件参数</param>
        public void ScanCode(object sender, KeyEventArgs e)
        {

            // ReadOnly doubles as the busy flag: it is set before the worker task starts and stays
            // set after a successful payment, so extra keys are ignored until a failure path or
            // Active reopens the box.
            if (txtBarCode.ReadOnly)
            {
                return;
            }

            // Escape doesn't clear the box. It marks isEscKey and calls the host's enter delegate
            // on the UI thread, where Enter will then return 1 regardless of lock or empty text.
            if (e.KeyCode == Keys.Escape)
            {
                isEscKey = true;
                if (this != null && !this.IsDisposed)
                    this.Invoke(new Action(() =>
                    {
                        _resultEnter();
                    }));
            }

            // Tab is treated like Return, so a scanner that ends its input with either key starts
            // the lookup.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
            {
                string barCode = txtBarCode.Text;
                bool canPay = false;
                if (!string.IsNullOrEmpty(barCode))
                {
                    // Locked before the task starts, so a second Return pressed during the lookup
                    // hits the early return above instead of starting a parallel payment.
                    txtBarCode.ReadOnly = true;
                    lblPayTypeResultDescription.Text = "正在获取用户信息..";
                    Task.Factory.StartNew(() =>
                    {
                        // Runs on the worker thread, so every UI change below goes through
                        // InvokeAction or Invoke. The trimmed input is used as the search key.
                        ResultModel<MemberInfoList> rspModel = _memberService.GetMemberList(_page, "", barCode.Trim());
                        // A failed call or a null list shows the service's own message and clears
                        // the input for a new scan.
                        if (rspModel.Result != ResultCode.成功 || rspModel.Data.List == null)
                        {
                            InvokeAction(() =>
                            {
                                txtBarCode.ReadOnly = false;
                                e.SuppressKeyPress = true;
                                txtBarCode.Text = string.Empty;
                                lblPayTypeResultDescription.Text = rspModel.Message;
                            });
                            return;
                        }
                        // Zero matches: the input is cleared and the member is asked for again.
                        if (rspModel.Data.List.Count < 1)
                        {
                            InvokeAction(() =>
                            {
                                txtBarCode.ReadOnly = false;
                                e.SuppressKeyPress = true;
                                txtBarCode.Text = string.Empty;
                                lblPayTypeResultDescription.Text = "找不到该会员，请重新输入";
                            });
                            return;
                        }
                        // More than one match, for example a name shared by two members, is
                        // refused rather than guessing; only an exact single hit continues.
                        if (rspModel.Data.List.Count > 1)
                        {
                            InvokeAction(() =>
                            {
                                txtBarCode.ReadOnly = false;
                                e.SuppressKeyPress = true;
                                txtBarCode.Text = string.Empty;
                                lblPayTypeResultDescription.Text = "输入正确的卡号/手机号/姓名";
                            });
                            return;
                        }
                        decimal YueAmount = 0;
                        _memberInfo = rspModel.Data.List[0];
                        if (_memberInfo != null)
                        {
                            // The list entry is replaced by the full record fetched by card
                            // number; the balance, discount and password checks below all use this
                            // detailed record.
                            var memberInfoDetail = _memberService.GetMemberDetail(_memberInfo.CardNum);
                            if (memberInfoDetail.Result == ResultCode.成功)
                            {
                                _memberInfo = memberInfoDetail.Data;
                            }
                            else
                            {
                                // On a detail failure the typed text is kept, so the cashier can
                                // retry with the same input.
                                InvokeAction(() =>
                                {
                                    txtBarCode.ReadOnly = false;
                                    e.SuppressKeyPress = true;
                                    lblPayTypeResultDescription.Text = "获取用户信息出错，请重试！";
                                });
                                return;
                            }

                            #region 优惠券
                            // Convert.ToDecimal on a null amount string gives 0, and a non-numeric
                            // string throws FormatException, which faults the task and reaches the
                            // fault continuation.
                            var discountResult = _memberService.MemcComputeDiscount(_memberInfo.Id, Convert.ToDecimal(_money));
                            // This is the balance left after the discounted price. For example,
                            // Money 80 plus Freemoney 20 minus ActualPrice 90 leaves 10 and the
                            // payment goes ahead.
                            YueAmount = _memberInfo.Money + _memberInfo.Freemoney - Convert.ToDecimal(discountResult.Data.ActualPrice);
                            #endregion

                            // Only a negative remainder stops the payment: a balance that exactly
                            // covers the discounted price (remainder 0) still pays.
                            if (YueAmount < 0)
                            {
                                InvokeAction(() =>
                                {
                                    txtBarCode.ReadOnly = false;
                                    e.SuppressKeyPress = true;
                                    txtBarCode.Text = string.Empty;
                                    lblPayTypeResultDescription.Text = "余额不足！";
                                });
                                return;
                            }


                            // Nopwd of 0 means a password is required; any other value skips the
                            // dialog and allows payment at once.
                            if (_memberInfo.Nopwd == 0)
                            {
                                #region 验证密码
                                // Blocks this worker thread until the member closes the password
                                // dialog on the second screen, or on the only screen.
                                if (ShowPayOrderSecretFrm(1))
                                {
                                    canPay = true;
                                }
                                else
                                {
                                    // A failed check leaves canPay false, so the payment block
                                    // below is skipped; the text is kept so the member can try
                                    // again.
                                    InvokeAction(() =>
                                    {
                                        txtBarCode.ReadOnly = false;
                                        e.SuppressKeyPress = true;
                                        lblPayTypeResultDescription.Text = "密码验证失败！";
                                    });
                                }
                                #endregion
                            }
                            else
                            {
                                canPay = true;
                            }

                            if (canPay)
                            {
                                // Merchant order number: "xf" followed by 14 digits of local time
                                // down to the second.
                                string orderMerch = "xf" + DateTime.Now.ToString("yyyyMMddHHmmss");
                                InvokeAction(() =>
                                {
                                    // Keeps the box locked and updates the prompt while PayOrder
                                    // runs, so no new lookup can begin during the charge.
                                    txtBarCode.ReadOnly = true;
                                    lblPayTypeResultDescription.Text = "正在验证付款..";
                                });
                                // The original amount and the discounted price (passed twice) are
                                // sent. CardId is parsed as an Int32, so a non-numeric card id
                                // throws here and faults the task.
                                bool res = _memberService.PayOrder(_memberInfo.Id,
                                        Convert.ToDecimal(_money), 0,
                                        Convert.ToDecimal(discountResult.Data.ActualPrice),
                                        Convert.ToDecimal(discountResult.Data.ActualPrice), 0, orderMerch, Int32.Parse(_memberInfo.CardId),
                                        "", 0, PayTypeEnum.现金, "");
                                if (res)
                                {
                                    // Enter is unlocked but the box stays read-only, which ends
                                    // further scanning until Active runs again.
                                    InvokeAction(() =>
                                    {
                                        IsLockEnter = false;
                                        txtBarCode.ReadOnly = true;
                                        lblPayTypeResultDescription.Text = "付款成功！";
                                    });

                                    // Voucher fields come from the detailed member record and the
                                    // discount result. YueAmount is the remainder computed above,
                                    // not a balance read back after the charge.
                                    Dictionary<string, string> voucherData = new Dictionary<string, string>();
                                    voucherData.Add("Truename", _memberInfo.Truename); //持卡人
                                    voucherData.Add("OrderId", "");//平台交易流水号
                                    voucherData.Add("AddTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));//交易时间：Now
                                    voucherData.Add("PayStatus", "支付成功");//交易状态
                                    voucherData.Add("CardNum", _memberInfo.CardNum);//会员卡号
                                    voucherData.Add("Amount", _money);//交易总额
                                    voucherData.Add("DiscInfo", "会员折扣" + discountResult.Data.Discountrate + "折");// 优惠信息
                                    voucherData.Add("YuEAmount", YueAmount.ToString());//余额
                                    voucherData.Add("Money", "0");//积分余额
                                    voucherData.Add("MobileMoney", "0");//优惠券余额
                                    voucherData.Add("BalMoney", YueAmount.ToString());//优惠券余额
                                    voucherData.Add("DiscAmount", discountResult.Data.ActualPrice.ToString());//折扣后金额
                                    voucherData.Add("PayTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));//交易时间：Now
                                    voucherData.Add("Remarks", "");//备注信息
                                    // Printed on the worker thread before the result view is
                                    // hidden.
                                    _memberService.PrintVoucher(MemberTransTypeEnum.消费, voucherData);

                                    // Called through Invoke directly rather than InvokeAction, so
                                    // an exception here is not swallowed: it faults the task, and
                                    // the fault continuation logs it and unlocks the box.
                                    Invoke(new Action(() =>
                                    {
                                        _resultHide();
                                    }));
                                    LFMessageBox.Show("提示：消费成功！", "提示", true);
                                }
                                else
                                {
                                    // A refused charge unlocks the box and keeps the input, and
                                    // the early return skips the host's enter delegate.
                                    InvokeAction(() =>
                                    {
                                        txtBarCode.ReadOnly = false;
                                        lblPayTypeResultDescription.Text = "付款失败！";
                                    });
                                    return;
                                }

                                // Runs after a successful payment; a refused one returned above.
                                if (this != null && !this.IsDisposed)
                                    Invoke(new Action(() =>
                                    {
                                        _resultEnter();
                                    }));
                            }
                        }
                        else
                        {
                            // Reached when the single list entry is null; treated like invalid
                            // input.
                            InvokeAction(() =>
                            {
                                txtBarCode.ReadOnly = false;
                                e.SuppressKeyPress = true;
                                txtBarCode.Text = string.Empty;
                                lblPayTypeResultDescription.Text = "输入正确的卡号/手机号/姓名";
                            });
                        }
                    }).ContinueWith(t =>
                    {
                        // Reading Exception marks a fault as observed. Under .NET Framework 4.0 an
                        // unobserved task exception is rethrown when the task is finalized, which
                        // ends the process. The fault is logged and the box unlocked for a retry.
                        LogUtil.ErrorLog("会员付款异常", t.Exception);
                        // The input text is left as typed, so the cashier can retry without
                        // rescanning.
                        InvokeAction(() =>
                        {
                            txtBarCode.ReadOnly = false;
                            lblPayTypeResultDescription.Text = "付款出错，请重试！";
                        });
                    }, TaskContinuationOptions.OnlyOnFaulted).ContinueWith(t =>
                    {
                        // Here t is the fault continuation, which is cancelled when the work task
                        // succeeds. It is disposed after either outcome.
                        t.Dispose();
                    });
                }
                else
                {
                    // An empty box is reset with a prompt, and no task is started.
                    txtBarCode.ReadOnly = false;
                    e.SuppressKeyPress = true;
                    txtBarCode.Text = string.Empty;
                    lblPayTypeResultDescription.Text = "条码不符合,请重新扫描/输入";
                }
            }
        }


        /// <summary>
        /// 按输入的会员条码付款
        /// </summary>
        public void paycode()
        {

            // Same busy guard as ScanCode. This method runs the same lookup-and-pay flow as the
            // Return/Tab path, without a key event to suppress and without Escape handling.
            if (txtBarCode.ReadOnly)
            {
                return;
            }
             {
                string barCode = txtBarCode.Text;
                bool canPay = false;
                if (!string.IsNullOrEmpty(barCode))
                {
                    txtBarCode.ReadOnly = true;
                    lblPayTypeResultDescription.Text = "正在获取用户信息..";
                    Task.Factory.StartNew(() =>
                    {
                        // Same lookup as in ScanCode. Every failure path below unlocks the box so
                        // that paycode or a key press can try again.
                        ResultModel<MemberInfoList> rspModel = _memberService.GetMemberList(_page, "", barCode.Trim());
                        if (rspModel.Result != ResultCode.成功 || rspModel.Data.List == null)
                        {
                            InvokeAction(() =>
                            {
                                txtBarCode.ReadOnly = false;
                                txtBarCode.Text = string.Empty;
                                lblPayTypeResultDescription.Text = rspModel.Message;
                            });
                            return;
                        }
                        if (rspModel.Data.List.Count < 1)
                        {
                            InvokeAction(() =>
                            {
                                txtBarCode.ReadOnly = false;
                                txtBarCode.Text = string.Empty;
                                lblPayTypeResultDescription.Text = "找不到该会员，请重新输入";
                            });
                            return;
                        }
                        if (rspModel.Data.List.Count > 1)
                        {
                            InvokeAction(() =>
                            {
                                txtBarCode.ReadOnly = false;
                                txtBarCode.Text = string.Empty;
                                lblPayTypeResultDescription.Text = "输入正确的卡号/手机号/姓名";
                            });
                            return;
                        }
                        decimal YueAmount = 0;
                        // Only a result with exactly one entry reaches this point; the entry is
                        // replaced by the full record when GetMemberDetail succeeds.
                        _memberInfo = rspModel.Data.List[0];
                        if (_memberInfo != null)
                        {
                            var memberInfoDetail = _memberService.GetMemberDetail(_memberInfo.CardNum);
                            if (memberInfoDetail.Result == ResultCode.成功)
                            {
                                _memberInfo = memberInfoDetail.Data;
                            }
                            else
                            {
                                InvokeAction(() =>
                                {
                                    txtBarCode.ReadOnly = false;
                                    lblPayTypeResultDescription.Text = "获取用户信息出错，请重试！";
                                });
                                return;
                            }

                            #region 优惠券
                            var discountResult = _memberService.MemcComputeDiscount(_memberInfo.Id, Convert.ToDecimal(_money));
                            // Own money plus free money minus the discounted price; the check
                            // below lets a remainder of 0 through.
                            YueAmount = _memberInfo.Money + _memberInfo.Freemoney - Convert.ToDecimal(discountResult.Data.ActualPrice);
                            #endregion

                            if (YueAmount < 0)
                            {
                                InvokeAction(() =>
                                {
                                    txtBarCode.ReadOnly = false;
                                    txtBarCode.Text = string.Empty;
                                    lblPayTypeResultDescription.Text = "余额不足！";
                                });
                                return;
                            }


                            if (_memberInfo.Nopwd == 0)
                            {
                                #region 验证密码
                                // Blocks this worker until the password dialog closes. A failure
                                // leaves canPay false and skips the charge.
                                if (ShowPayOrderSecretFrm(1))
                                {
                                    canPay = true;
                                }
                                else
                                {
                                    InvokeAction(() =>
                                    {
                                        txtBarCode.ReadOnly = false;
                                        lblPayTypeResultDescription.Text = "密码验证失败！";
                                    });
                                }
                                #endregion
                            }
                            else
                            {
                                canPay = true;
                            }

                            if (canPay)
                            {
                                string orderMerch = "xf" + DateTime.Now.ToString("yyyyMMddHHmmss");
                                InvokeAction(() =>
                                {
                                    txtBarCode.ReadOnly = true;
                                    lblPayTypeResultDescription.Text = "正在验证付款..";
                                });
                                // Same charge call as in ScanCode, so a non-numeric CardId or
                                // amount string throws and goes to the fault continuation.
                                bool res = _memberService.PayOrder(_memberInfo.Id,
                                        Convert.ToDecimal(_money), 0,
                                        Convert.ToDecimal(discountResult.Data.ActualPrice),
                                        Convert.ToDecimal(discountResult.Data.ActualPrice), 0, orderMerch, Int32.Parse(_memberInfo.CardId),
                                        "", 0, PayTypeEnum.现金, "");
                                if (res)
                                {
                                    InvokeAction(() =>
                                    {
                                        IsLockEnter = false;
                                        txtBarCode.ReadOnly = true;
                                        lblPayTypeResultDescription.Text = "付款成功！";
                                    });

                                    Dictionary<string, string> voucherData = new Dictionary<string, string>();
                                    voucherData.Add("Truename", _memberInfo.Truename); //持卡人
                                    voucherData.Add("OrderId", "");//平台交易流水号
                                    voucherData.Add("AddTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));//交易时间：Now
                                    voucherData.Add("PayStatus", "支付成功");//交易状态
                                    voucherData.Add("CardNum", _memberInfo.CardNum);//会员卡号
                                    voucherData.Add("Amount", _money);//交易总额
                                    voucherData.Add("DiscInfo", "会员折扣" + discountResult.Data.Discountrate + "折");// 优惠信息
                                    voucherData.Add("YuEAmount", YueAmount.ToString());//余额
                                    voucherData.Add("Money", "0");//积分余额
                                    voucherData.Add("MobileMoney", "0");//优惠券余额
                                    voucherData.Add("BalMoney", YueAmount.ToString());//优惠券余额
                                    voucherData.Add("DiscAmount", discountResult.Data.ActualPrice.ToString());//折扣后金额
                                    voucherData.Add("PayTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));//交易时间：Now
                                    voucherData.Add("Remarks", "");//备注信息
                                    _memberService.PrintVoucher(MemberTransTypeEnum.消费, voucherData);

                                    // Hides the result view before the success message and before
                                    // calling the host's enter delegate below.
                                    Invoke(new Action(() =>
                                    {
                                        _resultHide();
                                    }));
                                    LFMessageBox.Show("提示：消费成功！", "提示", true);
                                }
                                else
                                {
                                    InvokeAction(() =>
                                    {
                                        txtBarCode.ReadOnly = false;
                                        lblPayTypeResultDescription.Text = "付款失败！";
                                    });
                                    return;
                                }

                                if (this != null && !this.IsDisposed)
                                    Invoke(new Action(() =>
                                    {
                                        _resultEnter();
                                    }));
                            }
                        }
                        else
                        {
                            InvokeAction(() =>
                            {
                                txtBarCode.ReadOnly = false;
                                txtBarCode.Text = string.Empty;
                                lblPayTypeResultDescription.Text = "输入正确的卡号/手机号/姓名";
                            });
                        }
                    }).ContinueWith(t =>
                    {
                        // On a fault the box is unlocked but the text isn't cleared, the same as
                        // in the key-driven path.
                        LogUtil.ErrorLog("会员付款异常", t.Exception);
                        InvokeAction(() =>
                        {
                            txtBarCode.ReadOnly = false;
                            lblPayTypeResultDescription.Text = "付款出错，请重试！";
                        });
                    }, TaskContinuationOptions.OnlyOnFaulted).ContinueWith(t =>
                    {
                        // Disposes the fault continuation whether it ran or was cancelled.
                        t.Dispose();
                    });
                }
                else
                {
                    txtBarCode.ReadOnly = false;
                    txtBarCode.Text = string.Empty;
                    lblPayTypeResultDescription.Text = "条码不符合,请重新扫描/输入";
                }
            }
        }

        /// <summary>
        /// 获取会员付款密码
        /// </summary>
        /// <returns>返回结果</returns>
        private bool ShowPayOrderSecretFrm(int showOnMonitor)
        {
            // showOnMonitor is an index into Screen.AllScreens. An index past the last screen
            // falls back to 0, so with one screen the call with 1 uses the primary screen.
            var screens = Screen.AllScreens;
            if (showOnMonitor >= screens.Length)
                showOnMonitor = 0;

            // The dialog gets the member service and the current _memberInfo, so it checks the
            // password of the member found by the last lookup.
            var payOrderSecFrm = new PayOrderSecretFrm(_memberService, _memberInfo) { TopMost = true };
            // Manual placement only when more than one screen exists. Example: a target screen
            // with Left 1920 and Width 1920 and a form 400 wide gives X = 1920 + (1920 - 400) / 2
            // = 2680, which centres it horizontally.
            if (screens.Length > 1)
            {
                payOrderSecFrm.StartPosition = FormStartPosition.Manual;
                payOrderSecFrm.Location = new System.Drawing.Point(screens[showOnMonitor].Bounds.Left + (screens[showOnMonitor].Bounds.Width - payOrderSecFrm.Width) / 2, 
                                screens[showOnMonitor].Bounds.Top + (screens[showOnMonitor].Bounds.Height - payOrderSecFrm.Height) / 2);
            }
            // Stays No when InvokeAction skips the call because the control is disposed, or when
            // ShowDialog throws (the exception is logged), so both cases count as a failed check.
            DialogResult res = DialogResult.No;
            InvokeAction(() =>
            {
                // Invoke is synchronous, so the worker waits here until the modal dialog is closed
                // and disposed on the UI thread.
                res = payOrderSecFrm.ShowDialog(this);
                payOrderSecFrm.Dispose();
            });

            return res == DialogResult.OK;
        }

        #region 重写事件

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The key handler is attached on load. ColorService.Instance is a shared singleton,
            // and it keeps this control as a subscriber until Dispose.
            this.txtBarCode.KeyDown += ScanCode;
            ColorService.Instance.OnAppColorChanged += Instance_OnAppColorChanged;
        }
        #endregion

        #region 公共窗体方法
        /// <summary>
        /// 初始化方法
        /// </summary>
        /// <param name="memberService">会员服务</param>
        /// <param name="resultEnter">回车的委托</param>
        /// <param name="styleAction">样式事件</param>
        /// <param name="resultHide">隐藏的委托</param>
        public void Init(IMemberService memberService, MemberPayChannelControl.ResultEnter resultEnter,
            Dictionary<string, Action> styleAction, MemberPayChannelControl.ResultHide resultHide)
        {
            // InitEvent must run before the copies below, because it creates the dictionaries they
            // write into. Calling Init again resets every style action to the no-op default first.
            InitStyle();
            InitEvent();
            _memberService = memberService;
            _resultEnter = resultEnter;
            _resultHide = resultHide;
            // Only the four keys "lockEnterStyle", "unLockEnterStyle", "lockEscStyle" and
            // "unLockEscStyle" are read. A missing key keeps that action as a no-op, and other
            // keys are ignored.
            if (styleAction != null)
            {
                if (styleAction.ContainsKey("lockEnterStyle"))
                {
                    _enterStyleAction["lock"] = styleAction["lockEnterStyle"];
                }
                if (styleAction.ContainsKey("unLockEnterStyle"))
                {
                    _enterStyleAction["unlock"] = styleAction["unLockEnterStyle"];
                }
                if (styleAction.ContainsKey("lockEscStyle"))
                {
                    _escStyleAction["lock"] = styleAction["lockEscStyle"];
                }
                if (styleAction.ContainsKey("unLockEscStyle"))
                {
                    _escStyleAction["unlock"] = styleAction["unLockEscStyle"];
                }
            }
        }

        /// <summary>
        /// 激活事件
        /// </summary>
        public void Active(string money)
        {
            InitStyle();
            // Stored as given and converted to decimal only when a payment runs, so a bad amount
            // surfaces then as a task fault.
            _money = money;
            // Reopens the box even after a successful payment left it read-only, then clears and
            // focuses it for the next scan.
            txtBarCode.ReadOnly = false;
            txtBarCode.BringToFront();
            txtBarCode.Text = string.Empty;
            txtBarCode.Focus();
            IsLockEnter = false;
            IsLockEsc = false;
            // With this set, a later Esc returns 1 at once unless Esc is locked.
            _isCancelBarCodePay = true;
        }

        /// <summary>
        /// 保存支付
        /// </summary>
        public int Enter()
        {
            // An Escape in ScanCode bypasses the lock and empty-text checks. Otherwise a locked
            // Enter or an empty box returns 0.
            if (!isEscKey)
            {
                if (_isLockEnter || string.IsNullOrEmpty(txtBarCode.Text))
                {
                    return 0;
                }
            }
            // On success both lock styles are released and the Escape marker is cleared, so the
            // next Enter runs the normal checks again.
            IsLockEnter = false;
            IsLockEsc = false;
            isEscKey = false;
            return 1;
        }

        /// <summary>
        /// 取消支付
        /// </summary>
        public int Esc()
        {
            // A locked Esc always returns 0, which includes the state set by the cancel branch
            // below.
            if (_isLockEsc)
            {
                return 0;
            }
            // While the flag is false, the first Esc only sets it, shows the cancelling text and
            // locks Esc, then returns 0. A later Esc keeps returning 0 until something unlocks it.
            if (!_isCancelBarCodePay)
            {
                _isCancelBarCodePay = true;
                lblPayTypeResultDescription.Text = "正在取消付款中...";
                IsLockEsc = true;
                return 0;
            }
            IsLockEnter = false;
            IsLockEsc = false;
            return 1;
        }
        #endregion

        #region 控件颜色初始化

        private void InitControlColor()
        {
            // Picks the scan background image for the three known themes; any other ColorType
            // leaves the current image unchanged.
            if (ColorService.Instance.ColorType == ColorType.蓝色)
                pbPayTypeResult.Image = ImagesContainer.GetImage("blue.scan_bg.jpg");
            else if (ColorService.Instance.ColorType == ColorType.橙色)
                pbPayTypeResult.Image = ImagesContainer.GetImage("orange.scan_bg.jpg");
            else if (ColorService.Instance.ColorType == ColorType.绿色)
                pbPayTypeResult.Image = ImagesContainer.GetImage("green.scan_bg.jpg");
        }
        #endregion

        #region 事件处理方法

        /// <summary>
        /// APP颜色设置改变事件
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">事件参数</param>
        void Instance_OnAppColorChanged(object sender, EventArgs e)
        {
            // Raised by the shared ColorService; it re-applies the theme image through the same
            // method InitStyle uses.
            InitControlColor();
        }

        /// <summary>
        /// 委托具体事件
        /// </summary>
        /// <param name="action">具体事件</param>
        private void InvokeAction(Action action)
        {
            // Runs the action synchronously on the UI thread and logs any exception instead of
            // rethrowing it. A disposed control makes the call a no-op, so callers must not rely
            // on the action having run.
            if (this != null && !this.IsDisposed)
                try
                {
                    this.Invoke(action);
                }
                catch (Exception ex)
                {
                    LogUtil.ErrorLog("", ex);
                }
        }
        #endregion

        #region 组件设计器生成的代码

        private IContainer components = null;
        private Panel plPayTypeResultContainer;
        private Label lblPayTypeResultDescription;
        private ScanCodeTextBoxEx txtBarCode;
        private PictureBox pbPayTypeResult;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Unsubscribed even when disposing is false, so the shared singleton's event drops its
            // reference to this control.
            ColorService.Instance.OnAppColorChanged -= Instance_OnAppColorChanged;
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.plPayTypeResultContainer = new Panel();
            this.lblPayTypeResultDescription = new Label();
            this.txtBarCode = new ScanCodeTextBoxEx();
            this.pbPayTypeResult = new PictureBox();
            this.plPayTypeResultContainer.SuspendLayout();
            ((ISupportInitialize)(this.pbPayTypeResult)).BeginInit();
            this.SuspendLayout();
            // 
            // plPayTypeResultContainer
            // 
            this.plPayTypeResultContainer.Controls.Add(this.lblPayTypeResultDescription);
            this.plPayTypeResultContainer.Controls.Add(this.txtBarCode);
            this.plPayTypeResultContainer.Controls.Add(this.pbPayTypeResult);
            this.plPayTypeResultContainer.Location = new Point(0, 0);
            this.plPayTypeResultContainer.Name = "plPayTypeResultContainer";
            this.plPayTypeResultContainer.Size = new Size(290, 340);
            this.plPayTypeResultContainer.TabIndex = 9;
            // 
            // lblPayTypeResultDescription
            // 
            this.lblPayTypeResultDescription.BackColor = Color.Transparent;
            this.lblPayTypeResultDescription.Font = new Font("微软雅黑", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lblPayTypeResultDescription.Location = new Point(5, 290);
            this.lblPayTypeResultDescription.Name = "lblPayTypeResultDescription";
            this.lblPayTypeResultDescription.Size = new Size(280, 42);
            this.lblPayTypeResultDescription.TabIndex = 4;
            this.lblPayTypeResultDescription.Text = "请扫描/手动输入用户付款码";
            this.lblPayTypeResultDescription.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // txtBarCode
            // 
            this.txtBarCode.BorderStyle = BorderStyle.None;
            this.txtBarCode.Font = new Font("微软雅黑", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.txtBarCode.Location = new Point(41, 70);
            this.txtBarCode.Multiline = true;
            this.txtBarCode.Name = "txtBarCode";
            this.txtBarCode.Size = new Size(210, 163);
            this.txtBarCode.TabIndex = 5;
            // 
            // pbPayTypeResult
            // 
            this.pbPayTypeResult.BackColor = Color.Transparent;
            this.pbPayTypeResult.Location = new Point(30, 20);
            this.pbPayTypeResult.Name = "pbPayTypeResult";
            this.pbPayTypeResult.Size = new Size(231, 264);
            this.pbPayTypeResult.TabIndex = 3;
            this.pbPayTypeResult.TabStop = false;
            // 
            // uc_MemberScanCode
            // 
            this.AutoScaleDimensions = new SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(248, 248, 248);
            this.Controls.Add(this.plPayTypeResultContainer);
            this.DoubleBuffered = true;
            this.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = "uc_MemberScanCode";
            this.Size = new Size(290, 340);
            this.plPayTypeResultContainer.ResumeLayout(false);
            this.plPayTypeResultContainer.PerformLayout();
            ((ISupportInitialize)(this.pbPayTypeResult)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
