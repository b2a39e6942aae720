/*
 * Builds the ordered list of ContentProperty entries that make up one printed slip for an order,
 * picking the layout by print type: merchant copy, customer copy, scan-to-pay slip, refund slip or
 * revocation slip. An optional logo goes first. Then a net amount and a payment-way suffix are
 * worked out once, and a switch appends that type's header, order fields, amounts, times and
 * trailer in the order they are printed. Other members of this partial class (AddPayStatus,
 * SetDiscDataInfo, PrintNullLine, GetOrderRefundLog, GetOrderDetailByOrderId and the time and
 * pay-type helpers) are called to add entries or fetch data, and GlobalCacheService supplies the
 * terminal name and the logged-in clerk. The refund branch also writes a looked-up merchant name
 * and zeroed discounts back onto the passed order item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using MelreRo.FenneVex.Common.PrintHelper;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;

namespace MelreRo.FenneVex.Application
{
  public partial class CashService : ICashService, ICashWaterService, IService
  {
    /// <summary>
    /// The order of entries in the returned list is the print order, so moving an Add call moves
    /// that line on the slip. imageDic is read by key: "logo" is optional, but the scan-to-pay
    /// branch reads "qrcode" with the indexer, so that key must be present and non-null for that
    /// print type. isRePrint only changes the title of the merchant, customer and refund slips.
    /// </summary>
    private List<ContentProperty> CreatePrintSource(OrderItem orderItem, PrintTypeEnum printType,
      PrintConfig printConfig, Dictionary<string, Image> imageDic, bool isRePrint = false)
    {
      // Each branch below only appends to this list. For a print type the switch does not handle,
      // the result holds at most the logo entry.
      List<ContentProperty> printSource = new List<ContentProperty>();

      // The logo entry is added only when the key exists, its image is non-null and IsLogo is set.
      // The two branches below differ only in the size given to the entry.
      if (imageDic.ContainsKey("logo"))
      {
        if (imageDic["logo"] != null)
        {
          // The printer name is lower-cased before the substring test, so "LPT1" and "lpt1" both
          // take the fixed-size path. PrintName must be non-null here or the ToLower call throws.
          if (printConfig.PrintName.ToLower().Contains("lpt"))
          {
            if (printConfig.IsLogo)
            {
              // Printers whose name contains "lpt" get the logo at a fixed 300 by 108 size,
              // whatever the image's own dimensions.
              printSource.Add(new ContentProperty()
              {
                ContentType = ContentTypeEnum.图片,
                Image = imageDic["logo"],
                ImageSize = new Size(300, 108)
              });
            }
          }
          else
          {
            if (printConfig.IsLogo)
            {
              // All other printers get the logo at the image's own width and height, with no
              // scaling.
              printSource.Add(new ContentProperty()
              {
                ContentType = ContentTypeEnum.图片,
                Image = imageDic["logo"],
                ImageSize = new Size(imageDic["logo"].Width, imageDic["logo"].Height)
              });
            }
          }
        }
      }

      // Net amount shown on most slips: PayMoney less any coupon and store discount, with a null
      // PayMoney counted as zero. For example, PayMoney 100, CouponDiscount 10 and StoreDiscount 5
      // give 85, printed as "85.00" by the "f2" format. The refund and revocation slips print
      // Pri_Paymoney as the received amount instead.
      var money = orderItem.PayMoney ?? 0;
      if (orderItem.CouponDiscount != null)
      {
        // A null discount is skipped rather than treated as zero. The explicit float cast unwraps
        // the nullable value once the null check has passed.
        money = money - (float)orderItem.CouponDiscount;
      }
      if (orderItem.StoreDiscount != null)
      {
        money = money - (float)orderItem.StoreDiscount;
      }

      var title = string.Empty;

      // The enum form of Payment decides the payWay suffix and, in several branches, whether the
      // account and remark lines appear and which time is shown as the payment time.
      PayTypeEnum payType = GetPayTypeEnum(orderItem.Payment);

      var payWay = string.Empty;

      // Self-service and cash orders never get a barcode or QR suffix, so payWay stays empty for
      // them. For other orders a null PayType also leaves it empty.
      if (payType != PayTypeEnum.自助点菜 && payType != PayTypeEnum.Cash)
      {
        if (orderItem.PayType != null)
        {
          // Only a PayType of exactly 1 gets the barcode-payment label; any other non-null value
          // gets the QR-payment label. The suffix is appended directly after the pay type name in
          // the payment-method line of every branch except scan-to-pay.
          payWay = orderItem.PayType == 1 && orderItem.PayType != null ? "条码支付" : "二维码支付";
        }
      }
      // The same width and height go both to the barcode generator and to the entry's ImageSize,
      // so the image is drawn at the size it was generated. The merchant, customer and refund
      // branches all share these values.
      int barcodeWidth = 180;  // 条形码宽度
      int barcodeHeight = 45;  // 条形码高度
      switch (printType)
      {
        case PrintTypeEnum.商户小票:
          #region 商户
          // The configured merchant-copy title wins when it is non-empty. Otherwise the built-in
          // merchant-copy label is used.
          if (!string.IsNullOrEmpty(printConfig.PrintShoper))
          {
            title = printConfig.PrintShoper;
          }
          else
          {
            title = "商户联";
          }
          // On a reprint the marker is appended after whichever title was chosen, so a custom
          // title keeps its text and gains the suffix.
          if (isRePrint)
          {
            title += "(重打)";
          }
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = title,
            Font = new Font("Arial", 12, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          // The merchant-name line depends on IsShopName. The store, terminal and order-number
          // lines that follow are always printed.
          if (printConfig.IsShopName)
          {
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("商户：{0}", orderItem.NickName),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
          }
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("门店：{0}", orderItem.ShopName),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });
          // The terminal name comes from the shared cached shop config, not from the order, so
          // every slip from this terminal shows the same value.
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("收款终端：{0}", GlobalCacheService.Instance.ShopConfig.DeviceName),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("单号：{0}", orderItem.OrderId),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          // The barcode encodes OrderId. The first argument and the 7-point font are passed
          // straight to BarcodeUtils.GenerateCode.
          if (printConfig.IsBarCode)
          {
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.图片,
              Image = Common.BarCode.BarcodeUtils.GenerateCode(false, new Font("宋体", 7), orderItem.OrderId, barcodeWidth, barcodeHeight),
              ImageSize = new Size(barcodeWidth, barcodeHeight)
            });
          }

          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("下单时间：{0}", ConvertTimeToString(orderItem.AddTime)),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("支付方式：{0}", GetPayTypeName(orderItem.Payment) + payWay),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          // printSource is passed by ref, so AddPayStatus may replace the list itself. Everything
          // added after this call goes to whatever list it leaves in the variable.
          AddPayStatus(ref printSource, orderItem);

          // Whatever SetDiscDataInfo contributes comes before the coupon line and the
          // received-amount line, in every branch that calls it.
          SetDiscDataInfo(orderItem, printSource);

          // The coupon line is printed only when CouponDiscount is non-null and non-zero. It uses
          // the larger 12-point font, matching the amount line below it.
          if (orderItem.CouponDiscount != null)
          {
            if (orderItem.CouponDiscount != 0)
            {
              printSource.Add(new ContentProperty()
              {
                ContentType = ContentTypeEnum.文本,
                Content = string.Format("{0}优惠：{1}", GetPayTypeName(orderItem.Payment), orderItem.CouponDiscount),
                Font = new Font("Arial", 12, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
              });
            }
          }
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("实收金额：{0}", money.ToString("f2")),
            Font = new Font("Arial", 12, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          // Self-service orders carry no buyer account line. The same pay-type test then picks
          // which timestamp is printed as the payment time.
          if (payType != PayTypeEnum.自助点菜)
          {
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("支付账号：{0}", orderItem.Buyer_Account),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
          }

          // Self-service orders print AddTime as the payment time. All other pay types print
          // PayTime.
          if (payType != PayTypeEnum.自助点菜)
          {
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("支付时间：{0}", ConvertTimeToString(orderItem.PayTime)),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
          }
          else
          {
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("支付时间：{0}", ConvertTimeToString(orderItem.AddTime)),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
          }

          // The print timestamp is taken from the local clock at build time, not from the order.
          printSource.Add(new ContentProperty()
          {

            ContentType = ContentTypeEnum.文本,
            Content = string.Format("打印时间：{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });
          // The order remark is printed only for self-service orders. The same rule holds in the
          // customer, refund and revocation branches.
          if (payType == PayTypeEnum.自助点菜)
          {
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("备注：{0}", orderItem.Remarks),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
          }
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("操作店员：{0}", GlobalCacheService.Instance.Session.LoginName),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          // A divider entry closes the details. The five single-dot text entries after it pad the
          // end of the merchant slip, where the customer branch uses PrintNullLine instead.
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.分割线,
            Content = "-",
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          for (var i = 0; i < 5; i++)
          {
            printSource.Add(new ContentProperty()
            {

              ContentType = ContentTypeEnum.文本,
              Content = ".",
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
          }
          #endregion
          break;
        // The customer copy follows the merchant layout field for field up to the divider. After
        // that it adds an optional invoice QR, footer advert text and an advert image.
        case PrintTypeEnum.顾客小票:
          #region 顾客
          // The customer title comes from PrintCustomer, not PrintShoper, and falls back to the
          // built-in customer-copy label.
          if (!string.IsNullOrEmpty(printConfig.PrintCustomer))
          {
            title = printConfig.PrintCustomer;
          }
          else
          {
            title = "顾客联";
          }

          if (isRePrint)
          {
            title += "(重打)";
          }
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = title,
            Font = new Font("Arial", 12, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });
          if (printConfig.IsShopName)
          {
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("商户：{0}", orderItem.NickName),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
          }
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("门店：{0}", orderItem.ShopName),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("收款终端：{0}", GlobalCacheService.Instance.ShopConfig.DeviceName),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("单号：{0}", orderItem.OrderId),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          if (printConfig.IsBarCode)
          {
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.图片,
              Image = Common.BarCode.BarcodeUtils.GenerateCode(false, new Font("宋体", 7), orderItem.OrderId, barcodeWidth, barcodeHeight),
              ImageSize = new Size(barcodeWidth, barcodeHeight)
            });
          }

          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("下单时间：{0}", ConvertTimeToString(orderItem.AddTime)),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("支付方式：{0}", GetPayTypeName(orderItem.Payment) + payWay),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          AddPayStatus(ref printSource, orderItem);

          SetDiscDataInfo(orderItem, printSource);
          // Same coupon rule as the merchant copy, written as one condition: a null CouponDiscount
          // fails the second test, so no line is added.
          if (orderItem.CouponDiscount != 0 && orderItem.CouponDiscount != null)
          {
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("{0}优惠：{1}", GetPayTypeName(orderItem.Payment), orderItem.CouponDiscount),
              Font = new Font("Arial", 12, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
          }
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("实收金额：{0}", money.ToString("f2")),
            Font = new Font("Arial", 12, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          if (payType != PayTypeEnum.自助点菜)
          {
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("支付账号：{0}", orderItem.Buyer_Account),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
          }

          // The branches are written in the opposite order from the merchant copy but choose the
          // same timestamps: AddTime for self-service orders, PayTime for all others.
          if (payType == PayTypeEnum.自助点菜)
          {
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("支付时间：{0}", ConvertTimeToString(orderItem.AddTime)),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
          }
          else
          {
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("支付时间：{0}", ConvertTimeToString(orderItem.PayTime)),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
          }

          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("打印时间：{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          if (payType == PayTypeEnum.自助点菜)
          {
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("备注：{0}", orderItem.Remarks),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
          }
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("操作店员：{0}", GlobalCacheService.Instance.Session.LoginName),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.分割线,
            Content = "-",
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          // A new UserService is built on every customer print and asked, using the current
          // session's UId, whether bills are enabled. Only a true Data value adds the invoice QR
          // block, so this slip's content depends on that call each time.
          if ((new UserService(new UserRepository(new CommonResultRepository()))).GetUserBills(GlobalCacheService.Instance.Session.UId.ToString()).Data)
          {
            // The QR encodes a URL built from the order's Company, OrderId and the gross PayMoney,
            // not the net amount. It is drawn at 150 by 150, indented by 20.
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.图片,
              Image = Common.QrCodeHelper.QrCodeImageUtil.CreateQrImage(
                string.Format("http://www.invoice-portal.example/Wap/Invoice/index/for/{0}/orderid/{1}/amount/{2}",
                orderItem.Company,
                orderItem.OrderId,
                orderItem.PayMoney)
                , null, null),
              ImageSize = new Size(150, 150),
              Left = 20
            });
            // PrintNullLine receives printConfig, so the spacing it adds between the QR and its
            // caption follows the printer settings.
            PrintNullLine(printConfig, printSource);

            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = "扫码开票, 发送开票信息",
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black),
              Left = 20
            });
          }

          PrintNullLine(printConfig, printSource);

          // The advert text is printed only when IsFootAd is set. Its content is AdContent exactly
          // as configured.
          if (printConfig.IsFootAd)
          {
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = printConfig.AdContent,
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
          }

          // The advert image needs a non-empty path that exists on disk. A missing file silently
          // skips the image rather than throwing.
          if (!string.IsNullOrEmpty(printConfig.AdImage) && File.Exists(printConfig.AdImage))
          {
            var image = System.Drawing.Image.FromFile(printConfig.AdImage);
            var width = image.Width;
            var height = image.Height;
            // Images wider than 180 are scaled down to width 180, keeping their aspect ratio. For
            // example, a 360 by 200 image becomes 180 by 100, since 180 × 200 / 360 = 100.
            // Narrower images keep their own size.
            if (width > 0 && width > 180)
            {
              width = 180;
              height = (int)(width * (float)image.Height / image.Width);
            }
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.图片,
              Image = image,
              ImageSize = new Size(width, height)
            });
          }
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = ".",
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          PrintNullLine(printConfig, printSource);
          #endregion
          break;
        // The scan-to-pay slip has a fixed title with no reprint marker, and no terminal, barcode
        // or time lines. It prints the net amount and then the caller's "qrcode" image at its own
        // size.
        case PrintTypeEnum.扫码打印:
          #region 二维码小票
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = "扫码单",
            Font = new Font("Arial", 12, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });
          if (printConfig.IsShopName)
          {
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("商户：{0}", orderItem.NickName),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
          }
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("门店：{0}", orderItem.ShopName),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("单号：{0}", orderItem.OrderId),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("支付金额：{0}", money.ToString("f2")),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.分割线,
            Content = "-",
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = "请扫描以下二维码进行支付",
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });
          // The caller must supply a non-null "qrcode" image. The dictionary indexer throws on a
          // missing key, and reading Width then fails on a null value.
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.图片,
            Image = imageDic["qrcode"],
            ImageSize = new Size(imageDic["qrcode"].Width, imageDic["qrcode"].Height)
          });
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = ".",
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          PrintNullLine(printConfig, printSource);
          #endregion
          break;
        // This case sits in its own braces, so locals such as result and refundTotal belong to the
        // refund slip only.
        case PrintTypeEnum.退款单:
          #region 退款
          {
            //退款单
            if (!string.IsNullOrEmpty(printConfig.PrintShoper))
            {
              // The refund marker is appended to the merchant-copy title, custom or default,
              // before any reprint marker. A reprinted slip therefore reads title, then refund
              // marker, then reprint marker.
              title = printConfig.PrintShoper + "[退款单]";
            }
            else
            {
              title = "商户联[退款单]";
            }
            if (isRePrint)
            {
              title += "(重打)";
            }
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = title,
              Font = new Font("Arial", 12, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });

            if (printConfig.IsShopName)
            {
              // Refund orders may arrive without a merchant name. The name is then looked up from
              // the order detail and stored back on orderItem. If the lookup returns no Data, the
              // name stays empty.
              if(orderItem.NickName == null || orderItem.NickName == "")
              {
                orderItem.NickName = GetOrderDetailByOrderId(orderItem.OrderId).Data?.NickName;
              }
              printSource.Add(new ContentProperty()
              {
                ContentType = ContentTypeEnum.文本,
                Content = string.Format("商户：{0}", orderItem.NickName),
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
              });
            }
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("门店：{0}", orderItem.ShopName),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("收款终端：{0}", GlobalCacheService.Instance.ShopConfig.DeviceName),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("单号：{0}", orderItem.OrderId),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });

            if (printConfig.IsBarCode)
            {
              printSource.Add(new ContentProperty()
              {
                ContentType = ContentTypeEnum.图片,
                Image = Common.BarCode.BarcodeUtils.GenerateCode(false, new Font("宋体", 7), orderItem.OrderId, barcodeWidth, barcodeHeight),
                ImageSize = new Size(barcodeWidth, barcodeHeight)
              });
            }

            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("下单时间：{0}", ConvertTimeToString(orderItem.AddTime)),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("支付方式：{0}", GetPayTypeName(orderItem.Payment) + payWay),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
            // The status line is a fixed refunded label and is not read from the order.
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("状态：{0}", "已退款"),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("支付金额：{0}", money.ToString("f2")),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
            if (payType != PayTypeEnum.自助点菜)
            {
              printSource.Add(new ContentProperty()
              {
                ContentType = ContentTypeEnum.文本,
                Content = string.Format("支付账号：{0}", orderItem.Buyer_Account),
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
              });
            }
            if (payType != PayTypeEnum.自助点菜)
            {
              printSource.Add(new ContentProperty()
              {
                ContentType = ContentTypeEnum.文本,
                Content = string.Format("支付时间：{0}", ConvertTimeToString(orderItem.PayTime)),
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
              });
            }
            else
            {
              printSource.Add(new ContentProperty()
              {
                ContentType = ContentTypeEnum.文本,
                Content = string.Format("支付时间：{0}", ConvertTimeToString(orderItem.AddTime)),
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
              });
            }

            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.分割线,
              Content = "-",
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });

            //退款记录
            var result = GetOrderRefundLog(orderItem.OrderId);
            // Refund records are printed only when the log call returns a non-null result marked
            // successful. On that path Data and Data.List must be non-null, because ForEach is
            // called on them directly.
            if (result != null && result.Result == Domain.Enum.ResultCode.成功)
            {
              // Each refund record adds time, amount, reason and operator lines, then a divider,
              // so N records add 5N entries. The operator is the currently logged-in clerk, not
              // whoever made that refund.
              result.Data.List.ForEach(refundinfo =>
              {
                printSource.Add(new ContentProperty()
                {
                  ContentType = ContentTypeEnum.文本,
                  Content = string.Format("退款时间：{0}", ConvertTimeToString(refundinfo.Refundtime)),
                  Font = new Font("Arial", 8, FontStyle.Regular),
                  Brush = new SolidBrush(Color.Black)
                });
                printSource.Add(new ContentProperty()
                {
                  ContentType = ContentTypeEnum.文本,
                  Content = string.Format("退款金额：{0}", refundinfo.Refundmoney),
                  Font = new Font("Arial", 8, FontStyle.Regular),
                  Brush = new SolidBrush(Color.Black)
                });
                printSource.Add(new ContentProperty()
                {
                  ContentType = ContentTypeEnum.文本,
                  Content = string.Format("退款原因：{0}", refundinfo.Reason),
                  Font = new Font("Arial", 8, FontStyle.Regular),
                  Brush = new SolidBrush(Color.Black)
                });
                printSource.Add(new ContentProperty()
                {
                  ContentType = ContentTypeEnum.文本,
                  Content = string.Format("操作员：{0}", GlobalCacheService.Instance.Session.LoginName),
                  Font = new Font("Arial", 8, FontStyle.Regular),
                  Brush = new SolidBrush(Color.Black)
                });
                printSource.Add(new ContentProperty()
                {
                  ContentType = ContentTypeEnum.分割线,
                  Content = "-",
                  Font = new Font("Arial", 8, FontStyle.Regular),
                  Brush = new SolidBrush(Color.Black)
                });
              });
            }

            SetDiscDataInfo(orderItem, printSource);

            // Unlike the "f2"-formatted net amount, Pri_Paymoney is printed with the default
            // format, so the digits shown follow its stored value.
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("实收金额：{0}", orderItem.Pri_Paymoney),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });

            // Null discounts are set to zero on the passed order item itself. The caller sees 0
            // instead of null afterwards, and the subtraction below gets zeros instead of null
            // operands.
            if(orderItem.CouponDiscount == null)
            {
              orderItem.CouponDiscount = 0f;
            }

            if (orderItem.StoreDiscount == null)
            {
              orderItem.StoreDiscount = 0f;
            }

            // Refund total is gross paid minus received minus both discounts. For example,
            // PayMoney 100, Pri_Paymoney 60, CouponDiscount 10 and StoreDiscount 5 give 25,
            // printed "25.00". PayMoney and Pri_Paymoney must be non-null, because a null result
            // makes the float cast throw.
            var refundTotal = orderItem.PayMoney - orderItem.Pri_Paymoney - orderItem.CouponDiscount - orderItem.StoreDiscount;
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("退款总计：{0}", ((float)refundTotal).ToString("f2")),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });

            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.分割线,
              Content = "-",
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
            printSource.Add(new ContentProperty()
            {

              ContentType = ContentTypeEnum.文本,
              Content = string.Format("打印时间：{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });

            if (payType == PayTypeEnum.自助点菜)
            {
              printSource.Add(new ContentProperty()
              {
                ContentType = ContentTypeEnum.文本,
                Content = string.Format("备注：{0}", orderItem.Remarks),
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
              });
            }

            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("操作店员：{0}", GlobalCacheService.Instance.Session.LoginName),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });

            PrintNullLine(printConfig, printSource);
            #endregion
          }
          break;
        // The revocation slip has no reprint marker, terminal line or barcode. Unlike the other
        // branches, it always prints PayTime as the payment time, even for self-service orders.
        case PrintTypeEnum.撤销单:
          #region 撤销
          if (!string.IsNullOrEmpty(printConfig.PrintShoper))
          {
            title = printConfig.PrintShoper + "[撤销单]";
          }
          else
          {
            title = "商户联[撤销单]";
          }
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = title,
            Font = new Font("Arial", 12, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          if (printConfig.IsShopName)
          {
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("商户：{0}", orderItem.NickName),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
          }
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("门店：{0}", orderItem.ShopName),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("单号：{0}", orderItem.OrderId),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("下单时间：{0}", ConvertTimeToString(orderItem.AddTime)),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("支付方式：{0}", GetPayTypeName(orderItem.Payment) + payWay),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("状态：{0}", "已撤销"),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("支付金额：{0}", money.ToString("f2")),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });
          if (payType != PayTypeEnum.自助点菜)
          {
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("支付账号：{0}", orderItem.Buyer_Account),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
          }
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("支付时间：{0}", ConvertTimeToString(orderItem.PayTime)),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.分割线,
            Content = "-",
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          // The revocation time is taken from the order's RefundTime field.
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("撤销时间：{0}", ConvertTimeToString(orderItem.RefundTime)),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });


          SetDiscDataInfo(orderItem, printSource);
          if (orderItem.CouponDiscount != 0 && orderItem.CouponDiscount != null)
          {
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("{0}优惠：{1}", GetPayTypeName(orderItem.Payment), orderItem.CouponDiscount),
              Font = new Font("Arial", 12, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
          }
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("实收金额：{0}", orderItem.Pri_Paymoney),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });
          // The refund amount is the order's own RefundMoney, printed with the default format.
          // This slip does not read the refund log.
          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("退款金额：{0}", orderItem.RefundMoney),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.分割线,
            Content = "-",
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("打印时间：{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });

          if (payType == PayTypeEnum.自助点菜)
          {
            printSource.Add(new ContentProperty()
            {
              ContentType = ContentTypeEnum.文本,
              Content = string.Format("备注：{0}", orderItem.Remarks),
              Font = new Font("Arial", 8, FontStyle.Regular),
              Brush = new SolidBrush(Color.Black)
            });
          }

          printSource.Add(new ContentProperty()
          {
            ContentType = ContentTypeEnum.文本,
            Content = string.Format("操作店员：{0}", GlobalCacheService.Instance.Session.LoginName),
            Font = new Font("Arial", 8, FontStyle.Regular),
            Brush = new SolidBrush(Color.Black)
          });
          PrintNullLine(printConfig, printSource);
          #endregion
          break;
      }
      // The list is returned as built. Any font, brush or image objects in it are left for the
      // caller to use.
      return printSource;
    }
  }
}
