using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MelreRo.FenneVex.Tests
{
    /// <summary>
    /// 收银服务（J1–J3、J7、J9–J11）：按面板和收银插件的调用顺序调 CashService / UserService，对着替身服务器
    /// </summary>
    [Collection("stub")]
    public class CashServiceTests
    {
        private const string AlipayCode = "280000000000000001";
        private const string WechatCode = "130000000000000002";

        private readonly StubFixture _stub;
        private readonly CashService _cashService = new CashService();
        private readonly UserService _userService = new UserService(new UserRepository(new CommonResultRepository()));

        public CashServiceTests(StubFixture stub)
        {
            _stub = stub;
            StubFixture.FreshDb();
            GlobalCacheService.Instance.ProgramConfig = new ProgramConfig { Key = stub.Key, SecretKey = stub.Secret, TimeOut = "10" };
            GlobalCacheService.Instance.GuidValue = "test-terminal";
        }

        #region 帮助

        /// <summary>
        /// 记下发给它的收银消息（1124–1126、1224、1225）
        /// </summary>
        private class MessageCatcher : Control
        {
            public readonly List<Message> Messages = new List<Message>();

            protected override void WndProc(ref Message m)
            {
                if (new[] { 1124, 1125, 1126, CashService.CashResultMessage, CashService.CustomerFormMessage }.Contains(m.Msg))
                {
                    Messages.Add(m);
                    return;
                }
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// 处理本线程的消息，直到收到 msg 或超时
        /// </summary>
        private static Message? WaitFor(MessageCatcher catcher, int msg, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                System.Windows.Forms.Application.DoEvents();
                var found = catcher.Messages.Where(m => m.Msg == msg).ToList();
                if (found.Count > 0)
                {
                    return found[0];
                }
                Thread.Sleep(50);
            }
            return null;
        }

        /// <summary>
        /// 顾客在手机上付二维码订单（替身专用调用）
        /// </summary>
        private static JObject CustomerPay(string orderId)
        {
            var request = (HttpWebRequest)WebRequest.Create("http://api2.cashpoint.example/stub/customer-pay?orderid=" + orderId);
            request.Method = "POST";
            request.ContentLength = 0;
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return JObject.Parse(reader.ReadToEnd());
            }
        }

        private ResultModel<CashPayOrderInfo> CashPay(string money)
        {
            var programConfig = GlobalCacheService.Instance.ProgramConfig;
            return _cashService.NewCashPay("pay.order", programConfig.Key, money, "测试", GlobalCacheService.Instance.GuidValue, programConfig.SecretKey, 0, "", "", "");
        }

        private string StaffMid(string account, string password)
        {
            return (string)JObject.Parse(_userService.NewStaffLogin(account, password, ""))["mid"];
        }

        private JObject ShiftSummary()
        {
            var programConfig = GlobalCacheService.Instance.ProgramConfig;
            return JObject.Parse(_cashService.Get_MerSummery(programConfig.Key, programConfig.SecretKey, "mer.summary", programConfig.Key, "", "", GlobalCacheService.Instance.GuidValue));
        }

        #endregion

        #region J1 条码支付

        [Fact]
        public void BarCodePay_AlipayCode_EndsPaidAndWaterRecordIsStored()
        {
            var payResult = _cashService.PayOrder("12.50", AlipayCode, string.Empty, PayTypeEnum.Ali);
            Assert.Equal(ResultCode.Sucess, payResult.Result);
            Assert.Equal(1, payResult.Data.PayStatus);

            var detail = _cashService.GetOrderDetail(payResult.Data.OrderId, PayTypeEnum.Ali);
            Assert.Equal(ResultCode.Sucess, detail.Result);
            _cashService.AddOrderWaterItem(detail.Data);

            var water = _cashService.GetOrderItemByOrderId(payResult.Data.OrderId);
            Assert.Equal(1, water.PayStatus);
            Assert.Equal(12.5f, water.PayMoney);
            Assert.Equal("alipay", water.Payment);
            Assert.Equal(1, water.PayType);
            Assert.Equal("pay", water.Bank_Type);
        }

        [Fact]
        public void BarCodePay_BadCode_IsRefusedWithTheServersMessage()
        {
            var unknownPrefix = _cashService.PayOrder("12.50", "990000000000000001", string.Empty, PayTypeEnum.Ali);
            Assert.Equal(ResultCode.失败, unknownPrefix.Result);
            Assert.Equal("付款码无效，请重新扫描", unknownPrefix.Message);

            var wechatCodeAsAlipay = _cashService.PayOrder("12.50", WechatCode, string.Empty, PayTypeEnum.Ali);
            Assert.Equal(ResultCode.失败, wechatCodeAsAlipay.Result);
        }

        [Fact]
        public void BarCodePay_LargeAmount_IsPaidOnlyAfterTheBuyerConfirms()
        {
            var payResult = _cashService.PayOrder("1200.00", WechatCode, string.Empty, PayTypeEnum.Wx);
            Assert.Equal(ResultCode.Sucess, payResult.Result);
            Assert.Equal(0, payResult.Data.PayStatus);

            Assert.Equal(ResultCode.失败, _cashService.GetOrderStatus(payResult.Data.OrderId, PayTypeEnum.Wx).Result);
            CustomerPay(payResult.Data.OrderId);
            var status = _cashService.GetOrderStatus(payResult.Data.OrderId, PayTypeEnum.Wx);
            Assert.Equal(ResultCode.Sucess, status.Result);
            Assert.Equal(1, status.Data.PayStatus);
        }

        #endregion

        #region J2 二维码支付

        [Fact]
        public void QrCodePay_CustomerPays_Posts1126WithTheStatusAndTheWaterRecordIsUpdated()
        {
            var payResult = _cashService.PayOrder("8.80", string.Empty, string.Empty, PayTypeEnum.Alipay);
            Assert.Equal(ResultCode.成功, payResult.Result);
            Assert.False(string.IsNullOrEmpty(payResult.Data.Qr_Code));
            var orderItem = new OrderItem { OrderId = payResult.Data.OrderId, PayMoney = payResult.Data.PayMoney, PayStatus = payResult.Data.PayStatus, AddTime = payResult.Data.AddTime, Payment = payResult.Data.Payment, PayType = payResult.Data.PayType };
            _cashService.AddOrderWaterItem(orderItem);

            var catcher = new MessageCatcher();
            _cashService.ValidateOrderStatus(payResult.Data.OrderId, catcher.Handle, PayTypeEnum.Alipay);
            Assert.Equal(10000, (int)CustomerPay(payResult.Data.OrderId)["status"]);

            Assert.NotNull(WaitFor(catcher, 1126, 8));
            var orderStatus = Assert.IsType<OrderStatus>(GlobalCacheService.Instance.TemporaryObject);
            Assert.Equal(1, orderStatus.PayStatus);
            orderItem.PayStatus = orderStatus.PayStatus;
            orderItem.PayTime = orderStatus.PayTime;
            orderItem.Pri_Paymoney = orderStatus.Pri_PayMoney;
            _cashService.UpdateOrderWaterItem(orderItem);
            Assert.Equal(1, _cashService.GetOrderItemByOrderId(payResult.Data.OrderId).PayStatus);
            Assert.Equal(8.8f, _cashService.GetOrderItemByOrderId(payResult.Data.OrderId).Pri_Paymoney);
        }

        [Fact]
        public void QrCodePay_Cancel_CancelsTheOrderOnTheServerAndPosts1125()
        {
            var payResult = _cashService.PayOrder("6.00", string.Empty, string.Empty, PayTypeEnum.Wechatpay);
            var catcher = new MessageCatcher();
            _cashService.ValidateOrderStatus(payResult.Data.OrderId, catcher.Handle, PayTypeEnum.Wechatpay);

            _cashService.CancelOrderStatus();

            Assert.NotNull(WaitFor(catcher, 1125, 8));
            Assert.Equal(40000, (int)CustomerPay(payResult.Data.OrderId)["status"]);
        }

        [Fact]
        public void QrCodePay_NotPaidInTime_Posts1124()
        {
            GlobalCacheService.Instance.ProgramConfig.TimeOut = "2";
            var payResult = _cashService.PayOrder("6.00", string.Empty, string.Empty, PayTypeEnum.Baidupay);
            var catcher = new MessageCatcher();
            _cashService.ValidateOrderStatus(payResult.Data.OrderId, catcher.Handle, PayTypeEnum.Baidupay);

            Assert.NotNull(WaitFor(catcher, 1124, 6));
            Assert.DoesNotContain(catcher.Messages, m => m.Msg == 1126);
        }

        #endregion

        #region J3 现金

        [Fact]
        public void CashPay_ReturnsTheFieldsUcCashPayTypeParses()
        {
            var ret = CashPay("10.00");
            Assert.Equal(ResultCode.Success, ret.Result);
            Assert.False(string.IsNullOrEmpty(ret.Data.orderid));
            Assert.True(Int32.Parse(ret.Data.paytime) > 0);
            Assert.Equal(10f, Single.Parse(ret.Data.pri_paymoney));
            Assert.Equal("示例便利店", ret.Data.shopname);

            Assert.Equal(ResultCode.失败, CashPay("0").Result);
        }

        #endregion

        #region J9 退款与店员授权

        [Fact]
        public void StaffLogin_AnswersJobAndRuleForAGoodPasswordAndRefusesABadOne()
        {
            var cashier = JObject.Parse(_userService.NewStaffLogin("cashier01", "111111", ""));
            Assert.Equal("SUCCESS", (string)cashier["message"]);
            Assert.Equal("3", (string)cashier["rule_id"]);
            Assert.Equal(3, (int)cashier["job"]);
            Assert.Equal(_stub.Key, (string)cashier["mid"]);

            Assert.Equal(2, (int)JObject.Parse(_userService.NewStaffLogin("manager", "888888", ""))["job"]);

            var wrong = JObject.Parse(_userService.NewStaffLogin("cashier01", "000000", ""));
            Assert.Equal(40000, (int)wrong["status"]);
            Assert.Equal("账号或密码错误", (string)wrong["message"]);
        }

        [Fact]
        public void Refund_ThreeOfTen_LeavesSeven_ThenEightIsRefused()
        {
            var order = CashPay("10.00").Data;
            string mid = StaffMid("cashier01", "111111");

            var first = JObject.Parse(_cashService.NewRefund(order.orderid, 3.00f, "退货", mid, PayTypeEnum.Cash, "refund.order", "", order.paytime, GlobalCacheService.Instance.GuidValue));
            Assert.Equal("SUCCESS", (string)first["message"]);
            Assert.Equal(order.orderid, (string)first["orderid"]);
            Assert.Equal(1, (int)first["is_refund"]);
            Assert.Equal(3f, (float)first["refundmoney"]);
            Assert.Equal(7f, _cashService.GetOrderItemByOrderIdFromServer(order.orderid).Pri_Paymoney);

            var second = JObject.Parse(_cashService.NewRefund(order.orderid, 8.00f, "退货", mid, PayTypeEnum.Cash, "refund.order", "", order.paytime, GlobalCacheService.Instance.GuidValue));
            Assert.Equal(40000, (int)second["status"]);
            Assert.Equal(7f, _cashService.GetOrderItemByOrderIdFromServer(order.orderid).Pri_Paymoney);
        }

        #endregion

        #region J7 流水列表、J10 汇总、J11 结算

        [Fact]
        public void MerSummery_TotalsMatchTheShiftsOrders_AndSettlementClearsThem()
        {
            var before = ShiftSummary();
            Assert.Equal(10000, (int)before["status"]);
            CashPay("10.00");
            _cashService.PayOrder("12.50", AlipayCode, string.Empty, PayTypeEnum.Ali);
            var after = ShiftSummary();
            Assert.Equal("SUCCESS", (string)after["message"]);
            Assert.Equal(2, (int)after["total_paid_count"] - (int)before["total_paid_count"]);
            Assert.Equal(22.5m, (decimal)after["total_paymoney"] - (decimal)before["total_paymoney"]);

            // 结算（AccountFrm.Sure 的请求）：结出本班，之后本班为空
            var repository = new CommonResultRepository();
            var dict = repository.GetParameters(_stub.Key, _stub.Secret);
            dict.Add("guid", GlobalCacheService.Instance.GuidValue);
            dict.Add("clear", "1");
            var settlement = repository.Request(ServerUrlConfig.GetSettlementUrl, dict, true);
            Assert.Equal((int)after["total_paid_count"], (int)((JToken)settlement.Data)["total_paid_count"]);
            Assert.Equal(0, (int)ShiftSummary()["total_paid_count"]);
        }

        #endregion
    }
}
