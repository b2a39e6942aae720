/*
 * Builds the main cashier window: a top bar for entering an amount or a member card number, and a
 * tab control that hosts embedded plugin forms. The constructor creates the cash and member
 * services first, then the UI, then the plugin forms. The plugin forms receive those same service
 * instances, so payment, settlement and the cash plugin all work through one CashService. Enter in
 * either text box runs the same handler as its button. Each handler opens a modal dialog and
 * returns to this window when the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Infrastructure.Repository;
using MelreRo.FenneVex.Plugin.Cash;
using MelreRo.FenneVex.Plugin.Member.Controls;
using MelreRo.FenneVex.Plugin.OnlineOrder;
using MelreRo.FenneVex.PluginApi;

namespace MelreRo.FenneVex.App
{
    /// <summary>
    /// 主窗体：收款、会员、结算入口，并以页签承载插件窗体
    /// </summary>
    public class MainFrm : Form, IPluginFormHolder, IAppContext
    {
        #region 字段

        /// <summary>
        /// 会员缩短模式下二维码付款成功后由 uc_QrCode 置为 false
        /// </summary>
        public bool _isfirst = true;

        /// <summary>
        /// One instance is shared by the cash plugin, the payment dialog and the settlement dialog,
        /// so the polled order id that CashService keeps is common to all of them.
        /// </summary>
        private CashService _cashService;
        private MemberService _memberService;
        private Dictionary<string, BaseForm> _pluginForms;

        private TextBox txtMoney;
        private TextBox txtCardNum;
        private TabControl tabPlugins;

        #endregion

        public MainFrm()
        {
            _cashService = new CashService();
            _memberService = new MemberService(new MemberRepository(new CommonResultRepository()));
            // Must run before AddPluginPage, because it creates tabPlugins, which the pages are
            // added to.
            InitializeComponent();

            var onlineOrderService = new OnlineOrderService(new OnlineOrderRepository(new CommonResultRepository()), new OnlineOrderRepository(new CommonResultRepository()));
            // The keys are the lookup names handed out by GetPluginForms. The cash plugin is given
            // the same CashService instance for two of its parameters.
            _pluginForms = new Dictionary<string, BaseForm>
            {
                { "cash", new CashPlugInFrm(_cashService, _cashService, new UserService(new UserRepository(new CommonResultRepository()))) },
                { "OnlineOrder", new OnlineOrderListFrm(this, onlineOrderService, onlineOrderService, new OtherService(new OtherRespository(new CommonResultRepository()))) }
            };
            AddPluginPage("收银流水", _pluginForms["cash"]);
            AddPluginPage("在线订单", _pluginForms["OnlineOrder"]);
        }

        #region IPluginFormHolder

        public Dictionary<string, BaseForm> GetPluginForms()
        {
            return _pluginForms;
        }

        #endregion

        #region 界面

        private void InitializeComponent()
        {
            this.Text = "收银台 - " + GlobalCacheService.Instance.Session.LoginName;
            this.ClientSize = new Size(1000, 680);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Font = new Font("微软雅黑", 9F);

            var pnlTop = new FlowLayoutPanel() { Dock = DockStyle.Top, Height = 44, Padding = new Padding(6) };
            txtMoney = new TextBox() { Name = "txtMoney", Width = 100 };
            txtCardNum = new TextBox() { Name = "txtCardNum", Width = 150 };
            var btnPay = new Button() { Name = "btnPay", Text = "收款", AutoSize = true };
            var btnMember = new Button() { Name = "btnMember", Text = "会员", AutoSize = true };
            var btnAccount = new Button() { Name = "btnAccount", Text = "结算", AutoSize = true };
            btnPay.Click += btnPay_Click;
            btnMember.Click += btnMember_Click;
            btnAccount.Click += (sender, e) => new AccountFrm(_cashService).ShowDialog(this);
            txtMoney.KeyDown += (sender, e) => { if (e.KeyCode == Keys.Enter) btnPay_Click(sender, e); };
            txtCardNum.KeyDown += (sender, e) => { if (e.KeyCode == Keys.Enter) btnMember_Click(sender, e); };
            pnlTop.Controls.AddRange(new Control[] {
                new Label() { Text = "金额", AutoSize = true, Margin = new Padding(3, 8, 3, 3) }, txtMoney, btnPay,
                new Label() { Text = "会员卡号", AutoSize = true, Margin = new Padding(20, 8, 3, 3) }, txtCardNum, btnMember,
                btnAccount });

            tabPlugins = new TabControl() { Dock = DockStyle.Fill };
            this.Controls.Add(tabPlugins);
            this.Controls.Add(pnlTop);
        }

        /// <summary>
        /// 插件窗体嵌入一个页签
        /// </summary>
        private void AddPluginPage(string title, BaseForm form)
        {
            var page = new TabPage(title);
            form.TopLevel = false;
            form.FormBorderStyle = FormBorderStyle.None;
            form.Dock = DockStyle.Fill;
            page.Controls.Add(form);
            tabPlugins.TabPages.Add(page);
            form.Show();
        }

        #endregion

        #region 事件

        /// <summary>
        /// 按输入的金额打开付款窗口
        /// </summary>
        private void btnPay_Click(object sender, EventArgs e)
        {
            decimal money;
            // Rejects non-numbers, zero and negatives. For example, " 12.5 " passes after trimming
            // and is handed on as "12.50" because of the 0.00 format.
            if (!decimal.TryParse(txtMoney.Text.Trim(), out money) || money <= 0)
            {
                LFMessageBox.Show(this, "请输入正确的收款金额");
                return;
            }
            // The dialog receives this window's handle, which it passes on to its payment panel.
            // The using block disposes the dialog once ShowDialog returns.
            using (var payFrm = new PayFrm(_cashService, _memberService, this.Handle, money.ToString("0.00")))
            {
                payFrm.ShowDialog(this);
            }
            txtMoney.Text = string.Empty;
            txtMoney.Focus();
        }

        /// <summary>
        /// 按输入的卡号打开会员详情，返回时关闭
        /// </summary>
        private void btnMember_Click(object sender, EventArgs e)
        {
            // A blank or whitespace-only card number does nothing, with no message.
            if (string.IsNullOrEmpty(txtCardNum.Text.Trim()))
            {
                return;
            }
            var memberDetail = new UCMemberDetail(this, _memberService, txtCardNum.Text.Trim()) { Dock = DockStyle.Fill };
            using (var memberFrm = new Form() { Text = "会员详情", ClientSize = memberDetail.Size, StartPosition = FormStartPosition.CenterParent })
            {
                // The detail control closes its host form through ResultAction, which ends
                // ShowDialog. Disposing the form also disposes the control it contains.
                memberDetail.ResultAction = memberFrm.Close;
                memberFrm.Controls.Add(memberDetail);
                memberFrm.ShowDialog(this);
            }
        }

        #endregion
    }
}
