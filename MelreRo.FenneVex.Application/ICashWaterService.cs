using System.Collections.Generic;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Model;

namespace MelreRo.FenneVex.Application
{
    /// <summary>
    /// 收银流水服务
    /// </summary>
    public interface ICashWaterService
    {
        /// <summary>
        /// 新增流水
        /// </summary>
        void AddOrderWaterItem(OrderItem orderItem);

        /// <summary>
        /// 更新流水
        /// </summary>
        void UpdateOrderWaterItem(OrderItem orderItem);

        /// <summary>
        /// 按订单号取本地流水
        /// </summary>
        OrderItem GetOrderItemByOrderId(string orderId);

        /// <summary>
        /// 按订单号从服务器取订单
        /// </summary>
        OrderItem GetOrderItemByOrderIdFromServer(string orderId);

        /// <summary>
        /// 下单时间在 [startTime, endTime]（Unix 秒）内的本地流水，新的在前
        /// </summary>
        List<OrderItem> GetOrderWaterList(int startTime, int endTime);

        /// <summary>
        /// 打印汇总
        /// </summary>
        ResultModel<string> SummaryPrint(object summaryModel, string startTime, string endTime);
    }
}
