/*
 * Stores cashier records in the local SQLite OrderItem table through Dapper. Insert and update
 * statements are built from one column list, and records are read back by order id or by time
 * range. Each method opens its own connection through Conn and disposes it before returning.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using MelreRo.FenneVex.Domain.Model;

namespace MelreRo.FenneVex.Infrastructure.Repository
{
    /// <summary>
    /// 本地收银流水：SQLite 表 OrderItem（列即 OrderItem 的属性）
    /// </summary>
    public class OrderWaterRepository : SqliteCommon, IRepository
    {
        /// <summary>
        /// Lists every column except OrderId, which the statements add themselves. A column missing
        /// here is neither inserted nor updated, and each name must match an OrderItem property for
        /// Dapper to bind it.
        /// </summary>
        private static readonly string[] _columns =
        {
            "ShopName", "NickName", "Company", "PayMoney", "CouponDiscount", "StoreDiscount", "Pri_Paymoney", "RefundMoney", "TotalMoney",
            "SuMoney", "SuNum", "Buyer_Account", "AddTime", "PayTime", "RefundTime", "PayStatus", "Payment", "PayType", "Is_Refund",
            "RefundNum", "Reason", "Dis_Name", "Remarks", "Bank_Type", "TradeNo", "IsPrint"
        };

        /// <summary>
        /// 新增流水
        /// </summary>
        public void AddOrderItem(OrderItem orderItem)
        {
            // With columns A and B this yields insert into OrderItem (OrderId, A, B) values
            // (@OrderId, @A, @B). OrderId is the primary key, so inserting an existing id fails.
            string sql = string.Format("insert into OrderItem (OrderId, {0}) values (@OrderId, {1})",
                string.Join(", ", _columns), string.Join(", ", _columns.Select(c => "@" + c)));
            using (IDbConnection conn = Conn())
            {
                conn.Execute(sql, orderItem);
            }
        }

        /// <summary>
        /// 按订单号更新流水的全部列
        /// </summary>
        public void UpdateOrderItem(OrderItem orderItem)
        {
            // Every listed column is overwritten, so a field left null on orderItem becomes null
            // in the row. An unknown OrderId changes no row and raises nothing.
            string sql = string.Format("update OrderItem set {0} where OrderId = @OrderId",
                string.Join(", ", _columns.Select(c => c + " = @" + c)));
            using (IDbConnection conn = Conn())
            {
                conn.Execute(sql, orderItem);
            }
        }

        /// <summary>
        /// 按订单号取流水，没有时为 null
        /// </summary>
        public OrderItem GetOrderItemByOrderId(string orderId)
        {
            using (IDbConnection conn = Conn())
            {
                return conn.Query<OrderItem>("select * from OrderItem where OrderId = @OrderId", new { OrderId = orderId }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 下单时间在 [startTime, endTime]（Unix 秒）内的流水，新的在前
        /// </summary>
        public List<OrderItem> GetOrderItemList(int startTime, int endTime)
        {
            using (IDbConnection conn = Conn())
            {
                // Both ends of the range are inclusive. Rows with the same AddTime are ordered by
                // rowid desc, so the one inserted later comes first.
                return conn.Query<OrderItem>("select * from OrderItem where AddTime >= @StartTime and AddTime <= @EndTime order by AddTime desc, rowid desc",
                    new { StartTime = startTime, EndTime = endTime }).ToList();
            }
        }
    }
}
