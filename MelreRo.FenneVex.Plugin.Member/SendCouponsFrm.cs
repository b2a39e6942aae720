/*
 * Sends one of the store's coupons to a member. The constructor shows the member's name and card
 * number, then wires the Load and OK handlers. Load fetches the coupon list on a worker thread and
 * fills the drop-down. OK sends the chosen coupon for the member's Id and closes the dialog with
 * DialogResult.OK on success. Both server calls run off the UI thread, and every control update
 * they make goes back through InvokeAction. When no member is passed, the form shows a prompt on
 * load and closes without contacting the server.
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
    /// 卡劵发放窗口：从门店的卡券里选一张发给会员
    /// </summary>
    public partial class SendCouponsFrm : Form
    {
        #region Fields...
        private IMemberService _memberService;
        /// <summary>
        /// Set once in the constructor. btnOk_Click reads its Id, which is why the click handler is
        /// only wired when the member is not null.
        /// </summary>
        private MemberInfo _memberInfo;
        #endregion

        #region Constructors...
        /// <summary>
        /// 构造方法
        /// </summary>
        public SendCouponsFrm(IAppContext appContext, IMemberService memberService, MemberInfo memberInfo)
        {
            InitializeComponent();
            _memberService = memberService;
            _memberInfo = memberInfo;
            // 详情里的会员没有查到时，提示后关闭，不请求服务器
            if (memberInfo == null)
            {
                // The prompt and Close run when the dialog starts loading rather than inside the
                // constructor. Returning here leaves SendCouponsFrm_Load and btnOk_Click unwired,
                // so no coupon request can start.
                this.Load += (sender, e) => { LFMessageBox.Show("提示：请先查询会员！", "提示"); Close(); };
                return;
            }
            lblMemberInfo.Text = string.Format("会员：{0}  卡号：{1}", memberInfo.Truename, memberInfo.CardNum);
            this.Load += SendCouponsFrm_Load;
            btnOk.Click += btnOk_Click;
        }
        #endregion

        #region Events...
        /// <summary>
        /// 加载门店卡券
        /// </summary>
        private void SendCouponsFrm_Load(object sender, EventArgs e)
        {
            // The coupon list is requested off the UI thread so the dialog stays responsive. On a
            // failed result the message is shown and the drop-down stays empty.
            Task.Factory.StartNew(() =>
            {
                var result = _memberService.GetCouponList();
                if (result.Result != ResultCode.成功)
                {
                    InvokeAction(() => LFMessageBox.Show(result.Message, "提示"));
                    return;
                }
                // The items are the coupon objects themselves. The designer sets DisplayMember to
                // Title, and btnOk_Click casts SelectedItem back to MemberCouponInfo.
                InvokeAction(() => result.Data.ForEach(x => cmbCoupon.Items.Add(x)));
            }).ContinueWith((t) =>
            {
                // Reading Exception marks the worker's fault as observed.
                var ex = t.Exception;
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // SelectedItem is null when nothing is picked, and the as-cast gives null for any
            // other type, so both cases stop at the prompt.
            MemberCouponInfo coupon = cmbCoupon.SelectedItem as MemberCouponInfo;
            if (coupon == null)
            {
                LFMessageBox.Show("提示：请选择要发放的卡券！", "提示");
                return;
            }
            // The button stays disabled while the request runs, so a second click cannot send the
            // same coupon again. The invoked callback re-enables it on both success and failure.
            btnOk.Enabled = false;
            Task.Factory.StartNew(() =>
            {
                var result = _memberService.SendCoupon(_memberInfo.Id, coupon.Id);
                InvokeAction(() =>
                {
                    btnOk.Enabled = true;
                    if (result.Result != ResultCode.成功)
                    {
                        LFMessageBox.Show(result.Message, "提示");
                        return;
                    }
                    LFMessageBox.Show("提示：卡券发放成功！", "提示", true);
                    // Setting DialogResult on a modal dialog closes it and reports OK to the
                    // caller.
                    this.DialogResult = DialogResult.OK;
                });
            }).ContinueWith((t) =>
            {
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
            // A worker that finishes after the dialog is disposed skips the UI update. The try
            // block covers a close that lands between this check and Invoke; such errors are only
            // logged.
            if (!this.IsDisposed)
            {
                try
                {
                    // Invoke blocks the worker until the action has run on the UI thread.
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
        private Label lblCoupon;
        private ComboBox cmbCoupon;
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
            this.lblCoupon = new Label();
            this.cmbCoupon = new ComboBox();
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
            // lblCoupon
            // 
            this.lblCoupon.Location = new Point(20, 68);
            this.lblCoupon.Name = "lblCoupon";
            this.lblCoupon.Size = new Size(80, 24);
            this.lblCoupon.TabIndex = 1;
            this.lblCoupon.Text = "发放卡券：";
            // 
            // cmbCoupon
            // 
            this.cmbCoupon.DisplayMember = "Title";
            this.cmbCoupon.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCoupon.Location = new Point(100, 65);
            this.cmbCoupon.Name = "cmbCoupon";
            this.cmbCoupon.Size = new Size(220, 26);
            this.cmbCoupon.TabIndex = 2;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(120, 110);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(90, 32);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "确认发放";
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
            // SendCouponsFrm
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(360, 160);
            this.Controls.Add(this.lblMemberInfo);
            this.Controls.Add(this.lblCoupon);
            this.Controls.Add(this.cmbCoupon);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SendCouponsFrm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "卡劵发放";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
