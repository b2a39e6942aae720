/*
 * Builds receipt content as ordered lists of ContentProperty elements and sends each list to the
 * printer named in the cached PrintConfig through PrintUtil.Print. Voucher, header and totals
 * prints read PrintConfig, ShopConfig and Session from the GlobalCacheService singleton, so those
 * must be set before printing. The static helpers append elements in call order, which is the
 * printed order. The pay-type helpers map between payment codes, enum values and display names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Common.PrintHelper;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;

namespace MelreRo.FenneVex.Application
{
    public partial class CashService
    {
        #region 打印

        /// <summary>
        /// 打印小票：按单据类型生成打印元素并送到 PrintConfig.PrintName；打印机为"关闭打印功能"时不打印
        /// </summary>
        public ResultModel<string> PrintVoucher(OrderItem orderItem, PrintTypeEnum printType, Dictionary<string, Image> imageDic, bool isRePrint = false)
        {
            // The printer name doubles as an off switch. The literal 关闭打印功能 returns a failure
            // result before any content is built.
            var printConfig = GlobalCacheService.Instance.PrintConfig;
            if (printConfig.PrintName == "关闭打印功能")
            {
                return new ResultModel<string>() { Result = ResultCode.失败, Message = "打印功能已关闭" };
            }
            // Element building is delegated to CreatePrintSource, which also receives the images
            // and the reprint flag.
            var printSource = CreatePrintSource(orderItem, printType, printConfig, imageDic, isRePrint);
            return PrintUtil.Print(printConfig.PrintName, printSource);
        }

        /// <summary>
        /// 打印抬头单：配置的抬头文字单独打一张（调用方按 PrintConfig.IsPrintHeader 决定是否调用）
        /// </summary>
        public ResultModel<string> PrintTitle(OrderItem orderItem, PrintTypeEnum printType, Dictionary<string, Image> imageDic)
        {
            var printConfig = GlobalCacheService.Instance.PrintConfig;
            // The header slip is one 12-point line of PrintHeaderContent followed by a blank line.
            // The order item, print type and images are not read here.
            var printSource = new List<ContentProperty>();
            printSource.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.文本,
                Content = printConfig.PrintHeaderContent,
                Font = new Font("Arial", 12, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
            });
            // The trailing blank line leaves space before the next receipt.
            PrintNullLine(printConfig, printSource);
            return PrintUtil.Print(printConfig.PrintName, printSource);
        }

        /// <summary>
        /// 打印汇总单（summaryModel 为查询到的 SettlementItem）
        /// </summary>
        public ResultModel<string> SummaryPrint(object summaryModel, string startTime, string endTime)
        {
            // The start and end strings print as given, and the print time is the local clock at
            // call time. summaryModel must be a SettlementItem; otherwise the cast throws
            // InvalidCastException before anything prints.
            return PrintTotals("汇总单", new List<string>()
            {
                string.Format("开始时间：{0}", startTime),
                string.Format("结束时间：{0}", endTime),
                string.Format("打印时间：{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))
            }, (SettlementItem)summaryModel);
        }

        /// <summary>
        /// 打印合计单（汇总单、结算单）：标题，门店、终端和 timeLines，各项合计，操作店员
        /// </summary>
        public static ResultModel<string> PrintTotals(string title, List<string> timeLines, SettlementItem settlementItem)
        {
            // Layout, top to bottom: a 12-point title, the store and terminal lines, the time
            // lines, a split line, five totals, a split line, the clerk and a blank line.
            var printConfig = GlobalCacheService.Instance.PrintConfig;
            var printSource = new List<ContentProperty>();
            printSource.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.文本,
                Content = title,
                Font = new Font("Arial", 12, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
            });
            // InsertRange changes the caller's list in place. Reusing the same list for a second
            // call would print the store and terminal lines twice.
            timeLines.InsertRange(0, new[]
            {
                string.Format("门店：{0}", GlobalCacheService.Instance.ShopConfig.ShopName),
                string.Format("收款终端：{0}", GlobalCacheService.Instance.ShopConfig.DeviceName)
            });
            AddTextLines(printSource, timeLines);
            AddSplitLine(printSource);
            // Money totals use two decimals, so 1234.5 prints as 1234.50. The paid count prints as
            // is.
            AddTextLines(printSource, new List<string>()
            {
                string.Format("收款笔数：{0}", settlementItem.Total_paid_count),
                string.Format("订单金额：{0}", settlementItem.Total_paymoney.ToString("f2")),
                string.Format("实收金额：{0}", settlementItem.Total_pri_paymoney.ToString("f2")),
                string.Format("退款金额：{0}", settlementItem.Total_refund_money.ToString("f2")),
                string.Format("撤销金额：{0}", settlementItem.Total_cancel_money.ToString("f2"))
            });
            AddSplitLine(printSource);
            // The clerk comes from the login Session, so a totals print needs a logged-in session.
            AddTextLines(printSource, new List<string>() { string.Format("操作店员：{0}", GlobalCacheService.Instance.Session.LoginName) });
            PrintNullLine(printConfig, printSource);
            return PrintUtil.Print(printConfig.PrintName, printSource);
        }

        #endregion

        #region 打印辅助

        /// <summary>
        /// 支付方式代码与显示名
        /// </summary>
        private static readonly Dictionary<string, string> _payTypeNames = new Dictionary<string, string>()
        {
            { "alipay", "支付宝" }, { "wxpay", "微信" }, { "bdpay", "百度钱包" }, { "best", "翼支付" }, { "cash", "现金" }
        };

        /// <summary>
        /// 支付方式代码（alipay、wxpay …）转枚举，未知代码为 None
        /// </summary>
        public static PayTypeEnum GetPayTypeEnum(string payment)
        {
            // Codes match exactly and case-sensitively. A null code falls through to None like any
            // unknown code.
            switch (payment)
            {
                case "alipay":
                    return PayTypeEnum.Alipay;
                case "wxpay":
                    return PayTypeEnum.Wxpay;
                case "bdpay":
                    return PayTypeEnum.BdPay;
                case "best":
                    return PayTypeEnum.BestPay;
                case "cash":
                    return PayTypeEnum.Cash;
            }
            return PayTypeEnum.None;
        }

        /// <summary>
        /// 支付方式显示名，未知代码原样显示
        /// </summary>
        public static string GetPayTypeName(string payment)
        {
            string name;
            // The null check comes first because Dictionary.TryGetValue throws on a null key. For
            // example, "wxpay" gives 微信 and "unionpay" comes back unchanged.
            return payment != null && _payTypeNames.TryGetValue(payment, out name) ? name : payment;
        }

        /// <summary>
        /// 支付方式显示名转代码（GetPayTypeName 的反向），未知名称原样返回
        /// </summary>
        public static string GetPayTypeValue(string payTypeName)
        {
            // When no display name matches, FirstOrDefault yields a default pair whose Key is
            // null, so the ?? returns the input. For example, 现金 gives cash and 银联 stays 银联.
            return _payTypeNames.FirstOrDefault(x => x.Value == payTypeName).Key ?? payTypeName;
        }

        private string ConvertTimeToString(string unixTime)
        {
            // int.Parse throws on null or non-numeric text.
            return UnixTimeUtil.ToTimeString(int.Parse(unixTime));
        }

        private string ConvertTimeToString(int unixTime)
        {
            return UnixTimeUtil.ToTimeString(unixTime);
        }

        /// <summary>
        /// 加 "状态：" 行：PayStatus 为 1 是支付成功，其余为未支付
        /// </summary>
        private void AddPayStatus(ref List<ContentProperty> printSource, OrderItem orderItem)
        {
            // Only PayStatus 1 prints as paid; every other value prints 未支付.
            printSource.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.文本,
                Content = string.Format("状态：{0}", orderItem.PayStatus == 1 ? "支付成功" : "未支付"),
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
            });
        }

        /// <summary>
        /// 加优惠明细行：订单总额、优惠名称、门店优惠（有值时才打）
        /// </summary>
        private void SetDiscDataInfo(OrderItem orderItem, List<ContentProperty> printSource)
        {
            // Each line is added only when it carries a value. An order with no total, no discount
            // name and no store discount adds no elements.
            var lines = new List<string>();
            if (orderItem.TotalMoney != null && orderItem.TotalMoney != 0)
            {
                // TotalMoney is cast to float and printed with two decimals, so 8 prints as 8.00.
                lines.Add(string.Format("订单总额：{0}", ((float)orderItem.TotalMoney).ToString("f2")));
            }
            if (!string.IsNullOrEmpty(orderItem.Dis_Name))
            {
                lines.Add(string.Format("优惠名称：{0}", orderItem.Dis_Name));
            }
            if (orderItem.StoreDiscount != null && orderItem.StoreDiscount != 0)
            {
                // StoreDiscount uses its default formatting, not a fixed two decimals.
                lines.Add(string.Format("门店优惠：{0}", orderItem.StoreDiscount));
            }
            AddTextLines(printSource, lines);
        }

        /// <summary>
        /// 加文本行（8 号字）
        /// </summary>
        private static void AddTextLines(List<ContentProperty> printSource, List<string> lines)
        {
            // Each string becomes its own 8-point text element, appended in list order.
            lines.ForEach(line => printSource.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.文本,
                Content = line,
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
            }));
        }

        /// <summary>
        /// 加分割线
        /// </summary>
        private static void AddSplitLine(List<ContentProperty> printSource)
        {
            // A split line is one element typed 分割线 with "-" as content, in the same 8-point font
            // as the text lines.
            printSource.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.分割线,
                Content = "-",
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
            });
        }

        /// <summary>
        /// 加一行空行（小票之间留白）
        /// </summary>
        private static void PrintNullLine(PrintConfig printConfig, List<ContentProperty> printSource)
        {
            // An empty text element prints as a blank 8-point line.
            printSource.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.文本,
                Content = string.Empty,
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
            });
        }

        #endregion
    }
}
