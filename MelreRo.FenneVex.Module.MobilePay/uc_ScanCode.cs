/*
 * A Windows Forms control that prompts the user to scan or type a payment code, holds the order
 * item a payment produces, and gives its host write-only handles and Enter/Esc lock flags.
 * InitEvent fills the lock-style action tables and hooks the paint and dispose handlers, and the
 * lock setters need those tables to exist. InitStyle sets the background image, prompt text and
 * colours. Disposing the control after a successful payment calls SimulateKeys.
 */
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Resources;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Domain.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace MelreRo.FenneVex.Module.MobilePay
{
    public partial class uc_ScanCode : UserControl
    {
        nint _mainHandle;
        nint _masterHandle;
        
        //回车锁定状态
        bool _isLockEnter;

        Dictionary<string, Action> _enterStyleAction;
        
        //Esc锁定状态
        bool _isLockEsc;

        Dictionary<string, Action> _escStyleAction;
        /// <summary>
        /// 是否取消支付
        /// </summary>
        bool _isCancelBarCodePay;
        /// <summary>
        /// 是否睡眠等待支付;
        /// </summary>
        bool _isSleepWaitLock; 

        ICashService _cashService;
        
        string _money;
        
        OrderItem _resultOrderItem;
        
        public uc_ScanCode()
        {
            InitializeComponent();
        }


        public nint MainHandle
        {
            set { _mainHandle = value; }
        }


        public nint MasterHandle
        {
            set { _masterHandle = value; }
        }
        
        public bool IsLockEnter
        {
            set
            {
                // InitEvent must have filled _enterStyleAction before this runs, or the lookup
                // below dereferences null; both entries it stores are empty lambdas.
                _isLockEnter = value;
                if (value)
                    _enterStyleAction["lock"]();
                else
                    _enterStyleAction["unlock"]();
            }
        }

        public bool IsLockEsc
        {
            set
            {
                // Same pattern as IsLockEnter, driven by _escStyleAction.
                _isLockEsc = value;
                if (value)
                    _escStyleAction["lock"]();
                else
                    _escStyleAction["unlock"]();
            }
        }


        private bool currentPaySuccess = false;

        /// <summary>
        /// Returns whatever _resultOrderItem holds, which is null until a value is stored.
        /// </summary>
        public OrderItem GetResult()
        {
            return _resultOrderItem;
        }

        PayChannelControl.ResultEnter _resultEnter;


        void InitStyle()
        {
            this.plPayTypeResultContainer.BackgroundImage = ImagesContainer.GetImage("result_bg.jpg");
            lblPayTypeResultDescription.Text = "请扫描/手动输入用户付款码";
            InitControlColor();
        }

        void InitEvent()
        {
            // The keys "lock" and "unlock" must match the literals the lock setters look up, or
            // those setters throw KeyNotFoundException.
            _enterStyleAction = new Dictionary<string, Action>
            {
                {"lock", () => { }},
                {"unlock", () => { }}
            };
            _escStyleAction = new Dictionary<string, Action>
            {
                {"lock", () => { }},
                {"unlock", () => { }}
            };
            this.Disposed+=uc_ScanCode_Disposed;
            pnlPaySupport.Paint += pnlPaySupport_Paint; 
        }
        /// <summary>
        /// Each repaint of the panel hands its PaintEventArgs to PaintPayLogs for drawing.
        /// </summary>
        void pnlPaySupport_Paint(object sender, PaintEventArgs e)
        { 
            PaintPayLogs(e);
        }

        void uc_ScanCode_Disposed(object sender, EventArgs e)
        {
            // Disposal sends simulated keys only when currentPaySuccess is true.
            if (currentPaySuccess)
                SimulateKeys();
        }
    }
}
