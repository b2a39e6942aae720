namespace MelreRo.FenneVex.Plugin.Cash
{
    partial class CashPlugInFrm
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
            this.components = new System.ComponentModel.Container();
            this.pnlQuery = new System.Windows.Forms.Panel();
            this.lblQueryDate = new System.Windows.Forms.Label();
            this.dtpQueryDate = new System.Windows.Forms.DateTimePicker();
            this.btnQuery = new System.Windows.Forms.Button();
            this.btnSwitchView = new System.Windows.Forms.Button();
            this.plWaterContentContainer = new System.Windows.Forms.Panel();
            this.lvWaterList = new System.Windows.Forms.ListView();
            this.plSimpleContentContainer = new System.Windows.Forms.Panel();
            this.lvSimpleList = new System.Windows.Forms.ListView();
            this.cmsWaterList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiMerchant = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCustomer = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlRefund = new System.Windows.Forms.Panel();
            this.lblRefundMoney = new System.Windows.Forms.Label();
            this.txtRefundMoney = new System.Windows.Forms.TextBox();
            this.lblReason = new System.Windows.Forms.Label();
            this.txtReason = new System.Windows.Forms.TextBox();
            this.lblStaffAccount = new System.Windows.Forms.Label();
            this.txtStaffAccount = new System.Windows.Forms.TextBox();
            this.lblStaffPassword = new System.Windows.Forms.Label();
            this.txtStaffPassword = new System.Windows.Forms.TextBox();
            this.btnRefund = new System.Windows.Forms.Button();
            this.pnlSummary = new System.Windows.Forms.Panel();
            this.lblSummaryTime = new System.Windows.Forms.Label();
            this.dtpSummaryStart = new System.Windows.Forms.DateTimePicker();
            this.lblSummaryTo = new System.Windows.Forms.Label();
            this.dtpSummaryEnd = new System.Windows.Forms.DateTimePicker();
            this.btnSummaryQuery = new System.Windows.Forms.Button();
            this.btnSummaryPrint = new System.Windows.Forms.Button();
            this.lblSummaryInfo = new System.Windows.Forms.Label();
            this.pnlQuery.SuspendLayout();
            this.plWaterContentContainer.SuspendLayout();
            this.plSimpleContentContainer.SuspendLayout();
            this.cmsWaterList.SuspendLayout();
            this.pnlRefund.SuspendLayout();
            this.pnlSummary.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlQuery
            // 
            this.pnlQuery.Controls.Add(this.lblQueryDate);
            this.pnlQuery.Controls.Add(this.dtpQueryDate);
            this.pnlQuery.Controls.Add(this.btnQuery);
            this.pnlQuery.Controls.Add(this.btnSwitchView);
            this.pnlQuery.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlQuery.Location = new System.Drawing.Point(0, 0);
            this.pnlQuery.Name = "pnlQuery";
            this.pnlQuery.Size = new System.Drawing.Size(1000, 40);
            this.pnlQuery.TabIndex = 0;
            // 
            // lblQueryDate
            // 
            this.lblQueryDate.AutoSize = true;
            this.lblQueryDate.Location = new System.Drawing.Point(10, 12);
            this.lblQueryDate.Name = "lblQueryDate";
            this.lblQueryDate.Size = new System.Drawing.Size(56, 17);
            this.lblQueryDate.TabIndex = 0;
            this.lblQueryDate.Text = "交易日期";
            // 
            // dtpQueryDate
            // 
            this.dtpQueryDate.CustomFormat = "yyyy-MM-dd";
            this.dtpQueryDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpQueryDate.Location = new System.Drawing.Point(72, 8);
            this.dtpQueryDate.Name = "dtpQueryDate";
            this.dtpQueryDate.Size = new System.Drawing.Size(120, 23);
            this.dtpQueryDate.TabIndex = 1;
            // 
            // btnQuery
            // 
            this.btnQuery.Location = new System.Drawing.Point(205, 7);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(75, 26);
            this.btnQuery.TabIndex = 2;
            this.btnQuery.Text = "查询";
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // btnSwitchView
            // 
            this.btnSwitchView.Location = new System.Drawing.Point(290, 7);
            this.btnSwitchView.Name = "btnSwitchView";
            this.btnSwitchView.Size = new System.Drawing.Size(90, 26);
            this.btnSwitchView.TabIndex = 3;
            this.btnSwitchView.Text = "简洁视图";
            this.btnSwitchView.UseVisualStyleBackColor = true;
            this.btnSwitchView.Click += new System.EventHandler(this.btnSwitchView_Click);
            // 
            // plWaterContentContainer（明细视图：列 4 为支付方式名称，7 付款账号，9 商户，10 支付时间）
            // 
            this.plWaterContentContainer.Controls.Add(this.lvWaterList);
            this.plWaterContentContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plWaterContentContainer.Location = new System.Drawing.Point(0, 40);
            this.plWaterContentContainer.Name = "plWaterContentContainer";
            this.plWaterContentContainer.Size = new System.Drawing.Size(1000, 480);
            this.plWaterContentContainer.TabIndex = 1;
            // 
            // lvWaterList
            // 
            this.lvWaterList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            new System.Windows.Forms.ColumnHeader() { Text = "序号", Width = 45 },
            new System.Windows.Forms.ColumnHeader() { Text = "订单号", Width = 180 },
            new System.Windows.Forms.ColumnHeader() { Text = "订单金额", Width = 75 },
            new System.Windows.Forms.ColumnHeader() { Text = "实收金额", Width = 75 },
            new System.Windows.Forms.ColumnHeader() { Text = "支付方式", Width = 70 },
            new System.Windows.Forms.ColumnHeader() { Text = "下单时间", Width = 140 },
            new System.Windows.Forms.ColumnHeader() { Text = "状态", Width = 60 },
            new System.Windows.Forms.ColumnHeader() { Text = "付款账号", Width = 130 },
            new System.Windows.Forms.ColumnHeader() { Text = "门店", Width = 100 },
            new System.Windows.Forms.ColumnHeader() { Text = "商户", Width = 100 },
            new System.Windows.Forms.ColumnHeader() { Text = "支付时间", Width = 0 },
            new System.Windows.Forms.ColumnHeader() { Text = "付款方式", Width = 0 },
            new System.Windows.Forms.ColumnHeader() { Text = "退款次数", Width = 65 },
            new System.Windows.Forms.ColumnHeader() { Text = "退款金额", Width = 70 },
            new System.Windows.Forms.ColumnHeader() { Text = "退款时间", Width = 0 },
            new System.Windows.Forms.ColumnHeader() { Text = "退款原因", Width = 100 },
            new System.Windows.Forms.ColumnHeader() { Text = "券优惠", Width = 60 },
            new System.Windows.Forms.ColumnHeader() { Text = "门店优惠", Width = 70 },
            new System.Windows.Forms.ColumnHeader() { Text = "优惠名称", Width = 80 },
            new System.Windows.Forms.ColumnHeader() { Text = "订单总额", Width = 75 }});
            this.lvWaterList.ContextMenuStrip = this.cmsWaterList;
            this.lvWaterList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvWaterList.FullRowSelect = true;
            this.lvWaterList.GridLines = true;
            this.lvWaterList.HideSelection = false;
            this.lvWaterList.MultiSelect = false;
            this.lvWaterList.Name = "lvWaterList";
            this.lvWaterList.TabIndex = 0;
            this.lvWaterList.UseCompatibleStateImageBehavior = false;
            this.lvWaterList.View = System.Windows.Forms.View.Details;
            // 
            // plSimpleContentContainer（简洁视图：列 4 为付款账号，7 支付方式名称，8 商户，9 支付时间，10 支付方式代码）
            // 
            this.plSimpleContentContainer.Controls.Add(this.lvSimpleList);
            this.plSimpleContentContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plSimpleContentContainer.Location = new System.Drawing.Point(0, 40);
            this.plSimpleContentContainer.Name = "plSimpleContentContainer";
            this.plSimpleContentContainer.Size = new System.Drawing.Size(1000, 480);
            this.plSimpleContentContainer.TabIndex = 2;
            this.plSimpleContentContainer.Visible = false;
            // 
            // lvSimpleList
            // 
            this.lvSimpleList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            new System.Windows.Forms.ColumnHeader() { Text = "序号", Width = 45 },
            new System.Windows.Forms.ColumnHeader() { Text = "订单号", Width = 180 },
            new System.Windows.Forms.ColumnHeader() { Text = "订单金额", Width = 75 },
            new System.Windows.Forms.ColumnHeader() { Text = "实收金额", Width = 75 },
            new System.Windows.Forms.ColumnHeader() { Text = "付款账号", Width = 130 },
            new System.Windows.Forms.ColumnHeader() { Text = "下单时间", Width = 140 },
            new System.Windows.Forms.ColumnHeader() { Text = "状态", Width = 60 },
            new System.Windows.Forms.ColumnHeader() { Text = "支付方式", Width = 70 },
            new System.Windows.Forms.ColumnHeader() { Text = "商户", Width = 100 },
            new System.Windows.Forms.ColumnHeader() { Text = "支付时间", Width = 0 },
            new System.Windows.Forms.ColumnHeader() { Text = "支付方式代码", Width = 0 },
            new System.Windows.Forms.ColumnHeader() { Text = "付款方式", Width = 0 },
            new System.Windows.Forms.ColumnHeader() { Text = "退款次数", Width = 0 },
            new System.Windows.Forms.ColumnHeader() { Text = "退款金额", Width = 70 },
            new System.Windows.Forms.ColumnHeader() { Text = "退款时间", Width = 0 },
            new System.Windows.Forms.ColumnHeader() { Text = "退款原因", Width = 0 },
            new System.Windows.Forms.ColumnHeader() { Text = "券优惠", Width = 0 },
            new System.Windows.Forms.ColumnHeader() { Text = "门店优惠", Width = 0 },
            new System.Windows.Forms.ColumnHeader() { Text = "优惠名称", Width = 0 },
            new System.Windows.Forms.ColumnHeader() { Text = "订单总额", Width = 0 }});
            this.lvSimpleList.ContextMenuStrip = this.cmsWaterList;
            this.lvSimpleList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvSimpleList.FullRowSelect = true;
            this.lvSimpleList.GridLines = true;
            this.lvSimpleList.HideSelection = false;
            this.lvSimpleList.MultiSelect = false;
            this.lvSimpleList.Name = "lvSimpleList";
            this.lvSimpleList.TabIndex = 0;
            this.lvSimpleList.UseCompatibleStateImageBehavior = false;
            this.lvSimpleList.View = System.Windows.Forms.View.Details;
            // 
            // cmsWaterList
            // 
            this.cmsWaterList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiMerchant,
            this.tsmiCustomer});
            this.cmsWaterList.Name = "cmsWaterList";
            this.cmsWaterList.Size = new System.Drawing.Size(113, 48);
            // 
            // tsmiMerchant
            // 
            this.tsmiMerchant.Name = "tsmiMerchant";
            this.tsmiMerchant.Size = new System.Drawing.Size(112, 22);
            this.tsmiMerchant.Text = "商户联";
            this.tsmiMerchant.Click += new System.EventHandler(this.PrintClick);
            // 
            // tsmiCustomer
            // 
            this.tsmiCustomer.Name = "tsmiCustomer";
            this.tsmiCustomer.Size = new System.Drawing.Size(112, 22);
            this.tsmiCustomer.Text = "顾客联";
            this.tsmiCustomer.Click += new System.EventHandler(this.PrintClick);
            // 
            // pnlRefund
            // 
            this.pnlRefund.Controls.Add(this.lblRefundMoney);
            this.pnlRefund.Controls.Add(this.txtRefundMoney);
            this.pnlRefund.Controls.Add(this.lblReason);
            this.pnlRefund.Controls.Add(this.txtReason);
            this.pnlRefund.Controls.Add(this.lblStaffAccount);
            this.pnlRefund.Controls.Add(this.txtStaffAccount);
            this.pnlRefund.Controls.Add(this.lblStaffPassword);
            this.pnlRefund.Controls.Add(this.txtStaffPassword);
            this.pnlRefund.Controls.Add(this.btnRefund);
            this.pnlRefund.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlRefund.Location = new System.Drawing.Point(0, 520);
            this.pnlRefund.Name = "pnlRefund";
            this.pnlRefund.Size = new System.Drawing.Size(1000, 40);
            this.pnlRefund.TabIndex = 3;
            // 
            // lblRefundMoney
            // 
            this.lblRefundMoney.AutoSize = true;
            this.lblRefundMoney.Location = new System.Drawing.Point(10, 12);
            this.lblRefundMoney.Name = "lblRefundMoney";
            this.lblRefundMoney.Size = new System.Drawing.Size(56, 17);
            this.lblRefundMoney.TabIndex = 0;
            this.lblRefundMoney.Text = "退款金额";
            // 
            // txtRefundMoney
            // 
            this.txtRefundMoney.Location = new System.Drawing.Point(72, 8);
            this.txtRefundMoney.Name = "txtRefundMoney";
            this.txtRefundMoney.Size = new System.Drawing.Size(80, 23);
            this.txtRefundMoney.TabIndex = 1;
            // 
            // lblReason
            // 
            this.lblReason.AutoSize = true;
            this.lblReason.Location = new System.Drawing.Point(165, 12);
            this.lblReason.Name = "lblReason";
            this.lblReason.Size = new System.Drawing.Size(56, 17);
            this.lblReason.TabIndex = 2;
            this.lblReason.Text = "退款原因";
            // 
            // txtReason
            // 
            this.txtReason.Location = new System.Drawing.Point(227, 8);
            this.txtReason.Name = "txtReason";
            this.txtReason.Size = new System.Drawing.Size(160, 23);
            this.txtReason.TabIndex = 3;
            // 
            // lblStaffAccount
            // 
            this.lblStaffAccount.AutoSize = true;
            this.lblStaffAccount.Location = new System.Drawing.Point(400, 12);
            this.lblStaffAccount.Name = "lblStaffAccount";
            this.lblStaffAccount.Size = new System.Drawing.Size(56, 17);
            this.lblStaffAccount.TabIndex = 4;
            this.lblStaffAccount.Text = "店员账号";
            // 
            // txtStaffAccount
            // 
            this.txtStaffAccount.Location = new System.Drawing.Point(462, 8);
            this.txtStaffAccount.Name = "txtStaffAccount";
            this.txtStaffAccount.Size = new System.Drawing.Size(110, 23);
            this.txtStaffAccount.TabIndex = 5;
            // 
            // lblStaffPassword
            // 
            this.lblStaffPassword.AutoSize = true;
            this.lblStaffPassword.Location = new System.Drawing.Point(585, 12);
            this.lblStaffPassword.Name = "lblStaffPassword";
            this.lblStaffPassword.Size = new System.Drawing.Size(32, 17);
            this.lblStaffPassword.TabIndex = 6;
            this.lblStaffPassword.Text = "密码";
            // 
            // txtStaffPassword
            // 
            this.txtStaffPassword.Location = new System.Drawing.Point(623, 8);
            this.txtStaffPassword.Name = "txtStaffPassword";
            this.txtStaffPassword.PasswordChar = '*';
            this.txtStaffPassword.Size = new System.Drawing.Size(110, 23);
            this.txtStaffPassword.TabIndex = 7;
            // 
            // btnRefund
            // 
            this.btnRefund.Location = new System.Drawing.Point(746, 7);
            this.btnRefund.Name = "btnRefund";
            this.btnRefund.Size = new System.Drawing.Size(75, 26);
            this.btnRefund.TabIndex = 8;
            this.btnRefund.Text = "退款";
            this.btnRefund.UseVisualStyleBackColor = true;
            this.btnRefund.Click += new System.EventHandler(this.btnRefund_Click);
            // 
            // pnlSummary
            // 
            this.pnlSummary.Controls.Add(this.lblSummaryTime);
            this.pnlSummary.Controls.Add(this.dtpSummaryStart);
            this.pnlSummary.Controls.Add(this.lblSummaryTo);
            this.pnlSummary.Controls.Add(this.dtpSummaryEnd);
            this.pnlSummary.Controls.Add(this.btnSummaryQuery);
            this.pnlSummary.Controls.Add(this.btnSummaryPrint);
            this.pnlSummary.Controls.Add(this.lblSummaryInfo);
            this.pnlSummary.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlSummary.Location = new System.Drawing.Point(0, 560);
            this.pnlSummary.Name = "pnlSummary";
            this.pnlSummary.Size = new System.Drawing.Size(1000, 70);
            this.pnlSummary.TabIndex = 4;
            // 
            // lblSummaryTime
            // 
            this.lblSummaryTime.AutoSize = true;
            this.lblSummaryTime.Location = new System.Drawing.Point(10, 12);
            this.lblSummaryTime.Name = "lblSummaryTime";
            this.lblSummaryTime.Size = new System.Drawing.Size(56, 17);
            this.lblSummaryTime.TabIndex = 0;
            this.lblSummaryTime.Text = "汇总时间";
            // 
            // dtpSummaryStart
            // 
            this.dtpSummaryStart.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtpSummaryStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpSummaryStart.Location = new System.Drawing.Point(72, 8);
            this.dtpSummaryStart.Name = "dtpSummaryStart";
            this.dtpSummaryStart.Size = new System.Drawing.Size(175, 23);
            this.dtpSummaryStart.TabIndex = 1;
            // 
            // lblSummaryTo
            // 
            this.lblSummaryTo.AutoSize = true;
            this.lblSummaryTo.Location = new System.Drawing.Point(253, 12);
            this.lblSummaryTo.Name = "lblSummaryTo";
            this.lblSummaryTo.Size = new System.Drawing.Size(20, 17);
            this.lblSummaryTo.TabIndex = 2;
            this.lblSummaryTo.Text = "至";
            // 
            // dtpSummaryEnd
            // 
            this.dtpSummaryEnd.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtpSummaryEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpSummaryEnd.Location = new System.Drawing.Point(279, 8);
            this.dtpSummaryEnd.Name = "dtpSummaryEnd";
            this.dtpSummaryEnd.Size = new System.Drawing.Size(175, 23);
            this.dtpSummaryEnd.TabIndex = 3;
            // 
            // btnSummaryQuery
            // 
            this.btnSummaryQuery.Location = new System.Drawing.Point(467, 7);
            this.btnSummaryQuery.Name = "btnSummaryQuery";
            this.btnSummaryQuery.Size = new System.Drawing.Size(75, 26);
            this.btnSummaryQuery.TabIndex = 4;
            this.btnSummaryQuery.Text = "汇总查询";
            this.btnSummaryQuery.UseVisualStyleBackColor = true;
            this.btnSummaryQuery.Click += new System.EventHandler(this.btnSummaryQuery_Click);
            // 
            // btnSummaryPrint
            // 
            this.btnSummaryPrint.Location = new System.Drawing.Point(552, 7);
            this.btnSummaryPrint.Name = "btnSummaryPrint";
            this.btnSummaryPrint.Size = new System.Drawing.Size(75, 26);
            this.btnSummaryPrint.TabIndex = 5;
            this.btnSummaryPrint.Text = "汇总打印";
            this.btnSummaryPrint.UseVisualStyleBackColor = true;
            this.btnSummaryPrint.Click += new System.EventHandler(this.btnSummaryPrint_Click);
            // 
            // lblSummaryInfo
            // 
            this.lblSummaryInfo.AutoSize = true;
            this.lblSummaryInfo.Location = new System.Drawing.Point(10, 44);
            this.lblSummaryInfo.Name = "lblSummaryInfo";
            this.lblSummaryInfo.Size = new System.Drawing.Size(0, 17);
            this.lblSummaryInfo.TabIndex = 6;
            // 
            // CashPlugInFrm
            // 
            this.ClientSize = new System.Drawing.Size(1000, 630);
            this.Controls.Add(this.plWaterContentContainer);
            this.Controls.Add(this.plSimpleContentContainer);
            this.Controls.Add(this.pnlRefund);
            this.Controls.Add(this.pnlSummary);
            this.Controls.Add(this.pnlQuery);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "CashPlugInFrm";
            this.Text = "收银流水";
            this.Load += new System.EventHandler(this.CashPlugInFrm_Load);
            this.pnlQuery.ResumeLayout(false);
            this.pnlQuery.PerformLayout();
            this.plWaterContentContainer.ResumeLayout(false);
            this.plSimpleContentContainer.ResumeLayout(false);
            this.cmsWaterList.ResumeLayout(false);
            this.pnlRefund.ResumeLayout(false);
            this.pnlRefund.PerformLayout();
            this.pnlSummary.ResumeLayout(false);
            this.pnlSummary.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlQuery;
        private System.Windows.Forms.Label lblQueryDate;
        private System.Windows.Forms.DateTimePicker dtpQueryDate;
        private System.Windows.Forms.Button btnQuery;
        private System.Windows.Forms.Button btnSwitchView;
        private System.Windows.Forms.Panel plWaterContentContainer;
        private System.Windows.Forms.ListView lvWaterList;
        private System.Windows.Forms.Panel plSimpleContentContainer;
        private System.Windows.Forms.ListView lvSimpleList;
        private System.Windows.Forms.ContextMenuStrip cmsWaterList;
        private System.Windows.Forms.ToolStripMenuItem tsmiMerchant;
        private System.Windows.Forms.ToolStripMenuItem tsmiCustomer;
        private System.Windows.Forms.Panel pnlRefund;
        private System.Windows.Forms.Label lblRefundMoney;
        private System.Windows.Forms.TextBox txtRefundMoney;
        private System.Windows.Forms.Label lblReason;
        private System.Windows.Forms.TextBox txtReason;
        private System.Windows.Forms.Label lblStaffAccount;
        private System.Windows.Forms.TextBox txtStaffAccount;
        private System.Windows.Forms.Label lblStaffPassword;
        private System.Windows.Forms.TextBox txtStaffPassword;
        private System.Windows.Forms.Button btnRefund;
        private System.Windows.Forms.Panel pnlSummary;
        private System.Windows.Forms.Label lblSummaryTime;
        private System.Windows.Forms.DateTimePicker dtpSummaryStart;
        private System.Windows.Forms.Label lblSummaryTo;
        private System.Windows.Forms.DateTimePicker dtpSummaryEnd;
        private System.Windows.Forms.Button btnSummaryQuery;
        private System.Windows.Forms.Button btnSummaryPrint;
        private System.Windows.Forms.Label lblSummaryInfo;
    }
}
