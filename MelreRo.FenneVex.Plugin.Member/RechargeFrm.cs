/*
 * A modal dialog that tops up a member's balance by a positive amount, optionally under a recharge
 * rule. Load adds a placeholder rule with Id 0, then appends the server's rules from a worker
 * task. OK validates the amount, takes the Id of the selected rule and calls Recharge on another
 * worker task. Success sets DialogResult OK to close the dialog; a service error shows the
 * returned message and re-enables the button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.PluginApi;

namespace MelreRo.FenneVex.Plugin.Member
{
    /// <summary>
    /// 会员余额充值窗口：充值金额，可选一条充值规则（充满送）
    /// </summary>
    public partial class RechargeFrm : Form
    {
        #region Fields...
        private IMemberService _memberService;
        private MemberInfo _memberInfo;
        #endregion

        #region Constructors...
        /// <summary>
        /// 构造方法
        /// </summary>
        public RechargeFrm(IAppContext appContext, IMemberService memberService, MemberInfo memberInfo)
        {
            InitializeComponent();
            _memberService = memberService;
            _memberInfo = memberInfo;
            // 详情里的会员没有查到时，提示后关闭，不请求服务器
            if (memberInfo == null)
            {
                this.Load += (sender, e) => { LFMessageBox.Show("提示：请先查询会员！", "提示"); Close(); };
                return;
            }
            lblMemberInfo.Text = string.Format("会员：{0}  卡号：{1}\r\n余额：{2}  赠送余额：{3}", memberInfo.Truename, memberInfo.CardNum,
                memberInfo.Money.ToString("f2"), memberInfo.Freemoney.ToString("f2"));
            this.Load += RechargeFrm_Load;
            btnOk.Click += btnOk_Click;
        }
        #endregion

        #region Events...
        /// <summary>
        /// 加载充值规则，第一项为不使用规则
        /// </summary>
        private void RechargeFrm_Load(object sender, EventArgs e)
        {
            // The placeholder is added and selected synchronously, before the rule request, so a
            // rule is already selected when OK is pressed, even if the server rules have not
            // arrived.
            cmbRule.Items.Add(new MemberRechargeRule() { Id = 0, Name = "不使用充值规则" });
            cmbRule.SelectedIndex = 0;
            Task.Factory.StartNew(() =>
            {
                var result = _memberService.GetRuleList();
                // On failure only the placeholder remains, so the recharge can still go ahead
                // without a rule.
                if (result.Result != ResultCode.成功)
                {
                    return;
                }
                // Server rules are appended after the placeholder, and cmbRule shows each rule's
                // Name because DisplayMember is set to Name.
                InvokeAction(() => result.Data.ForEach(x => cmbRule.Items.Add(x)));
            }).ContinueWith((t) =>
            {
                var ex = t.Exception;
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            decimal money;
            // Zero, negatives and unparsable text are rejected before the request; "200.50" passes
            // as 200.50.
            if (!decimal.TryParse(txtMoney.Text.Trim(), out money) || money <= 0)
            {
                LFMessageBox.Show("提示：请输入正确的充值金额！", "提示");
                txtMoney.Focus();
                return;
            }
            // The cast needs the selected item to be a MemberRechargeRule, which the placeholder
            // is; choosing the placeholder sends ruleId 0.
            int ruleId = ((MemberRechargeRule)cmbRule.SelectedItem).Id;
            // Disabling the button before the request keeps a second click from sending a second
            // recharge.
            btnOk.Enabled = false;
            Task.Factory.StartNew(() =>
            {
                var result = _memberService.Recharge(_memberInfo.Id, money, ruleId);
                InvokeAction(() =>
                {
                    btnOk.Enabled = true;
                    if (result.Result != ResultCode.成功)
                    {
                        LFMessageBox.Show(result.Message, "提示");
                        return;
                    }
                    LFMessageBox.Show("提示：充值成功！", "提示", true);
                    this.DialogResult = DialogResult.OK;
                });
            }).ContinueWith((t) =>
            {
                // Reading Exception marks a worker fault as observed; nothing else is done with
                // it.
                var ex = t.Exception;
            }, TaskContinuationOptions.OnlyOnFaulted);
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
                    // Runs the action synchronously on the UI thread. It is skipped once the form
                    // is disposed, and any exception is logged.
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
        private Label lblRule;
        private ComboBox cmbRule;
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
            this.lblRule = new Label();
            this.cmbRule = new ComboBox();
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
            this.lblMoney.Text = "充值金额：";
            // 
            // txtMoney
            // 
            this.txtMoney.Location = new Point(100, 66);
            this.txtMoney.Name = "txtMoney";
            this.txtMoney.Size = new Size(220, 26);
            this.txtMoney.TabIndex = 2;
            // 
            // lblRule
            // 
            this.lblRule.Location = new Point(20, 108);
            this.lblRule.Name = "lblRule";
            this.lblRule.Size = new Size(80, 24);
            this.lblRule.TabIndex = 3;
            this.lblRule.Text = "充值规则：";
            // 
            // cmbRule
            // 
            this.cmbRule.DisplayMember = "Name";
            this.cmbRule.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbRule.Location = new Point(100, 105);
            this.cmbRule.Name = "cmbRule";
            this.cmbRule.Size = new Size(220, 26);
            this.cmbRule.TabIndex = 4;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(120, 150);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(90, 32);
            this.btnOk.TabIndex = 5;
            this.btnOk.Text = "确认充值";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(230, 150);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(90, 32);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "取消";
            // 
            // RechargeFrm
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(360, 200);
            this.Controls.Add(this.lblMemberInfo);
            this.Controls.Add(this.lblMoney);
            this.Controls.Add(this.txtMoney);
            this.Controls.Add(this.lblRule);
            this.Controls.Add(this.cmbRule);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RechargeFrm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "会员充值";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
