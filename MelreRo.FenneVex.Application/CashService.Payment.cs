/*
 * Payment side of the cash service: it creates orders, polls their status, cancels, refunds,
 * summarises, and reads and writes a local order ledger. Every server call takes the key and
 * secret from GlobalCacheService.ProgramConfig and goes through CashRepository, and most results
 * are converted with ToResultModel. ValidateOrderStatus and CancelOrderStatus share
 * _validateOrderId, so a cancel applies to the order most recently handed to polling. Results
 * reach forms as window messages sent through PostMessage, which runs each one on the target
 * window's UI thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;
using Newtonsoft.Json.Linq;

namespace MelreRo.FenneVex.Application
{
    public partial class CashService
    {
        /// <summary>
        /// 发给收银插件窗体的消息：WParam 为结果码（0 已支付，1 已打印，2 二维码已支付），LParam 为调用方给的值
        /// </summary>
        public const int CashResultMessage = 1224;

        /// <summary>
        /// 发给顾客显示窗体的消息：WParam 为动作（0 回主界面，1 显示二维码/金额，2 成功，3 失败，4 已取消）
        /// </summary>
        public const int CustomerFormMessage = 1225;

        /// <summary>
        /// 轮询结果消息：超时、已撤销、已付款（uc_QrCode.WndProc）
        /// </summary>
        private const int TradeTimeOutMessage = 1124;
        private const int TradeFailMessage = 1125;
        private const int TradeSuccessMessage = 1126;

        private CashRepository _cashRepository = new CashRepository(new CommonResultRepository());
        private OrderWaterRepository _orderWaterRepository = new OrderWaterRepository();

        /// <summary>
        /// 正在轮询状态的订单号（CancelOrderStatus 撤销它）
        /// </summary>
        private string _validateOrderId;

        #region 支付

        /// <summary>
        /// 下单：dynamicId 为顾客付款码时走条码支付，为空时走二维码支付（应答带 Qr_Code）。
        /// 单品券的商品明细(goods_detail)随单提交
        /// </summary>
        public ResultModel<SimplyOrderInfo> PayOrder(string money, string dynamicId, string strJsonGoodDetail, PayTypeEnum payType)
        {
            ProgramConfig programConfig = GlobalCacheService.Instance.ProgramConfig;
            ResponseModel response;
            // A null or empty dynamicId selects the QR endpoint, so Wechat gives
            // "pay.wxpay.qrcode". A scanned code selects "pay.wxpay.barcode" instead.
            if (string.IsNullOrEmpty(dynamicId))
            {
                response = _cashRepository.QrCodePay(programConfig.Key, programConfig.SecretKey, GetPayTypeApiStr(payType) + ".qrcode", money, strJsonGoodDetail, GlobalCacheService.Instance.GuidValue);
            }
            else
            {
                response = _cashRepository.BarCodePay(programConfig.Key, programConfig.SecretKey, GetPayTypeApiStr(payType) + ".barcode", money, dynamicId, strJsonGoodDetail, GlobalCacheService.Instance.GuidValue);
            }
            // is_refund is copied from the raw response only on success, when result.Data exists
            // to receive it.
            ResultModel<SimplyOrderInfo> result = response.ToResultModel<SimplyOrderInfo>();
            if (result.Result == ResultCode.成功)
            {
                result.Data.Is_Fefund = ((JToken)response.Data).Value<int>("is_refund");
            }
            return result;
        }

        /// <summary>
        /// 订单详情
        /// </summary>
        public ResultModel<OrderItem> GetOrderDetail(string orderId, PayTypeEnum payType)
        {
            ProgramConfig programConfig = GlobalCacheService.Instance.ProgramConfig;
            return _cashRepository.GetOrderDetail(programConfig.Key, programConfig.SecretKey, orderId).ToResultModel<OrderItem>();
        }

        /// <summary>
        /// 订单状态：只有已付款（PayStatus 1）才是成功；未付款、已撤销为失败，Data 仍是服务器给的状态
        /// </summary>
        public ResultModel<OrderStatus> GetOrderStatus(string orderId, PayTypeEnum payType)
        {
            ProgramConfig programConfig = GlobalCacheService.Instance.ProgramConfig;
            ResultModel<OrderStatus> result = _cashRepository.GetOrderStatus(programConfig.Key, programConfig.SecretKey, orderId).ToResultModel<OrderStatus>();
            // Turns a successful request whose PayStatus is not 1 into a failure. Status 2 gets
            // the cancelled message, and any other value gets the unpaid one.
            if (result.Result == ResultCode.成功 && result.Data.PayStatus != 1)
            {
                result.Result = ResultCode.失败;
                result.Message = result.Data.PayStatus == 2 ? "订单已撤销" : "订单未付款";
            }
            return result;
        }

        /// <summary>
        /// 后台每秒查一次订单状态，最长 ProgramConfig.TimeOut 秒：已付款时把 OrderStatus 放进
        /// GlobalCacheService.TemporaryObject 并给 handle 发 1126；已撤销发 1125；到时未付款发 1124
        /// </summary>
        public void ValidateOrderStatus(string orderId, IntPtr handle, PayTypeEnum payType)
        {
            _validateOrderId = orderId;
            // TimeOut is read once, before the task starts. For example, 60 gives a one-minute
            // window with at most about one request per second.
            int timeOut = Convert.ToInt32(GlobalCacheService.Instance.ProgramConfig.TimeOut);
            Task.Factory.StartNew(() =>
            {
                DateTime endTime = DateTime.Now.AddSeconds(timeOut);
                while (DateTime.Now < endTime)
                {
                    ResultModel<OrderStatus> statusResult = GetOrderStatus(orderId, payType);
                    // The paid check comes before the cancelled check, so an order paid just
                    // before a cancel attempt still reports success.
                    if (statusResult.Result == ResultCode.成功)
                    {
                        // The status is handed over through the shared TemporaryObject slot. A
                        // later successful poll of another order overwrites it.
                        GlobalCacheService.Instance.TemporaryObject = statusResult.Data;
                        PostMessage(handle, TradeSuccessMessage, IntPtr.Zero, IntPtr.Zero);
                        return;
                    }
                    // When Data is null or the status is not 2, the loop waits a second and asks
                    // again.
                    if (statusResult.Data != null && statusResult.Data.PayStatus == 2)
                    {
                        PostMessage(handle, TradeFailMessage, IntPtr.Zero, IntPtr.Zero);
                        return;
                    }
                    Thread.Sleep(1000);
                }
                // Reached only when the deadline passes with neither a paid nor a cancelled
                // status.
                PostMessage(handle, TradeTimeOutMessage, IntPtr.Zero, IntPtr.Zero);
            });
        }

        /// <summary>
        /// 在服务器上撤销正在轮询的订单；结果由轮询发出（撤销成功为 1125，已付款则仍为 1126）
        /// </summary>
        public void CancelOrderStatus()
        {
            ProgramConfig programConfig = GlobalCacheService.Instance.ProgramConfig;
            // Uses whatever id ValidateOrderStatus stored last. It is null if polling has never
            // started on this instance.
            ResponseModel response = _cashRepository.CancelOrder(programConfig.Key, programConfig.SecretKey, _validateOrderId);
            // Only a Status other than 1 is logged. The caller gets no return value and learns the
            // outcome from the polling messages.
            if (response.Status != 1)
            {
                LogUtil.BehaviorLog(string.Format("撤销订单{0}失败:{1}", _validateOrderId, response.Message));
            }
        }

        /// <summary>
        /// 现金收款（method "pay.order"），Data 的字段为服务器应答的原名（orderid、paytime、pri_paymoney …）
        /// </summary>
        public ResultModel<CashPayOrderInfo> NewCashPay(string method, string key, string money, string remark, string guid, string secretKey, int payType, string arg8, string arg9, string arg10)
        {
            return _cashRepository.CashPay(key, secretKey, method, money, remark, guid, payType).ToResultModel<CashPayOrderInfo>();
        }

        /// <summary>
        /// 退款，返回服务器应答的 JSON 文本（message、status、orderid、is_refund、refundmoney、refundtime）。
        /// dataType 为 "refund.order"（现金）或 "&lt;bank&gt;.&lt;payment&gt;.refund_order"；staffId 为授权店员登录返回的 mid
        /// </summary>
        public string NewRefund(string orderId, float refundMoney, string reason, string staffId, PayTypeEnum payType, string dataType, string tradeNo, string addTime, string guid)
        {
            ProgramConfig programConfig = GlobalCacheService.Instance.ProgramConfig;
            // The amount is sent with two decimals, so 12.5f becomes "12.50", and payType is sent
            // as its numeric enum value.
            return _cashRepository.Refund(programConfig.Key, programConfig.SecretKey, dataType, orderId, refundMoney.ToString("F2"), reason, staffId, (int)payType, tradeNo, addTime, guid).ToJsonText();
        }

        /// <summary>
        /// 商户汇总（method "mer.summary"），返回服务器应答的 JSON 文本（message、status、total_* 合计）；
        /// 起止时间为空时是本班（上次结算后）的汇总
        /// </summary>
        public string Get_MerSummery(string key, string secretKey, string method, string mid, string startTime, string endTime, string guid)
        {
            return _cashRepository.MerSummary(key, secretKey, method, mid, startTime, endTime, guid).ToJsonText();
        }

        /// <summary>
        /// 时间段汇总（收银插件的汇总查询），时间为 Unix 秒
        /// </summary>
        public ResultModel<SettlementItem> Get_MerSummaryList(string startTime, string endTime)
        {
            ProgramConfig programConfig = GlobalCacheService.Instance.ProgramConfig;
            // The times arrive as strings and go through int.Parse, so a non-numeric value throws
            // before any request is made.
            return _cashRepository.SummaryList(programConfig.Key, programConfig.SecretKey, int.Parse(startTime), int.Parse(endTime), GlobalCacheService.Instance.GuidValue).ToResultModel<SettlementItem>();
        }

        /// <summary>
        /// 服务器上时间段（Unix 秒）内的订单，新的在前
        /// </summary>
        public ResultModel<List<OrderItem>> GetOrderList(int startTime, int endTime)
        {
            ProgramConfig programConfig = GlobalCacheService.Instance.ProgramConfig;
            ResultModel<JObject> result = _cashRepository.GetAllOrderList(programConfig.Key, programConfig.SecretKey, startTime, endTime).ToResultModel<JObject>();
            // Result and Message are copied unchanged. When Data is null, the list is null too.
            return new ResultModel<List<OrderItem>>() { Result = result.Result, Message = result.Message, Data = result.Data?["list"].ToObject<List<OrderItem>>() };
        }

        #endregion

        #region 通知

        /// <summary>
        /// 通知收银插件窗体（消息 CashResultMessage，WParam = code，LParam = lParam）
        /// </summary>
        public void NotifyCashResult(IntPtr handle, int code, int lParam)
        {
            // code and lParam become the message's WParam and LParam as pointer-sized integers.
            PostMessage(handle, CashResultMessage, new IntPtr(code), new IntPtr(lParam));
        }

        /// <summary>
        /// 通知顾客显示窗体（消息 CustomerFormMessage，WParam = action）
        /// </summary>
        public void NotifyCustomerFormAction(IntPtr handle, int action)
        {
            PostMessage(handle, CustomerFormMessage, new IntPtr(action), IntPtr.Zero);
        }

        /// <summary>
        /// 把消息异步送到本程序窗体的 WndProc（在其界面线程上）；句柄不是本程序的窗体时不发
        /// </summary>
        private void PostMessage(IntPtr handle, int msg, IntPtr wParam, IntPtr lParam)
        {
            // FromHandle returns null for handles that no control in this process owns, so such
            // messages are dropped without any notice.
            Control control = Control.FromHandle(handle);
            if (control == null)
            {
                return;
            }
            // BeginInvoke queues the work and returns at once, so background pollers never wait on
            // the UI. OnMessage on the WindowTarget delivers the message to the control's WndProc
            // without going through the system message queue.
            control.BeginInvoke(new Action(() =>
            {
                Message message = Message.Create(handle, msg, wParam, lParam);
                control.WindowTarget.OnMessage(ref message);
            }));
        }

        #endregion

        #region 流水

        /// <summary>
        /// 新增本地流水
        /// </summary>
        public void AddOrderWaterItem(OrderItem orderItem)
        {
            _orderWaterRepository.AddOrderItem(orderItem);
        }

        /// <summary>
        /// 按订单号更新本地流水
        /// </summary>
        public void UpdateOrderWaterItem(OrderItem orderItem)
        {
            _orderWaterRepository.UpdateOrderItem(orderItem);
        }

        /// <summary>
        /// 按订单号取本地流水，没有时为 null
        /// </summary>
        public OrderItem GetOrderItemByOrderId(string orderId)
        {
            return _orderWaterRepository.GetOrderItemByOrderId(orderId);
        }

        /// <summary>
        /// 按订单号从服务器取订单，取不到时为 null
        /// </summary>
        public OrderItem GetOrderItemByOrderIdFromServer(string orderId)
        {
            return GetOrderDetailByOrderId(orderId).Data;
        }

        /// <summary>
        /// 下单时间在 [startTime, endTime]（Unix 秒）内的本地流水，新的在前
        /// </summary>
        public List<OrderItem> GetOrderWaterList(int startTime, int endTime)
        {
            return _orderWaterRepository.GetOrderItemList(startTime, endTime);
        }

        #endregion

        #region 打印辅助

        /// <summary>
        /// 订单退款记录
        /// </summary>
        private ResultModel<OrderRefundLog> GetOrderRefundLog(string orderId)
        {
            ProgramConfig programConfig = GlobalCacheService.Instance.ProgramConfig;
            return _cashRepository.GetRefundLog(programConfig.Key, programConfig.SecretKey, orderId).ToResultModel<OrderRefundLog>();
        }

        /// <summary>
        /// 从服务器取订单详情
        /// </summary>
        private ResultModel<OrderItem> GetOrderDetailByOrderId(string orderId)
        {
            ProgramConfig programConfig = GlobalCacheService.Instance.ProgramConfig;
            return _cashRepository.GetOrderByOrderId(programConfig.Key, programConfig.SecretKey, orderId).ToResultModel<OrderItem>();
        }

        #endregion

        #region 请求辅助

        /// <summary>
        /// 新接口的方法名前缀（通道.钱包），如 "pay.alipay"；未列出的类型按支付宝
        /// </summary>
        private string GetPayTypeApiStr(PayTypeEnum payType)
        {
            // Wechat, BaiDu and BestPay have their own prefixes. Any other value gets the fallback
            // below.
            switch (payType)
            {
                case PayTypeEnum.Wechat:
                    return "pay.wxpay";
                case PayTypeEnum.BaiDu:
                    return "pay.bdpay";
                case PayTypeEnum.BestPay:
                    return "pay.best";
            }
            return "pay.alipay";
        }

        #endregion
    }
}
