/*
 * Prints payment vouchers and summary slips for the cash plugin form. PrintClick rebuilds an
 * OrderItem from the selected list row and PrintDataInfo takes a ready OrderItem; both choose a
 * voucher type from the status text and pass it to _cashService. Each print path first reads the
 * shared PrintConfig from GlobalCacheService and stops when its PrintName equals the off value.
 * SummaryPrint needs summarymodel and the summary times to have been filled by an earlier summary
 * query.
 */
using System;

namespace MelreRo.FenneVex.Plugin.Cash
{
    public partial class CashPlugInFrm : MelreRo.FenneVex.PluginApi.BaseForm
    {
        /// <summary>
        /// Context-menu handler: sender must be a ToolStripMenuItem, because its Text picks the
        /// merchant or buyer copy and the cast is done without a check.
        /// </summary>
        private void PrintClick(object sender, System.EventArgs e)
        {
            //判断是否有选择行
            System.Windows.Forms.ListViewItem listViewItem = GetCurrentListSelectRow();
            // With no selected row there is nothing to print, so it returns without any message.
            if (listViewItem == null)
            {
                return;
            }

            //判断是否需要打印
            MelreRo.FenneVex.Domain.Config.PrintConfig printConfig = MelreRo.FenneVex.Application.GlobalCacheService.Instance.PrintConfig;
            //关闭打印功能
            if (printConfig.PrintName == "关闭打印功能")
            {
                MelreRo.FenneVex.Common.LFMessageBox.Show("打印功能被关闭,请开启动打印功能", "提示");
                return;
            }

            // Blank cells become 0, but float.Parse still throws on text that is not a number; for
            // example "12.50" gives 12.5 and "" gives 0.
            float payMoney = listViewItem.SubItems[2].Text != null && !string.IsNullOrWhiteSpace(listViewItem.SubItems[2].Text) ? float.Parse(listViewItem.SubItems[2].Text) : 0f;
            float pri_Paymoney = listViewItem.SubItems[3].Text != null && !string.IsNullOrWhiteSpace(listViewItem.SubItems[3].Text) ? float.Parse(listViewItem.SubItems[3].Text) : 0f;
            float refundMoney = listViewItem.SubItems[13].Text != null && !string.IsNullOrWhiteSpace(listViewItem.SubItems[13].Text) ? float.Parse(listViewItem.SubItems[13].Text) : 0f;
            // Column 14 holds the refund time as an integer; a blank cell yields 0.
            int refundTime = listViewItem.SubItems[14].Text != null && !string.IsNullOrWhiteSpace(listViewItem.SubItems[14].Text)?Convert.ToInt32(listViewItem.SubItems[14].Text):0;

            float couponDiscount = listViewItem.SubItems[16].Text != null && !string.IsNullOrWhiteSpace(listViewItem.SubItems[16].Text) ? ConvertToType<float>(listViewItem.SubItems[16].Text) : 0f;
            float storeDiscount = listViewItem.SubItems[17].Text != null && !string.IsNullOrWhiteSpace(listViewItem.SubItems[17].Text) ? ConvertToType<float>(listViewItem.SubItems[17].Text) : 0f;
            string dis_Name = listViewItem.SubItems[18].Text != null && !string.IsNullOrWhiteSpace(listViewItem.SubItems[18].Text) ? listViewItem.SubItems[18].Text : string.Empty;
            float totalMoney = listViewItem.SubItems[19].Text != null && !string.IsNullOrWhiteSpace(listViewItem.SubItems[19].Text) ? ConvertToType<float>(listViewItem.SubItems[19].Text) : 0f;

            // The local store is tried first, then the server; if both return null the click ends
            // silently.
            MelreRo.FenneVex.Domain.Model.OrderItem orderItem = this._cashWaterService.GetOrderItemByOrderId(listViewItem.SubItems[1].Text);
            if (orderItem == null)
            {
                orderItem = this._cashWaterService.GetOrderItemByOrderIdFromServer(listViewItem.SubItems[1].Text);
            }

            if (orderItem == null)
            {
                return;
            }

            // The row's values then overwrite the fetched order, so the voucher shows what the
            // list displays rather than the stored record.
            orderItem.ShopName = listViewItem.SubItems[1].Tag.ToString();
            orderItem.OrderId = listViewItem.SubItems[1].Text;
            orderItem.PayMoney = payMoney;
            // The column layout depends on whether plWaterContentContainer is visible: buyer
            // account comes from column 7 or 4, nickname from 9 or 8, and pay time from 10 or 9.
            orderItem.Buyer_Account = (this.plWaterContentContainer.Visible ? listViewItem.SubItems[7].Text : listViewItem.SubItems[4].Text);
            // Convert.ToInt32 on the Tag object turns a null Tag into 0.
            orderItem.AddTime = Convert.ToInt32(listViewItem.SubItems[5].Tag);
            orderItem.NickName = (this.plWaterContentContainer.Visible ? listViewItem.SubItems[9].Text : listViewItem.SubItems[8].Text);
            int payTimeColumn = this.plWaterContentContainer.Visible ? 10 : 9;
            int payTime;
            // When the pay-time cell is not an integer, the PayTime already loaded with the order
            // is kept.
            if (int.TryParse(listViewItem.SubItems[payTimeColumn].Text, out payTime))
            {
                orderItem.PayTime = payTime;
            }

            // In the visible-container layout, column 4 holds display text that GetPayTypeValue
            // converts; otherwise column 10 already holds the payment value.
            orderItem.Payment = (this.plWaterContentContainer.Visible ? GetPayTypeValue(listViewItem.SubItems[4].Text) : listViewItem.SubItems[10].Text);
            // An empty column 11 defaults PayType to 2.
            orderItem.PayType = ((listViewItem.SubItems[11].Text != null && !string.IsNullOrEmpty(listViewItem.SubItems[11].Text)) ? Convert.ToInt32(listViewItem.SubItems[11].Text) : 2);
            orderItem.RefundMoney = refundMoney;
            orderItem.RefundTime = refundTime;
            orderItem.Reason = listViewItem.SubItems[15].Text;
            orderItem.Pri_Paymoney = pri_Paymoney;
            orderItem.CouponDiscount = couponDiscount;
            orderItem.StoreDiscount = storeDiscount;
            orderItem.Dis_Name = dis_Name;
            orderItem.TotalMoney = totalMoney;
            System.Collections.Generic.Dictionary<string, System.Drawing.Image> imageDic = new System.Collections.Generic.Dictionary<string, System.Drawing.Image>();
            // The logo is chosen from the payment value and the print config, so Payment must be
            // set before this call.
            imageDic["logo"] = GetPayTypeLogo(orderItem.Payment, printConfig);
            // Column 6 holds the status text: success prints a merchant or buyer copy, refunded
            // and revoked set PayStatus 2 and print a Refund or BuyerRevoke voucher, and any other
            // status prints nothing.
            if (listViewItem.SubItems[6].Text != null)
            {
                string payStatus = listViewItem.SubItems[6].Text;
                if (!(payStatus == "成功"))
                {
                    if (!(payStatus == "已退款"))
                    {
                        if (payStatus == "已撤销")
                        {
                            orderItem.PayStatus = 2;
                            _cashService.PrintVoucher(orderItem, MelreRo.FenneVex.Domain.Enum.PrintTypeEnum.BuyerRevoke, imageDic, true);
                            return;
                        }

                        return;
                    }

                    orderItem.PayStatus = 2;
                    this._cashService.PrintVoucher(orderItem, MelreRo.FenneVex.Domain.Enum.PrintTypeEnum.Refund, imageDic, true);
                }
                else
                {
                    orderItem.PayStatus = 1;
                    _cashService.PrintVoucher(orderItem, (((System.Windows.Forms.ToolStripMenuItem)sender).Text == "商户联") ? MelreRo.FenneVex.Domain.Enum.PrintTypeEnum.Merchant : MelreRo.FenneVex.Domain.Enum.PrintTypeEnum.Buyer, imageDic, true);
                    // The title slip is printed only for successful payments, with the same copy
                    // type as the voucher.
                    if (printConfig.IsPrintHeader)
                    {
                        this._cashService.PrintTitle(orderItem, (((System.Windows.Forms.ToolStripMenuItem)sender).Text == "商户联") ? MelreRo.FenneVex.Domain.Enum.PrintTypeEnum.Merchant : MelreRo.FenneVex.Domain.Enum.PrintTypeEnum.Buyer, imageDic);
                    }
                }
            }
        }

        /// <summary>
        /// Programmatic print path: both parameters default so that a bare call returns at once; an
        /// order with a blank status is ignored.
        /// </summary>
        private void PrintDataInfo(MelreRo.FenneVex.Domain.Model.OrderItem orderItem = null, string payStatus = "", string payType = "")
        {
            if (orderItem == null || string.IsNullOrWhiteSpace(payStatus))
            {
                return;
            }

            MelreRo.FenneVex.Domain.Config.PrintConfig printConfig = MelreRo.FenneVex.Application.GlobalCacheService.Instance.PrintConfig;
            //判断是否需要打印
            if (printConfig.PrintName == "关闭打印功能")
            {
                return;
            }

            System.Collections.Generic.Dictionary<string, System.Drawing.Image> imageDic = new System.Collections.Generic.Dictionary<string, System.Drawing.Image>();
            imageDic["logo"] = GetPayTypeLogo(orderItem.Payment, printConfig);
            if (payStatus != null)
            {
                if (!(payStatus == "成功"))
                {
                    // Unlike PrintClick, PayStatus is left as the caller set it for refunded and
                    // revoked orders.
                    if (!(payStatus == "已退款") && !(payStatus == "已撤销"))
                    {
                        return;
                    }

                    MelreRo.FenneVex.Domain.Enum.PrintTypeEnum printType = (payStatus == "已退款") ? MelreRo.FenneVex.Domain.Enum.PrintTypeEnum.Refund : MelreRo.FenneVex.Domain.Enum.PrintTypeEnum.BuyerRevoke;
                    _cashService.PrintVoucher(orderItem, printType, imageDic, false);
                }
                else
                {
                    // payType plays the role of the menu text in PrintClick; any value other than
                    // the merchant text gives a buyer copy.
                    MelreRo.FenneVex.Domain.Enum.PrintTypeEnum printType = payType.Equals("商户联") ? MelreRo.FenneVex.Domain.Enum.PrintTypeEnum.Merchant : MelreRo.FenneVex.Domain.Enum.PrintTypeEnum.Buyer;
                    // The last argument is false here but true in PrintClick.
                    _cashService.PrintVoucher(orderItem, printType, imageDic, false);
                    if (printConfig.IsPrintHeader)
                    {
                        _cashService.PrintTitle(orderItem, printType, imageDic);
                    }
                }
            }
        }

        private void SummaryPrint()
        {
            // summarymodel is null until a summary query has run, so the user is asked to query
            // first.
            if (summarymodel != null)
            {
                MelreRo.FenneVex.Domain.Config.PrintConfig printConfig = MelreRo.FenneVex.Application.GlobalCacheService.Instance.PrintConfig;
                
                if (printConfig.PrintName != "关闭打印功能")
                {
                    // The summary start and end times stored with that query are passed along with
                    // it.
                    this._cashWaterService.SummaryPrint(summarymodel, this.summarytime_s, this.summarytime_e);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("打印功能被关闭,请启动打印功能！");
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("请先查询汇总，再打印！");
            }
        }

        /// <summary>
        /// Maps a bank-type code to a short channel name; for example "4" gives "mybank".
        /// </summary>
        private string GetBankTypeName(string banktype)
        {
            if (banktype != null)
            {
                switch (banktype)
                {
                    case "0":
                        return "pay";
                    case "3":
                        return "fuiou";
                    case "4":
                        return "mybank";
                    case "5":
                        return "heli";
                }
            }
            // Null or any code outside 0, 3, 4 and 5 yields an empty string.
            return string.Empty;
        }

    }
}
