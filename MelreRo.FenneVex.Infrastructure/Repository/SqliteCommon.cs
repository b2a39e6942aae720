/*
 * Gives repositories a connection to the local SQLite database and creates the OnlineOrderItem and
 * OrderItem tables if they do not exist yet. Each Conn call opens a new connection that the caller
 * owns and must dispose, as OrderWaterRepository does with using.
 */
using System;
using System.Data;
using System.IO;
using Dapper;
using Mono.Data.Sqlite;

namespace MelreRo.FenneVex.Infrastructure.Repository
{
    /// <summary>
    /// 本地 SQLite 库：程序目录下的 FenneVex.db，表在第一次打开时建立
    /// </summary>
    public class SqliteCommon
    {
        /// <summary>
        /// 库文件路径；为空时用程序目录下的 FenneVex.db
        /// </summary>
        public static string DbPath { get; set; }

        private const string CreateTables =
            "create table if not exists OnlineOrderItem (OrderId text, TotalPrice text, ActualPrice text, Tel text, Time integer, Odate text, Otime text, Num integer, PaId integer, Din_Status integer, TrueName text, Sent integer, Address text, Des text, Order_Type text, AddTime text, TableId integer, RoomName text, Totalqty integer, Dc_adr_type integer, TableNo text, Logistics text, Logisticsid text);"
            + "create table if not exists OrderItem (OrderId text primary key, ShopName text, NickName text, Company text, PayMoney real, CouponDiscount real, StoreDiscount real, Pri_Paymoney real, RefundMoney real, TotalMoney real, SuMoney real, SuNum integer, Buyer_Account text, AddTime integer, PayTime integer, RefundTime integer, PayStatus integer, Payment text, PayType integer, Is_Refund integer, RefundNum integer, Reason text, Dis_Name text, Remarks text, Bank_Type text, TradeNo text, IsPrint integer)";

        /// <summary>
        /// 返回已打开的连接
        /// </summary>
        protected IDbConnection Conn()
        {
            // The fallback path is used only when DbPath is null. The path is read on every call,
            // so setting DbPath later redirects later connections.
            string path = DbPath ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FenneVex.db");
            SqliteConnection conn = new SqliteConnection("Data Source=" + path);
            conn.Open();
            // Runs the create-if-not-exists script on every open, so a new or empty file gets both
            // tables before the first query.
            conn.Execute(CreateTables);
            return conn;
        }
    }
}
