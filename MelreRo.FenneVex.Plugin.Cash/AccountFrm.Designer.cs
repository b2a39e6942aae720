namespace MelreRo.FenneVex.Plugin.Cash
{
    partial class AccountFrm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.pnlSure = new System.Windows.Forms.Panel();
            this.lblSureTip = new System.Windows.Forms.Label();
            this.btnSure = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlSynAccPrint = new System.Windows.Forms.Panel();
            this.lblLoading = new System.Windows.Forms.Label();
            this.lblShowMessage = new System.Windows.Forms.Label();
            this.pnlSure.SuspendLayout();
            this.pnlSynAccPrint.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlSure
            // 
            this.pnlSure.Controls.Add(this.lblSureTip);
            this.pnlSure.Controls.Add(this.btnSure);
            this.pnlSure.Controls.Add(this.btnCancel);
            this.pnlSure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSure.Location = new System.Drawing.Point(0, 0);
            this.pnlSure.Name = "pnlSure";
            this.pnlSure.Size = new System.Drawing.Size(360, 180);
            this.pnlSure.TabIndex = 0;
            // 
            // lblSureTip
            // 
            this.lblSureTip.Location = new System.Drawing.Point(20, 25);
            this.lblSureTip.Name = "lblSureTip";
            this.lblSureTip.Size = new System.Drawing.Size(320, 70);
            this.lblSureTip.TabIndex = 0;
            this.lblSureTip.Text = "确定结算当前班次的收款吗？\r\n结算后将打印结算单。";
            this.lblSureTip.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnSure
            // 
            this.btnSure.Location = new System.Drawing.Point(80, 120);
            this.btnSure.Name = "btnSure";
            this.btnSure.Size = new System.Drawing.Size(90, 32);
            this.btnSure.TabIndex = 1;
            this.btnSure.Text = "确定";
            this.btnSure.UseVisualStyleBackColor = true;
            this.btnSure.Click += new System.EventHandler(this.Sure);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(190, 120);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 32);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // pnlSynAccPrint
            // 
            this.pnlSynAccPrint.Controls.Add(this.lblLoading);
            this.pnlSynAccPrint.Controls.Add(this.lblShowMessage);
            this.pnlSynAccPrint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSynAccPrint.Location = new System.Drawing.Point(0, 0);
            this.pnlSynAccPrint.Name = "pnlSynAccPrint";
            this.pnlSynAccPrint.Size = new System.Drawing.Size(360, 180);
            this.pnlSynAccPrint.TabIndex = 1;
            this.pnlSynAccPrint.Visible = false;
            // 
            // lblLoading
            // 
            this.lblLoading.Location = new System.Drawing.Point(20, 40);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(320, 40);
            this.lblLoading.TabIndex = 0;
            this.lblLoading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblShowMessage
            // 
            this.lblShowMessage.ForeColor = System.Drawing.Color.Red;
            this.lblShowMessage.Location = new System.Drawing.Point(20, 95);
            this.lblShowMessage.Name = "lblShowMessage";
            this.lblShowMessage.Size = new System.Drawing.Size(320, 40);
            this.lblShowMessage.TabIndex = 1;
            this.lblShowMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // AccountFrm
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(360, 180);
            this.Controls.Add(this.pnlSure);
            this.Controls.Add(this.pnlSynAccPrint);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AccountFrm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "结算";
            this.pnlSure.ResumeLayout(false);
            this.pnlSynAccPrint.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlSure;
        private System.Windows.Forms.Label lblSureTip;
        private System.Windows.Forms.Button btnSure;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel pnlSynAccPrint;
        private System.Windows.Forms.Label lblLoading;
        private System.Windows.Forms.Label lblShowMessage;
    }
}
