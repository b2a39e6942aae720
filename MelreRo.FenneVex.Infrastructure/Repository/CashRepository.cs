/*
 * Wraps each cashier call to the server. Every method asks the shared request helper for a new
 * signed dictionary of key, timestamp and sign, adds its own fields and posts the form to a fixed
 * ServerUrlConfig URL. The ResponseModel is returned as the helper built it, so a network or parse
 * failure shows up as Status -1 rather than as an exception. Apart from the injected helper no
 * state is kept, and each call builds its own dictionary, so calls can be made in any order.
 */
using System.Collections.Generic;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Config;

namespace MelreRo.FenneVex.Infrastructure.Repository
{
    /// <summary>
    /// 收银相关请求：条码/二维码下单、订单状态与详情、撤单、现金收款、退款、汇总。
    /// 新接口（NewServerUrl）的参数 method 带点分的接口名，如 "pay.alipay.barcode"、"pay.order"、"mer.summary"
    /// </summary>
    public class CashRepository : IRepository
    {
        /// <summary>
        /// Shared helper that signs parameters and sends the HTTP request; every method here goes
        /// through it.
        /// </summary>
        private ICommonResultRepository _commonResultRepository;

        public CashRepository(ICommonResultRepository commonResultRepository)
        {
            _commonResultRepository = commonResultRepository;
        }

        #region 支付

        /// <summary>
        /// 条码支付（扫顾客付款码），method 如 "pay.alipay.barcode"
        /// </summary>
        public ResponseModel BarCodePay(string key, string secretKey, string method, string money, string dynamicId, string goodsDetail, string guid)
        {
            // Starts from a new dictionary that already holds key, timestamp and sign.
            // Dictionary.Add throws on a repeated name, so none of the fields below may use those
            // three names.
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("method", method);
            dic.Add("money", money);
            // The scanned payment code is sent as dynamic_id. Like every other value, the helper
            // URL-escapes it and sends null as an empty string.
            dic.Add("dynamic_id", dynamicId);
            dic.Add("goods_detail", goodsDetail);
            dic.Add("guid", guid);
            // The true flag makes the helper send the parameters as a UTF-8 form body rather than
            // as a query string.
            return _commonResultRepository.Request(ServerUrlConfig.NewBarCodePayUrl, dic, true);
        }

        /// <summary>
        /// 二维码支付（顾客扫码），method 如 "pay.alipay.qrcode"，应答带 qr_code
        /// </summary>
        public ResponseModel QrCodePay(string key, string secretKey, string method, string money, string goodsDetail, string guid)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("method", method);
            dic.Add("money", money);
            dic.Add("goods_detail", goodsDetail);
            dic.Add("guid", guid);
            return _commonResultRepository.Request(ServerUrlConfig.NewQrCodePayUrl, dic, true);
        }

        /// <summary>
        /// 订单状态
        /// </summary>
        public ResponseModel GetOrderStatus(string key, string secretKey, string orderId)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            // The order id is sent as orderid. The status, detail, lookup, cancel and refund-log
            // calls differ only in the URL they post to.
            dic.Add("orderid", orderId);
            return _commonResultRepository.Request(ServerUrlConfig.GetOrderStatusUrl, dic, true);
        }

        /// <summary>
        /// 订单详情
        /// </summary>
        public ResponseModel GetOrderDetail(string key, string secretKey, string orderId)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("orderid", orderId);
            return _commonResultRepository.Request(ServerUrlConfig.GetOrderDetailUrl, dic, true);
        }

        /// <summary>
        /// 按订单号取订单（支付订单和现金订单都可）
        /// </summary>
        public ResponseModel GetOrderByOrderId(string key, string secretKey, string orderId)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("orderid", orderId);
            return _commonResultRepository.Request(ServerUrlConfig.GetOrderListByOrderidUrl, dic, true);
        }

        /// <summary>
        /// 撤销未付款的订单
        /// </summary>
        public ResponseModel CancelOrder(string key, string secretKey, string orderId)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("orderid", orderId);
            return _commonResultRepository.Request(ServerUrlConfig.CancelOrderUrl, dic, true);
        }

        /// <summary>
        /// 时间段内的全部订单（Unix 秒），新的在前
        /// </summary>
        public ResponseModel GetAllOrderList(string key, string secretKey, int startTime, int endTime)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            // The int bounds are sent as their decimal text, so 1000 and 2000 go as starttime=1000
            // and endtime=2000. Nothing here checks that start comes before end.
            dic.Add("starttime", startTime.ToString());
            dic.Add("endtime", endTime.ToString());
            return _commonResultRepository.Request(ServerUrlConfig.GetAllOrderListUrl, dic, true);
        }

        /// <summary>
        /// 订单的退款记录
        /// </summary>
        public ResponseModel GetRefundLog(string key, string secretKey, string orderId)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("orderid", orderId);
            return _commonResultRepository.Request(ServerUrlConfig.GetRefundLogUrl, dic, true);
        }

        #endregion

        #region 现金

        /// <summary>
        /// 现金收款（method "pay.order"）
        /// </summary>
        public ResponseModel CashPay(string key, string secretKey, string method, string money, string remark, string guid, int payType)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("method", method);
            dic.Add("money", money);
            // A null remark is not rejected here; the helper sends it as an empty value.
            dic.Add("remark", remark);
            dic.Add("guid", guid);
            // payType is sent as its decimal text, so 2 becomes paytype=2.
            dic.Add("paytype", payType.ToString());
            return _commonResultRepository.Request(ServerUrlConfig.GetNewCashPayUrl, dic, true);
        }

        #endregion

        #region 退款

        /// <summary>
        /// 退款：现金订单（method "refund.order"）走现金退款接口，其余（"&lt;bank&gt;.&lt;payment&gt;.refund_order"）走支付退款接口
        /// </summary>
        public ResponseModel Refund(string key, string secretKey, string method, string orderId, string refundMoney, string reason, string mid, int payType, string tradeNo, string addTime, string guid)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("method", method);
            dic.Add("orderid", orderId);
            dic.Add("refund_money", refundMoney);
            dic.Add("reason", reason);
            dic.Add("mid", mid);
            dic.Add("paytype", payType.ToString());
            dic.Add("tradeno", tradeNo);
            dic.Add("addtime", addTime);
            dic.Add("guid", guid);
            // This is an exact, case-sensitive comparison. Only "refund.order" posts to the cash
            // refund URL; any other string, including "Refund.order", posts to the payment refund
            // URL. Both requests carry the same fields.
            return _commonResultRepository.Request(method == "refund.order" ? ServerUrlConfig.GetNewCashRefundUrl : ServerUrlConfig.GetNewRefundUrl, dic, true);
        }

        #endregion

        #region 汇总

        /// <summary>
        /// 商户汇总（method "mer.summary"）；起止时间为空时是本班（上次结算后）的汇总
        /// </summary>
        public ResponseModel MerSummary(string key, string secretKey, string method, string mid, string startTime, string endTime, string guid)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("method", method);
            dic.Add("mid", mid);
            // Empty start and end strings are still added and sent as empty values, and that is
            // how the whole-shift summary is requested.
            dic.Add("starttime", startTime);
            dic.Add("endtime", endTime);
            dic.Add("guid", guid);
            return _commonResultRepository.Request(ServerUrlConfig.GetNewMer_Summary, dic, true);
        }

        /// <summary>
        /// 时间段（Unix 秒）汇总
        /// </summary>
        public ResponseModel SummaryList(string key, string secretKey, int startTime, int endTime, string guid)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            // Unlike MerSummary, this call sends no method or mid field and takes int bounds,
            // which are sent as their decimal text.
            dic.Add("starttime", startTime.ToString());
            dic.Add("endtime", endTime.ToString());
            dic.Add("guid", guid);
            return _commonResultRepository.Request(ServerUrlConfig.GetNewMer_SummaryList, dic, true);
        }

        #endregion
    }
}
