using System.Collections.Generic;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;

namespace MelreRo.FenneVex.Application
{
    /// <summary>
    /// 本地（SQLite）在线订单服务
    /// </summary>
    public interface IOnlineOrderClientService
    {
        /// <summary>
        /// 批量写入（有则更新）某类型的订单
        /// </summary>
        int AddOrUpdateOnlineOrderItemBatch(OnlineOrderTypeEnum onlineOrderType, List<OnlineOrderItem> listItem);

        /// <summary>
        /// 更新一条订单的状态
        /// </summary>
        int UpdateOnlineOrderItem(OnlineOrderItem orderItem);

        /// <summary>
        /// 某类型订单的一页，新的在前
        /// </summary>
        List<OnlineOrderItem> GetOnlineOrderItemList(OnlineOrderTypeEnum onlineOrderType, Page page);

        /// <summary>
        /// 按单号/姓名/电话和状态搜索（状态为负表示不限）
        /// </summary>
        List<OnlineOrderItem> SearchOrderList(OnlineOrderTypeEnum orderType, string content, int payStatus, int orderStatus, Page page);

        /// <summary>
        /// 下单时间在 (starttime, endtime) 内最新的变动时间 addtime，没有时为 0
        /// </summary>
        int GetLastOrderTime(OnlineOrderTypeEnum onlineOrderType, string starttime, string endtime);

        /// <summary>
        /// 本地已有的这些单号的订单
        /// </summary>
        List<OnlineOrderItem> GetOrderList(List<string> listOrderIds);
    }
}
