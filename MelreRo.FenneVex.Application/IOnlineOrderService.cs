using System.Collections.Generic;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;

namespace MelreRo.FenneVex.Application
{
    /// <summary>
    /// 在线订单服务
    /// </summary>
    public interface IOnlineOrderService
    {
        /// <summary>
        /// 门店开通的订单类型
        /// </summary>
        ResultModel<List<OnlineOrderTypeEnum>> GetShopType();

        /// <summary>
        /// 同步一页某类型的订单（addTime 之后有变动的），page.DataCount 为总数
        /// </summary>
        ResultModel<List<OnlineOrderItem>> SyncOrder(OnlineOrderTypeEnum orderType, string addTime, string startTime, string endTime, Page page);

        /// <summary>
        /// 服务器上的订单详情（含商品明细）
        /// </summary>
        ResultModel<OnlineOrderItem> GetOrderDetail(OnlineOrderTypeEnum orderType, string orderId);

        /// <summary>
        /// 修改服务器上的订单状态
        /// </summary>
        ResultModel<OnlineOrderItem> UpdateOrderStatus(OnlineOrderTypeEnum orderType, string orderId, int tableId, int dinStatus, int paid, int sent, string logistics, string logisticsId);

        /// <summary>
        /// 待处理的买家退款申请
        /// </summary>
        ResultModel<List<OnlineOrderInfo>> GetOrderRefund();

        /// <summary>
        /// 订单的退款记录
        /// </summary>
        ResultModel<OrderRefundLog> GetRefundlog(string orderId);

        /// <summary>
        /// 处理退款申请：agree 1 同意退款
        /// </summary>
        ResultModel<string> RefundMoney(string orderId, int agree, string reason);

        /// <summary>
        /// 关闭退款申请（拒绝退款）
        /// </summary>
        ResultModel<string> ClosOrderRefund(string orderId);

        /// <summary>
        /// 打印零售（代购）订单的小票
        /// </summary>
        ResultModel<string> PrintRetailOrder(OnlineOrderItem orderItem);

        /// <summary>
        /// 保存在线订单打印配置
        /// </summary>
        ResultModel<string> SaveOnlineOrderPrintConfig(OnlineOrderPrintConfig printConfig);
    }
}
