/*
 * Cash dialog built entirely in code. It shows the amount due and collects the amount received and
 * a remark, and OK closes it only after the received amount parses as a decimal.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Module.MobilePay
{
    /// <summary>
    /// 现金收款窗口
    /// </summary>
    public partial class LFCashForm : Form
    {
        private string _money;
        private IntPtr _mainHandle;

        private TextBox txtAmount;
        private TextBox txtRemark;
        private Label lblTip;

        /// <summary>
        /// 是否在主付款控件中打开
        /// </summary>
        public bool IsInMainPayControl { get; set; }

        /// <summary>
        /// 收银员填写的备注
        /// </summary>
        public string Remark { get; set; }

        public LFCashForm(string money, IntPtr mainHandle)
        {
            _money = money;
            _mainHandle = mainHandle;
            InitializeComponent();
        }

        #region 界面

        private void InitializeComponent()
        {
            this.Text = "现金收款";
            this.ClientSize = new Size(300, 190);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Font = new Font("微软雅黑", 9F);

            txtAmount = new TextBox() { Name = "txtAmount", Location = new Point(90, 44), Width = 180 };
            txtRemark = new TextBox() { Name = "txtRemark", Location = new Point(90, 78), Width = 180 };
            lblTip = new Label() { Name = "lblTip", Location = new Point(20, 110), Size = new Size(260, 22), ForeColor = Color.Red };
            var btnOk = new Button() { Name = "btnOk", Text = "确定", Location = new Point(110, 145), Size = new Size(75, 30) };
            var btnCancel = new Button() { Name = "btnCancel", Text = "取消", Location = new Point(195, 145), Size = new Size(75, 30), DialogResult = DialogResult.Cancel };
            btnOk.Click += btnOk_Click;

            this.Controls.Add(new Label() { Text = "应收金额", Location = new Point(20, 14), AutoSize = true });
            this.Controls.Add(new Label() { Text = _money, Location = new Point(90, 14), AutoSize = true });
            this.Controls.Add(new Label() { Text = "实收金额", Location = new Point(20, 47), AutoSize = true });
            this.Controls.Add(txtAmount);
            this.Controls.Add(new Label() { Text = "备注", Location = new Point(20, 81), AutoSize = true });
            this.Controls.Add(txtRemark);
            this.Controls.Add(lblTip);
            this.Controls.Add(btnOk);
            this.Controls.Add(btnCancel);
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
        }

        #endregion

        /// <summary>
        /// 确定：实收金额为空或不是数字时不关闭
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            decimal amount;
            // decimal.TryParse uses the current culture, so "12.5" passes where the separator is a
            // dot. An empty entry or "abc" leaves the dialog open and shows a red tip.
            if (!decimal.TryParse(txtAmount.Text.Trim(), out amount))
            {
                lblTip.Text = "请输入正确的实收金额";
                txtAmount.Focus();
                return;
            }
            Remark = txtRemark.Text.Trim();
            // Setting DialogResult is what closes a form shown with ShowDialog. Remark is set
            // first so it is ready when ShowDialog returns.
            this.DialogResult = DialogResult.OK;
        }
    }
}
