using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Common.PrintHelper;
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
            if (printConfig.PrintName != "关闭打印功能")
            {
                var printSource = new List<ContentProperty>();
                printSource.Add(new ContentProperty()
                {
                    ContentType = ContentTypeEnum.文本,
                    Content = "结算单",
                    Font = new Font("Arial", 12, FontStyle.Regular),
                    Brush = new SolidBrush(Color.Black)
                });
                var lines = new List<string>()
                {
                    string.Format("门店：{0}", GlobalCacheService.Instance.ShopConfig.ShopName),
                    string.Format("收款终端：{0}", GlobalCacheService.Instance.ShopConfig.DeviceName),
                    string.Format("结算时间：{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))
                };
                AddTextLines(printSource, lines);
                AddSplitLine(printSource);
                lines = new List<string>()
                {
                    string.Format("收款笔数：{0}", settlementItem.Total_paid_count),
                    string.Format("订单金额：{0}", settlementItem.Total_paymoney.ToString("f2")),
                    string.Format("实收金额：{0}", settlementItem.Total_pri_paymoney.ToString("f2")),
                    string.Format("退款金额：{0}", settlementItem.Total_refund_money.ToString("f2")),
                    string.Format("撤销金额：{0}", settlementItem.Total_cancel_money.ToString("f2"))
                };
                AddTextLines(printSource, lines);
                AddSplitLine(printSource);
                lines = new List<string>()
                {
                    string.Format("操作店员：{0}", GlobalCacheService.Instance.Session.LoginName),
                    string.Empty
                };
                AddTextLines(printSource, lines);

                var result = PrintUtil.Print(printConfig.PrintName, printSource);
                message = result.Result == ResultCode.成功 ? "结算完成，结算单已打印" : string.Format("结算完成，结算单打印失败：{0}", result.Message);
            }
            if (this != null && !IsDisposed)
            {
                Invoke(new Action(() =>
                {
                    lblLoading.Text = message;
                }));
            }
        }

        private void AddTextLines(List<ContentProperty> printSource, List<string> lines)
        {
            lines.ForEach(line => printSource.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.文本,
                Content = line,
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
            }));
        }

        private void AddSplitLine(List<ContentProperty> printSource)
        {
            printSource.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.分割线,
                Content = "-",
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
            });
        }

        #endregion
    }
}
