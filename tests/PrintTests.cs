/*
 * Checks receipt printing end to end: each test builds an order, calls the CashService print
 * methods against the stub printer, and asserts on the text read back from the printed PDF. The
 * constructor resets the stub server's data and replaces the global cache's print, shop, session
 * and program settings, so every test starts from the same configuration. The refund test first
 * creates a cash payment and a refund on the stub server, because the refund slip is built from
 * the server's refund records.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Common.QrCodeHelper;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Resources;
using Xunit;

namespace MelreRo.FenneVex.Tests
{
    /// <summary>
    /// 小票打到替身打印机（队列 PDF），再用 pdftotext 从打出的 PDF 读回
    /// </summary>
    [Collection("stub")]
    public class PrintTests
    {
        private readonly StubFixture _stub;
        private readonly CashService _cashService = new CashService();

        public PrintTests(StubFixture stub)
        {
            // xUnit creates a new instance for every test, so this reset and the cache assignments
            // below run before each test.
            _stub = stub;
            stub.FreshData();
            var cache = GlobalCacheService.Instance;
            cache.PrintConfig = new PrintConfig { PrintName = "PDF", IsLogo = true, IsShopName = true, IsBarCode = true, PrintHeaderContent = "欢迎光临示例便利店" };
            cache.ShopConfig = new ShopConfig { ShopName = "示例便利店", DeviceName = "收银台1" };
            cache.Session = new SessionInfo { LoginName = "cashier01", UId = 1 };
            // Takes the merchant key and secret from the stub's data, so service calls carry the
            // stub merchant's credentials.
            cache.ProgramConfig = new ProgramConfig { Key = _stub.Key, SecretKey = _stub.Secret };
        }

        private static OrderItem NewOrder()
        {
            int now = UnixTimeUtil.GetUnixTime(DateTime.Now);
            // The id is "P" plus the first 12 hex digits of a new GUID, so each order can be found
            // in the PDF text. PayMoney 50 less coupon 8 and store discount 2 gives the 40.00 the
            // slips show.
            return new OrderItem
            {
                OrderId = "P" + Guid.NewGuid().ToString("N").Substring(0, 12),
                NickName = "示例店",
                ShopName = "示例便利店",
                Payment = "alipay",
                PayType = 1,
                PayStatus = 1,
                PayMoney = 50,
                CouponDiscount = 8,
                StoreDiscount = 2,
                Buyer_Account = "buyer@example.com",
                AddTime = now,
                PayTime = now
            };
        }

        private static Dictionary<string, Image> Logo()
        {
            // Images are passed keyed by name; "logo" is the only one supplied here, and the scan
            // test adds "qrcode".
            return new Dictionary<string, Image> { { "logo", ImagesContainer.GetImage("logo_alipay.jpg") } };
        }

        [Fact]
        public void MerchantCopyTitleReprintAndConfiguredTitle()
        {
            var order = NewOrder();
            var text = PdfOutput.TextOf(() => Assert.Equal(ResultCode.成功, _cashService.PrintVoucher(order, PrintTypeEnum.商户联, Logo()).Result));
            Assert.Contains("商户联", text);
            Assert.Contains("实收金额：40.00", text);
            Assert.Contains(order.OrderId, text);
            Assert.Contains("支付宝优惠：8", text);
            Assert.DoesNotContain("(重打)", text);

            // Passing true as the last argument requests a reprint, which the title marks with
            // "(重打)".
            text = PdfOutput.TextOf(() => _cashService.PrintVoucher(order, PrintTypeEnum.Merchant, Logo(), true));
            Assert.Contains("商户联(重打)", text);

            // A configured PrintShoper text replaces the default merchant-copy title. The
            // constructor recreates PrintConfig, so this change does not carry into other tests.
            GlobalCacheService.Instance.PrintConfig.PrintShoper = "门店存根";
            text = PdfOutput.TextOf(() => _cashService.PrintVoucher(order, PrintTypeEnum.Merchant, Logo()));
            Assert.Contains("门店存根", text);
            Assert.DoesNotContain("商户联", text);
        }

        [Fact]
        public void RefundSlipPrintsTheStandInRefundLog()
        {
            // 现金收款 50，在替身服务器上退 3，退款单读服务器的退款记录
            var cash = _cashService.NewCashPay("pay.order", _stub.Key, "50", "", "guid-print", _stub.Secret, 0, "", "", "");
            var order = NewOrder();
            // Uses the order id returned by the stub, so the refund and the slip refer to a
            // payment the stub knows about.
            order.OrderId = cash.Data.orderid;
            order.Payment = "cash";
            order.PayType = 2;
            _cashService.NewRefund(order.OrderId, 3f, "顾客退货", _stub.Key, PayTypeEnum.Cash, "refund.order", "", order.AddTime.ToString(), "guid-print");
            // Sets the remaining paid amount and the status locally to match the 3 refunded out of
            // 50.
            order.Pri_Paymoney = 37;
            order.PayStatus = 2;

            var text = PdfOutput.TextOf(() => _cashService.PrintVoucher(order, PrintTypeEnum.退款单, Logo(), false));
            Assert.Contains("商户联[退款单]", text);
            Assert.Contains("退款金额：3", text);
            Assert.Contains("退款原因：顾客退货", text);
            // 50 - 37 - 8 - 2
            Assert.Contains("退款总计：3.00", text);
        }

        [Fact]
        public void ScanSlipPrintsTheQrBranch()
        {
            var order = NewOrder();
            var images = Logo();
            // Adds the QR image under "qrcode" next to the logo, so the scan slip has an image for
            // its QR section.
            images["qrcode"] = QrCodeImageUtil.CreateQrImage("https://pay.example/" + order.OrderId, null, null);
            var text = PdfOutput.TextOf(() => _cashService.PrintVoucher(order, PrintTypeEnum.结账单, images));
            Assert.Contains("扫码单", text);
            Assert.Contains("请扫描以下二维码进行支付", text);
            Assert.Contains("支付金额：40.00", text);
        }

        [Fact]
        public void HeaderSlipPrintsTheConfiguredHeader()
        {
            // PrintTitle prints the header text that the constructor set in
            // PrintConfig.PrintHeaderContent.
            var text = PdfOutput.TextOf(() => _cashService.PrintTitle(NewOrder(), PrintTypeEnum.商户联, Logo()));
            Assert.Contains("欢迎光临示例便利店", text);
        }

        [Fact]
        public void NothingPrintsWhenSwitchedOffAndPrinterErrorsAreReturned()
        {
            var order = NewOrder();
            GlobalCacheService.Instance.PrintConfig.PrintName = "关闭打印功能";
            // No output is expected when printing is switched off, so a short 5-second timeout is
            // passed.
            var text = PdfOutput.TextOf(() => Assert.Equal(ResultCode.失败, _cashService.PrintVoucher(order, PrintTypeEnum.商户联, Logo()).Result), timeoutSeconds: 5);
            Assert.DoesNotContain(order.OrderId, text);

            GlobalCacheService.Instance.PrintConfig.PrintName = "NoSuchPrinter";
            // A printer name that does not exist yields a failure whose message names that
            // printer.
            var result = _cashService.PrintVoucher(order, PrintTypeEnum.商户联, Logo());
            Assert.Equal(ResultCode.失败, result.Result);
            Assert.Contains("NoSuchPrinter", result.Message);
        }
    }
}
