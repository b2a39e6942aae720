using System;
using System.Collections.Generic;
using System.Drawing;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;

namespace MelreRo.FenneVex.Application
{
    /// <summary>
    /// 收银服务：支付、订单查询、通知收银窗体、打印
    /// </summary>
    public interface ICashService
    {
        #region 支付

        /// <summary>
        /// 下单支付：dynamicId 为扫到的付款码时为条码支付，为空时为二维码支付
        /// </summary>
        ResultModel<SimplyOrderInfo> PayOrder(string money, string dynamicId, string strJsonGoodDetail, PayTypeEnum payType);

        /// <summary>
        /// 订单详情
        /// </summary>
        ResultModel<OrderItem> GetOrderDetail(string orderId, PayTypeEnum payType);

        /// <summary>
        /// 订单状态
        /// </summary>
        ResultModel<OrderStatus> GetOrderStatus(string orderId, PayTypeEnum payType);

        /// <summary>
        /// 开始轮询订单状态，结果以窗体消息 1124/1125/1126 发给 handle
        /// </summary>
        void ValidateOrderStatus(string orderId, IntPtr handle, PayTypeEnum payType);

        /// <summary>
        /// 停止轮询订单状态
        /// </summary>
        void CancelOrderStatus();

        /// <summary>
        /// 现金收款
        /// </summary>
        ResultModel<CashPayOrderInfo> NewCashPay(string method, string key, string money, string remark, string guid, string secretKey, int payType, string arg8, string arg9, string arg10);

        /// <summary>
        /// 退款，返回服务器的 JSON 文本
        /// </summary>
        string NewRefund(string orderId, float refundMoney, string reason, string staffId, PayTypeEnum payType, string dataType, string tradeNo, string addTime, string guid);

        /// <summary>
        /// 商户汇总，返回服务器的 JSON 文本
        /// </summary>
        string Get_MerSummery(string key, string secretKey, string method, string mid, string startTime, string endTime, string guid);

        /// <summary>
        /// 时间段汇总（时间为 Unix 秒）
        /// </summary>
        ResultModel<SettlementItem> Get_MerSummaryList(string startTime, string endTime);

        /// <summary>
        /// 服务器上时间段（Unix 秒）内的订单，新的在前
        /// </summary>
        ResultModel<List<OrderItem>> GetOrderList(int startTime, int endTime);

        #endregion

        #region 单品优惠券

        /// <summary>
        /// 门店的支付宝单品优惠券(付款窗口的优惠券列表)
        /// </summary>
        ResultModel<List<AliCouponInfo>> GetSinCouponList();

        #endregion

        #region 通知

        /// <summary>
        /// 通知收银窗体：code 0 已支付，1 已打印，2 二维码已支付
        /// </summary>
        void NotifyCashResult(IntPtr handle, int code, int lParam);

        /// <summary>
        /// 通知顾客显示窗体：0 回主界面，1 显示二维码/金额，2 成功，3 失败，4 已取消
        /// </summary>
        void NotifyCustomerFormAction(IntPtr handle, int action);

        #endregion

        #region 打印

        /// <summary>
        /// 打印小票（imageDic 键 "logo"、"qrcode"）
        /// </summary>
        ResultModel<string> PrintVoucher(OrderItem orderItem, PrintTypeEnum printType, Dictionary<string, Image> imageDic, bool isRePrint = false);

        /// <summary>
        /// 打印小票抬头
        /// </summary>
        ResultModel<string> PrintTitle(OrderItem orderItem, PrintTypeEnum printType, Dictionary<string, Image> imageDic);

        #endregion
    }
}
