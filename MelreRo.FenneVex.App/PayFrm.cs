/*
 * Modal payment dialog that hosts two fill-docked panels, one for mobile or cash payment and one
 * for member payment, with only one visible at a time. The top buttons swap which panel is visible
 * and call Active with the amount; the mobile panel is also activated when the form is first
 * shown. Panels report completion through callbacks, and ProcessCmdKey routes the arrow, Enter and
 * Escape keys to the visible panel. End closes the dialog with OK only when the panel's Enter or
 * Esc returns a nonzero code. It stores that code and, for the mobile panel, the panel's order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Module.MobilePay;

namespace MelreRo.FenneVex.App
{
    /// <summary>
    /// 付款窗口：移动支付/现金(PayChannelControl)与会员支付(MemberPayChannelControl)，
    /// 转发 上/下/回车/Esc，面板报告结束(二维码返回2,其余返回1)时关闭
    /// </summary>
    public class PayFrm : Form
    {
        #region 字段

        private PayChannelControl payChannelControl;
        private MemberPayChannelControl memberPayChannelControl;

        /// <summary>
        /// 结束时面板返回的结果码(0 未结束)
        /// </summary>
        public int EndCode { get; private set; }

        /// <summary>
        /// 结束时的订单(会员支付为null)
        /// </summary>
        public OrderItem Result { get; private set; }

        #endregion

        /// <summary>
        /// money arrives already formatted and is used unchanged in the title, the label and every
        /// Active call.
        /// </summary>
        public PayFrm(ICashService cashService, IMemberService memberService, IntPtr mainHandle, string money)
        {
            this.Text = "收款 " + money;
            this.ClientSize = new Size(800, 440);
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Font = new Font("微软雅黑", 9F);

            var pnlTop = new FlowLayoutPanel() { Dock = DockStyle.Top, Height = 36 };
            var btnMobilePay = new Button() { Name = "btnMobilePay", Text = "移动/现金支付", AutoSize = true, TabStop = false };
            var btnMemberPay = new Button() { Name = "btnMemberPay", Text = "会员支付", AutoSize = true, TabStop = false };
            pnlTop.Controls.Add(new Label() { Text = "应收：" + money, AutoSize = true, Margin = new Padding(6, 8, 20, 3) });
            pnlTop.Controls.Add(btnMobilePay);
            pnlTop.Controls.Add(btnMemberPay);

            payChannelControl = new PayChannelControl() { Dock = DockStyle.Fill };
            // Both panels get this form's completion callbacks. Only the mobile panel also
            // receives the main window's handle.
            payChannelControl.Init(cashService, mainHandle, IntPtr.Zero, PayChannelControl_ResultEnter, null);
            memberPayChannelControl = new MemberPayChannelControl() { Dock = DockStyle.Fill, Visible = false };
            memberPayChannelControl.Init(memberService, MemberPayChannelControl_ResultEnter, null);

            btnMobilePay.Click += (sender, e) =>
            {
                memberPayChannelControl.Visible = false;
                payChannelControl.Visible = true;
                payChannelControl.Active(money);
            };
            btnMemberPay.Click += (sender, e) =>
            {
                payChannelControl.Visible = false;
                memberPayChannelControl.Visible = true;
                memberPayChannelControl.Active(money);
            };

            // Docking is laid out from the last-added control backwards, so pnlTop, added last,
            // takes the top strip and the panels fill the rest.
            this.Controls.Add(payChannelControl);
            this.Controls.Add(memberPayChannelControl);
            this.Controls.Add(pnlTop);
            this.Shown += (sender, e) => payChannelControl.Active(money);
        }

        #region 结果

        /// <summary>
        /// 移动支付/现金面板通知确认
        /// </summary>
        private void PayChannelControl_ResultEnter()
        {
            End(payChannelControl.Enter(), payChannelControl.GetResult());
        }

        /// <summary>
        /// 会员面板通知确认
        /// </summary>
        private void MemberPayChannelControl_ResultEnter()
        {
            End(memberPayChannelControl.Enter(), null);
        }

        /// <summary>
        /// 面板返回非0表示结束，关闭窗口
        /// </summary>
        private void End(int code, OrderItem result)
        {
            // Zero leaves the dialog open and the properties unchanged. Any other code, such as 1
            // or 2, is kept in EndCode and closes the dialog with OK.
            if (code != 0)
            {
                EndCode = code;
                Result = result;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        #endregion

        #region 按键转发

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The mobile panel receives all four keys. While the member panel is showing, only
            // Escape is intercepted, and its other keys get normal handling.
            if (payChannelControl.Visible)
            {
                switch (keyData)
                {
                    case Keys.Up:
                        payChannelControl.Up();
                        return true;
                    case Keys.Down:
                        payChannelControl.Down();
                        return true;
                    case Keys.Enter:
                        // The panel's Enter runs first, even when focus is in the scan box, before
                        // deciding whether to swallow the key.
                        End(payChannelControl.Enter(), payChannelControl.GetResult());
                        // 条码输入框自己处理回车(提交付款码)
                        return !(Control.FromHandle(msg.HWnd) is ScanCodeTextBoxEx);
                    case Keys.Escape:
                        End(payChannelControl.Esc(), payChannelControl.GetResult());
                        return true;
                }
            }
            else if (keyData == Keys.Escape)
            {
                End(memberPayChannelControl.Esc(), null);
                return true;
            }
            // Keys not handled above keep their default behaviour, such as Tab moving the focus.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion
    }
}
