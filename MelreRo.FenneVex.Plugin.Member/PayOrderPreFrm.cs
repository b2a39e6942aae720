/*
 * Settles a member purchase from the member's balance. OK validates the amount and runs PayOrder
 * on a worker task. PayOrder gets the discounted price from the server, checks the local balance,
 * asks for the payment password when required, records the payment, prints a voucher and closes
 * the dialog. Every UI update from the worker goes through InvokeAction. Each failing step shows a
 * message and returns false, so the click handler re-enables the button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Module.MobilePay;
using MelreRo.FenneVex.PluginApi;

namespace MelreRo.FenneVex.Plugin.Member
{
    /// <summary>
    /// 会员消费窗口：消费金额 → 会员折扣 → 有密码时验证支付密码 → 余额扣款 → 打印会员凭证
    /// </summary>
    public partial class PayOrderPreFrm : Form
    {
        #region Fields...
        private IMemberService _memberService;
        private MemberInfo _memberInfo;
        #endregion

        #region Constructors...
        /// <summary>
        /// 构造方法
        /// </summary>
        public PayOrderPreFrm(IAppContext appContext, IMemberService memberService, MemberInfo memberInfo)
        {
            InitializeComponent();
            _memberService = memberService;
            _memberInfo = memberInfo;
            // 详情里的会员没有查到时，提示后关闭，不请求服务器
            if (memberInfo == null)
            {
                // Without a member the dialog closes on Load and the Click handler is never
                // attached.
                this.Load += (sender, e) => { LFMessageBox.Show("提示：请先查询会员！", "提示"); Close(); };
                return;
            }
            lblMemberInfo.Text = string.Format("会员：{0}  卡号：{1}\r\n余额：{2}  赠送余额：{3}", memberInfo.Truename, memberInfo.CardNum,
                memberInfo.Money.ToString("f2"), memberInfo.Freemoney.ToString("f2"));
            btnOk.Click += btnOk_Click;
        }
        #endregion

        #region Events...
        private void btnOk_Click(object sender, EventArgs e)
        {
            decimal money;
            // Zero, negatives and unparsable text such as "0" or "abc" are rejected before any
            // server call.
            if (!decimal.TryParse(txtMoney.Text.Trim(), out money) || money <= 0)
            {
                LFMessageBox.Show("提示：请输入正确的消费金额！", "提示");
                txtMoney.Focus();
                return;
            }
            btnOk.Enabled = false;
            Task.Factory.StartNew(() =>
            {
                if (!PayOrder(money))
                {
                    // Only the false path re-enables the button; on success the dialog is closing,
                    // so the button is left disabled.
                    InvokeAction(() => btnOk.Enabled = true);
                }
            }).ContinueWith((t) =>
            {
                // Reading Exception marks a worker fault as observed, for example one thrown by
                // Int32.Parse in PayOrder; no message is shown for it.
                var ex = t.Exception;
            }, TaskContinuationOptions.OnlyOnFaulted);
        }
        #endregion

        #region Data Methods...
        /// <summary>
        /// 计算折扣并扣款，成功后打印凭证并关闭窗口；失败时提示并返回 false
        /// </summary>
        private bool PayOrder(decimal money)
        {
            // This runs on the worker thread, so service calls happen directly and every UI access
            // is wrapped in InvokeAction.
            var discount = _memberService.MemcComputeDiscount(_memberInfo.Id, money);
            if (discount.Result != ResultCode.成功)
            {
                InvokeAction(() => LFMessageBox.Show(discount.Message, "提示"));
                return false;
            }
            decimal actualPrice = Convert.ToDecimal(discount.Data.ActualPrice);
            // 扣款后的余额（充值余额 + 赠送余额 - 折后金额）
            decimal balance = _memberInfo.Money + _memberInfo.Freemoney - actualPrice;
            // The discount line is shown even when the balance check below fails, so the cashier
            // sees the price that was refused.
            InvokeAction(() => lblPayInfo.Text = string.Format("会员折扣{0}折，应付：{1}", discount.Data.Discountrate, actualPrice.ToString("f2")));
            // The check uses the MemberInfo given to the constructor. With a balance of 100.00, a
            // gift balance of 20.00 and a discounted price of 90.00, 30.00 remains. A price of
            // 125.00 would give -5.00 and stop here.
            if (balance < 0)
            {
                InvokeAction(() => LFMessageBox.Show("提示：余额不足！", "提示"));
                return false;
            }

            // Nopwd 为 0 的会员要先验证支付密码
            if (_memberInfo.Nopwd == 0)
            {
                // pwdResult can be read right after InvokeAction because Invoke blocks the worker
                // until the modal dialog closes. If the form was disposed, the dialog never opens
                // and None counts as a failed check.
                DialogResult pwdResult = DialogResult.None;
                InvokeAction(() =>
                {
                    // TopMost keeps the password dialog above other windows, and ShowDialog(this)
                    // makes this form its owner.
                    using (var payOrderSecFrm = new PayOrderSecretFrm(_memberService, _memberInfo) { TopMost = true })
                    {
                        pwdResult = payOrderSecFrm.ShowDialog(this);
                    }
                });
                if (pwdResult != DialogResult.OK)
                {
                    InvokeAction(() => LFMessageBox.Show("提示：密码验证失败！", "提示"));
                    return false;
                }
            }

            // The order number is "xf" followed by the local time to the second, 14 digits in all.
            // The same string goes onto the voucher as OrderId.
            string orderMerch = "xf" + DateTime.Now.ToString("yyyyMMddHHmmss");
            // Both the entered amount and the discounted price are sent. Int32.Parse throws if
            // CardId is not an integer string, and the task then ends in its faulted continuation.
            bool res = _memberService.PayOrder(_memberInfo.Id, money, 0, actualPrice, actualPrice, 0, orderMerch,
                Int32.Parse(_memberInfo.CardId), "", 0, PayTypeEnum.现金, "");
            if (!res)
            {
                InvokeAction(() => LFMessageBox.Show("提示：消费失败！", "提示"));
                return false;
            }

            // The keys go to PrintVoucher as they are. YuEAmount and BalMoney both carry the
            // locally computed balance, Amount holds the entered amount and DiscAmount holds the
            // discounted price.
            Dictionary<string, string> voucherData = new Dictionary<string, string>();
            voucherData.Add("Truename", _memberInfo.Truename);
            voucherData.Add("OrderId", orderMerch);
            voucherData.Add("AddTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            voucherData.Add("PayStatus", "支付成功");
            voucherData.Add("CardNum", _memberInfo.CardNum);
            voucherData.Add("Amount", money.ToString("f2"));
            voucherData.Add("DiscInfo", "会员折扣" + discount.Data.Discountrate + "折");
            voucherData.Add("YuEAmount", balance.ToString("f2"));
            voucherData.Add("Money", _memberInfo.Avail_score.ToString());
            voucherData.Add("MobileMoney", "0");
            voucherData.Add("BalMoney", balance.ToString("f2"));
            voucherData.Add("DiscAmount", actualPrice.ToString("f2"));
            voucherData.Add("PayTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            voucherData.Add("Remarks", "");
            _memberService.PrintVoucher(MemberTransTypeEnum.消费, voucherData);

            // Setting DialogResult on a modal form closes it.
            InvokeAction(() =>
            {
                LFMessageBox.Show("提示：消费成功！", "提示", true);
                this.DialogResult = DialogResult.OK;
            });
            return true;
        }
        #endregion

        #region Other...
        /// <summary>
        /// 安全invoke
        /// </summary>
        private void InvokeAction(Action action)
        {
            if (!this.IsDisposed)
            {
                try
                {
                    // Invoke is synchronous, which PayOrder relies on for the password dialog;
                    // exceptions are logged and not passed back.
                    this.Invoke(action);
                }
                catch (Exception ex)
                {
                    LogUtil.ErrorLog(string.Empty, ex);
                }
            }
        }
        #endregion

        #region 组件设计器生成的代码

        private IContainer components = null;
        private Label lblMemberInfo;
        private Label lblMoney;
        private TextBox txtMoney;
        private Label lblPayInfo;
        private Button btnOk;
        private Button btnCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblMemberInfo = new Label();
            this.lblMoney = new Label();
            this.txtMoney = new TextBox();
            this.lblPayInfo = new Label();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblMemberInfo
            // 
            this.lblMemberInfo.Location = new Point(20, 12);
            this.lblMemberInfo.Name = "lblMemberInfo";
            this.lblMemberInfo.Size = new Size(320, 44);
            this.lblMemberInfo.TabIndex = 0;
            // 
            // lblMoney
            // 
            this.lblMoney.Location = new Point(20, 68);
            this.lblMoney.Name = "lblMoney";
            this.lblMoney.Size = new Size(80, 24);
            this.lblMoney.TabIndex = 1;
            this.lblMoney.Text = "消费金额：";
            // 
            // txtMoney
            // 
            this.txtMoney.Location = new Point(100, 66);
            this.txtMoney.Name = "txtMoney";
            this.txtMoney.Size = new Size(220, 26);
            this.txtMoney.TabIndex = 2;
            // 
            // lblPayInfo
            // 
            this.lblPayInfo.Location = new Point(20, 105);
            this.lblPayInfo.Name = "lblPayInfo";
            this.lblPayInfo.Size = new Size(320, 24);
            this.lblPayInfo.TabIndex = 3;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(120, 145);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(90, 32);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "确认消费";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(230, 145);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(90, 32);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "取消";
            // 
            // PayOrderPreFrm
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(360, 195);
            this.Controls.Add(this.lblMemberInfo);
            this.Controls.Add(this.lblMoney);
            this.Controls.Add(this.txtMoney);
            this.Controls.Add(this.lblPayInfo);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PayOrderPreFrm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "会员消费";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
