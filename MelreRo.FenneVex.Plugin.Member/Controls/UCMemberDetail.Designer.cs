namespace MelreRo.FenneVex.Plugin.Member.Controls
{
    partial class UCMemberDetail
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblMemPayBtn = new System.Windows.Forms.Label();
            this.lblFormTitle = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblDelScore = new System.Windows.Forms.Label();
            this.lblSendCouponsBtn = new System.Windows.Forms.Label();
            this.lblReScoreBtn = new System.Windows.Forms.Label();
            this.lblMemRechargeBtn = new System.Windows.Forms.Label();
            this.pnlHeaderContent = new System.Windows.Forms.Panel();
            this.lblSyncData = new System.Windows.Forms.Label();
            this.lblBackBtn = new System.Windows.Forms.Label();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.pnlContainer = new System.Windows.Forms.Panel();
            this.pnlDetailsContainer = new System.Windows.Forms.Panel();
            this.lblCardName = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.picImg = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblNotes = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.lblBirthday = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.lblLastexpensetime = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.lblQQ = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblAddress = new System.Windows.Forms.Label();
            this.lblTelPhone = new System.Windows.Forms.Label();
            this.lblRefererId = new System.Windows.Forms.Label();
            this.lblExpensecount = new System.Windows.Forms.Label();
            this.lblMoney = new System.Windows.Forms.Label();
            this.lblAvailPeriods = new System.Windows.Forms.Label();
            this.lblCardExpiredate = new System.Windows.Forms.Label();
            this.lblExpiredays = new System.Windows.Forms.Label();
            this.lblAvailTimes = new System.Windows.Forms.Label();
            this.lblCardType = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.lblCardExpiredateTitle = new System.Windows.Forms.Label();
            this.lblAvailPeriodsTitle = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.lblExpiredaysTitle = new System.Windows.Forms.Label();
            this.lblAvailTimesTitle = new System.Windows.Forms.Label();
            this.lblTrueName = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblCardNum = new System.Windows.Forms.Label();
            this.lblExpiredate = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.lblGetTime = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.lblFreemoney = new System.Windows.Forms.Label();
            this.lblSex = new System.Windows.Forms.Label();
            this.lblAvailScore = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.panel2.SuspendLayout();
            this.pnlHeaderContent.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.pnlContainer.SuspendLayout();
            this.pnlDetailsContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picImg)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblMemPayBtn
            // 
            this.lblMemPayBtn.BackColor = System.Drawing.SystemColors.Control;
            this.lblMemPayBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblMemPayBtn.Location = new System.Drawing.Point(168, 6);
            this.lblMemPayBtn.Name = "lblMemPayBtn";
            this.lblMemPayBtn.Size = new System.Drawing.Size(95, 30);
            this.lblMemPayBtn.TabIndex = 1;
            this.lblMemPayBtn.Text = "会员消费";
            this.lblMemPayBtn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFormTitle
            // 
            this.lblFormTitle.AutoSize = true;
            this.lblFormTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblFormTitle.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblFormTitle.Location = new System.Drawing.Point(2, 9);
            this.lblFormTitle.Name = "lblFormTitle";
            this.lblFormTitle.Size = new System.Drawing.Size(74, 21);
            this.lblFormTitle.TabIndex = 14;
            this.lblFormTitle.Text = "会员详情";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblDelScore);
            this.panel2.Controls.Add(this.lblSendCouponsBtn);
            this.panel2.Controls.Add(this.lblReScoreBtn);
            this.panel2.Controls.Add(this.lblMemRechargeBtn);
            this.panel2.Controls.Add(this.lblMemPayBtn);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 511);
            this.panel2.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(688, 60);
            this.panel2.TabIndex = 18;
            // 
            // lblDelScore
            // 
            this.lblDelScore.BackColor = System.Drawing.SystemColors.Control;
            this.lblDelScore.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblDelScore.Location = new System.Drawing.Point(573, 6);
            this.lblDelScore.Name = "lblDelScore";
            this.lblDelScore.Size = new System.Drawing.Size(95, 30);
            this.lblDelScore.TabIndex = 4;
            this.lblDelScore.Text = "积分核销";
            this.lblDelScore.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSendCouponsBtn
            // 
            this.lblSendCouponsBtn.BackColor = System.Drawing.SystemColors.Control;
            this.lblSendCouponsBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSendCouponsBtn.Location = new System.Drawing.Point(471, 6);
            this.lblSendCouponsBtn.Name = "lblSendCouponsBtn";
            this.lblSendCouponsBtn.Size = new System.Drawing.Size(95, 30);
            this.lblSendCouponsBtn.TabIndex = 4;
            this.lblSendCouponsBtn.Text = "卡劵发放";
            this.lblSendCouponsBtn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblReScoreBtn
            // 
            this.lblReScoreBtn.BackColor = System.Drawing.SystemColors.Control;
            this.lblReScoreBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblReScoreBtn.Location = new System.Drawing.Point(370, 6);
            this.lblReScoreBtn.Name = "lblReScoreBtn";
            this.lblReScoreBtn.Size = new System.Drawing.Size(95, 30);
            this.lblReScoreBtn.TabIndex = 3;
            this.lblReScoreBtn.Text = "授予积分";
            this.lblReScoreBtn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblMemRechargeBtn
            // 
            this.lblMemRechargeBtn.BackColor = System.Drawing.SystemColors.Control;
            this.lblMemRechargeBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblMemRechargeBtn.Location = new System.Drawing.Point(269, 6);
            this.lblMemRechargeBtn.Name = "lblMemRechargeBtn";
            this.lblMemRechargeBtn.Size = new System.Drawing.Size(95, 30);
            this.lblMemRechargeBtn.TabIndex = 2;
            this.lblMemRechargeBtn.Text = "会员充值";
            this.lblMemRechargeBtn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlHeaderContent
            // 
            this.pnlHeaderContent.BackColor = System.Drawing.Color.Transparent;
            this.pnlHeaderContent.Controls.Add(this.lblSyncData);
            this.pnlHeaderContent.Controls.Add(this.lblBackBtn);
            this.pnlHeaderContent.Controls.Add(this.lblFormTitle);
            this.pnlHeaderContent.Location = new System.Drawing.Point(25, 3);
            this.pnlHeaderContent.Name = "pnlHeaderContent";
            this.pnlHeaderContent.Size = new System.Drawing.Size(644, 41);
            this.pnlHeaderContent.TabIndex = 5;
            // 
            // lblSyncData
            // 
            this.lblSyncData.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSyncData.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSyncData.Location = new System.Drawing.Point(458, 9);
            this.lblSyncData.Name = "lblSyncData";
            this.lblSyncData.Size = new System.Drawing.Size(103, 23);
            this.lblSyncData.TabIndex = 15;
            this.lblSyncData.Text = "刷新数据";
            this.lblSyncData.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblBackBtn
            // 
            this.lblBackBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblBackBtn.Location = new System.Drawing.Point(573, 5);
            this.lblBackBtn.Name = "lblBackBtn";
            this.lblBackBtn.Size = new System.Drawing.Size(70, 30);
            this.lblBackBtn.TabIndex = 13;
            this.lblBackBtn.Text = "返回";
            this.lblBackBtn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.pnlHeaderContent);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(688, 45);
            this.pnlHeader.TabIndex = 17;
            // 
            // pnlContainer
            // 
            this.pnlContainer.Controls.Add(this.pnlDetailsContainer);
            this.pnlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContainer.Location = new System.Drawing.Point(0, 45);
            this.pnlContainer.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.Size = new System.Drawing.Size(688, 466);
            this.pnlContainer.TabIndex = 20;
            // 
            // pnlDetailsContainer
            // 
            this.pnlDetailsContainer.BackColor = System.Drawing.Color.White;
            this.pnlDetailsContainer.Controls.Add(this.lblCardName);
            this.pnlDetailsContainer.Controls.Add(this.label4);
            this.pnlDetailsContainer.Controls.Add(this.picImg);
            this.pnlDetailsContainer.Controls.Add(this.groupBox1);
            this.pnlDetailsContainer.Controls.Add(this.lblMoney);
            this.pnlDetailsContainer.Controls.Add(this.lblAvailPeriods);
            this.pnlDetailsContainer.Controls.Add(this.lblCardExpiredate);
            this.pnlDetailsContainer.Controls.Add(this.lblExpiredays);
            this.pnlDetailsContainer.Controls.Add(this.lblAvailTimes);
            this.pnlDetailsContainer.Controls.Add(this.lblCardType);
            this.pnlDetailsContainer.Controls.Add(this.label32);
            this.pnlDetailsContainer.Controls.Add(this.lblCardExpiredateTitle);
            this.pnlDetailsContainer.Controls.Add(this.lblAvailPeriodsTitle);
            this.pnlDetailsContainer.Controls.Add(this.label31);
            this.pnlDetailsContainer.Controls.Add(this.lblExpiredaysTitle);
            this.pnlDetailsContainer.Controls.Add(this.lblAvailTimesTitle);
            this.pnlDetailsContainer.Controls.Add(this.lblTrueName);
            this.pnlDetailsContainer.Controls.Add(this.label37);
            this.pnlDetailsContainer.Controls.Add(this.label13);
            this.pnlDetailsContainer.Controls.Add(this.lblStatus);
            this.pnlDetailsContainer.Controls.Add(this.lblCardNum);
            this.pnlDetailsContainer.Controls.Add(this.lblExpiredate);
            this.pnlDetailsContainer.Controls.Add(this.label17);
            this.pnlDetailsContainer.Controls.Add(this.lblGetTime);
            this.pnlDetailsContainer.Controls.Add(this.label20);
            this.pnlDetailsContainer.Controls.Add(this.label2);
            this.pnlDetailsContainer.Controls.Add(this.label33);
            this.pnlDetailsContainer.Controls.Add(this.lblFreemoney);
            this.pnlDetailsContainer.Controls.Add(this.lblSex);
            this.pnlDetailsContainer.Controls.Add(this.lblAvailScore);
            this.pnlDetailsContainer.Controls.Add(this.label16);
            this.pnlDetailsContainer.Location = new System.Drawing.Point(24, 6);
            this.pnlDetailsContainer.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.pnlDetailsContainer.Name = "pnlDetailsContainer";
            this.pnlDetailsContainer.Size = new System.Drawing.Size(644, 447);
            this.pnlDetailsContainer.TabIndex = 11;
            // 
            // lblCardName
            // 
            this.lblCardName.AutoSize = true;
            this.lblCardName.Location = new System.Drawing.Point(459, 22);
            this.lblCardName.Name = "lblCardName";
            this.lblCardName.Size = new System.Drawing.Size(44, 17);
            this.lblCardName.TabIndex = 21;
            this.lblCardName.Text = "         ";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(401, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 17);
            this.label4.TabIndex = 22;
            this.label4.Text = "卡名称：";
            // 
            // picImg
            // 
            this.picImg.Location = new System.Drawing.Point(13, 24);
            this.picImg.Name = "picImg";
            this.picImg.Size = new System.Drawing.Size(150, 150);
            this.picImg.TabIndex = 2;
            this.picImg.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.lblNotes);
            this.groupBox1.Controls.Add(this.label19);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.lblBirthday);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.lblLastexpensetime);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.lblQQ);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.lblAddress);
            this.groupBox1.Controls.Add(this.lblTelPhone);
            this.groupBox1.Controls.Add(this.lblRefererId);
            this.groupBox1.Controls.Add(this.lblExpensecount);
            this.groupBox1.Location = new System.Drawing.Point(13, 198);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Size = new System.Drawing.Size(616, 237);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "更多信息";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(45, 206);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 17);
            this.label1.TabIndex = 4;
            this.label1.Text = "备注：";
            // 
            // lblNotes
            // 
            this.lblNotes.AutoSize = true;
            this.lblNotes.Location = new System.Drawing.Point(94, 206);
            this.lblNotes.Name = "lblNotes";
            this.lblNotes.Size = new System.Drawing.Size(28, 17);
            this.lblNotes.TabIndex = 3;
            this.lblNotes.Text = "     ";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(33, 178);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(56, 17);
            this.label19.TabIndex = 1;
            this.label19.Text = "推荐人：";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(21, 150);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(68, 17);
            this.label11.TabIndex = 1;
            this.label11.Text = "上次消费：";
            // 
            // lblBirthday
            // 
            this.lblBirthday.AutoSize = true;
            this.lblBirthday.Location = new System.Drawing.Point(94, 45);
            this.lblBirthday.Name = "lblBirthday";
            this.lblBirthday.Size = new System.Drawing.Size(28, 17);
            this.lblBirthday.TabIndex = 2;
            this.lblBirthday.Text = "     ";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(21, 124);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(68, 17);
            this.label12.TabIndex = 2;
            this.label12.Text = "消费次数：";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(20, 96);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(68, 17);
            this.label10.TabIndex = 0;
            this.label10.Text = "联系地址：";
            // 
            // lblLastexpensetime
            // 
            this.lblLastexpensetime.AutoSize = true;
            this.lblLastexpensetime.Location = new System.Drawing.Point(94, 150);
            this.lblLastexpensetime.Name = "lblLastexpensetime";
            this.lblLastexpensetime.Size = new System.Drawing.Size(28, 17);
            this.lblLastexpensetime.TabIndex = 0;
            this.lblLastexpensetime.Text = "     ";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(45, 45);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(44, 17);
            this.label9.TabIndex = 0;
            this.label9.Text = "生日：";
            // 
            // lblQQ
            // 
            this.lblQQ.AutoSize = true;
            this.lblQQ.Location = new System.Drawing.Point(95, 20);
            this.lblQQ.Name = "lblQQ";
            this.lblQQ.Size = new System.Drawing.Size(28, 17);
            this.lblQQ.TabIndex = 0;
            this.lblQQ.Text = "     ";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(20, 69);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(68, 17);
            this.label7.TabIndex = 0;
            this.label7.Text = "联系电话：";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(49, 20);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(40, 17);
            this.label6.TabIndex = 0;
            this.label6.Text = "QQ：";
            // 
            // lblAddress
            // 
            this.lblAddress.AutoSize = true;
            this.lblAddress.Location = new System.Drawing.Point(95, 96);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(28, 17);
            this.lblAddress.TabIndex = 0;
            this.lblAddress.Text = "     ";
            // 
            // lblTelPhone
            // 
            this.lblTelPhone.AutoSize = true;
            this.lblTelPhone.Location = new System.Drawing.Point(94, 69);
            this.lblTelPhone.Name = "lblTelPhone";
            this.lblTelPhone.Size = new System.Drawing.Size(28, 17);
            this.lblTelPhone.TabIndex = 0;
            this.lblTelPhone.Text = "     ";
            // 
            // lblRefererId
            // 
            this.lblRefererId.AutoSize = true;
            this.lblRefererId.Location = new System.Drawing.Point(94, 178);
            this.lblRefererId.Name = "lblRefererId";
            this.lblRefererId.Size = new System.Drawing.Size(28, 17);
            this.lblRefererId.TabIndex = 0;
            this.lblRefererId.Text = "     ";
            // 
            // lblExpensecount
            // 
            this.lblExpensecount.AutoSize = true;
            this.lblExpensecount.Location = new System.Drawing.Point(94, 124);
            this.lblExpensecount.Name = "lblExpensecount";
            this.lblExpensecount.Size = new System.Drawing.Size(28, 17);
            this.lblExpensecount.TabIndex = 0;
            this.lblExpensecount.Text = "     ";
            // 
            // lblMoney
            // 
            this.lblMoney.AutoSize = true;
            this.lblMoney.Location = new System.Drawing.Point(459, 47);
            this.lblMoney.Name = "lblMoney";
            this.lblMoney.Size = new System.Drawing.Size(44, 17);
            this.lblMoney.TabIndex = 0;
            this.lblMoney.Text = "         ";
            // 
            // lblAvailPeriods
            // 
            this.lblAvailPeriods.AutoSize = true;
            this.lblAvailPeriods.Location = new System.Drawing.Point(459, 149);
            this.lblAvailPeriods.Name = "lblAvailPeriods";
            this.lblAvailPeriods.Size = new System.Drawing.Size(48, 17);
            this.lblAvailPeriods.TabIndex = 0;
            this.lblAvailPeriods.Text = "          ";
            // 
            // lblCardExpiredate
            // 
            this.lblCardExpiredate.AutoSize = true;
            this.lblCardExpiredate.Location = new System.Drawing.Point(459, 177);
            this.lblCardExpiredate.Name = "lblCardExpiredate";
            this.lblCardExpiredate.Size = new System.Drawing.Size(44, 17);
            this.lblCardExpiredate.TabIndex = 0;
            this.lblCardExpiredate.Text = "         ";
            // 
            // lblExpiredays
            // 
            this.lblExpiredays.AutoSize = true;
            this.lblExpiredays.Location = new System.Drawing.Point(459, 125);
            this.lblExpiredays.Name = "lblExpiredays";
            this.lblExpiredays.Size = new System.Drawing.Size(44, 17);
            this.lblExpiredays.TabIndex = 0;
            this.lblExpiredays.Text = "         ";
            // 
            // lblAvailTimes
            // 
            this.lblAvailTimes.AutoSize = true;
            this.lblAvailTimes.Location = new System.Drawing.Point(459, 149);
            this.lblAvailTimes.Name = "lblAvailTimes";
            this.lblAvailTimes.Size = new System.Drawing.Size(48, 17);
            this.lblAvailTimes.TabIndex = 0;
            this.lblAvailTimes.Text = "          ";
            // 
            // lblCardType
            // 
            this.lblCardType.AutoSize = true;
            this.lblCardType.Location = new System.Drawing.Point(253, 178);
            this.lblCardType.Name = "lblCardType";
            this.lblCardType.Size = new System.Drawing.Size(44, 17);
            this.lblCardType.TabIndex = 0;
            this.lblCardType.Text = "         ";
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(191, 178);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(56, 17);
            this.label32.TabIndex = 0;
            this.label32.Text = "卡种类：";
            // 
            // lblCardExpiredateTitle
            // 
            this.lblCardExpiredateTitle.AutoSize = true;
            this.lblCardExpiredateTitle.Location = new System.Drawing.Point(389, 177);
            this.lblCardExpiredateTitle.Name = "lblCardExpiredateTitle";
            this.lblCardExpiredateTitle.Size = new System.Drawing.Size(68, 17);
            this.lblCardExpiredateTitle.TabIndex = 0;
            this.lblCardExpiredateTitle.Text = "截止时间：";
            // 
            // lblAvailPeriodsTitle
            // 
            this.lblAvailPeriodsTitle.AutoSize = true;
            this.lblAvailPeriodsTitle.Location = new System.Drawing.Point(389, 149);
            this.lblAvailPeriodsTitle.Name = "lblAvailPeriodsTitle";
            this.lblAvailPeriodsTitle.Size = new System.Drawing.Size(68, 17);
            this.lblAvailPeriodsTitle.TabIndex = 0;
            this.lblAvailPeriodsTitle.Text = "使用时段：";
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(389, 100);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(68, 17);
            this.label31.TabIndex = 0;
            this.label31.Text = "剩余积分：";
            // 
            // lblExpiredaysTitle
            // 
            this.lblExpiredaysTitle.AutoSize = true;
            this.lblExpiredaysTitle.Location = new System.Drawing.Point(389, 125);
            this.lblExpiredaysTitle.Name = "lblExpiredaysTitle";
            this.lblExpiredaysTitle.Size = new System.Drawing.Size(68, 17);
            this.lblExpiredaysTitle.TabIndex = 0;
            this.lblExpiredaysTitle.Text = "有效天数：";
            // 
            // lblAvailTimesTitle
            // 
            this.lblAvailTimesTitle.AutoSize = true;
            this.lblAvailTimesTitle.Location = new System.Drawing.Point(389, 149);
            this.lblAvailTimesTitle.Name = "lblAvailTimesTitle";
            this.lblAvailTimesTitle.Size = new System.Drawing.Size(68, 17);
            this.lblAvailTimesTitle.TabIndex = 0;
            this.lblAvailTimesTitle.Text = "可用次数：";
            // 
            // lblTrueName
            // 
            this.lblTrueName.AutoSize = true;
            this.lblTrueName.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTrueName.Location = new System.Drawing.Point(192, 22);
            this.lblTrueName.Name = "lblTrueName";
            this.lblTrueName.Size = new System.Drawing.Size(40, 21);
            this.lblTrueName.TabIndex = 0;
            this.lblTrueName.Text = "      ";
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(179, 101);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(68, 17);
            this.label37.TabIndex = 0;
            this.label37.Text = "会员状态：";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(179, 53);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(68, 17);
            this.label13.TabIndex = 0;
            this.label13.Text = "会员卡号：";
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(253, 101);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(48, 17);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "          ";
            // 
            // lblCardNum
            // 
            this.lblCardNum.AutoSize = true;
            this.lblCardNum.Location = new System.Drawing.Point(253, 53);
            this.lblCardNum.Name = "lblCardNum";
            this.lblCardNum.Size = new System.Drawing.Size(48, 17);
            this.lblCardNum.TabIndex = 0;
            this.lblCardNum.Text = "          ";
            // 
            // lblExpiredate
            // 
            this.lblExpiredate.AutoSize = true;
            this.lblExpiredate.Location = new System.Drawing.Point(253, 153);
            this.lblExpiredate.Name = "lblExpiredate";
            this.lblExpiredate.Size = new System.Drawing.Size(48, 17);
            this.lblExpiredate.TabIndex = 0;
            this.lblExpiredate.Text = "          ";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(179, 153);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(68, 17);
            this.label17.TabIndex = 20;
            this.label17.Text = "到期时间：";
            // 
            // lblGetTime
            // 
            this.lblGetTime.AutoSize = true;
            this.lblGetTime.Location = new System.Drawing.Point(253, 127);
            this.lblGetTime.Name = "lblGetTime";
            this.lblGetTime.Size = new System.Drawing.Size(48, 17);
            this.lblGetTime.TabIndex = 0;
            this.lblGetTime.Text = "          ";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(389, 47);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(68, 17);
            this.label20.TabIndex = 0;
            this.label20.Text = "账户余额：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(389, 74);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(68, 17);
            this.label2.TabIndex = 0;
            this.label2.Text = "赠送余额：";
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(179, 127);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(68, 17);
            this.label33.TabIndex = 0;
            this.label33.Text = "领卡时间：";
            // 
            // lblFreemoney
            // 
            this.lblFreemoney.AutoSize = true;
            this.lblFreemoney.Location = new System.Drawing.Point(459, 74);
            this.lblFreemoney.Name = "lblFreemoney";
            this.lblFreemoney.Size = new System.Drawing.Size(44, 17);
            this.lblFreemoney.TabIndex = 0;
            this.lblFreemoney.Text = "         ";
            // 
            // lblSex
            // 
            this.lblSex.AutoSize = true;
            this.lblSex.Location = new System.Drawing.Point(253, 76);
            this.lblSex.Name = "lblSex";
            this.lblSex.Size = new System.Drawing.Size(48, 17);
            this.lblSex.TabIndex = 0;
            this.lblSex.Text = "          ";
            // 
            // lblAvailScore
            // 
            this.lblAvailScore.AutoSize = true;
            this.lblAvailScore.Location = new System.Drawing.Point(459, 100);
            this.lblAvailScore.Name = "lblAvailScore";
            this.lblAvailScore.Size = new System.Drawing.Size(44, 17);
            this.lblAvailScore.TabIndex = 0;
            this.lblAvailScore.Text = "         ";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(203, 76);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(44, 17);
            this.label16.TabIndex = 0;
            this.label16.Text = "性别：";
            // 
            // UCMemberDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));
            this.Controls.Add(this.pnlContainer);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.pnlHeader);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "UCMemberDetail";
            this.Size = new System.Drawing.Size(688, 571);
            this.panel2.ResumeLayout(false);
            this.pnlHeaderContent.ResumeLayout(false);
            this.pnlHeaderContent.PerformLayout();
            this.pnlHeader.ResumeLayout(false);
            this.pnlContainer.ResumeLayout(false);
            this.pnlDetailsContainer.ResumeLayout(false);
            this.pnlDetailsContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picImg)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblMemPayBtn;
        private System.Windows.Forms.Label lblFormTitle;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblSendCouponsBtn;
        private System.Windows.Forms.Label lblReScoreBtn;
        private System.Windows.Forms.Label lblMemRechargeBtn;
        private System.Windows.Forms.Panel pnlHeaderContent;
        public System.Windows.Forms.Label lblBackBtn;
        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.Label lblSyncData;
        private System.Windows.Forms.Panel pnlContainer;
        private System.Windows.Forms.Panel pnlDetailsContainer;
        private System.Windows.Forms.PictureBox picImg;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblNotes;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label lblBirthday;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label lblLastexpensetime;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label lblQQ;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.Label lblTelPhone;
        private System.Windows.Forms.Label lblRefererId;
        private System.Windows.Forms.Label lblExpensecount;
        private System.Windows.Forms.Label lblMoney;
        private System.Windows.Forms.Label lblAvailPeriods;
        private System.Windows.Forms.Label lblCardExpiredate;
        private System.Windows.Forms.Label lblExpiredays;
        private System.Windows.Forms.Label lblAvailTimes;
        private System.Windows.Forms.Label lblCardType;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label lblCardExpiredateTitle;
        private System.Windows.Forms.Label lblAvailPeriodsTitle;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label lblExpiredaysTitle;
        private System.Windows.Forms.Label lblAvailTimesTitle;
        private System.Windows.Forms.Label lblTrueName;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblCardNum;
        private System.Windows.Forms.Label lblExpiredate;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label lblGetTime;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label lblFreemoney;
        private System.Windows.Forms.Label lblSex;
        private System.Windows.Forms.Label lblAvailScore;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label lblCardName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblDelScore;
    }
}
