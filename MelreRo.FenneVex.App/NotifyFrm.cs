/*
 * Shows a borderless, topmost notice pinned to the bottom-right of the primary screen's working
 * area, and lets the cashier act on a buyer's refund request for one order. It starts with a title
 * bar, a hidden content label and an optional handle button, and Display fills in the text and
 * shows the window. Pressing the handle button fetches the order's refund log on a background
 * task, appends it to the text, and swaps in agree and refuse buttons. Either of those submits
 * through the online order service. Success closes the window; failure appends the reason and
 * re-enables the buttons.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;

namespace MelreRo.FenneVex.App
{
    /// <summary>
    /// 屏幕右下角的提醒窗（在线订单插件按类型名反射创建，用于买家退款提醒）。
    /// "去处理"显示退款申请和订单的退款记录，收银员可同意（退款）或拒绝（关闭申请）
    /// </summary>
    public class NotifyFrm : Form
    {
        /// <summary>
        /// Each notice window builds its own service instance, separate from the one created in the
        /// main form.
        /// </summary>
        private readonly IOnlineOrderService _onlineOrderService = new OnlineOrderService(new OnlineOrderRepository(new CommonResultRepository()),
            new OnlineOrderRepository(new CommonResultRepository()));
        private readonly string _orderId;

        private Panel pnlTitle;
        private Label lblCaptain;
        private Label lblClose;
        private Label lblContent;
        private FlowLayoutPanel pnlButtons;
        private Button btnHandle;
        private Button btnAgree;
        private Button btnRefuse;

        /// <param name="isShowButton">是否显示处理按钮</param>
        /// <param name="width">宽</param>
        /// <param name="height">高</param>
        /// <param name="buttonText">处理按钮文字</param>
        /// <param name="diningType">订单类型 1餐饮 2外卖</param>
        /// <param name="orderId">订单号</param>
        public NotifyFrm(bool isShowButton, int width, int height, string buttonText, int diningType, string orderId)
        {
            InitializeComponent();
            _orderId = orderId;
            btnHandle.Text = buttonText;
            btnHandle.Visible = isShowButton;
            SetSize(width, height);
        }

        #region 反射调用的方法（按名称查找，不能重载）

        public void SetCaptain(string captain)
        {
            lblCaptain.Text = captain;
            this.Text = captain;
        }

        public void SetSize(int width, int height)
        {
            this.Size = new Size(width, height);
        }

        public void ShowLab(bool isShow)
        {
            lblContent.Visible = isShow;
        }

        /// <summary>
        /// 显示提醒内容并在屏幕右下角弹出
        /// </summary>
        public void Display(OnlineOrderInfo orderInfo, string content)
        {
            lblContent.Text = content;
            MoveToCorner();
            this.Show();
        }

        #endregion

        private void MoveToCorner()
        {
            Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
            // Anchors the window using its current size. For example, a 1920×1040 working area and
            // a 360×320 window give a location of (1560, 720), so any resize has to come before
            // this call.
            this.Location = new Point(workingArea.Right - this.Width, workingArea.Bottom - this.Height);
        }

        /// <summary>
        /// 去处理：取订单的退款记录，和申请一起显示，换成同意/拒绝按钮
        /// </summary>
        private void btnHandle_Click(object sender, EventArgs e)
        {
            // Disabled first so a second click can't start another fetch while the request is
            // pending. It stays disabled because the button is hidden afterwards.
            btnHandle.Enabled = false;
            Task.Factory.StartNew(() =>
            {
                var result = _onlineOrderService.GetRefundlog(_orderId);
                // A failed request, an empty list and a list with entries each produce different
                // text. Refundtime is read as Unix seconds and shown in local time; a non-numeric
                // value throws, ending the task before the window is updated.
                string refundLog = result.Result != ResultCode.成功 ? "退款记录获取失败：" + result.Message
                    : result.Data.List == null || result.Data.List.Count == 0 ? "暂无退款记录"
                    : string.Join("\r\n", result.Data.List.Select(x => string.Format("{0} 退款{1}元 {2}",
                        DateTimeOffset.FromUnixTimeSeconds(long.Parse(x.Refundtime)).LocalDateTime.ToString("yyyy-MM-dd HH:mm"), x.Refundmoney, x.Reason)));
                // This code runs on a pool thread, so every control change is marshalled to the UI
                // thread through Invoke.
                this.Invoke(new Action(() =>
                {
                    lblContent.Text = string.Format("{0}\r\n\r\n退款记录：\r\n{1}", lblContent.Text, refundLog);
                    btnHandle.Visible = false;
                    btnAgree.Visible = true;
                    btnRefuse.Visible = true;
                    // The window is enlarged to fit the log and the two new buttons, then
                    // re-anchored, because the corner position depends on the size.
                    SetSize(360, 320);
                    MoveToCorner();
                }));
            }).ContinueWith(t =>
            {
                // Reading Exception marks a faulted task's exception as observed. The last
                // continuation then disposes the continuation before it, whether that one ran or
                // was cancelled.
                var ex = t.Exception;
            }, TaskContinuationOptions.OnlyOnFaulted).ContinueWith(t => t.Dispose());
        }

        /// <summary>
        /// 同意退款
        /// </summary>
        private void btnAgree_Click(object sender, EventArgs e)
        {
            HandleRefund(() => _onlineOrderService.RefundMoney(_orderId, 1, string.Empty));
        }

        /// <summary>
        /// 拒绝退款：关闭申请
        /// </summary>
        private void btnRefuse_Click(object sender, EventArgs e)
        {
            HandleRefund(() => _onlineOrderService.ClosOrderRefund(_orderId));
        }

        /// <summary>
        /// 提交处理结果；成功后关闭提醒，失败时显示原因
        /// </summary>
        private void HandleRefund(Func<ResultModel<string>> handle)
        {
            // Both buttons stay disabled for the whole request so only one decision is submitted
            // at a time. They are enabled again only on failure.
            btnAgree.Enabled = false;
            btnRefuse.Enabled = false;
            Task.Factory.StartNew(() =>
            {
                var result = handle();
                this.Invoke(new Action(() =>
                {
                    if (result.Result == ResultCode.成功)
                    {
                        this.Close();
                        return;
                    }
                    // Each failure adds another line to the existing text rather than replacing
                    // it, so repeated attempts build up a history of reasons.
                    lblContent.Text = string.Format("{0}\r\n处理失败：{1}", lblContent.Text, result.Message);
                    btnAgree.Enabled = true;
                    btnRefuse.Enabled = true;
                }));
            }).ContinueWith(t =>
            {
                var ex = t.Exception;
            }, TaskContinuationOptions.OnlyOnFaulted).ContinueWith(t => t.Dispose());
        }

        #region Designer generated code

        private void InitializeComponent()
        {
            pnlTitle = new Panel();
            lblCaptain = new Label();
            lblClose = new Label();
            lblContent = new Label();
            pnlButtons = new FlowLayoutPanel();
            btnHandle = new Button();
            btnAgree = new Button();
            btnRefuse = new Button();
            pnlTitle.SuspendLayout();
            pnlButtons.SuspendLayout();
            SuspendLayout();
            // 
            // pnlTitle
            // 
            pnlTitle.BackColor = ColorService.Instance.NormalColor;
            pnlTitle.Controls.Add(lblCaptain);
            pnlTitle.Controls.Add(lblClose);
            pnlTitle.Dock = DockStyle.Top;
            pnlTitle.Name = "pnlTitle";
            pnlTitle.Size = new Size(260, 28);
            // 
            // lblCaptain
            // 
            lblCaptain.Dock = DockStyle.Fill;
            lblCaptain.ForeColor = Color.White;
            lblCaptain.Name = "lblCaptain";
            lblCaptain.Padding = new Padding(6, 0, 0, 0);
            lblCaptain.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblClose
            // 
            lblClose.Cursor = Cursors.Hand;
            lblClose.Dock = DockStyle.Right;
            lblClose.ForeColor = Color.White;
            lblClose.Name = "lblClose";
            lblClose.Size = new Size(28, 28);
            lblClose.Text = "×";
            lblClose.TextAlign = ContentAlignment.MiddleCenter;
            lblClose.Click += (sender, e) => this.Close();
            // 
            // lblContent
            // 
            lblContent.Dock = DockStyle.Fill;
            lblContent.Name = "lblContent";
            lblContent.Padding = new Padding(8, 6, 8, 0);
            lblContent.Visible = false;
            // 
            // pnlButtons
            // 
            pnlButtons.Controls.Add(btnHandle);
            pnlButtons.Controls.Add(btnRefuse);
            pnlButtons.Controls.Add(btnAgree);
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            pnlButtons.Name = "pnlButtons";
            pnlButtons.Size = new Size(260, 36);
            // 
            // btnHandle
            // 
            btnHandle.Name = "btnHandle";
            btnHandle.Size = new Size(80, 28);
            btnHandle.Click += btnHandle_Click;
            // 
            // btnRefuse
            // 
            btnRefuse.Name = "btnRefuse";
            btnRefuse.Size = new Size(80, 28);
            btnRefuse.Text = "拒绝退款";
            btnRefuse.Visible = false;
            btnRefuse.Click += btnRefuse_Click;
            // 
            // btnAgree
            // 
            btnAgree.Name = "btnAgree";
            btnAgree.Size = new Size(80, 28);
            btnAgree.Text = "同意退款";
            btnAgree.Visible = false;
            btnAgree.Click += btnAgree_Click;
            // 
            // NotifyFrm
            // 
            BackColor = Color.White;
            Controls.Add(lblContent);
            Controls.Add(pnlButtons);
            Controls.Add(pnlTitle);
            Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            FormBorderStyle = FormBorderStyle.None;
            Name = "NotifyFrm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            pnlTitle.ResumeLayout(false);
            pnlButtons.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
