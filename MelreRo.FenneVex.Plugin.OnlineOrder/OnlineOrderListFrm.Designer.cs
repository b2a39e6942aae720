using System.Windows.Forms;
using MelreRo.FenneVex.Plugin.OnlineOrder.Controls;

namespace MelreRo.FenneVex.Plugin.OnlineOrder
{
    partial class OnlineOrderListFrm
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            pnlContainer = new Panel();
            lblMaskLayer = new Label();
            dgvDataList = new DataGridViewEx();
            pnlHeader = new Panel();
            lblSplit = new Label();
            panelSearchContainer = new Panel();
            label1 = new Label();
            txtSearchContent = new TextBox();
            lblPayStatus = new Label();
            cmbPayStatus = new ComboBox();
            lblOrderStatus = new Label();
            cmbOrderStatus = new ComboBox();
            btnSearch = new Button();
            btnQuick = new Button();
            lblGrouponOrderTip = new Label();
            pnlNav = new Panel();
            pnlPersionMaker = new Panel();
            lblNavLeft = new Label();
            lblNavRight = new Label();
            panel6 = new Panel();
            label4 = new Label();
            lblTitle = new Label();
            btnCatchNewOrder = new Button();
            lblUpdateOrder = new Label();
            lblSetting = new Label();
            pnlPage = new Panel();
            label54 = new Label();
            lblPageTotalCount = new Label();
            label56 = new Label();
            label6 = new Label();
            flowContainerNumber = new FlowLayoutPanel();
            lblFirst = new Label();
            lblPre = new Label();
            lblNum1 = new Label();
            lblNum2 = new Label();
            lblNum3 = new Label();
            lblNum4 = new Label();
            lblNum5 = new Label();
            lblNext = new Label();
            lblLast = new Label();
            cmsRightCatalog = new ContextMenuStrip(components);
            tsmiDetail = new ToolStripMenuItem();
            tsmiUpdateStatus = new ToolStripMenuItem();
            pnlContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvDataList).BeginInit();
            panelSearchContainer.SuspendLayout();
            pnlNav.SuspendLayout();
            panel6.SuspendLayout();
            pnlPage.SuspendLayout();
            flowContainerNumber.SuspendLayout();
            cmsRightCatalog.SuspendLayout();
            SuspendLayout();
            // 
            // pnlContainer
            // 
            pnlContainer.BackColor = System.Drawing.Color.White;
            pnlContainer.Controls.Add(lblMaskLayer);
            pnlContainer.Controls.Add(dgvDataList);
            pnlContainer.Controls.Add(pnlHeader);
            pnlContainer.Controls.Add(lblSplit);
            pnlContainer.Controls.Add(panelSearchContainer);
            pnlContainer.Controls.Add(pnlNav);
            pnlContainer.Controls.Add(panel6);
            pnlContainer.Controls.Add(pnlPage);
            pnlContainer.Dock = DockStyle.Fill;
            pnlContainer.Name = "pnlContainer";
            pnlContainer.TabIndex = 0;
            // 
            // lblMaskLayer
            // 
            lblMaskLayer.BackColor = System.Drawing.Color.FromArgb(245, 245, 245);
            lblMaskLayer.Dock = DockStyle.Fill;
            lblMaskLayer.Name = "lblMaskLayer";
            lblMaskLayer.Text = "正在更新订单，请稍后...";
            lblMaskLayer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lblMaskLayer.Visible = false;
            // 
            // dgvDataList
            // 
            dgvDataList.Dock = DockStyle.Fill;
            dgvDataList.Name = "dgvDataList";
            dgvDataList.TabIndex = 5;
            // 
            // pnlHeader
            // 
            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Size = new System.Drawing.Size(1000, 36);
            pnlHeader.TabIndex = 4;
            // 
            // lblSplit
            // 
            lblSplit.BackColor = System.Drawing.Color.FromArgb(220, 220, 220);
            lblSplit.Dock = DockStyle.Top;
            lblSplit.Name = "lblSplit";
            lblSplit.Size = new System.Drawing.Size(1000, 1);
            // 
            // panelSearchContainer
            // 
            panelSearchContainer.Controls.Add(label1);
            panelSearchContainer.Controls.Add(txtSearchContent);
            panelSearchContainer.Controls.Add(lblPayStatus);
            panelSearchContainer.Controls.Add(cmbPayStatus);
            panelSearchContainer.Controls.Add(lblOrderStatus);
            panelSearchContainer.Controls.Add(cmbOrderStatus);
            panelSearchContainer.Controls.Add(btnSearch);
            panelSearchContainer.Controls.Add(btnQuick);
            panelSearchContainer.Controls.Add(lblGrouponOrderTip);
            panelSearchContainer.Dock = DockStyle.Top;
            panelSearchContainer.Name = "panelSearchContainer";
            panelSearchContainer.Size = new System.Drawing.Size(1000, 44);
            panelSearchContainer.TabIndex = 3;
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(10, 12);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(50, 22);
            label1.Text = "关键字";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSearchContent
            // 
            txtSearchContent.Location = new System.Drawing.Point(62, 11);
            txtSearchContent.Name = "txtSearchContent";
            txtSearchContent.Size = new System.Drawing.Size(180, 24);
            txtSearchContent.TabIndex = 0;
            // 
            // lblPayStatus
            // 
            lblPayStatus.Location = new System.Drawing.Point(256, 12);
            lblPayStatus.Name = "lblPayStatus";
            lblPayStatus.Size = new System.Drawing.Size(62, 22);
            lblPayStatus.Text = "付款状态";
            lblPayStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbPayStatus
            // 
            cmbPayStatus.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbPayStatus.Location = new System.Drawing.Point(320, 11);
            cmbPayStatus.Name = "cmbPayStatus";
            cmbPayStatus.Size = new System.Drawing.Size(90, 24);
            cmbPayStatus.TabIndex = 1;
            // 
            // lblOrderStatus
            // 
            lblOrderStatus.Location = new System.Drawing.Point(424, 12);
            lblOrderStatus.Name = "lblOrderStatus";
            lblOrderStatus.Size = new System.Drawing.Size(62, 22);
            lblOrderStatus.Text = "订单状态";
            lblOrderStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbOrderStatus
            // 
            cmbOrderStatus.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbOrderStatus.Location = new System.Drawing.Point(488, 11);
            cmbOrderStatus.Name = "cmbOrderStatus";
            cmbOrderStatus.Size = new System.Drawing.Size(90, 24);
            cmbOrderStatus.TabIndex = 2;
            // 
            // btnSearch
            // 
            btnSearch.FlatStyle = FlatStyle.Flat;
            btnSearch.Location = new System.Drawing.Point(594, 9);
            btnSearch.Name = "btnSearch";
            btnSearch.Size = new System.Drawing.Size(70, 28);
            btnSearch.TabIndex = 3;
            btnSearch.Text = "搜索";
            btnSearch.Click += btnSearch_Click;
            // 
            // btnQuick
            // 
            btnQuick.FlatStyle = FlatStyle.Flat;
            btnQuick.Location = new System.Drawing.Point(672, 9);
            btnQuick.Name = "btnQuick";
            btnQuick.Size = new System.Drawing.Size(70, 28);
            btnQuick.TabIndex = 4;
            btnQuick.Text = "重置";
            btnQuick.Click += btnQuick_Click;
            // 
            // lblGrouponOrderTip
            // 
            lblGrouponOrderTip.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblGrouponOrderTip.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            lblGrouponOrderTip.Location = new System.Drawing.Point(756, 12);
            lblGrouponOrderTip.Name = "lblGrouponOrderTip";
            lblGrouponOrderTip.Size = new System.Drawing.Size(236, 22);
            lblGrouponOrderTip.Text = "团购订单由顾客到店核销，这里只能查看";
            lblGrouponOrderTip.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            lblGrouponOrderTip.Visible = false;
            // 
            // pnlNav
            // 
            pnlNav.Controls.Add(pnlPersionMaker);
            pnlNav.Controls.Add(lblNavLeft);
            pnlNav.Controls.Add(lblNavRight);
            pnlNav.Dock = DockStyle.Top;
            pnlNav.Name = "pnlNav";
            pnlNav.Size = new System.Drawing.Size(1000, 32);
            pnlNav.TabIndex = 2;
            // 
            // pnlPersionMaker
            // 
            pnlPersionMaker.Dock = DockStyle.Fill;
            pnlPersionMaker.Name = "pnlPersionMaker";
            // 
            // lblNavLeft
            // 
            lblNavLeft.Cursor = Cursors.Hand;
            lblNavLeft.Dock = DockStyle.Left;
            lblNavLeft.Name = "lblNavLeft";
            lblNavLeft.Size = new System.Drawing.Size(24, 32);
            lblNavLeft.Text = "<";
            lblNavLeft.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNavRight
            // 
            lblNavRight.Cursor = Cursors.Hand;
            lblNavRight.Dock = DockStyle.Right;
            lblNavRight.Name = "lblNavRight";
            lblNavRight.Size = new System.Drawing.Size(24, 32);
            lblNavRight.Text = ">";
            lblNavRight.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel6
            // 
            panel6.Controls.Add(label4);
            panel6.Controls.Add(lblTitle);
            panel6.Controls.Add(btnCatchNewOrder);
            panel6.Controls.Add(lblUpdateOrder);
            panel6.Controls.Add(lblSetting);
            panel6.Dock = DockStyle.Top;
            panel6.Name = "panel6";
            panel6.Size = new System.Drawing.Size(1000, 40);
            panel6.TabIndex = 1;
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(10, 11);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(4, 18);
            // 
            // lblTitle
            // 
            lblTitle.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            lblTitle.Location = new System.Drawing.Point(20, 7);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new System.Drawing.Size(160, 26);
            lblTitle.Text = "在线订单";
            lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnCatchNewOrder
            // 
            btnCatchNewOrder.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCatchNewOrder.FlatStyle = FlatStyle.Flat;
            btnCatchNewOrder.Location = new System.Drawing.Point(724, 6);
            btnCatchNewOrder.Name = "btnCatchNewOrder";
            btnCatchNewOrder.Size = new System.Drawing.Size(90, 28);
            btnCatchNewOrder.TabIndex = 0;
            btnCatchNewOrder.Text = "新订单提醒";
            // 
            // lblUpdateOrder
            // 
            lblUpdateOrder.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblUpdateOrder.Cursor = Cursors.Hand;
            lblUpdateOrder.Location = new System.Drawing.Point(824, 9);
            lblUpdateOrder.Name = "lblUpdateOrder";
            lblUpdateOrder.Size = new System.Drawing.Size(80, 22);
            lblUpdateOrder.Text = "更新订单";
            lblUpdateOrder.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSetting
            // 
            lblSetting.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblSetting.Cursor = Cursors.Hand;
            lblSetting.Location = new System.Drawing.Point(912, 9);
            lblSetting.Name = "lblSetting";
            lblSetting.Size = new System.Drawing.Size(80, 22);
            lblSetting.Text = "设置";
            lblSetting.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlPage
            // 
            pnlPage.Controls.Add(label6);
            pnlPage.Controls.Add(flowContainerNumber);
            pnlPage.Controls.Add(label56);
            pnlPage.Controls.Add(lblPageTotalCount);
            pnlPage.Controls.Add(label54);
            pnlPage.Dock = DockStyle.Bottom;
            pnlPage.Name = "pnlPage";
            pnlPage.Size = new System.Drawing.Size(1000, 40);
            pnlPage.TabIndex = 6;
            // 
            // label54
            // 
            label54.Dock = DockStyle.Left;
            label54.Name = "label54";
            label54.Size = new System.Drawing.Size(30, 40);
            label54.Text = "共";
            label54.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblPageTotalCount
            // 
            lblPageTotalCount.Dock = DockStyle.Left;
            lblPageTotalCount.Name = "lblPageTotalCount";
            lblPageTotalCount.Size = new System.Drawing.Size(50, 40);
            lblPageTotalCount.Text = "0";
            lblPageTotalCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label56
            // 
            label56.Dock = DockStyle.Left;
            label56.Name = "label56";
            label56.Size = new System.Drawing.Size(50, 40);
            label56.Text = "条订单";
            label56.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            label6.Dock = DockStyle.Fill;
            label6.Name = "label6";
            // 
            // flowContainerNumber
            // 
            flowContainerNumber.Controls.Add(lblFirst);
            flowContainerNumber.Controls.Add(lblPre);
            flowContainerNumber.Controls.Add(lblNum1);
            flowContainerNumber.Controls.Add(lblNum2);
            flowContainerNumber.Controls.Add(lblNum3);
            flowContainerNumber.Controls.Add(lblNum4);
            flowContainerNumber.Controls.Add(lblNum5);
            flowContainerNumber.Controls.Add(lblNext);
            flowContainerNumber.Controls.Add(lblLast);
            flowContainerNumber.Dock = DockStyle.Right;
            flowContainerNumber.Name = "flowContainerNumber";
            flowContainerNumber.Padding = new Padding(0, 6, 0, 0);
            flowContainerNumber.Size = new System.Drawing.Size(440, 40);
            flowContainerNumber.WrapContents = false;
            // 
            // lblFirst
            // 
            lblFirst.Cursor = Cursors.Hand;
            lblFirst.Name = "lblFirst";
            lblFirst.Size = new System.Drawing.Size(50, 26);
            lblFirst.Text = "首页";
            lblFirst.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblPre
            // 
            lblPre.Cursor = Cursors.Hand;
            lblPre.Name = "lblPre";
            lblPre.Size = new System.Drawing.Size(56, 26);
            lblPre.Text = "上一页";
            lblPre.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNum1
            // 
            lblNum1.Cursor = Cursors.Hand;
            lblNum1.Name = "lblNum1";
            lblNum1.Size = new System.Drawing.Size(30, 26);
            lblNum1.Text = "1";
            lblNum1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNum2
            // 
            lblNum2.Cursor = Cursors.Hand;
            lblNum2.Name = "lblNum2";
            lblNum2.Size = new System.Drawing.Size(30, 26);
            lblNum2.Text = "2";
            lblNum2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNum3
            // 
            lblNum3.Cursor = Cursors.Hand;
            lblNum3.Name = "lblNum3";
            lblNum3.Size = new System.Drawing.Size(30, 26);
            lblNum3.Text = "3";
            lblNum3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNum4
            // 
            lblNum4.Cursor = Cursors.Hand;
            lblNum4.Name = "lblNum4";
            lblNum4.Size = new System.Drawing.Size(30, 26);
            lblNum4.Text = "4";
            lblNum4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNum5
            // 
            lblNum5.Cursor = Cursors.Hand;
            lblNum5.Name = "lblNum5";
            lblNum5.Size = new System.Drawing.Size(30, 26);
            lblNum5.Text = "5";
            lblNum5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNext
            // 
            lblNext.Cursor = Cursors.Hand;
            lblNext.Name = "lblNext";
            lblNext.Size = new System.Drawing.Size(56, 26);
            lblNext.Text = "下一页";
            lblNext.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblLast
            // 
            lblLast.Cursor = Cursors.Hand;
            lblLast.Name = "lblLast";
            lblLast.Size = new System.Drawing.Size(50, 26);
            lblLast.Text = "末页";
            lblLast.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmsRightCatalog
            // 
            cmsRightCatalog.Items.AddRange(new ToolStripItem[] { tsmiDetail, tsmiUpdateStatus });
            cmsRightCatalog.Name = "cmsRightCatalog";
            cmsRightCatalog.Size = new System.Drawing.Size(125, 48);
            // 
            // tsmiDetail
            // 
            tsmiDetail.Name = "tsmiDetail";
            tsmiDetail.Size = new System.Drawing.Size(124, 22);
            tsmiDetail.Text = "订单详情";
            tsmiDetail.Click += tsmiDetail_Click;
            // 
            // tsmiUpdateStatus
            // 
            tsmiUpdateStatus.Name = "tsmiUpdateStatus";
            tsmiUpdateStatus.Size = new System.Drawing.Size(124, 22);
            tsmiUpdateStatus.Text = "修改状态";
            // 
            // OnlineOrderListFrm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1000, 620);
            Controls.Add(pnlContainer);
            Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            Name = "OnlineOrderListFrm";
            Text = "在线订单";
            pnlContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvDataList).EndInit();
            panelSearchContainer.ResumeLayout(false);
            panelSearchContainer.PerformLayout();
            pnlNav.ResumeLayout(false);
            panel6.ResumeLayout(false);
            pnlPage.ResumeLayout(false);
            flowContainerNumber.ResumeLayout(false);
            cmsRightCatalog.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
