/*
 * Lists online orders in a form and, when refund reminders are on, polls every 30 seconds for
 * buyer refund requests and opens a notification window for each one. The constructor stores the
 * injected services, builds the column key list and the new-order and print lists, reads the print
 * config and loads the first order data. When the form is first shown, OnShown runs LoadAssembly
 * before AutoNotityNewRefund, because Monitor uses the service and the assembly list that
 * LoadAssembly fills. The notification window type is looked up by name in the entry assembly, and
 * its setup methods are called through reflection on the UI thread.
 */
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Plugin.OnlineOrder.Controls;
using MelreRo.FenneVex.PluginApi;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Media;
using System.Threading;
using System.Windows.Forms;
using MelreRo.FenneVex.Infrastructure.Repository;
using System.Drawing.Printing;
using System.Threading.Tasks;
using System.Reflection;

namespace MelreRo.FenneVex.Plugin.OnlineOrder
{
    public partial class OnlineOrderListFrm : BaseForm
    {
        readonly IOnlineOrderService _onlineOrderService;
        readonly IOtherService _otherService;
        readonly IOnlineOrderClientService _onlineOrderLocalService;
        readonly IAppContext _appContext;
        bool _isFirst;
        Dictionary<string, Label> _dicLvHeader;
        List<string> _listKey;
        /// <summary>
        /// Paging starts at page 1 with 13 rows per page.
        /// </summary>
        readonly Page _page = new Page { CurrentPage = 1, PageSize = 13 };
        List<string> _removeListKey = new List<string>();
        OnlineOrderTypeEnum _orderType;
        DateTime _playTime = DateTime.Now;
        bool _autoCheckCode = false;
        string _macAddress = string.Empty;
        bool _isStartAutoUpdate;
        bool _isPlayOrderStatus = false, _isPayOrderPrintStatus, _isNewOrderPrintStatus;
        bool _isOpenCallOrderStatus = false;
        readonly ConcurrentDictionary<OnlineOrderTypeEnum, int> _dicNewOrderItem;
        List<OnlineOrderItem> dicNewOrderItem;
        List<OnlineOrderItem> dicPrintPayOrderItem;
        List<OnlineOrderItem> dicPrintNewOrderItem;
        readonly List<Control> _listContols = new List<Control>();
        System.Media.SoundPlayer _soundPlayer;
        readonly Panel _pnlNavItem = new Panel() { Height = 32 };


        int ServerTime;
        string lastPrintNewOrderId = string.Empty;
        string lastPrintSuccessOrderId = string.Empty;
        string lastPrintNewGroupOrderId = string.Empty;
        string lastPrintSuccessGroupOrderId = string.Empty;

        /// <summary>
        /// A thread-safe queue of menu action codes; the setting label's click handler adds "O7"
        /// after it opens the settings form.
        /// </summary>
        readonly ConcurrentQueue<string> _menuActQueue = new ConcurrentQueue<string>();
        /// <summary>
        /// LoadAssembly fills this with the entry assembly, and Monitor takes its first element to
        /// find the notification window type.
        /// </summary>
        private List<Assembly> assemblys = new List<Assembly>();
        int _tempLabelIndex = 0;
        bool hasShowPrintErrorMessage = false;
        //线程获取newDataList
        Thread threadGetDataList;
        //线程获取SearchDataList
        Thread threadSearchDataList;
        string strSearchContent = string.Empty;
        int payStatus = 0;
        int orderStatus = 0;
        List<string> refunds = new List<string>();
        /// <summary>
        /// 服务
        /// </summary>
        private IOnlineOrderService iOnlineOrderService = null;
        List<OnlineOrderInfo> newOrderList = new List<OnlineOrderInfo>();
        int refundWhileCount = 0;
        /// <summary>
        /// Monitor sets this to false again for every refund it handles.
        /// </summary>
        bool isRefundSpeaking = false;

        private IContainer components;
        private Label label4;
        private Panel pnlContainer;
        private Panel pnlHeader;
        private Label lblSetting;
        private ContextMenuStrip cmsRightCatalog;
        private ToolStripMenuItem tsmiDetail;
        private Panel pnlPage;
        private Panel panel6;
        private Label label54;
        private Label lblPageTotalCount;
        private Label label56;
        private Label lblUpdateOrder;
        private Label label6;
        private Label lblTitle;
        private ToolStripMenuItem tsmiUpdateStatus;
        private Label lblFirst;
        private Label lblPre;
        private Label lblNum1;
        private Label lblNum2;
        private Label lblNum3;
        private Label lblNum4;
        private Label lblNum5;
        private Label lblNext;
        private Label lblLast;
        private DataGridViewEx dgvDataList;
        private Label lblMaskLayer;
        private Label lblNavLeft;
        private Label lblNavRight;
        private Label lblGrouponOrderTip;
        private Panel pnlNav;
        private Panel pnlPersionMaker;
        private Label label1;
        private Panel panelSearchContainer;
        private ComboBox cmbOrderStatus;
        private Label lblOrderStatus;
        private ComboBox cmbPayStatus;
        private Label lblPayStatus;
        private TextBox txtSearchContent;
        private Button btnSearch;
        private Button btnQuick;
        private FlowLayoutPanel flowContainerNumber;
        private Label lblSplit;
        private Button btnCatchNewOrder;

        /// <summary>
        /// 自动提醒新退款订单
        /// </summary>
        private void AutoNotityNewRefund()
        {
            // Polling starts only if the navigation config has an entry named "OnlineOrder". With
            // no match the method returns and no background task is created.
            var configs = GlobalCacheService.Instance.NavigateConfig.Navigates.Where(n => n.Name == "OnlineOrder");
            if (configs.Count() <= 0)
            {
                return;
            }
            // Polls on a background task until the form is disposed; a failed check is logged and
            // the next one runs as usual.
            Task.Factory.StartNew(() =>
            {
                while (!this.IsDisposed)
                {
                    try
                    {
                        this.Monitor();
                    }
                    catch (Exception ex)
                    {
                        LogUtil.ErrorLog("退款提醒异常", ex);
                    }
                    // 30000 ms is 30 seconds. IsDisposed is checked only at the top of the loop,
                    // so the task can stay alive for up to 30 seconds after the form closes.
                    Thread.Sleep(30000);
                }
            }).ContinueWith(t =>
            {
                // Reading t.Exception marks a fault as observed, so it is not rethrown when the
                // task is finalized.
                var ex = t.Exception;
            }, TaskContinuationOptions.OnlyOnFaulted).ContinueWith(t =>
            {
                // This last continuation has no options, so it runs whether the OnlyOnFaulted
                // continuation ran or was canceled because the polling task did not fault. It then
                // disposes that continuation task.
                t.Dispose();
            });
        }

        private void LoadAssembly()
        {
            // The form builds its own service here from two separate repository instances, each
            // with its own CommonResultRepository.
            this.iOnlineOrderService = new OnlineOrderService(new OnlineOrderRepository(new CommonResultRepository()),
                new OnlineOrderRepository(new CommonResultRepository()));
            // GetEntryAssembly returns the assembly of the running executable. Monitor searches it
            // for the notification window type by its full name.
            assemblys.Add(Assembly.GetEntryAssembly());
        }
        /// <summary>
        /// 消息通知
        /// </summary>
        private void Monitor()
        {
            // A refund check that finds no refunds returns here and shows nothing. Data is read
            // without a null check, so the call must return a list.
            var orderRefundResultModel = this.iOnlineOrderService.GetOrderRefund();
            if (!orderRefundResultModel.Data.Any())
            {
                return;
            }
            orderRefundResultModel.Data.ForEach(x =>
            {
                isRefundSpeaking = false;
                // The order type JSON is read and parsed again for each refund. Because the result
                // is dynamic, orderTypes.food and orderTypes.waimai are read at run time, and a
                // refund of either type is shown only when its flag equals 1. Other dining types
                // skip both checks.
                var orderTypeJson = GlobalCacheService.Instance.OnlineOrderPrintConfig.OrderTypeJson;
                dynamic orderTypes = JsonHelper.Deserialize(orderTypeJson);
                if (x.DiningType == (int)OnlineOrderTypeEnum.food)
                {
                    if (orderTypes.food != 1)
                    {
                        // Inside ForEach, return skips only the current refund, and the rest of
                        // the orderTypes is still handled.
                        return;
                    }
                }
                if (x.DiningType == (int)OnlineOrderTypeEnum.waimai)
                {
                    if (orderTypes.waimai != 1)
                    {
                        return;
                    }
                }
                // IsOpenRefund is checked again for each refund. Turning it off stops the pop-ups,
                // but the polling loop keeps running.
                if (!GlobalCacheService.Instance.OnlineOrderPrintConfig.IsOpenRefund)
                {
                    return;
                }
                // Invoke runs the window setup on the UI thread and blocks the polling task until
                // it finishes.
                Invoke(new Action(() =>
                {
                    var assembly = assemblys.FirstOrDefault();
                    // The instance made here is used only for GetType. The window that is set up
                    // is the second instance, built by Activator.CreateInstance with the same six
                    // arguments.
                    var notifyFrmType = assembly.CreateInstance("MelreRo.FenneVex.App.NotifyFrm", true, BindingFlags.Default | BindingFlags.Instance | BindingFlags.Public | BindingFlags.CreateInstance, null, new Object[] { true, 260, 180, "去处理", x.DiningType, x.OrderID }, null, null).GetType();
                    var notifyNewFrm = Activator.CreateInstance(notifyFrmType, new object[] { true, 260, 180, "去处理", x.DiningType, x.OrderID });
                    // These global values hold the latest refund only. If one poll returns several
                    // refunds, the last one handled overwrites the earlier ones.
                    GlobalCacheService.Instance.CurrentRefundOrderID = x.OrderID;
                    GlobalCacheService.Instance.CurrentRefundOrderType = x.DiningType.ToString();
                    var methodSetCaptain = notifyFrmType.GetMethod("SetCaptain");
                    methodSetCaptain.Invoke(notifyNewFrm, new object[] { "退款提醒" });
                    // Any dining type other than food gets the second label.
                    var name = x.DiningType == (int)OnlineOrderTypeEnum.food ? "餐饮" : "外卖";
                    var methodSetSize = notifyFrmType.GetMethod("SetSize");
                    methodSetSize.Invoke(notifyNewFrm, new object[] { 260, 180 });
                    var methodShowLab = notifyFrmType.GetMethod("ShowLab");
                    methodShowLab.Invoke(notifyNewFrm, new object[] { true });
                    var methodDisplay = notifyFrmType.GetMethod("Display");
                    // Display receives the refund object and a message of five lines separated by
                    // \r\n. The lines hold the label, order ID, request time, refund amount and
                    // reason.
                    methodDisplay.Invoke(notifyNewFrm, new object[] { x, $"{name}订单买家发起退款\r\n单号：{x.OrderID}\r\n发起时间：{x.AddTime}\r\n退款金额：{x.ReFundMoney}\r\n退款原因：{x.ReFundReason}" });
                }));
            });
        }

        /// <summary>
        /// base.OnShown runs first, then LoadAssembly, so the service and assembly exist before
        /// polling can start. Polling starts only if IsOpenRefund is true at this moment, so
        /// turning it on later does not start it.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.LoadAssembly();
            var config = GlobalCacheService.Instance.OnlineOrderPrintConfig;
            if (config.IsOpenRefund)
            {
                this.AutoNotityNewRefund();
            }
        }

        public OnlineOrderListFrm(IAppContext appContext, IOnlineOrderService onlineOrderService, IOnlineOrderClientService onlineOrderLocalService, IOtherService otherService)
        {
            // InitializeComponent must come first, because InitStyle and InitEvent use the
            // designer controls. The services are assigned after InitEvent, which works because
            // the handlers read them only when an event fires.
            InitializeComponent();
            InitStyle();
            InitEvent();
            _appContext = appContext;
            _onlineOrderService = onlineOrderService;
            _onlineOrderLocalService = onlineOrderLocalService;
            _otherService = otherService;
            _dicLvHeader = new Dictionary<string, Label>();
            _listKey = new List<string>
            {
                "lblStatus", "lblOrderTime", "lblLinkPay", "lblOpreateName", "lblCouponPrice", "lblDefPrice",
                "lblOrderNo", "lblRoomName", "lblTotalPrice", "lblReserveName", "lblReserveTime", "lblReserveNum",
                "lblTakeType", "lblDeskNo", "lblOperation", "lblOperation2", "lblPayStatus", "lblSendStatus"
            };
            _removeListKey = new List<string>();
            _orderType = OnlineOrderTypeEnum.全部订单;
            _dicNewOrderItem = new ConcurrentDictionary<OnlineOrderTypeEnum, int>();
            dicNewOrderItem = new List<OnlineOrderItem>();
            dicPrintPayOrderItem = new List<OnlineOrderItem>();
            dicPrintNewOrderItem = new List<OnlineOrderItem>();
            _autoCheckCode = GlobalCacheService.Instance.OnlineOrderPrintConfig.IsAutoCheckCode;
            // LoadMenuItem runs before the server time is read and the order data is loaded.
            LoadMenuItem();
            // When auto-printing is on, the server time read here becomes the start time for both
            // new-order printing and paid-order printing.
            ServerTime = GetServerTime();
            if (GlobalCacheService.Instance.OnlineOrderPrintConfig.IsAutoNewOrderPrint)
            {
                GlobalCacheService.Instance.OnlineOrderPrintConfig.AutoPrintNewOrderStartTime = ServerTime;
            }
            if (GlobalCacheService.Instance.OnlineOrderPrintConfig.IsAutoPrint)
            {
                GlobalCacheService.Instance.OnlineOrderPrintConfig.AutoPrintSuccessOrderStartTime = ServerTime;
            }
            // The order data loads only after every list, the order type and the config flag have
            // been set.
            GetOrderData();
            InitControlColor();
            // The form listens to the app-wide color change event so it can update its colors.
            ColorService.Instance.OnAppColorChanged += Instance_OnAppColorChanged;
        }

        private void InitEvent()
        {
            this.Load += OnlineOrderListFrm_Load;
            lblSetting.Click += (sender, e) =>
            {
                var settingFrm = new SettingFrm(_appContext, new FrmDataObject { Frm = this }, _onlineOrderService);
                ShowDetailForm(settingFrm, null);
                _menuActQueue.Enqueue("O7");
            };
            // The four navigation labels share one handler, and the five page number labels share
            // another.
            lblPre.Click += lblPageNumClick;
            lblNext.Click += lblPageNumClick;
            lblFirst.Click += lblPageNumClick;
            lblLast.Click += lblPageNumClick;
            lblNum1.Click += lblNumClick;
            lblNum2.Click += lblNumClick;
            lblNum3.Click += lblNumClick;
            lblNum4.Click += lblNumClick;
            lblNum5.Click += lblNumClick;
            lblUpdateOrder.Click += lblUpdateOrder_Click;
            dgvDataList.SelectionChanged += dgvDataList_SelectionChanged;
            dgvDataList.RowPrePaint += dgvDataList_RowPrePaint;
            dgvDataList.CellClick += dgvDataList_CellClick;
            dgvDataList.CellMouseEnter += dgvDataList_CellMouseEnter;
            dgvDataList.CellMouseLeave += dgvDataList_CellMouseLeave;
            lblNavLeft.Click += lblNavLeft_Click;
            lblNavRight.Click += lblNavRight_Click;
            lblNavLeft.MouseEnter += lblNavLeft_MouseEnter;
            lblNavLeft.MouseLeave += lblNavLeft_MouseLeave;
            lblNavRight.MouseEnter += lblNavRight_MouseEnter;
            lblNavRight.MouseLeave += lblNavRight_MouseLeave;
            dgvDataList.MouseClick += dgvDataList_MouseClick;
            // The new-order button only redraws the new-order red label background.
            btnCatchNewOrder.Click += (sender, e) =>
            {
                DrawNewRedLabelBack();
            };
        }

    }
}
