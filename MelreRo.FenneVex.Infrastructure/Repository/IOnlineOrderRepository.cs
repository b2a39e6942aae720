/*
 * Declares the server calls for online orders. Each method takes key and secretKey first and
 * returns a ResponseModel, like the signed request repositories, and order-specific calls are
 * scoped by OnlineOrderTypeEnum.
 */
using System.Collections.Generic;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;

namespace MelreRo.FenneVex.Infrastructure.Repository
{
    /// <summary>
    /// 线上订单服务器接口
    /// </summary>
    public interface IOnlineOrderRepository
    {
        ResponseModel GetShopType(string key, string secretKey);

        ResponseModel GetOrderDetail(string key, string secretKey, OnlineOrderTypeEnum orderType, string orderId);

        /// <summary>
        /// shipcompany and trackno are optional, defaulting to 0 and an empty string, so callers
        /// can leave out shipping details.
        /// </summary>
        ResponseModel UpdateOrderStatus(string key, string secretKey, OnlineOrderTypeEnum orderType, string orderId, int tableId, int dinStatus, int paid, int sent, string logistics, string logisticsId, int shipcompany = 0, string trackno = "");

        ResponseModel SyncOrder(string key, string secretKey, OnlineOrderTypeEnum orderType, string addTime, string startTime, string endTime, Page page);

        ResponseModel GetOrderRefund(string key, string secretKey);

        ResponseModel GetRefundlog(string key, string secretKey, string orderID);

        ResponseModel RefundMoney(string key, string secretKey, string oid, int agree, string reason);

        ResponseModel ClosOrderRefund(string key, string secretKey, string orderID);
    }
}
