/*
 * Runs merchant settlement from a cash form and maps payment type names to an enum. On confirm, a
 * background task puts the panels into a loading state and fetches a merchant summary. It then
 * posts a settlement request with the shared guid and a clear flag. If the summary reports
 * success, it parses the settlement body and passes any non-empty totals to BindPrintData. Control
 * changes go through Invoke, guarded by IsDisposed, and a fault continuation logs exceptions and
 * shows a failure label.
 */
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Plugin.Cash
{
    /// <summary>
    /// 账记
    /// </summary>
    public partial class AccountFrm : Form
    {
        #region 确定
        private void Sure(object sender, EventArgs e)
        {
            // The network calls run on a pool thread so the form stays responsive, which is why
            // every control change below is marshalled back with Invoke.
            Task.Factory.StartNew(() =>
            {
                LogUtil.BehaviorLog("Do Settle");
                // The form may have been closed before the task reaches this point, and calling
                // Invoke on a disposed form throws.
                if (this != null && !IsDisposed)
                {
                    Invoke(new Action(() =>
                    {
                        pnlSure.Visible = false;
                        pnlSynAccPrint.Visible = true;
                        lblLoading.Text = "开始结算，请稍后...";
                    }));
                }
                var commonResultRepository = new CommonResultRepository();
                // The summary is fetched before the settlement request. That request is sent
                // whatever the summary returns; the summary only decides below whether the
                // settlement response is used.
                var MerSummeryResult = _cashService.Get_MerSummery(GlobalCacheService.Instance.ProgramConfig.Key, GlobalCacheService.Instance.ProgramConfig.SecretKey, "mer.summary", GlobalCacheService.Instance.ProgramConfig.Key, "", "", GlobalCacheService.Instance.GuidValue);
                var dict = commonResultRepository.GetParameters(GlobalCacheService.Instance.ProgramConfig.Key, GlobalCacheService.Instance.ProgramConfig.SecretKey);
                // The same cached GuidValue is sent with the summary call and the settlement
                // request.
                dict.Add("guid", GlobalCacheService.Instance.GuidValue);
                dict.Add("clear", "1");
                var response = commonResultRepository.Request(ServerUrlConfig.GetSettlementUrl, dict, true);

                dynamic jsonObj = JsonHelper.Deserialize(MerSummeryResult.ToString());
                // If status is not numeric, int.Parse throws and faults the task, so the fault
                // continuation below shows the failure text instead.
                if (jsonObj != null && jsonObj.message == "SUCCESS" && int.Parse(jsonObj.status.ToString()) == 10000 && !string.IsNullOrEmpty(MerSummeryResult.ToString()))
                {
                    #region 结算
                    SettlementItem jsonResult = null;
                    // A settlement body that cannot be parsed leaves jsonResult null; it is logged
                    // and shown as a failed settlement, not as having nothing to settle.
                    try
                    {
                        jsonResult = ParseToSettlementItem2_0(response.Data.ToString());
                    }
                    catch (Exception ex)
                    {
                        LogUtil.ErrorLog("结算数据解析异常", ex);
                    }
                    #endregion

                    List<VerifyCode> verifyCodes = null;
                    bool showmess = true;
                    // Any one non-zero total counts as data to settle. For example, a refund of 5
                    // with the other four totals at zero still goes to printing.
                    if (jsonResult != null && (jsonResult.Total_paid_count != 0 || jsonResult.Total_paymoney != 0 || jsonResult.Total_pri_paymoney != 0 || jsonResult.Total_refund_money != 0 || jsonResult.Total_cancel_money != 0))
                    {
                        showmess = false;
                        if (this != null && !IsDisposed)
                        {
                            Invoke(new Action(() =>
                            {
                                pnlSure.Visible = false;
                                pnlSynAccPrint.Visible = true;
                                lblLoading.Text = "正在结算，请稍后...";
                            }));
                        }
                        Thread.Sleep(500);
                        BindPrintData(jsonResult, verifyCodes);
                    }
                    if (showmess)
                    {
                        if (this != null && !IsDisposed)
                        {
                            Invoke(new Action(() =>
                            {
                                lblLoading.Text = string.Empty;
                                // A null jsonResult means the body failed to parse, so a fetch
                                // failure is shown. All-zero totals mean no settlement data in the
                                // period.
                                lblShowMessage.Text = jsonResult == null ? "提示：结算数据获取失败！" : "提示：该时间内暂无结算数据！";
                            }));
                            // This return only ends the task's lambda; the continuations still run
                            // afterwards.
                            return;
                        }
                    }
                }
                else
                {
                    // When the summary could not be deserialized, message and status are logged as
                    // null.
                    LogUtil.BehaviorLog(string.Format("Settle fail:GetSettlementUrl Result is {0} status is {1},info is {2}", jsonObj == null ? null : jsonObj.message, jsonObj == null ? null : jsonObj.status, "新结算接口3.0返回数据出错！"));
                    if (this != null && !IsDisposed)
                    {
                        Invoke(new Action(() =>
                        {
                            pnlSure.Visible = false;
                            pnlSynAccPrint.Visible = true;
                            lblLoading.Text = "结算数据获取失败";
                        }));
                    }
                }
            }).ContinueWith(t =>
            {
                //捕获线程抛出的异常
                Exception ex = t.Exception;
                // This runs only when the task faulted. t.Exception is an AggregateException
                // wrapping whatever the lambda threw.
                LogUtil.ErrorLog("结算异常", ex);
                if (this != null && !IsDisposed)
                {
                    Invoke(new Action(() =>
                    {
                        lblLoading.Text = "结算数据获取失败";
                    }));
                }
            }, TaskContinuationOptions.OnlyOnFaulted)
            .ContinueWith(t =>
            {
                // This continuation has no options, so it runs whether the fault handler ran or
                // was cancelled. Its t is the fault-handler task, not the settlement task.
                t.Dispose();
            });
        }
        #endregion

        /// <summary>
        /// 获取支付类型
        /// </summary>
        /// <param name="typename"></param>
        /// <returns></returns>
        private PayTypeEnum GetPayType(string typename)
        {
            // Names not listed in the switch, including null, fall through and return None.
            var enumType = PayTypeEnum.None;
            switch (typename)
            {
                // Both alipay and wxpay map to MobilePay, so callers cannot tell them apart from
                // the result.
                case "alipay":
                    enumType = PayTypeEnum.MobilePay;
                    break;
                case "wxpay":
                    enumType = PayTypeEnum.MobilePay;
                    break;
                case "bdpay":
                    enumType = PayTypeEnum.BdPay;
                    break;
            }
            return enumType;
        }
    }
}
