/*
 * Builds the list of print items for an agent-purchase online order receipt, turning an order and
 * the print settings into ordered text, image and separator entries for the print helper to lay
 * out. The receipt is built top to bottom: an optional header, the order and customer details, the
 * pickup or delivery details, a product table, the totals, and a footer. Settings on
 * OnlineOrderPrintConfig control which optional lines appear. The list order is the print order.
 */
using System.Collections.Generic;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Domain.Config;
using System.Data;
using MelreRo.FenneVex.Common;
using System.Windows.Forms;
using System;
using MelreRo.FenneVex.Common.PrintHelper;
using System.Drawing;

namespace MelreRo.FenneVex.Application
{
    public partial class OnlineOrderService : IOnlineOrderService, IService, IOnlineOrderClientService
    {
        #region 创建打印信息

    /// <summary>
    /// Returns a new list on each call, and the caller owns it. The title comes from
    /// GetHeaderContent with printType and the Agent order type. When isPrintNullLine is true,
    /// PrintNullLine adds to the same list before it is returned.
    /// </summary>
    private List<ContentProperty> CreatePrintRetailSource(OnlineOrderItem orderItem,PrintTypeEnum printType,OnlineOrderPrintConfig printConfig, bool isPrintNullLine = false)
    {
        List<ContentProperty> data = new List<ContentProperty>();

        #region 构造小票数据
        // Running total of item counts, printed later in the totals. It stays 0 when the order has
        // no item lines.
        int quantity = 0;
        // The configured header is trimmed, then the fixed agent-purchase suffix is added to it.
        if (printConfig.IsPrintHeader)
        {
            data.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.Text,
                Content = printConfig.PrintHeaderContent.Trim() + "-代购",
                Font = new Font("Arial", 12, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
            });
        }

        string title = GetHeaderContent(printType,OnlineOrderTypeEnum.Agent);
        data.Add(new ContentProperty()
        {
            ContentType = ContentTypeEnum.Text,
            Content = title,
            Font = new Font("Arial", 12, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
        });

        data.Add(new ContentProperty()
        {
            ContentType = ContentTypeEnum.Text,
            Content = string.Format("门店：{0}", GlobalCacheService.Instance.ShopConfig.ShopName),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
        });

        data.Add(new ContentProperty()
        {
            ContentType = ContentTypeEnum.Text,
            Content = string.Format("下单人：{0} {1}",orderItem.TrueName,orderItem.Tel),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
        });

        data.Add(new ContentProperty()
        {
            ContentType = ContentTypeEnum.Text,
            Content = string.Format("单号：{0}",orderItem.OrderId),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
        });

        // The barcode encodes the order id and is scaled to the configured Width and Height. When
        // IsPrintOrderBarCode is off, no image entry is added.
        if (printConfig.IsPrintOrderBarCode)
        {
            data.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.Image,
                Image = GetBarCode(orderItem.OrderId, printConfig),
                ImageSize = new Size(printConfig.Width, printConfig.Height),
            });
        }
        data.Add(new ContentProperty()
        {
            ContentType = ContentTypeEnum.Text,
            Content = string.Format("下单时间：{0}", ConvertTimeToString(orderItem.Time.ToString())),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
        });

        data.Add(new ContentProperty()
        {
            ContentType = ContentTypeEnum.Text,
            Content = string.Format("订单状态：{0}", GetOrderStatus(orderItem.Din_Status)),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
        });

        data.Add(new ContentProperty()
        {
            ContentType = ContentTypeEnum.Text,
            Content = string.Format("付款状态：{0}", GetPayStatus(orderItem.PaId)),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
        });

            #region 送货打印送货员信息

            // Dc_adr_type 1 prints as self-pickup at the shop. Any other value prints as home
            // delivery.
            data.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.Text,
                Content = string.Format("取货方式：{0}", orderItem.Dc_adr_type == 1 ? @"到店自取" : @"送货上门"),
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
            });

            // The delivery address is printed only for delivery orders, so self-pickup receipts
            // have one line fewer.
            if (orderItem.Dc_adr_type != 1)
            {
                data.Add(new ContentProperty()
                {
                    ContentType = ContentTypeEnum.Text,
                    Content = string.Format("送货地址：{0}", orderItem.Address),
                    Font = new Font("Arial", 8, FontStyle.Regular),
                    Brush = new SolidBrush(Color.Black)
                });
            }

            // Joins the courier name and courier id with "/" only when both are non-blank. For
            // example, "Li" and "07" give "Li/07", "" and "07" give "07", and "Li" with a blank id
            // stays "Li".
            var logistics = orderItem.Logistics;
            if (!string.IsNullOrWhiteSpace(orderItem.Logisticsid))
            {
                if (!string.IsNullOrWhiteSpace(orderItem.Logistics))
                {
                    logistics += "/";
                }
                logistics += orderItem.Logisticsid;
            }

            data.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.Text,
                Content = string.Format("送货员：{0}", logistics),
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
            });

            #endregion
        
        data.Add(new ContentProperty()
        {
            ContentType = ContentTypeEnum.Text,
            Content = string.Format("备注：{0}",orderItem.Des),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
        });

        // A Space entry with "-" content separates the details from the product table.
        data.Add(new ContentProperty()
        {
            ContentType = ContentTypeEnum.Space,
            Content = "-",
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
        });

        // The table header, item rows and closing separator are added only when Info has at least
        // one item. A null or empty Info skips the whole block.
        if (orderItem.Info != null && orderItem.Info.Count > 0)
        {
            // Each column title is followed by AddDataEmptySplit's output for that column width
            // (12, 6 and 6) and the title text. The item rows use widths 12, 7 and 7.
            data.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.Text,
                Content = string.Format("{0}{1}{2}{3}", "品名" + this.AddDataEmptySplit(12, "品名"), "数量" + this.AddDataEmptySplit(6, "数量"), "单价" + this.AddDataEmptySplit(6, "单价"), "小计"),
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
            });

            foreach (var ori in orderItem.Info)
            {
                string productName = ori.Name;
                // Encoding.Unicode is UTF-16, so common characters take 2 bytes each. More than 10
                // bytes therefore usually means a name longer than five characters. A null or
                // whitespace-only name gives an empty array and falls through to the single-row
                // branch.
                byte[] productNameComparByte = !string.IsNullOrWhiteSpace(productName) ? System.Text.Encoding.Unicode.GetBytes(productName) : new byte[] { };
                if (productNameComparByte.Length > 10)
                {
                    // For long names, only the first five characters go in the table row. For
                    // example, a seven-character name prints five characters on this row and its
                    // last two on the next line. A name of exactly five characters is 10 bytes and
                    // stays on one row.
                    productName = ori.Name.Substring(0, 5);
                    data.Add(new ContentProperty()
                    {
                        ContentType = ContentTypeEnum.Text,
                        Content = string.Format("{0}{1}{2}{3}",
                            productName + AddDataEmptySplit(12, productName),
                            ori.Count + AddDataEmptySplit(7, ori.Count.ToString()),
                            ori.Price + AddDataEmptySplit(7, ori.Price.ToString()),
                        ori.Count * ori.Price),//小计
                        Font = new Font("Arial", 8.7f, FontStyle.Regular),
                        Brush = new SolidBrush(Color.Black)
                    });

                    // The rest of the name, from index 5 to the end, goes on its own line under
                    // the row.
                    data.Add(new ContentProperty()
                    {
                        ContentType = ContentTypeEnum.Text,
                        Content = ori.Name.Substring(5, ori.Name.Length - 5),
                        Font = new Font("Arial", 8.7f, FontStyle.Regular),
                        Brush = new SolidBrush(Color.Black)
                    });
                }
                else
                {
                    // Short names fit in the name column, so the whole item is printed as one row.
                    // The subtotal is Count times Price, so it formats as empty when either value
                    // is null.
                    data.Add(new ContentProperty()
                    {
                        ContentType = ContentTypeEnum.Text,
                        Content = string.Format("{0}{1}{2}{3}",
                            ori.Name + AddDataEmptySplit(12, ori.Name),
                            ori.Count + AddDataEmptySplit(7, ori.Count.ToString()),
                            ori.Price + AddDataEmptySplit(7, ori.Price.ToString()),
                        ori.Count * ori.Price),//小计
                        Font = new Font("Arial", 8.7f, FontStyle.Regular),
                        Brush = new SolidBrush(Color.Black)
                    });
                }
                // A null Count adds nothing to the total quantity.
                quantity += ori.Count ?? 0;
            }

            data.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.Space,
                Content = "-",
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
            });
        }

        // The totals come after the table, or straight after the first separator when there are no
        // items.
        data.Add(new ContentProperty()
        {
            ContentType = ContentTypeEnum.Text,
            Content = string.Format("消费金额：{0}", orderItem.TotalPrice),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
        });

        data.Add(new ContentProperty()
        {
            ContentType = ContentTypeEnum.Text,
            Content = string.Format("合计数量：{0}",quantity),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
        });

        // The discounted-amount line and the received-amount line below both print ActualPrice.
        // Only the received amount uses the larger 12-point font.
        data.Add(new ContentProperty()
        {
            ContentType = ContentTypeEnum.Text,
            Content = string.Format("优惠后金额：{0}", orderItem.ActualPrice),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
        });

        data.Add(new ContentProperty()
        {
            ContentType = ContentTypeEnum.Text,
            Content = string.Format("实收金额：{0}",orderItem.ActualPrice),
            Font = new Font("Arial", 12, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
        });

        // With IsFootAd set, Notes is printed as the footer. Otherwise a single-space line takes
        // its place, so the receipt still ends with a footer entry.
        if (printConfig.IsFootAd)
        {
            data.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.Text,
                Content = printConfig.Notes,
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
            });
        }
        else
        {
            data.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.Text,
                Content = " ",
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
            });
        }
                #endregion

                // Runs after every other entry has been added, so whatever PrintNullLine puts into
                // data comes at the end of the receipt.
                if (isPrintNullLine)
                    this.PrintNullLine(printConfig , data);

                return data;
            }

        #endregion
        
    }
}
