/*
 * Declares how online orders are kept locally. Most operations are scoped by OnlineOrderTypeEnum,
 * listings and searches are paged with Page, and writes report an int result.
 */
using System.Collections.Generic;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;

namespace MelreRo.FenneVex.Infrastructure.Repository
{
    /// <summary>
    /// 线上订单本地库（SQLite 表 OnlineOrderItem）
    /// </summary>
    public interface IOnlineOrderClientRepository
    {
        int AddOrUpdateOnlineOrderItemBatch(OnlineOrderTypeEnum onlineOrderType, List<OnlineOrderItem> listItem);

        int UpdateOnlineOrderItem(OnlineOrderItem orderItem);

        List<OnlineOrderItem> GetOnlineOrderItemList(OnlineOrderTypeEnum onlineOrderType, Page page);

        List<OnlineOrderItem> SearchOrderList(OnlineOrderTypeEnum orderType, string content, int payStatus, int orderStatus, Page page);

        int GetLastOrderTime(OnlineOrderTypeEnum onlineOrderType, string starttime, string endtime);

        /// <summary>
        /// Fetches by an explicit list of order ids instead of by type or page.
        /// </summary>
        List<OnlineOrderItem> GetOrderList(List<string> listOrderIds);
    }
}
