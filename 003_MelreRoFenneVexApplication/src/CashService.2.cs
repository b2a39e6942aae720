using System;
using System.Collections.Generic;
using System.Drawing;
using MelreRo.FenneVex.Common.PrintHelper;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;

namespace MelreRo.FenneVex.Application
{
    public partial class CashService
    {
        #region 支付

        public ResultModel<SimplyOrderInfo> PayOrder(string money, string dynamicId, string strJsonGoodDetail, PayTypeEnum payType)
        {
            throw new NotImplementedException();
        }

        public ResultModel<OrderItem> GetOrderDetail(string orderId, PayTypeEnum payType)
        {
            throw new NotImplementedException();
        }

        public ResultModel<OrderStatus> GetOrderStatus(string orderId, PayTypeEnum payType)
        {
            throw new NotImplementedException();
        }

        public void ValidateOrderStatus(string orderId, IntPtr handle, PayTypeEnum payType)
        {
            throw new NotImplementedException();
        }

        public void CancelOrderStatus()
        {
            throw new NotImplementedException();
        }

        public ResultModel<CashPayOrderInfo> NewCashPay(string method, string key, string money, string remark, string guid, string secretKey, int payType, string arg8, string arg9, string arg10)
        {
            throw new NotImplementedException();
        }

        public string NewRefund(string orderId, float refundMoney, string reason, string staffId, PayTypeEnum payType, string dataType, string tradeNo, string addTime, string guid)
        {
            throw new NotImplementedException();
        }

        public string Get_MerSummery(string key, string secretKey, string method, string mid, string startTime, string endTime, string guid)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region 通知

        public void NotifyCashResult(IntPtr handle, int code, int lParam)
        {
            throw new NotImplementedException();
        }

        public void NotifyCustomerFormAction(IntPtr handle, int action)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region 打印

        public ResultModel<string> PrintVoucher(OrderItem orderItem, PrintTypeEnum printType, Dictionary<string, Image> imageDic, bool isRePrint = false)
        {
            throw new NotImplementedException();
        }

        public ResultModel<string> PrintTitle(OrderItem orderItem, PrintTypeEnum printType, Dictionary<string, Image> imageDic)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region 流水

        public void AddOrderWaterItem(OrderItem orderItem)
        {
            throw new NotImplementedException();
        }

        public void UpdateOrderWaterItem(OrderItem orderItem)
        {
            throw new NotImplementedException();
        }

        public OrderItem GetOrderItemByOrderId(string orderId)
        {
            throw new NotImplementedException();
        }

        public OrderItem GetOrderItemByOrderIdFromServer(string orderId)
        {
            throw new NotImplementedException();
        }

        public ResultModel<string> SummaryPrint(object summaryModel, string startTime, string endTime)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region 打印辅助

        /// <summary>
        /// 支付方式代码（alipay、wxpay …）转枚举
        /// </summary>
        private PayTypeEnum GetPayTypeEnum(string payment)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 支付方式显示名
        /// </summary>
        private string GetPayTypeName(string payment)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// unix 时间（秒）转显示时间
        /// </summary>
        private string ConvertTimeToString(string unixTime)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// unix 时间（秒）转显示时间
        /// </summary>
        private string ConvertTimeToString(int unixTime)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 加 "状态：" 行
        /// </summary>
        private void AddPayStatus(ref List<ContentProperty> printSource, OrderItem orderItem)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 加优惠明细行
        /// </summary>
        private void SetDiscDataInfo(OrderItem orderItem, List<ContentProperty> printSource)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 按打印配置加尾部空行
        /// </summary>
        private void PrintNullLine(PrintConfig printConfig, List<ContentProperty> printSource)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 订单退款记录
        /// </summary>
        private ResultModel<OrderRefundLog> GetOrderRefundLog(string orderId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 从服务器取订单详情
        /// </summary>
        private ResultModel<OrderItem> GetOrderDetailByOrderId(string orderId)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
