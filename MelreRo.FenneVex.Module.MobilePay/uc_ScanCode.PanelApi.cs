/*
 * A WinForms control that takes a customer's payment code at checkout and drives the Enter and Esc
 * keys through lock flags. Init stores the cash service, the result callback and optional lock and
 * unlock style actions. Active resets the code box for a new amount and tells the customer-facing
 * form to switch. Enter and Esc return 1 when the key should go on to the host and 0 when it is
 * swallowed. Helpers set prompt text and images, paint the merchant's payment logos, and post the
 * order id to the first plugin holder's "cash" form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.PluginApi;
using MelreRo.FenneVex.Resources;

namespace MelreRo.FenneVex.Module.MobilePay
{
    /// <summary>
    /// 扫码控件
    /// </summary>
    public partial class uc_ScanCode : UserControl
    {
        #region Public Methods

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="cashService"></param>
        /// <param name="resultEnter"></param>
        /// <param name="styleAction"></param>
        public void Init(ICashService cashService, PayChannelControl.ResultEnter resultEnter, Dictionary<string, Action> styleAction)
        {
            // Style and event setup run before the services are stored. Active later repeats
            // InitStyle but not InitEvent.
            InitStyle();
            InitEvent();

            _cashService = cashService;
            _resultEnter = resultEnter;

            // A null dictionary, or a missing key, leaves the existing entries of
            // _enterStyleAction and _escStyleAction unchanged. Caller keys such as
            // "lockEnterStyle" are stored under the short keys "lock" and "unlock".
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
        /// 激活
        /// </summary>
        public void Active(string money)
        {
            // The style is reset each time the control is activated, because an earlier payment
            // may have left a result image or text behind.
            InitStyle();
            _money = money;

            //开启输入框
            txtBarCode.ReadOnly = false;
            // Bringing the box above pbPayTypeResult makes it visible and able to take the scanned
            // code; SendBarCodeToBack reverses this.
            txtBarCode.BringToFront();
            txtBarCode.Text = string.Empty;
            txtBarCode.Focus();

            // Enter starts locked so it can't close the control before a code arrives, while Esc
            // stays open so the cashier can back out.
            IsLockEnter = true;
            IsLockEsc = false;

            // The result from an earlier order is cleared, so NotifyMainForm can't post a stale
            // order id.
            _resultOrderItem = null;

            // True means no payment is in progress, so the first Esc closes the control at once
            // instead of starting a cancel.
            _isCancelBarCodePay = true;
            //存入内存
            GlobalCacheService.Instance.TemporaryObject = string.Format("{0},", _money);
            // Action code 1 is sent here, and Esc sends 0 when it returns to the main screen.
            _cashService.NotifyCustomerFormAction(_mainHandle, 1);
        }

        /// <summary>
        /// Enter按键事件
        /// </summary>
        public int Enter()
        {
            if (_isLockEnter)
            {
                return 0;
            }

            // One-shot guard: the first Enter after the sleep-wait lock only clears the flag and
            // returns 0, so a second Enter is needed to proceed.
            if (_isSleepWaitLock)
            {
                _isSleepWaitLock = false;
                return 0;
            }

            // Both locks are released before returning 1, so the control is left unlocked for the
            // host.
            IsLockEnter = false;
            IsLockEsc = false;
            return 1;
        }

        /// <summary>
        /// Esc按键事件
        /// </summary>
        public int Esc()
        {
            if (_isLockEsc)
            {
                return 0;
            }

            // While a payment is in progress, the first Esc only asks for a cancel and locks Esc
            // so that repeated presses return 0. The control stays open until something unlocks
            // Esc again.
            if (!_isCancelBarCodePay)
            {
                _isCancelBarCodePay = true;
                lblPayTypeResultDescription.Text = "正在取消付款中...";

                IsLockEsc = true;
                return 0;
            }

            IsLockEnter = false;
            IsLockEsc = false;

            //切到主界面
            _cashService.NotifyCustomerFormAction(_mainHandle, 0);
            return 1;
        }

        #endregion Public Methods

        #region Private Methods

        #region 皮肤切换方法

        /// <summary>
        /// 根据皮肤色系换背景
        /// </summary>
        private void InitControlColor()
        {
            if (ColorService.Instance.ColorType == ColorType.蓝色)
            {
                this.pbPayTypeResult.Image = ImagesContainer.GetImage("blue.scan_bg.jpg");
            }
            else if (ColorService.Instance.ColorType == ColorType.橙色)
            {
                this.pbPayTypeResult.Image = ImagesContainer.GetImage("orange.scan_bg.jpg");
            }
            else if (ColorService.Instance.ColorType == ColorType.绿色)
            {
                this.pbPayTypeResult.Image = ImagesContainer.GetImage("green.scan_bg.jpg");
            }
        }

        /// <summary>
        /// 皮肤色系改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Instance_OnAppColorChanged(object sender, EventArgs e)
        {
            InitControlColor();
        }

        #endregion 皮肤切换方法

        /// <summary>
        /// 绘制支付方式
        /// </summary>
        /// <param name="e"></param>
        private void PaintPayLogs(PaintEventArgs e)
        {
            try
            {
                // Each comma-separated entry counts as enabled when it contains both the channel
                // name and the character "1" anywhere in it.
                var payTypes = GlobalCacheService.Instance.CommercialPayList.ToString().Split(',');

                bool isShowWechat = payTypes.Where(w => w.Contains("wxpay")).Where(t => t.Contains("1")).Count() > 0;
                bool isShowAliPay = payTypes.Where(w => w.Contains("alipay")).Where(t => t.Contains("1")).Count() > 0;
                bool isShowBdPay = payTypes.Where(w => w.Contains("bdpay")).Where(t => t.Contains("1")).Count() > 0;
                bool isShowBestPay = payTypes.Where(w => w.Contains("best")).Where(t => t.Contains("1")).Count() > 0;

                //扫码支付
                if (isShowWechat)
                    e.Graphics.DrawImage(ImagesContainer.GetImage("paytype_wechat.png"), new Point(90, 1));//改图
                else
                    e.Graphics.DrawImage(ImagesContainer.GetImage("paytype_wechat_gray.png"), new Point(90, 1));//改图

                // Logos are drawn 22 px apart at x = 90, 112, 134 and 156 on row y = 1, in colour
                // when the channel is enabled and grey when it is not.
                if (isShowAliPay)
                    e.Graphics.DrawImage(ImagesContainer.GetImage("paytype_ali.png"), new Point(112, 1));//改图
                else
                    e.Graphics.DrawImage(ImagesContainer.GetImage("paytype_ali_gray.png"), new Point(112, 1));//改图

                if (isShowBdPay)
                    e.Graphics.DrawImage(ImagesContainer.GetImage("paytype_bd.png"), new Point(134, 1));//改图
                else
                    e.Graphics.DrawImage(ImagesContainer.GetImage("paytype_bd_gray.png"), new Point(134, 1));//改图

                if (isShowBestPay)
                    e.Graphics.DrawImage(ImagesContainer.GetImage("paytype_yi.png"), new Point(156, 1));
                else
                    e.Graphics.DrawImage(ImagesContainer.GetImage("paytype_yi_gray.png"), new Point(156, 1));
            }
            catch (Exception ex)
            {
                // An error is logged and not rethrown, so painting carries on, but logos after the
                // failing one are skipped.
                LogUtil.ErrorLog("商家可支付方式LOGO显现错误", ex);
            }
        }

        /// <summary>
        /// 隐藏输入框
        /// </summary>
        private void SendBarCodeToBack()
        {
            txtBarCode.SendToBack();
        }

        /// <summary>
        /// 通知主界面
        /// </summary>
        private void NotifyMainForm()
        {
            // The handle stays Zero when there is no plugin holder or no "cash" form, and then
            // nothing is posted.
            IntPtr formHandle = IntPtr.Zero;

            //获取主收银Handle
            foreach (Form frm in System.Windows.Forms.Application.OpenForms)
            {
                // Only the first IPluginFormHolder is checked, because the outer break ends the
                // search whether or not a "cash" form was found.
                if (frm is IPluginFormHolder)
                {
                    Dictionary<string, BaseForm> forms = (frm as IPluginFormHolder).GetPluginForms();
                    if (forms == null || forms.Count <= 0)
                    {
                        break;
                    }

                    foreach (string key in forms.Keys)
                    {
                        // Matching is case-insensitive, so "Cash" and "CASH" also match.
                        if (key.ToLower() == "cash")
                        {
                            BaseForm form = forms[key];
                            formHandle = form.Handle;
                            break;
                        }
                    }
                    break;
                }
            }

            //通知主界面改单
            if (formHandle != IntPtr.Zero)
            {
                //生成成功商家订单号
                IntPtr orderIdPtr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(_resultOrderItem.OrderId);
                // The order id is copied into an unmanaged ANSI string and its address is passed
                // as an int. Code 0 reports the order result and code 1 asks for printing, and
                // both use the same pointer.
                _cashService.NotifyCashResult(formHandle, 0, orderIdPtr.ToInt32());
                //通知打印结果
                if (_resultOrderItem.IsPrint)
                {
                    _cashService.NotifyCashResult(formHandle, 1, orderIdPtr.ToInt32());
                }
            }
        }

        /// <summary>
        /// 通知主收银界面付款结果
        /// </summary>
        private void NotifyCashForm()
        {
            NotifyMainForm();
        }

        /// <summary>
        /// 扫描枪扫描成功提示
        /// </summary>
        private void ScanSuccessPrompt()
        {
            // Esc is unlocked here so the cashier can cancel while the payment is being verified.
            IsLockEsc = false;
            lblPayTypeResultDescription.Text = "扫描成功,正在验证付款(Esc取消验证)";
        }

        /// <summary>
        /// 取消订单付款成功提示文本
        /// </summary>
        private void CancelResultSuccess()
        {
            // The text promises a close after 5 seconds or on Enter, which relies on Enter not
            // being locked at this point.
            lblPayTypeResultDescription.Text = "取消订单付款成功,5秒后自动关闭,按[Enter]直接关闭";
            pbPayTypeResult.Image = ImagesContainer.GetImage("icon_tipcancel.png");
        }

        /// <summary>
        /// 订单付款失败提示
        /// </summary>
        private void FaildOrderPayResultPrompt()
        {
            // The failure reason is fixed rather than taken from a response, so every failure
            // shows the same message.
            lblPayTypeResultDescription.Text = string.Format("付款失败:{0}.\r\n5秒后自动关闭,按[Enter]直接关闭", "请求支付失败！");//改图
            pbPayTypeResult.Image = ImagesContainer.GetImage("icon_tiperror.png");
        }

        /// <summary>
        /// 发送回结果
        /// </summary>
        private void SendResult()
        {
            // This is the callback stored by Init, so Init must run before any result is sent.
            _resultEnter();
        }

        #endregion Private Methods

        #region Designer generated code

        /// <summary>
        /// Designer components are disposed only on an explicit dispose, not when the finalizer
        /// runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Controls added earlier sit higher in the z-order, so txtBarCode starts above
        /// pbPayTypeResult. The label at y = 290 and the logo panel at y = 311 lie below the image,
        /// which spans y = 20 to 284.
        /// </summary>
        private void InitializeComponent()
        {
            plPayTypeResultContainer = new Panel();
            pnlPaySupport = new Panel();
            lblPayTypeResultDescription = new Label();
            pbPayTypeResult = new PictureBox();
            txtBarCode = new ScanCodeTextBoxEx();
            plPayTypeResultContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pbPayTypeResult).BeginInit();
            SuspendLayout();
            // 
            // plPayTypeResultContainer
            // 
            plPayTypeResultContainer.Controls.Add(pnlPaySupport);
            plPayTypeResultContainer.Controls.Add(lblPayTypeResultDescription);
            plPayTypeResultContainer.Controls.Add(txtBarCode);
            plPayTypeResultContainer.Controls.Add(pbPayTypeResult);
            plPayTypeResultContainer.Location = new System.Drawing.Point(0, 0);//改图
            plPayTypeResultContainer.Name = "plPayTypeResultContainer";
            plPayTypeResultContainer.Size = new System.Drawing.Size(290, 340);//改图
            plPayTypeResultContainer.TabIndex = 9;
            // 
            // pnlPaySupport
            // 
            pnlPaySupport.BackColor = System.Drawing.Color.Transparent;
            pnlPaySupport.Location = new System.Drawing.Point(12, 311);//改图
            pnlPaySupport.Name = "pnlPaySupport";
            pnlPaySupport.Size = new System.Drawing.Size(262, 25);//改图
            pnlPaySupport.TabIndex = 6;
            // 
            // lblPayTypeResultDescription
            // 
            lblPayTypeResultDescription.BackColor = System.Drawing.Color.Transparent;
            lblPayTypeResultDescription.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            lblPayTypeResultDescription.Location = new System.Drawing.Point(5, 290);//改图
            lblPayTypeResultDescription.Name = "lblPayTypeResultDescription";
            lblPayTypeResultDescription.Size = new System.Drawing.Size(280, 22);//改图
            lblPayTypeResultDescription.TabIndex = 4;
            lblPayTypeResultDescription.Text = "请扫描/手动输入用户付款码";
            lblPayTypeResultDescription.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pbPayTypeResult
            // 
            //改图
            pbPayTypeResult.BackColor = System.Drawing.Color.Transparent;
            pbPayTypeResult.Location = new System.Drawing.Point(30, 20);
            pbPayTypeResult.Name = "pbPayTypeResult";
            pbPayTypeResult.Size = new System.Drawing.Size(231, 264);
            pbPayTypeResult.TabIndex = 3;
            pbPayTypeResult.TabStop = false;
            // 
            // txtBarCode
            // 
            //改图
            txtBarCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtBarCode.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            txtBarCode.Location = new System.Drawing.Point(41, 70);
            txtBarCode.Multiline = true;
            txtBarCode.Name = "txtBarCode";
            txtBarCode.Size = new System.Drawing.Size(210, 163);
            txtBarCode.TabIndex = 5;
            // 
            // uc_ScanCode
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.FromArgb(248,248,248);//改图
            Controls.Add(plPayTypeResultContainer);
            DoubleBuffered = true;
            Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            Margin = new Padding(3, 4, 3, 4);
            Name = "uc_ScanCode";
            Size = new System.Drawing.Size(290, 340);
            plPayTypeResultContainer.ResumeLayout(false);
            plPayTypeResultContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pbPayTypeResult).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
