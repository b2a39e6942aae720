/*
 * Part of the settlement form: it stores the cash service, turns the settlement reply's data JSON
 * into a SettlementItem, and prints the settlement slip.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;

namespace MelreRo.FenneVex.Plugin.Cash
{
    public partial class AccountFrm : Form
    {
        private readonly ICashService _cashService;

        public AccountFrm(ICashService cashService)
        {
            InitializeComponent();
            _cashService = cashService;
        }

        /// <summary>
        /// 结算接口应答的 data 转为结算汇总
        /// </summary>
        private SettlementItem ParseToSettlementItem2_0(string json)
        {
            return JsonHelper.Deserialize<SettlementItem>(json);
        }

        #region 打印结算单

        /// <summary>
        /// 打印结算单（在结算线程上运行），结果显示在 lblLoading
        /// </summary>
        private void BindPrintData(SettlementItem settlementItem, List<VerifyCode> verifyCodes)
        {
            var printConfig = GlobalCacheService.Instance.PrintConfig;
            string message = "结算完成，打印功能已关闭";
            // Printing is skipped only when the configured printer name equals the "print
            // disabled" value.
            if (printConfig.PrintName != "关闭打印功能")
            {
                // The slip gets a single header line holding the current time.
                var result = CashService.PrintTotals("结算单", new List<string>() { string.Format("结算时间：{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) }, settlementItem);
                message = result.Result == ResultCode.成功 ? "结算完成，结算单已打印" : string.Format("结算完成，结算单打印失败：{0}", result.Message);
            }
            // The label is updated through Invoke because this method runs on the settlement
            // thread, and the update is skipped once the form is disposed.
            if (this != null && !IsDisposed)
            {
                Invoke(new Action(() =>
                {
                    lblLoading.Text = message;
                }));
            }
        }

        #endregion
    }
}
