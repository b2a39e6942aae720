/*
 * Shows and edits the online-order print and reminder settings held in GlobalCacheService's
 * OnlineOrderPrintConfig. The constructor builds the controls, then LoadConfig copies the cached
 * config into them. btnSave_Click writes the control values back onto that same cached object and
 * passes it to IOnlineOrderService. The dialog closes with OK only when the save succeeds. The
 * order-type switches are stored as a JSON string rather than as separate fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.PluginApi;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MelreRo.FenneVex.Plugin.OnlineOrder
{
    /// <summary>
    /// 在线订单设置：退款提醒、提醒的订单类型、自动打印、小票标题/条码/底部备注
    /// </summary>
    public class SettingFrm : Form
    {
        /// <summary>
        /// Used only as the owner window for the save-failure message box.
        /// </summary>
        private readonly FrmDataObject _frmDataObject;
        private readonly IOnlineOrderService _onlineOrderService;

        private CheckBox chkIsOpenRefund;
        private CheckBox chkFood;
        private CheckBox chkWaimai;
        private CheckBox chkIsAutoNewOrderPrint;
        private CheckBox chkIsAutoPrint;
        private CheckBox chkIsPrintHeader;
        private TextBox txtPrintHeaderContent;
        private CheckBox chkIsPrintOrderBarCode;
        private Label lblBarCodeSize;
        private NumericUpDown nudWidth;
        private NumericUpDown nudHeight;
        private CheckBox chkIsFootAd;
        private TextBox txtNotes;
        private Button btnSave;
        private Button btnCancel;

        public SettingFrm(IAppContext appContext, FrmDataObject frmDataObject, IOnlineOrderService onlineOrderService)
        {
            InitializeComponent();
            _frmDataObject = frmDataObject;
            _onlineOrderService = onlineOrderService;
            // Must run after InitializeComponent, because LoadConfig writes into the controls it
            // creates.
            LoadConfig();
        }

        /// <summary>
        /// 显示当前配置
        /// </summary>
        private void LoadConfig()
        {
            var config = GlobalCacheService.Instance.OnlineOrderPrintConfig;
            var orderTypes = GetOrderTypes();
            chkIsOpenRefund.Checked = config.IsOpenRefund;
            // A missing key gives a null token, which casts to a null int?, so the box stays
            // unchecked; with "{}" both boxes start unchecked.
            chkFood.Checked = (int?)orderTypes["food"] == 1;
            chkWaimai.Checked = (int?)orderTypes["waimai"] == 1;
            chkIsAutoNewOrderPrint.Checked = config.IsAutoNewOrderPrint;
            chkIsAutoPrint.Checked = config.IsAutoPrint;
            chkIsPrintHeader.Checked = config.IsPrintHeader;
            txtPrintHeaderContent.Text = config.PrintHeaderContent;
            chkIsPrintOrderBarCode.Checked = config.IsPrintOrderBarCode;
            // Setting NumericUpDown.Value outside Minimum..Maximum throws, so the stored size is
            // clamped first; a width of 400 shows as 300, and 10 shows as 50.
            nudWidth.Value = Math.Max(nudWidth.Minimum, Math.Min(nudWidth.Maximum, config.Width));
            nudHeight.Value = Math.Max(nudHeight.Minimum, Math.Min(nudHeight.Maximum, config.Height));
            chkIsFootAd.Checked = config.IsFootAd;
            txtNotes.Text = config.Notes;
        }

        /// <summary>
        /// 提醒的订单类型开关 OrderTypeJson，如 {"food":1,"waimai":0}；未设置时为空
        /// </summary>
        private JObject GetOrderTypes()
        {
            string orderTypeJson = GlobalCacheService.Instance.OnlineOrderPrintConfig.OrderTypeJson;
            // A null or empty string becomes "{}" so parsing yields an empty object instead of
            // failing.
            return JObject.Parse(string.IsNullOrEmpty(orderTypeJson) ? "{}" : orderTypeJson);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The cached object itself is modified, not a copy, so its fields change before the
            // save result is known.
            var config = GlobalCacheService.Instance.OnlineOrderPrintConfig;
            // Starts from the stored JSON so any keys other than food and waimai are kept.
            var orderTypes = GetOrderTypes();
            orderTypes["food"] = chkFood.Checked ? 1 : 0;
            orderTypes["waimai"] = chkWaimai.Checked ? 1 : 0;
            // Compact output, e.g. {"food":1,"waimai":0}.
            config.OrderTypeJson = orderTypes.ToString(Formatting.None);
            config.IsOpenRefund = chkIsOpenRefund.Checked;
            config.IsAutoNewOrderPrint = chkIsAutoNewOrderPrint.Checked;
            config.IsAutoPrint = chkIsAutoPrint.Checked;
            config.IsPrintHeader = chkIsPrintHeader.Checked;
            config.PrintHeaderContent = txtPrintHeaderContent.Text.Trim();
            config.IsPrintOrderBarCode = chkIsPrintOrderBarCode.Checked;
            config.Width = (int)nudWidth.Value;
            config.Height = (int)nudHeight.Value;
            config.IsFootAd = chkIsFootAd.Checked;
            config.Notes = txtNotes.Text.Trim();
            var result = _onlineOrderService.SaveOnlineOrderPrintConfig(config);
            if (result.Result != ResultCode.成功)
            {
                LFMessageBox.Show(_frmDataObject.Frm, "保存失败：" + result.Message);
                return;
            }
            // Setting DialogResult closes the modal dialog; on failure it stays open.
            this.DialogResult = DialogResult.OK;
        }

        #region Designer generated code

        /// <summary>
        /// Cancel and Esc close the dialog through btnCancel's DialogResult. Enter runs btnSave
        /// through AcceptButton. The NumericUpDown ranges set here are the bounds that LoadConfig
        /// clamps against.
        /// </summary>
        private void InitializeComponent()
        {
            chkIsOpenRefund = new CheckBox();
            chkFood = new CheckBox();
            chkWaimai = new CheckBox();
            chkIsAutoNewOrderPrint = new CheckBox();
            chkIsAutoPrint = new CheckBox();
            chkIsPrintHeader = new CheckBox();
            txtPrintHeaderContent = new TextBox();
            chkIsPrintOrderBarCode = new CheckBox();
            lblBarCodeSize = new Label();
            nudWidth = new NumericUpDown();
            nudHeight = new NumericUpDown();
            chkIsFootAd = new CheckBox();
            txtNotes = new TextBox();
            btnSave = new Button();
            btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)nudWidth).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudHeight).BeginInit();
            SuspendLayout();
            // 
            // chkIsOpenRefund
            // 
            chkIsOpenRefund.Location = new Point(20, 16);
            chkIsOpenRefund.Name = "chkIsOpenRefund";
            chkIsOpenRefund.Size = new Size(160, 24);
            chkIsOpenRefund.Text = "开启退款提醒";
            // 
            // chkFood
            // 
            chkFood.Location = new Point(40, 44);
            chkFood.Name = "chkFood";
            chkFood.Size = new Size(120, 24);
            chkFood.Text = "餐饮订单";
            // 
            // chkWaimai
            // 
            chkWaimai.Location = new Point(170, 44);
            chkWaimai.Name = "chkWaimai";
            chkWaimai.Size = new Size(120, 24);
            chkWaimai.Text = "外卖订单";
            // 
            // chkIsAutoNewOrderPrint
            // 
            chkIsAutoNewOrderPrint.Location = new Point(20, 80);
            chkIsAutoNewOrderPrint.Name = "chkIsAutoNewOrderPrint";
            chkIsAutoNewOrderPrint.Size = new Size(150, 24);
            chkIsAutoNewOrderPrint.Text = "自动打印新订单";
            // 
            // chkIsAutoPrint
            // 
            chkIsAutoPrint.Location = new Point(180, 80);
            chkIsAutoPrint.Name = "chkIsAutoPrint";
            chkIsAutoPrint.Size = new Size(170, 24);
            chkIsAutoPrint.Text = "自动打印已付款订单";
            // 
            // chkIsPrintHeader
            // 
            chkIsPrintHeader.Location = new Point(20, 116);
            chkIsPrintHeader.Name = "chkIsPrintHeader";
            chkIsPrintHeader.Size = new Size(100, 24);
            chkIsPrintHeader.Text = "打印标题";
            // 
            // txtPrintHeaderContent
            // 
            txtPrintHeaderContent.Location = new Point(124, 116);
            txtPrintHeaderContent.Name = "txtPrintHeaderContent";
            txtPrintHeaderContent.Size = new Size(226, 24);
            // 
            // chkIsPrintOrderBarCode
            // 
            chkIsPrintOrderBarCode.Location = new Point(20, 152);
            chkIsPrintOrderBarCode.Name = "chkIsPrintOrderBarCode";
            chkIsPrintOrderBarCode.Size = new Size(120, 24);
            chkIsPrintOrderBarCode.Text = "打印订单条码";
            // 
            // lblBarCodeSize
            // 
            lblBarCodeSize.Location = new Point(144, 154);
            lblBarCodeSize.Name = "lblBarCodeSize";
            lblBarCodeSize.Size = new Size(60, 22);
            lblBarCodeSize.Text = "宽 × 高";
            // 
            // nudWidth
            // 
            nudWidth.Location = new Point(206, 152);
            nudWidth.Maximum = 300;
            nudWidth.Minimum = 50;
            nudWidth.Name = "nudWidth";
            nudWidth.Size = new Size(68, 24);
            nudWidth.Value = 200;
            // 
            // nudHeight
            // 
            nudHeight.Location = new Point(282, 152);
            nudHeight.Maximum = 200;
            nudHeight.Minimum = 20;
            nudHeight.Name = "nudHeight";
            nudHeight.Size = new Size(68, 24);
            nudHeight.Value = 50;
            // 
            // chkIsFootAd
            // 
            chkIsFootAd.Location = new Point(20, 188);
            chkIsFootAd.Name = "chkIsFootAd";
            chkIsFootAd.Size = new Size(100, 24);
            chkIsFootAd.Text = "底部备注";
            // 
            // txtNotes
            // 
            txtNotes.Location = new Point(124, 188);
            txtNotes.Multiline = true;
            txtNotes.Name = "txtNotes";
            txtNotes.Size = new Size(226, 60);
            // 
            // btnSave
            // 
            btnSave.Location = new Point(180, 266);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(80, 30);
            btnSave.Text = "保存";
            btnSave.Click += btnSave_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(270, 266);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(80, 30);
            btnCancel.Text = "取消";
            // 
            // SettingFrm
            // 
            AcceptButton = btnSave;
            CancelButton = btnCancel;
            ClientSize = new Size(370, 312);
            Controls.AddRange(new Control[] { chkIsOpenRefund, chkFood, chkWaimai, chkIsAutoNewOrderPrint, chkIsAutoPrint, chkIsPrintHeader, txtPrintHeaderContent,
                chkIsPrintOrderBarCode, lblBarCodeSize, nudWidth, nudHeight, chkIsFootAd, txtNotes, btnSave, btnCancel });
            Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SettingFrm";
            ShowInTaskbar = false;
            Text = "在线订单设置";
            ((System.ComponentModel.ISupportInitialize)nudWidth).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudHeight).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
