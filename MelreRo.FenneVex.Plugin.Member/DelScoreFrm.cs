/*
 * A modal dialog that redeems a positive number of a member's points. The constructor shows the
 * member's name, card number and available points. The OK click validates the input, calls
 * DelScore on a worker task and marshals the result back to the UI thread through InvokeAction. A
 * successful call sets DialogResult to OK, which closes the dialog. A service failure shows the
 * returned message and re-enables the button so the user can retry.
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
    /// 积分核销窗口：核销的积分数，超过可用积分时服务器拒绝
    /// </summary>
    public partial class DelScoreFrm : Form
    {
        #region Fields...
        private IMemberService _memberService;
        private MemberInfo _memberInfo;
        #endregion

        #region Constructors...
        /// <summary>
        /// 构造方法
        /// </summary>
        public DelScoreFrm(IAppContext appContext, IMemberService memberService, MemberInfo memberInfo)
        {
            InitializeComponent();
            _memberService = memberService;
            _memberInfo = memberInfo;
            // 详情里的会员没有查到时，提示后关闭，不请求服务器
            if (memberInfo == null)
            {
                // Closing is deferred to Load so the message appears once the dialog is being
                // shown. In this case the Click handler is never attached, so OK does nothing.
                this.Load += (sender, e) => { LFMessageBox.Show("提示：请先查询会员！", "提示"); Close(); };
                return;
            }
            lblMemberInfo.Text = string.Format("会员：{0}  卡号：{1}\r\n可用积分：{2}", memberInfo.Truename, memberInfo.CardNum, memberInfo.Avail_score);
            btnOk.Click += btnOk_Click;
        }
        #endregion

        #region Events...
        private void btnOk_Click(object sender, EventArgs e)
        {
            int score;
            // Empty text, non-numbers, zero and negatives are rejected before any server call; for
            // example " 50 " trims to 50 and passes, while "-3" fails.
            if (!int.TryParse(txtScore.Text.Trim(), out score) || score <= 0)
            {
                LFMessageBox.Show("提示：请输入正确的核销积分！", "提示");
                txtScore.Focus();
                return;
            }
            // The button stays disabled while the request runs, so a second click cannot send
            // another redemption.
            btnOk.Enabled = false;
            Task.Factory.StartNew(() =>
            {
                var result = _memberService.DelScore(_memberInfo.Id, score);
                InvokeAction(() =>
                {
                    btnOk.Enabled = true;
                    if (result.Result != ResultCode.成功)
                    {
                        LFMessageBox.Show(result.Message, "提示");
                        return;
                    }
                    LFMessageBox.Show("提示：积分核销成功！", "提示", true);
                    this.DialogResult = DialogResult.OK;
                });
            }).ContinueWith((t) =>
            {
                // Reading Exception marks a fault from the worker as observed; nothing else is
                // done with it.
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
            // Invoke runs the action synchronously on the UI thread. It is skipped once the form
            // is disposed, and exceptions from Invoke or from the action are logged instead of
            // being rethrown to the worker.
            if (!this.IsDisposed)
            {
                try
                {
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
        private Label lblScore;
        private TextBox txtScore;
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
            this.lblScore = new Label();
            this.txtScore = new TextBox();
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
            // lblScore
            // 
            this.lblScore.Location = new Point(20, 68);
            this.lblScore.Name = "lblScore";
            this.lblScore.Size = new Size(80, 24);
            this.lblScore.TabIndex = 1;
            this.lblScore.Text = "核销积分：";
            // 
            // txtScore
            // 
            this.txtScore.Location = new Point(100, 66);
            this.txtScore.Name = "txtScore";
            this.txtScore.Size = new Size(220, 26);
            this.txtScore.TabIndex = 2;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(120, 110);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(90, 32);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "确认核销";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(230, 110);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(90, 32);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            // 
            // DelScoreFrm
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(360, 160);
            this.Controls.Add(this.lblMemberInfo);
            this.Controls.Add(this.lblScore);
            this.Controls.Add(this.txtScore);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DelScoreFrm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "积分核销";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
