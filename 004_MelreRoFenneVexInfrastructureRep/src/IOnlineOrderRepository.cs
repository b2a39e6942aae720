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

        ResponseModel GetOrderList(string key, string secretKey, OnlineOrderTypeEnum orderType, string startTime, string endTime, Page page, string keyword = "", string addTime = "");

        ResponseModel GetOrderDetail(string key, string secretKey, OnlineOrderTypeEnum orderType, string orderId);

        ResponseModel UpdateOrderStatus(string key, string secretKey, OnlineOrderTypeEnum orderType, string orderId, int tableId, int dinStatus, int paid, int sent, string logistics, string logisticsId, int shipcompany = 0, string trackno = "");

        ResponseModel AddDeliver(string key, string secretKey, OnlineOrderTypeEnum orderType, string dname, string dtel);

        ResponseModel SyncOrderAll(string key, string secretKey, string addTime, string startTime, string endTime, Page page);

        ResponseModel SyncOrder(string key, string secretKey, OnlineOrderTypeEnum orderType, string addTime, string startTime, string endTime, Page page);

        ResponseModel SyncPrintNewOrder(string key, string secretKey, string addTime, string orderId);

        ResponseModel SyncPrintSuccessOrder(string key, string secretKey, string addTime, string orderId);

        ResponseModel PollCall(string key, string secretKey);

        ResponseModel CloseCall(string key, string secretKey, string orderId);

        ResponseModel VerifyCode(string key, string secretKey, string code);

        ResponseModel GetOrderRefund(string key, string secretKey);

        ResponseModel GetRefundlog(string key, string secretKey, string orderID);

        ResponseModel RefundMoney(string key, string secretKey, string oid, int agree, string reason);

        ResponseModel ClosOrderRefund(string key, string secretKey, string orderID);
    }
}
