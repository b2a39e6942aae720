/*
 * Shows one member's card details and offers actions on that member. Loading the control triggers
 * InitData, which fetches the member for the constructor's card number on a worker thread.
 * GetDetailDataInfo stores the result in _memberInfo and sends every label and picture update back
 * to the UI thread through InvokeAction. Each bottom action label checks the session permissions,
 * opens a modal form built from _memberInfo, and reloads the details when that form closes. The
 * back label and the Escape key both run ResultAction, and theme colors are reapplied whenever
 * ColorService raises its color-change event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;
using MelreRo.FenneVex.PluginApi;
using MelreRo.FenneVex.Resources;
using MelreRo.FenneVex.Common;
using System.Threading.Tasks;
using System.Linq;

namespace MelreRo.FenneVex.Plugin.Member.Controls
{
    public partial class UCMemberDetail : UserControl
    {
        #region Fields...
        /// <summary>
        /// Supplies GetMemberDetail for loading, and is also handed to every action form this view
        /// opens.
        /// </summary>
        private IMemberService _memberService;
        private IAppContext _appContext;
        /// <summary>
        /// Set only in the constructor; the first load and every later reload or refresh query this
        /// same card number.
        /// </summary>
        private readonly string _cardNum = string.Empty;
        /// <summary>
        /// Callback run when the user leaves this view by the back label or the Escape key; nothing
        /// happens if it is left null.
        /// </summary>
        public Action ResultAction;
        private string _macAddress = string.Empty;
        /// <summary>
        /// Holds the member from the last successful load; the action forms receive it, so they see
        /// the data as of that load.
        /// </summary>
        private MemberInfo _memberInfo;
        private IOtherService _otherService;

       
        #endregion

        #region Constructors...
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="appContext"></param>
        /// <param name="memberService"></param>
        /// <param name="cardNum"></param>
        public UCMemberDetail(IAppContext appContext, IMemberService memberService, string cardNum)
        {
            // Must run first because it creates every control that the following styling and event
            // steps use.
            InitializeComponent();
            _appContext = appContext;
            _memberService = memberService;
            _cardNum = cardNum;
            InitStyle();
            InitEvent();
            this.Load += UCMemberDetail_Load;
            // Runs after InitStyle, so the theme NormalColor replaces the gray picImg background
            // that InitStyle set.
            InitControlColor();
            // Keeps the colors in step with later application color changes by reapplying
            // InitControlColor each time.
            MelreRo.FenneVex.Application.ColorService.Instance.OnAppColorChanged+=Instance_OnAppColorChanged;
        }
        void UCMemberDetail_Load(object sender, EventArgs e)
        {
             
        }

        #endregion

        #region Events...
        /// <summary>
        /// 设置窗体风格
        /// </summary>
        private void InitStyle()
        {
            // Turns on owner painting, double buffering and a full redraw on resize, which the
            // border lines drawn in the two Paint handlers rely on to repaint cleanly.
            this.SetStyle(
             ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
             ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.picImg.BackColor = Color.FromArgb(204, 204, 204);
            // White text for the action labels and the back label; InitControlColor later gives
            // the action labels the theme background.
            lblMemPayBtn.ForeColor = lblMemRechargeBtn.ForeColor = lblReScoreBtn.ForeColor = lblDelScore.ForeColor = lblSendCouponsBtn.ForeColor = lblBackBtn.ForeColor = Color.White;
            lblBackBtn.BackColor = Color.FromArgb(40, 45, 29);
            lblSyncData.Image = ImagesContainer.GetImage("icon_refresh.png");
        }
        /// <summary>
        ///  初始化事件
        /// </summary>
        private void InitEvent()
        {
            // Loading the control triggers the first data fetch through MemberDetailFrm_Load and
            // InitData.
            this.Load += this.MemberDetailFrm_Load;
            this.pnlDetailsContainer.Paint += new PaintEventHandler(this.pnlDetailsContainer_Paint);
            this.pnlHeaderContent.Paint += new PaintEventHandler(this.pnlHeaderContent_Paint);
            lblMemPayBtn.Click += new EventHandler(this.lblMemPayBtn_Click);
            // Shared ControlCommStyle handlers give each clickable label hover and press feedback;
            // the same four handlers are attached to each of the five action labels.
            lblMemPayBtn.MouseEnter += ControlCommStyle.ControlMouseEnter;
            lblMemPayBtn.MouseLeave += ControlCommStyle.ControlMouseLeave;
            lblMemPayBtn.MouseDown += ControlCommStyle.ControlMouseDown;
            lblMemPayBtn.MouseUp += ControlCommStyle.ControlMouseUp;
            lblMemRechargeBtn.Click += new EventHandler(this.lblMemRechargeBtn_Click);
            lblMemRechargeBtn.MouseEnter += ControlCommStyle.ControlMouseEnter;
            lblMemRechargeBtn.MouseLeave += ControlCommStyle.ControlMouseLeave;
            lblMemRechargeBtn.MouseDown += ControlCommStyle.ControlMouseDown;
            lblMemRechargeBtn.MouseUp += ControlCommStyle.ControlMouseUp;
            lblReScoreBtn.Click += new EventHandler(this.lblReScoreBtn_Click);
            lblReScoreBtn.MouseEnter += ControlCommStyle.ControlMouseEnter;
            lblReScoreBtn.MouseLeave += ControlCommStyle.ControlMouseLeave;
            lblReScoreBtn.MouseDown += ControlCommStyle.ControlMouseDown;
            lblReScoreBtn.MouseUp += ControlCommStyle.ControlMouseUp;
            lblSendCouponsBtn.Click += new EventHandler(this.lblSendCouponsBtn_Click);
            lblSendCouponsBtn.MouseEnter += ControlCommStyle.ControlMouseEnter;
            lblSendCouponsBtn.MouseLeave += ControlCommStyle.ControlMouseLeave;
            lblSendCouponsBtn.MouseDown += ControlCommStyle.ControlMouseDown;
            lblSendCouponsBtn.MouseUp += ControlCommStyle.ControlMouseUp;
            lblDelScore.Click += new EventHandler(this.LblDelScore_Click);
            lblDelScore.MouseEnter += ControlCommStyle.ControlMouseEnter;
            lblDelScore.MouseLeave += ControlCommStyle.ControlMouseLeave;
            lblDelScore.MouseDown += ControlCommStyle.ControlMouseDown;
            lblDelScore.MouseUp += ControlCommStyle.ControlMouseUp;
            // The back and refresh labels get click handlers only, without the hover and press
            // handlers.
            lblBackBtn.Click += this.lblBackBtn_Click;
            lblSyncData.Click += new EventHandler(this.lblSyncData_Click);
        }

        
        /// <summary>
        ///  初始化数据
        /// </summary>
        private void InitData()
        {
            _otherService = new OtherService(new OtherRespository(new CommonResultRepository()));
            _macAddress = ComputerUtil.Instance.GetMacAddress();
            CheckMenuActionNum();
            // Focus goes to the back label before the load starts, because the load below runs
            // asynchronously.
            lblBackBtn.Focus();
            // Returns at once; the labels are filled in later, when the worker thread finishes.
            GetDetailData();
        }

        #region Data Methods...
        /// <summary>
        /// 检查功能访问
        /// <param name="code"></param>
        /// </summary>
        private void CheckMenuActionNum(string code = "")
        {
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        private void GetDetailData()
        {
            // The load runs on a worker thread, and every UI change inside it goes through
            // InvokeAction. Reading t.Exception marks a fault as observed, so it is not rethrown
            // later as an unobserved task exception; the fault is logged.
            Task.Factory.StartNew(() => { GetDetailDataInfo(_cardNum); }).
                ContinueWith((t) =>
                {
                    var ex = t.Exception;
                    LogUtil.ErrorLog("会员详情加载异常", ex);
                }, TaskContinuationOptions.OnlyOnFaulted).ContinueWith((t) => t.Dispose());
        }

        private void SetMemberDefLogo(System.Drawing.Image imgSrc)
        {
            // Uses BackgroundImage rather than Image; every call reaches this method through
            // InvokeAction, so it runs on the UI thread.
            this.picImg.BackgroundImage = imgSrc;
        }

        /// <summary>
        /// Runs on a worker thread, started by GetDetailData or the refresh handler, so it changes
        /// controls only through InvokeAction.
        /// </summary>
        private void GetDetailDataInfo(string cardNum = "")
        {
            // A blank or whitespace card number returns quietly, leaving the view and _memberInfo
            // untouched.
            if (string.IsNullOrWhiteSpace(cardNum.Trim()))
            {
                return;
            }
            var rspModel = _memberService.GetMemberDetail(cardNum);
            // On a failed lookup the service message is shown on the UI thread, and the labels and
            // _memberInfo keep their earlier values.
            if (rspModel.Result != ResultCode.Success)
            {
                this.InvokeAction(() => LFMessageBox.Show(rspModel.Message, "提示"));
                return;
            }
            var model = rspModel.Data;
            // Stored before any UI update, so action forms opened afterwards get this member.
            _memberInfo = model;
            string imgUrl = model.Portrait;
            // Only absolute http or https addresses are fetched. For example, an empty portrait or
            // a value such as "avatar.png" falls back to the bundled default logo.
            if (string.IsNullOrWhiteSpace(imgUrl) || !(imgUrl.StartsWith("http://") || imgUrl.StartsWith("https://")))
            {
                var membImgLogo = MelreRo.FenneVex.Resources.ImagesContainer.GetImage("df_member_logo.png"); if (membImgLogo != null) { this.InvokeAction(() => SetMemberDefLogo(membImgLogo)); }
            }
            else
            {
                System.Drawing.Image logoImage;

                // Requests a 150 by 150 thumbnail, which matches picImg's designer size; a null
                // result falls through to the default logo below.
                FenneVex.Plugin.Member.Common.Utils.GetPicThumbnail(imgUrl, 150, 150,100, out logoImage);

                if (logoImage != null)
                {
                    this.InvokeAction(() => SetMemberDefLogo(logoImage));
                }
                else
                {
                    var membImgLogo = MelreRo.FenneVex.Resources.ImagesContainer.GetImage("df_member_logo.png"); if (membImgLogo != null) { this.InvokeAction(() => SetMemberDefLogo(membImgLogo)); }
                }
    
            }

            // All text fields are set in one UI-thread call, after the picture has been set.
            this.InvokeAction(() =>
            {
                lblTrueName.Text = model.Truename.Trim();
                lblCardNum.Text = model.CardNum.Trim();
                lblSex.Text = MelreRo.FenneVex.Plugin.Member.Common.Utils.GetSexInfo(model.Sex);
                lblGetTime.Text = MelreRo.FenneVex.Plugin.Member.Common.Utils.ConvertTimeToString(model.Getcardtime, "");
                lblStatus.Text = MelreRo.FenneVex.Plugin.Member.Common.Utils.GetMemberStatus(model.Status);
                // The second argument is the fallback text passed to ConvertTimeToString, and it
                // differs from the empty fallback used for the card-received time.
                lblExpiredate.Text = MelreRo.FenneVex.Plugin.Member.Common.Utils.ConvertTimeToString(model.Mem_expiredate, "无期限");
                lblAvailScore.Text = model.Avail_score.ToString();
                // Amounts use two fixed decimals, so 12.5 shows as "12.50" and 0 shows as "0.00".
                lblMoney.Text = model.Money.ToString("f2");
                lblFreemoney.Text = model.Freemoney.ToString("f2");
                lblCardExpiredate.Text = MelreRo.FenneVex.Plugin.Member.Common.Utils.ConvertTimeToString(model.Expiredate, "无期限");
                lblExpiredays.Text = model.Expiredays.ToString();
                lblAvailTimes.Text = model.Avail_times.ToString();
                // An optional contact field that is null becomes empty text, so Trim is never
                // called on null.
                lblQQ.Text = model.QQ == null ? string.Empty : model.QQ.Trim() ;
                lblBirthday.Text = model.Birthday == null ? string.Empty : model.Birthday.Trim() ;
                lblTelPhone.Text = model.Tel == null ? string.Empty : model.Tel.Trim() ;
                lblAddress.Text = model.Address == null ? string.Empty : model.Address.Trim() ;
                lblExpensecount.Text = model.Expensecount.ToString();
                lblNotes.Text = model.Remarks ?? string.Empty;
                // A referrer id of 0 shows as blank, while 1024, for example, shows as "1024".
                lblRefererId.Text = model.RefererId == 0 ? string.Empty : model.RefererId.ToString();
                lblLastexpensetime.Text = MelreRo.FenneVex.Plugin.Member.Common.Utils.ConvertTimeToString(model.Lastexpensetime, "");
                lblCardType.Text = MelreRo.FenneVex.Plugin.Member.Common.Utils.GetCardTypeInfo(model.Cardtype);
                lblCardName.Text = model.Cardname;
                // The designer places the usage-times pair and the usage-periods pair at the same
                // position, so each card type hides the pair it does not use. Card types not
                // listed fall to default and leave visibility as it is.
                switch (model.Cardtype)
                {
                    case (int)CardType.Normal:
                        // A normal card shows none of the four time-limited title and value pairs.
                        this.lblAvailPeriodsTitle.Visible = this.lblAvailPeriods.Visible =
                             this.lblCardExpiredateTitle.Visible = this.lblCardExpiredate.Visible =
                             this.lblExpiredaysTitle.Visible = this.lblExpiredays.Visible =
                             this.lblAvailTimesTitle.Visible = this.lblAvailTimes.Visible =
                              false;
                        break;
                    // A timing card keeps the times, days and card-expiry rows, and hides only the
                    // periods pair that sits on top of the times pair.
                    case (int)CardType.Timing:
                        this.lblAvailPeriodsTitle.Visible = this.lblAvailPeriods.Visible = false;
                        break;
                    case (int)CardType.Period:
                        {
                            // A period card hides the times pair, so the periods pair at the same
                            // position is the one that shows.
                            this.lblAvailTimesTitle.Visible = this.lblAvailTimes.Visible = false;
                            // When no periods are stored, the label keeps whatever text it had
                            // before.
                            if (!string.IsNullOrEmpty(model.Avail_periods))
                            {
                                // Drops a trailing comma, or keeps the whole string when there is
                                // none. For example, "09-12,14-18," becomes "09-12,14-18" and
                                // "09-12,14-18" stays as it is.
                                int endIndex = model.Avail_periods.EndsWith(",") ? (model.Avail_periods.Length - 1) : (model.Avail_periods.Length);
                                this.lblAvailPeriods.Text = model.Avail_periods.Substring(0, endIndex);
                            }

                            break;
                        }
                    default:
                        break;
                }
            });
        }

        /// <summary>
        /// 显示发放卡劵窗口
        /// </summary>
        private void ShowSendCouponsFrm()
        {
            // Built from the member of the last load. After the modal dialog closes, the form is
            // disposed and the details reload so any change it made shows up.
            SendCouponsFrm frm = new SendCouponsFrm(_appContext, _memberService, _memberInfo);
            frm.BringToFront();
            // TopMost together with ShowDialog owned by this control keeps the form above the host
            // and blocks this view until it closes.
            frm.TopMost = true;
            frm.ShowDialog(this);
            frm.Dispose();
            GetDetailData();
        }

        /// <summary>
        /// 显示订单付款窗口
        /// </summary>
        private void ShowPayOrderFrm()
        {
            // Same open, dispose and reload sequence as ShowSendCouponsFrm, here for the pay-order
            // form.
            PayOrderPreFrm frm = new PayOrderPreFrm(_appContext, _memberService, _memberInfo);
            frm.BringToFront();
            frm.TopMost = true;
            frm.ShowDialog(this);
            frm.Dispose();
            GetDetailData();
        }

        /// <summary>
        ///  显示会员积分修改窗口
        /// </summary>
        private void ShowReScoreFrm()
        {
            // Same open, dispose and reload sequence, here for the score-grant form.
            ReScoreFrm frm = new ReScoreFrm(_appContext, _memberService, _memberInfo);
            frm.BringToFront();
            frm.TopMost = true;
            frm.ShowDialog(this);
            frm.Dispose();
            GetDetailData();
        }

        /// <summary>
        ///  显示会员积分删除窗口
        /// </summary>
        private void ShowDelScoreFrm()
        {
            // Same open, dispose and reload sequence, here for the score-removal form.
            DelScoreFrm frm = new DelScoreFrm(_appContext, _memberService, this._memberInfo);
            frm.BringToFront();
            frm.TopMost = true;
            frm.ShowDialog(this);
            frm.Dispose();
            GetDetailData();
        }

        /// <summary>
        /// 显示会员余额充值窗口
        /// </summary>
        private void ShowRechargeFrm()
        {
            // Same open, dispose and reload sequence, here for the recharge form.
            RechargeFrm frm = new RechargeFrm(_appContext, _memberService, _memberInfo);
            frm.BringToFront();
            frm.TopMost = true;
            frm.ShowDialog(this);
            frm.Dispose();
            GetDetailData();
        }
        #endregion

        private void lblSyncData_Click(object sender, EventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                // Calls Invoke directly, so the worker waits until the UI thread has disabled the
                // label; a disabled label raises no further clicks while the load runs.
                Invoke(new Action(() => lblSyncData.Enabled = false));
                GetDetailDataInfo(_cardNum);
                if (this != null && !this.IsDisposed)
                {
                    // The label is enabled again here only after a load that did not throw; a
                    // thrown exception goes to the continuation below instead.
                    this.Invoke(new Action(() => lblSyncData.Enabled = true));
                }
            }).ContinueWith((t) =>
            {
                // A failed load is logged and the refresh button is enabled again.
                var ex = t.Exception;
                LogUtil.ErrorLog("会员详情刷新异常", ex);
                this.InvokeAction(() => lblSyncData.Enabled = true);
            }, TaskContinuationOptions.OnlyOnFaulted).ContinueWith((t) => t.Dispose());
        }

        private void MemberDetailFrm_Load(object sender, EventArgs e)
        {
            // The first load starts here because, once Load has fired, the control has the window
            // handle that Invoke needs.
            this.InitData();
        }

        private void pnlHeaderContent_Paint(object sender, PaintEventArgs e)
        {
            Color bottomBgColor = Color.FromArgb(220, 220, 220);
            Color transparentColor = Color.Transparent;
            // Only the bottom edge gets a 1-pixel light gray line. The other three edges have
            // width 0, so the header shows just a divider under it.
            ControlPaint.DrawBorder(
                e.Graphics,
                this.pnlHeaderContent.ClientRectangle,
                transparentColor,
                0,
                ButtonBorderStyle.Solid,
                transparentColor,
                0,
                ButtonBorderStyle.Solid,
                transparentColor,
                0,
                ButtonBorderStyle.Solid,
                bottomBgColor,
                1,
                ButtonBorderStyle.Solid);
        }

        private void pnlDetailsContainer_Paint(object sender, PaintEventArgs e)
        {
            Color borderColor = Color.FromArgb(220, 220, 220);
            // Draws a 1-pixel light gray frame on all four edges of the white details panel.
            ControlPaint.DrawBorder(
                e.Graphics,
                this.pnlDetailsContainer.ClientRectangle,
                borderColor,
                1,
                ButtonBorderStyle.Solid,
                borderColor,
                1,
                ButtonBorderStyle.Solid,
                borderColor,
                1,
                ButtonBorderStyle.Solid,
                borderColor,
                1,
                ButtonBorderStyle.Solid);
        }

        /// <summary>
        ///  弹出积分核销窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LblDelScore_Click(object sender, EventArgs e)
        {
            // Administrators skip the check. Other users are blocked only when the first rule with
            // the TradeRemove key has Value 0; a null or empty rule list lets them through.
            if (GlobalCacheService.Instance.Session.Job!=(int)JobFlag.Administrator)
            {
                List<UserPowerInfo> rule_list = GlobalCacheService.Instance.Session.Rule_list;

                if (rule_list!=null&&rule_list.Count>0)
                {
                    int result = rule_list.First(t => t.Key == (int)FenneVex.Domain.Enum.PowerAction.TradeRemove).Value;

                    if (result==0)
                    {
                        LFMessageBox.Show("提示：您还未拥有该权限功能，请联系客服！", "提示");
                        return;
                    }
                }
            }
            ShowDelScoreFrm();
        }

        private void lblMemPayBtn_Click(object sender, EventArgs e)
        {
            // Same permission check as LblDelScore_Click, here keyed on Consume.
            if (GlobalCacheService.Instance.Session.Job!=(int)JobFlag.Administrator)
            {

                List<UserPowerInfo> rule_list = GlobalCacheService.Instance.Session.Rule_list;

                if (rule_list!=null&&rule_list.Count>0)
                {
                    int result = rule_list.First(t => t.Key == (int)FenneVex.Domain.Enum.PowerAction.Consume).Value;

                    if (result==0)
                    {
                        LFMessageBox.Show("提示：您还未拥有该权限功能，请联系客服！", "提示");
                        return;
                    }
                }
            }
            this.CheckMenuActionNum("M4");
            ShowPayOrderFrm();
        }

        private void lblMemRechargeBtn_Click(object sender, EventArgs e)
        {
            // Same permission check, here keyed on Recharge.
            if (GlobalCacheService.Instance.Session.Job!=(int)JobFlag.Administrator)
            {
                List<UserPowerInfo> rule_list = GlobalCacheService.Instance.Session.Rule_list;

                if (rule_list!=null&&rule_list.Count>0)
                {
                    int result = rule_list.First(t => t.Key == (int)FenneVex.Domain.Enum.PowerAction.Recharge).Value;

                    if (result==0)
                    {
                        LFMessageBox.Show("提示：您还未拥有该权限功能，请联系客服！", "提示");
                        return;
                    }
                }
            }
            this.CheckMenuActionNum("M5");
            this.ShowRechargeFrm();
        }

        private void lblSendCouponsBtn_Click(object sender, EventArgs e)
        {
            // Same permission check, here keyed on EmitCard.
            if (GlobalCacheService.Instance.Session.Job!=(int)JobFlag.Administrator)
            {

                List<UserPowerInfo> rule_list = GlobalCacheService.Instance.Session.Rule_list;

                if (rule_list!=null&&rule_list.Count>0)
                {
                    int result = rule_list.First(t => t.Key == (int)FenneVex.Domain.Enum.PowerAction.EmitCard).Value;

                    if (result==0)
                    {
                        LFMessageBox.Show("提示：您还未拥有该权限功能，请联系客服！", "提示");
                        return;
                    }
                }
            }
            this.CheckMenuActionNum("M7");
            ShowSendCouponsFrm();
        }

        private void lblReScoreBtn_Click(object sender, EventArgs e)
        {
            // Same permission check, here keyed on GrantScore.
            if (GlobalCacheService.Instance.Session.Job!=(int)JobFlag.Administrator)
            {
                List<UserPowerInfo> rule_list = GlobalCacheService.Instance.Session.Rule_list;

                if (rule_list!=null&&rule_list.Count>0)
                {
                    int result = rule_list.First(t => t.Key == (int)FenneVex.Domain.Enum.PowerAction.GrantScore).Value;

                    if (result==0)
                    {
                        LFMessageBox.Show("提示：您还未拥有该权限功能，请联系客服！", "提示");
                        return;
                    }
                } 
            }
            this.CheckMenuActionNum("M6");
            ShowReScoreFrm();
        }

        private void lblBackBtn_Click(object sender, EventArgs e)
        {
            // Does nothing when no callback has been assigned.
            if (ResultAction != null)
            {
                ResultAction();
            }
        }
        #endregion
        #region Other...

        /// <summary>
        /// 安全invoke
        /// </summary>
        /// <param name="action"></param>
        private void InvokeAction(Action action)
        {
            // Skips the update once the control is disposed, so a worker result that arrives late
            // is dropped instead of touching disposed controls.
            if (this != null && !this.IsDisposed)
            {
                try
                {
                    // Invoke runs the action on the UI thread and waits for it to finish.
                    // Exceptions it raises, including those thrown by the action itself, are
                    // logged here and do not reach the worker.
                    this.Invoke(action);
                }
                catch(Exception ex)
                {
                    LogUtil.ErrorLog(string.Empty,ex);
                }
            }
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape acts like the back label anywhere inside the control; returning true marks
            // the key as handled so it goes no further.
            if (keyData == Keys.Escape)
            {
                lblBackBtn_Click(null, null);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void InitControlColor()
        {
            // The highlighted values, picImg and all five action labels take the current theme
            // NormalColor, while the back label keeps the fixed dark background set in InitStyle.
            lblFreemoney.ForeColor = MelreRo.FenneVex.Application.ColorService.Instance.NormalColor;
            lblTrueName.ForeColor = MelreRo.FenneVex.Application.ColorService.Instance.NormalColor;
            lblCardNum.ForeColor = MelreRo.FenneVex.Application.ColorService.Instance.NormalColor;
            lblMoney.ForeColor = MelreRo.FenneVex.Application.ColorService.Instance.NormalColor;
            lblStatus.ForeColor = MelreRo.FenneVex.Application.ColorService.Instance.NormalColor;
            picImg.BackColor = MelreRo.FenneVex.Application.ColorService.Instance.NormalColor;
            lblMemPayBtn.BackColor  =MelreRo.FenneVex.Application.ColorService.Instance.NormalColor;
            lblMemRechargeBtn.BackColor = MelreRo.FenneVex.Application.ColorService.Instance.NormalColor;
            lblReScoreBtn.BackColor = MelreRo.FenneVex.Application.ColorService.Instance.NormalColor;
            lblSendCouponsBtn.BackColor = MelreRo.FenneVex.Application.ColorService.Instance.NormalColor;
            lblDelScore.BackColor = MelreRo.FenneVex.Application.ColorService.Instance.NormalColor;
        }
        /// <summary>
        /// Raised by ColorService; reapplies the theme colors to the same controls.
        /// </summary>
        void Instance_OnAppColorChanged(object sender, EventArgs e)
        {
            InitControlColor();
        }
        #endregion
    }
}
