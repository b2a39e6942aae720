/*
 * Shows the member's name and card number and asks for their payment password. Pressing OK with an
 * empty box only shows a prompt and sends nothing. Otherwise the password is checked by the member
 * service on a background task. Success sets DialogResult to OK, which closes the dialog when it
 * was shown modally. Failure clears the box and shows the server's message, and the cancel button
 * closes the dialog with Cancel.
 */
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Module.MobilePay
{
    /// <summary>
    /// 会员支付密码验证窗口：密码经服务器验证通过时 DialogResult 为 OK
    /// </summary>
    public partial class PayOrderSecretFrm : Form
    {
        private IMemberService _memberService;
        private MemberInfo _memberInfo;

        public PayOrderSecretFrm(IMemberService memberService, MemberInfo memberInfo)
        {
            InitializeComponent();
            _memberService = memberService;
            _memberInfo = memberInfo;
            lblMemberInfo.Text = string.Format("会员：{0}  卡号：{1}", memberInfo.Truename, memberInfo.CardNum);
            btnOk.Click += btnOk_Click;
        }

        #region 事件

        private void btnOk_Click(object sender, EventArgs e)
        {
            string password = txtPassword.Text;
            if (string.IsNullOrEmpty(password))
            {
                LFMessageBox.Show("提示：请输入支付密码！", "提示");
                return;
            }
            // Disabling the button stops a second check from starting while one is pending; the UI
            // callback enables it again.
            btnOk.Enabled = false;
            Task.Factory.StartNew(() =>
            {
                var result = _memberService.CheckPayPassword(_memberInfo.Id, password);
                // Control updates must go back to the UI thread through Invoke.
                this.Invoke(new Action(() =>
                {
                    btnOk.Enabled = true;
                    if (result.Result == ResultCode.成功)
                    {
                        this.DialogResult = DialogResult.OK;
                        return;
                    }
                    txtPassword.Text = string.Empty;
                    LFMessageBox.Show(result.Message, "提示");
                }));
            }).ContinueWith(t =>
            {
                LogUtil.ErrorLog("会员支付密码验证失败", t.Exception);
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        #endregion

        #region 组件设计器生成的代码

        private IContainer components = null;
        private Label lblMemberInfo;
        private Label lblPassword;
        private TextBox txtPassword;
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
            this.lblPassword = new Label();
            this.txtPassword = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblMemberInfo
            // 
            this.lblMemberInfo.Location = new Point(20, 15);
            this.lblMemberInfo.Name = "lblMemberInfo";
            this.lblMemberInfo.Size = new Size(300, 24);
            this.lblMemberInfo.TabIndex = 0;
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new Point(20, 52);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new Size(80, 24);
            this.lblPassword.TabIndex = 1;
            this.lblPassword.Text = "支付密码：";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new Point(100, 50);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(200, 26);
            this.txtPassword.TabIndex = 2;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(100, 95);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(90, 32);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "确定";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(210, 95);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(90, 32);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            // 
            // PayOrderSecretFrm
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(340, 145);
            this.Controls.Add(this.lblMemberInfo);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PayOrderSecretFrm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "会员支付密码";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
