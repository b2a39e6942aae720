/*
 * Validates a refund request from the selected row and the entered amount, copies the input into
 * form fields and starts AuthorizeAndRefund on a background thread, which reads those fields
 * rather than a thread argument. The summary query fetches totals for the chosen time range, shows
 * them in a label, and keeps the result and formatted bounds in fields for SummaryPrint. Helpers
 * map pay-type names to codes, enums and receipt logos, and build status and money text for list
 * rows.
 */
using System;
using System.Drawing;
using System.Threading;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.PluginApi;
using MelreRo.FenneVex.Resources;

namespace MelreRo.FenneVex.Plugin.Cash
{
    public partial class CashPlugInFrm : BaseForm
    {
        #region 退款

        /// <summary>
        /// 退款：选中行、退款金额、原因、店员账号和密码，交给退款线程（店员授权后退款）
        /// </summary>
        private void btnRefund_Click(object sender, EventArgs e)
        {
            // While a refund thread is running, a repeated click returns at once, so the shared
            // fields that thread reads are not overwritten mid-run.
            if (isRefunding)
            {
                return;
            }
            // Taken from whichever view is visible and stored in the shared item field for the
            // refund thread.
            item = GetCurrentListSelectRow();
            if (item == null)
            {
                LFMessageBox.Show("请先选择要退款的流水", "提示");
                return;
            }
            // Empty or non-numeric text fails TryParse, and zero or negative values are rejected
            // too: "12.5" passes as 12.5, while "0" and "-3" show the prompt.
            if (!float.TryParse(txtRefundMoney.Text.Trim(), out refundMoney) || refundMoney <= 0)
            {
                LFMessageBox.Show("请输入正确的退款金额", "提示");
                return;
            }
            reason = txtReason.Text.Trim();
            shopAccount = txtStaffAccount.Text.Trim();
            // The password is taken untrimmed, unlike the account, so leading or trailing spaces
            // are kept.
            shopPassword = txtStaffPassword.Text;
            // The thread is a background thread, so it does not keep the process alive; its
            // argument is null because all inputs were copied into fields above.
            new Thread(new ParameterizedThreadStart(AuthorizeAndRefund)) { IsBackground = true }.Start(null);
        }

        #endregion

        #region 汇总

        /// <summary>
        /// 汇总查询：所选时间段的合计，留给汇总打印
        /// </summary>
        private void btnSummaryQuery_Click(object sender, EventArgs e)
        {
            DateTime startTime = dtpSummaryStart.Value;
            DateTime endTime = dtpSummaryEnd.Value;
            // Both bounds are converted to Unix seconds and sent as strings.
            var result = _cashService.Get_MerSummaryList(UnixTimeUtil.GetUnixTime(startTime).ToString(), UnixTimeUtil.GetUnixTime(endTime).ToString());
            if (result.Result != ResultCode.成功)
            {
                // On failure the earlier result and label text are dropped, so a later print
                // cannot reuse totals from a previous query.
                summarymodel = null;
                lblSummaryInfo.Text = string.Empty;
                LFMessageBox.Show(result.Message, "提示");
                return;
            }
            summarymodel = result.Data;
            // The bounds are stored as text because they are only needed for printing.
            summarytime_s = startTime.ToString("yyyy-MM-dd HH:mm:ss");
            summarytime_e = endTime.ToString("yyyy-MM-dd HH:mm:ss");
            // Money values use "f2", so 12.5 is shown as "12.50".
            lblSummaryInfo.Text = string.Format("收款笔数：{0}    订单金额：{1}    实收金额：{2}    退款金额：{3}    撤销金额：{4}",
                summarymodel.Total_paid_count, summarymodel.Total_paymoney.ToString("f2"), summarymodel.Total_pri_paymoney.ToString("f2"),
                summarymodel.Total_refund_money.ToString("f2"), summarymodel.Total_cancel_money.ToString("f2"));
        }

        private void btnSummaryPrint_Click(object sender, EventArgs e)
        {
            SummaryPrint();
        }

        #endregion

        #region 辅助

        /// <summary>
        /// 文本转为指定类型
        /// </summary>
        private T ConvertToType<T>(string value)
        {
            // Convert.ChangeType throws when the text cannot be converted, e.g. "abc" to int.
            return (T)Convert.ChangeType(value, typeof(T));
        }

        private string GetPayTypeValue(string payTypeName)
        {
            return CashService.GetPayTypeValue(payTypeName);
        }

        /// <summary>
        /// 支付方式显示名转枚举，未知名称为 None
        /// </summary>
        private PayTypeEnum GetPayTypeEnum(string payTypeName)
        {
            // The display name is first mapped to its code, and the code is then mapped to the
            // enum.
            return CashService.GetPayTypeEnum(GetPayTypeValue(payTypeName));
        }

        /// <summary>
        /// 小票 Logo：按支付方式代码取，打印机名含 "lpt" 时用 bmp 版；其他支付方式无 Logo
        /// </summary>
        private Image GetPayTypeLogo(string payment, PrintConfig printConfig)
        {
            // PrintName is lower-cased so that "LPT1" also matches; such a printer gets the bmp
            // logos, and any other gets jpg.
            bool isLpt = printConfig.PrintName.ToLower().Contains("lpt");
            // Matches the payment code (e.g. "alipay"), not the display name.
            switch (payment)
            {
                case "alipay":
                    return ImagesContainer.GetImage(isLpt ? "logo_alipay_b.bmp" : "logo_alipay.jpg");
                case "wxpay":
                    return ImagesContainer.GetImage(isLpt ? "logo_wxpay_b.bmp" : "logo_wxpay.jpg");
                case "bdpay":
                    return ImagesContainer.GetImage(isLpt ? "logo_baidu_b.bmp" : "logo_baidu.jpg");
                case "best":
                    return ImagesContainer.GetImage(isLpt ? "logo_yizhifu_b.bmp" : "logo_yizhifu.jpg");
            }
            return null;
        }

        /// <summary>
        /// 列表状态列：有退款为已退款，PayStatus 2 为已撤销、1 为成功，其余为未支付
        /// </summary>
        private string GetPayStatusName(OrderItem orderItem)
        {
            // The refund flag is checked first, so an order with Is_Refund 1 and PayStatus 1 shows
            // as refunded, not successful.
            if (orderItem.Is_Refund == 1)
            {
                return "已退款";
            }
            if (orderItem.PayStatus == 2)
            {
                return "已撤销";
            }
            return orderItem.PayStatus == 1 ? "成功" : "未支付";
        }

        /// <summary>
        /// 金额列文本，无值为空
        /// </summary>
        private string ToMoneyText(float? money)
        {
            // A null amount gives an empty cell rather than "0.00".
            return money.HasValue ? money.Value.ToString("f2") : string.Empty;
        }

        #endregion
    }
}
