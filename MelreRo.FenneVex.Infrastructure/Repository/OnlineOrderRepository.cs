/*
 * Wraps two kinds of order access behind one class: remote calls to an order service and local
 * SQLite storage of OnlineOrderItem rows. Each remote method starts from the key/secret parameters
 * given by _commonResultRepository.GetParameters, may add paging through GetPageDic, adds its own
 * fields and posts them with Request to a ServerUrlConfig URL. Local methods open a connection
 * with Conn() and run Dapper queries. Every local method catches exceptions, logs them and returns
 * 0 or null instead of throwing. GetOnlineOrderType supplies the type string for both sides; the
 * isServer flag picks the remote spelling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Domain.Config;

namespace MelreRo.FenneVex.Infrastructure.Repository
{
    /// <summary>
    /// One instance serves all three repository interfaces, so remote and local order access share
    /// the same injected helper.
    /// </summary>
    public class OnlineOrderRepository : SqliteCommon, IOnlineOrderRepository, IOnlineOrderClientRepository, IRepository
    {
        /// <summary>
        /// Builds the base parameters for every remote call and sends it; the local SQLite methods
        /// never use it.
        /// </summary>
        private ICommonResultRepository _commonResultRepository;

        public OnlineOrderRepository(ICommonResultRepository commonResultRepository)
        {
            _commonResultRepository = commonResultRepository;
        }

        #region

        /// <summary>
        /// Maps the enum to the type string that requests and queries expect. None and any value
        /// without a case give an empty string. isServer changes only storepro: true gives
        /// "storepro2", false gives "storepro". Remote methods pass true and local queries pass
        /// false, so the same enum can match different strings on the two sides.
        /// </summary>
        private string GetOnlineOrderType(OnlineOrderTypeEnum onlineOrderTypeEnum, bool isServer = false)
        {
            string orderType = string.Empty;
            switch (onlineOrderTypeEnum)
            {
                case OnlineOrderTypeEnum.none:
                    break;
                case OnlineOrderTypeEnum.food:
                    orderType = "food";
                    break;
                case OnlineOrderTypeEnum.waimai:
                    orderType = "waimai";
                    break;
                case OnlineOrderTypeEnum.book:
                    orderType = "book";
                    break;
                case OnlineOrderTypeEnum.retail:
                    orderType = "retail";
                    break;
                case OnlineOrderTypeEnum.hotel:
                    orderType = "hotel";
                    break;
                case OnlineOrderTypeEnum.shop:
                    orderType = "shop";
                    break;
                case OnlineOrderTypeEnum.storepro:
                    orderType = isServer ? "storepro2" : "storepro";
                    break;
                case OnlineOrderTypeEnum.groupon:
                    orderType = "groupon";
                    break;
                default:
                    break;
            }
            return orderType;
        }

        #region

        /// <summary>
        /// Sends only the base key/secret parameters, with no fields of its own.
        /// </summary>
        public ResponseModel GetShopType(string key, string secretKey)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            return _commonResultRepository.Request(ServerUrlConfig.GetShopTypeUrl, dic, true);
        }

        /// <summary>
        /// GetPageDic's result is assigned back, so the fields added after it go into whatever
        /// dictionary it returns. Dictionary.Add throws on a key that is already present, so none
        /// of these names may already come from GetParameters or GetPageDic. keyword and addTime
        /// default to empty strings and are still sent. ToString is called on startTime and
        /// endTime, so a null value for either throws before any request is made.
        /// </summary>
        public ResponseModel GetOrderList(string key, string secretKey, OnlineOrderTypeEnum orderType,
            string startTime, string endTime, Page page, string keyword = "", string addTime = "")
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic = _commonResultRepository.GetPageDic(page, dic);
            dic.Add("order_type", GetOnlineOrderType(orderType, true));
            dic.Add("starttime", startTime.ToString());
            dic.Add("endtime", endTime.ToString());
            dic.Add("keyword", keyword);
            dic.Add("addtime", addTime);
            return _commonResultRepository.Request(ServerUrlConfig.GetOnlineOrderListUrl, dic, true);
        }

        /// <summary>
        /// Fetches one order, identified by its remote type string and order id.
        /// </summary>
        public ResponseModel GetOrderDetail(string key, string secretKey, OnlineOrderTypeEnum orderType,
            string orderId)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("order_type", GetOnlineOrderType(orderType, true));
            dic.Add("orderid", orderId);

            return _commonResultRepository.Request(ServerUrlConfig.GetOnlineOrderDetailUrl, dic, true);
        }

        /// <summary>
        /// Every int is sent as its decimal text, e.g. dinStatus 3 becomes "3". shipcompany and
        /// trackno are always included, so when left at their defaults the request carries "0" and
        /// an empty string.
        /// </summary>
        public ResponseModel UpdateOrderStatus(string key, string secretKey,
            OnlineOrderTypeEnum orderType, string orderId, int tableId, int dinStatus, int paid, int sent,
            string logistics, string logisticsId, int shipcompany = 0, string trackno = "")
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("order_type", GetOnlineOrderType(orderType, true));
            dic.Add("orderid", orderId);
            dic.Add("tableid", tableId.ToString());
            dic.Add("din_status", dinStatus.ToString());
            dic.Add("paid", paid.ToString());
            dic.Add("sent", sent.ToString());
            dic.Add("logistics", logistics);
            dic.Add("logisticsid", logisticsId);
            dic.Add("shipcompany", shipcompany.ToString());
            dic.Add("trackno", trackno);

            return _commonResultRepository.Request(ServerUrlConfig.GetUpdateOnlieOrderUrl, dic, true);
        }

        /// <summary>
        /// Sends the courier name and phone under the remote type string. No order id is sent, so
        /// the courier is not tied to a particular order here.
        /// </summary>
        public ResponseModel AddDeliver(string key, string secretKey, OnlineOrderTypeEnum orderType, string dname,
            string dtel)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("order_type", GetOnlineOrderType(orderType, true));
            dic.Add("dname", dname);
            dic.Add("dtel", dtel);
            return _commonResultRepository.Request(ServerUrlConfig.GetAddDeliverUrl, dic, true);
        }

        /// <summary>
        /// Takes the same paged time-window parameters as SyncOrder but sends no order_type, so the
        /// request covers every type at once.
        /// </summary>
        public ResponseModel SyncOrderAll(string key, string secretKey, string addTime,
            string startTime, string endTime, Page page)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic = _commonResultRepository.GetPageDic(page, dic);
            dic.Add("addtime", addTime);
            dic.Add("starttime", startTime);
            dic.Add("endtime", endTime);

            return _commonResultRepository.Request(ServerUrlConfig.GetSyncOrderAllUrl, dic, true);
        }

        /// <summary>
        /// The per-type form of SyncOrderAll; the only extra field is order_type, in the remote
        /// spelling.
        /// </summary>
        public ResponseModel SyncOrder(string key, string secretKey, OnlineOrderTypeEnum orderType,
            string addTime, string startTime, string endTime, Page page)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);

            dic = _commonResultRepository.GetPageDic(page, dic);
            dic.Add("order_type", GetOnlineOrderType(orderType, true));
            dic.Add("addtime", addTime);
            dic.Add("starttime", startTime);
            dic.Add("endtime", endTime);

            return _commonResultRepository.Request(ServerUrlConfig.GetSyncOrderUrl, dic, true);
        }

        /// <summary>
        /// Shares its URL with SyncPrintSuccessOrder. Only the order_status value tells the two
        /// requests apart: "1" here and "2" there.
        /// </summary>
        public ResponseModel SyncPrintNewOrder(string key, string secretKey,
            string addTime, string orderId)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("order_status", "1");
            dic.Add("addtime", addTime);
            dic.Add("orderid", orderId);
            return _commonResultRepository.Request(ServerUrlConfig.OnlinePrintOrderUrl, dic, true);
        }

        /// <summary>
        /// Same request as SyncPrintNewOrder except that order_status is "2".
        /// </summary>
        public ResponseModel SyncPrintSuccessOrder(string key, string secretKey,
            string addTime, string orderId)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("order_status", "2");
            dic.Add("addtime", addTime);
            dic.Add("orderid", orderId);
            return _commonResultRepository.Request(ServerUrlConfig.OnlinePrintOrderUrl, dic, true);
        }

        /// <summary>
        /// Sends only the base parameters to the poll endpoint.
        /// </summary>
        public ResponseModel PollCall(string key, string secretKey)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            return _commonResultRepository.Request(ServerUrlConfig.GetPollCallUrl, dic, true);
        }

        /// <summary>
        /// Sends the order id to the close-call endpoint, in the same orderid field the order
        /// requests use.
        /// </summary>
        public ResponseModel CloseCall(string key, string secretKey, string orderId)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("orderid", orderId);
            return _commonResultRepository.Request(ServerUrlConfig.GetCloseCallUrl, dic, true);
        }

        /// <summary>
        /// Passes the code through unchanged as the "code" field.
        /// </summary>
        public ResponseModel VerifyCode(string key, string secretKey, string code)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("code", code);
            return _commonResultRepository.Request(ServerUrlConfig.VerifyCodeUrl, dic, true);
        }

        /// <summary>
        /// Sends only the base parameters to the refund service endpoint.
        /// </summary>
        public ResponseModel GetOrderRefund(string key, string secretKey)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            return _commonResultRepository.Request(ServerUrlConfig.GetOrderRefundServiceUrl, dic, true);
        }

        /// <summary>
        /// Asks for the refund log of one order, sent as orderid.
        /// </summary>
        public ResponseModel GetRefundlog(string key, string secretKey, string orderID)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("orderid", orderID);
            return _commonResultRepository.Request(ServerUrlConfig.GetRefundlogUrl, dic, true);
        }

        /// <summary>
        /// Unlike the other refund calls, the order is sent as "oid" rather than "orderid". agree
        /// goes out as the "status" field in decimal text, and reason goes out as "failurereason".
        /// </summary>
        public ResponseModel RefundMoney(string key, string secretKey, string oid, int agree, string reason)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("oid", oid);
            dic.Add("status", agree.ToString());
            dic.Add("failurereason", reason);
            return _commonResultRepository.Request(ServerUrlConfig.GetRefundMoneyUrl, dic, true);
        }

        /// <summary>
        /// Sends only the order id, under the same orderid field as GetRefundlog.
        /// </summary>
        public ResponseModel ClosOrderRefund(string key, string secretKey, string orderID)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("orderid", orderID);
            return _commonResultRepository.Request(ServerUrlConfig.GetClosOrderRefundUrl, dic, true);
        }

        #endregion
        #endregion

        #region

        /// <summary>
        /// Writes a batch of orders inside one transaction, inserting new ones and updating
        /// existing ones by type and order id. If any item fails, the inner catch rolls back the
        /// whole batch.
        /// </summary>
        public int AddOrUpdateOnlineOrderItemBatch(OnlineOrderTypeEnum onlineOrderType,List<OnlineOrderItem> listItem)
        {
            int row = 0;
           
            try
            {
                using (var conn = Conn())
                {
                    #region
                    var transaction = conn.BeginTransaction();
                    try
                    {
                        if (listItem != null && listItem.Count > 0)
                        {
                            // Order_type is set on each caller's object before it is bound, so the
                            // caller's items keep the lowercased enum name afterwards. For
                            // example, OnlineOrderTypeEnum.food becomes "food".
                            listItem.ForEach(orderItem=> {
                                orderItem.Order_type = onlineOrderType.ToString().ToLower();
                                // SingleOrDefault throws if more than one row shares this type and
                                // id. That exception aborts and rolls back the whole batch rather
                                // than picking one of the rows.
                                OnlineOrderItem old = conn.Query<OnlineOrderItem>("select * from OnlineOrderItem where Order_type=@Order_type and OrderId=@OrderId", new { Order_type = onlineOrderType.ToString().ToLower(), OrderId = orderItem.OrderId }).SingleOrDefault();
                                if (old == null)
                                {
                                    // Only the insert adds to row. The total is replaced after
                                    // Commit in any case.
                                    row += conn.Execute("insert into OnlineOrderItem (OrderId,TotalPrice,ActualPrice,Tel,Time,Odate,Otime,Num,PaId,Din_Status,TrueName,Sent,Address,Des,Order_Type,AddTime,TableId,RoomName,Totalqty,Dc_adr_type,TableNo) values(@OrderId,@TotalPrice,@ActualPrice,@Tel,@Time,@Odate,@Otime,@Num,@PaId,@Din_Status,@TrueName,@Sent,@Address,@Des,@Order_Type,@AddTime,@TableId,@RoomName,@Totalqty,@Dc_adr_type,@TableNo)", orderItem, transaction);
                                }
                                else
                                {
                                    // The update leaves Tel, TrueName, Address, Des and the date
                                    // fields as stored and refreshes only price, status, logistics
                                    // and table fields.
                                    conn.Execute("update OnlineOrderItem set AddTime=@AddTime,TotalPrice=@TotalPrice,ActualPrice=@ActualPrice,Din_Status=@Din_Status,Sent=@Sent,PaId=@PaId,Logistics=@Logistics,Logisticsid=@Logisticsid,TableId=@TableId,RoomName=@RoomName,Totalqty=@Totalqty,Dc_adr_type=@Dc_adr_type,TableNo=@TableNo where Order_Type=@Order_Type and OrderId=@OrderId", orderItem, transaction);
                                }
                                // Each item adds a 5 ms pause, so a batch of 200 items takes at
                                // least one second.
                                System.Threading.Thread.Sleep(5);
                            });
                        }
                        // Nothing is written for good until this commit. An empty list commits an
                        // empty transaction.
                        transaction.Commit();
                        // The result counts every item, whether it was inserted or updated. For
                        // example, 3 new orders and 2 existing ones return 5.
                        row = listItem.Count;
                    }
                    catch (Exception ex)
                    {
                        LogUtil.ErrorLog(string.Empty, ex);
                        transaction.Rollback();
                        // Nothing of the batch stays, so no row counts as written.
                        row = 0;
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the inner try, such as opening the connection or
                // beginning the transaction.
                LogUtil.ErrorLog("添加订单流水异常", ex);
                return 0;
            }
            return row;
        }

        /// <summary>
        /// The type string goes straight into the SQL text, while orderId is bound. A missing row
        /// and a failed query both return null.
        /// </summary>
        public OnlineOrderItem GetOnlineOrderDetailByOrderId(OnlineOrderTypeEnum onlineOrderType, string orderId)
        {
            try
            {
                using (var conn = Conn())
                {
                    // Uses the local spelling (isServer false), so storepro orders are looked up
                    // as "storepro".
                    string sql = "select * from OnlineOrderItem where order_type='" + GetOnlineOrderType(onlineOrderType,false) + "' and OrderId=@OrderId";
                    return conn.Query<OnlineOrderItem>(sql, new { OrderId = orderId }).SingleOrDefault();
                }
            }
            catch (Exception ex)
            {
                LogUtil.ErrorLog("根据orderId获取记录异常", ex);
                return null;
            }
        }

        /// <summary>
        /// Matches on the item's own order_type and OrderId. It returns the number of affected
        /// rows, which is 0 both when no row matches and when an exception is caught. AddTime and
        /// RoomName are not changed here.
        /// </summary>
        public int UpdateOnlineOrderItem(OnlineOrderItem orderItem)
        {
            try
            {
                using (var conn = Conn())
                {
                    return conn.Execute("update OnlineOrderItem set TotalPrice=@TotalPrice,ActualPrice=@ActualPrice,Din_Status=@Din_Status,Sent=@Sent,PaId=@PaId,Logistics=@Logistics,Logisticsid=@Logisticsid,TableId=@TableId,TableNo=@TableNo where order_type=@order_type and OrderId=@OrderId ", orderItem);
                }
            }
            catch (Exception ex)
            {
                LogUtil.ErrorLog("更新在线订单异常", ex);
                return 0;
            }
        }

        /// <summary>
        /// Returns one page of orders of one type, newest Time first, and writes the type's total
        /// row count into page.DataCount as a side effect.
        /// </summary>
        public List<OnlineOrderItem> GetOnlineOrderItemList(OnlineOrderTypeEnum onlineOrderType, Page page)
        {
            try
            {
                using (var conn = Conn())
                {
                    // Pages are 1-based: CurrentPage 3 with PageSize 20 gives skip 40, which is
                    // rows 41 to 60.
                    int skip = (page.CurrentPage - 1) * page.PageSize;
                    string sql = string.Format("select * from OnlineOrderItem where order_type='{0}' order by Time desc ", GetOnlineOrderType(onlineOrderType,false));
                    // The total is found by loading every row of the type and counting them in
                    // memory.
                    List<OnlineOrderItem> listAll = conn.Query<OnlineOrderItem>(sql).ToList();
                    page.DataCount = listAll.Count();

                    // The count and the page are two separate queries outside any transaction, so
                    // a write between them can make DataCount disagree with the page.
                    string sqlData = string.Format("select * from OnlineOrderItem where  order_type='{0}' order by Time desc limit '{1}','{2}'", GetOnlineOrderType(onlineOrderType,false), skip, page.PageSize);
                    return conn.Query<OnlineOrderItem>(sqlData).ToList();
                }
            }
            catch (Exception ex)
            {
                LogUtil.ErrorLog("获取在线订单流水列表异常", ex);
                return null;
            }
        }

        /// <summary>
        /// Builds the filter in steps. A blank content, or a negative payStatus or orderStatus,
        /// adds no condition for that field. The same filter text is used for the count and, with
        /// order and limit appended, for the page.
        /// </summary>
        public List<OnlineOrderItem> SearchOrderList(OnlineOrderTypeEnum orderType, string content, int payStatus, int orderStatus, Page page)
        {
            try
            {
                using (var conn = Conn())
                {
                    int skip = (page.CurrentPage - 1) * page.PageSize;

                    string sqlData = string.Format("select * from OnlineOrderItem where  order_type='{0}' ", GetOnlineOrderType(orderType, false));
                    if (!string.IsNullOrWhiteSpace(content))
                    {
                        // content is bound wrapped in % signs, so a value of "138" matches any
                        // order whose id, name or phone contains 138.
                        sqlData = string.Format("{0} and (orderid like @Content or truename like @Content or tel like @Content)", sqlData);
                    }
                    if (payStatus >= 0)
                    {
                        sqlData = string.Format("{0} and paid='{1}' ", sqlData, payStatus);
                    }
                    if (orderStatus >= 0)
                    {
                        // Shop and storepro orders track their state in the sent column, and every
                        // other type uses din_status. For example, shop with orderStatus 1 adds
                        // "sent='1'".
                        if (orderType == OnlineOrderTypeEnum.shop || orderType == OnlineOrderTypeEnum.storepro)
                        {
                            sqlData = string.Format("{0} and sent='{1}' ", sqlData, orderStatus);
                        }
                        else
                        {
                            sqlData = string.Format("{0} and din_status='{1}' ", sqlData, orderStatus);
                        }
                    }
                    // Counting is done by loading all matching rows and counting them in memory,
                    // before the ordering and limit are added.
                    page.DataCount = conn.Query<OnlineOrderItem>(sqlData, new { Content = "%" + content + "%" }).Count();
                    sqlData = string.Format("{0} order by Time desc limit '{1}','{2}'", sqlData, skip, page.PageSize);
                    // A null content becomes "%%". It is always bound, and used only when a text filter was added.
                    return conn.Query<OnlineOrderItem>(sqlData, new { Content = "%" + content + "%" }).ToList();
                }
            }
            catch (Exception ex)
            {
                LogUtil.ErrorLog("获取在线订单流水列表异常", ex);
                return null;
            }
        }

        #endregion

        #region

        /// <summary>
        /// Finds the largest addtime among orders of one type whose Time lies strictly between the
        /// two bounds.
        /// </summary>
        public int GetLastOrderTime(OnlineOrderTypeEnum onlineOrderType, string starttime, string endtime)
        {
            try
            {
                using (var conn = Conn())
                {
                    string sql = string.Format("select addtime from OnlineOrderItem where Time>@StartTime and Time<@EndTime and order_type='{0}' order by addtime desc limit 0,1",
                        GetOnlineOrderType(onlineOrderType, false));
                    // addtime is read as a string and converted. With no matching row,
                    // SingleOrDefault yields null and Convert.ToInt32 turns null into 0. Text that
                    // is not a number throws and also ends in 0 through the catch, so the two
                    // cases cannot be told apart.
                    return Convert.ToInt32(conn.Query<string>(sql, new { StartTime = starttime, EndTime = endtime }).SingleOrDefault());
                }
            }
            catch (Exception ex)
            {
                LogUtil.ErrorLog(string.Empty, ex);
                return 0;
            }
        }

        /// <summary>
        /// Looks at every order type, not one, and returns the row with the largest addtime. It
        /// returns null when the table is empty or the query fails.
        /// </summary>
        public OnlineOrderItem GetLastOrder()
        {
            OnlineOrderItem orderItem = null;

            try
            {
                using (var conn = Conn())
                {
                    string sql = "select * from OnlineOrderItem order by addtime desc limit 1";
                    orderItem = conn.Query<OnlineOrderItem>(sql).SingleOrDefault();
                }
            }
            catch (Exception ex)
            {
                LogUtil.ErrorLog(string.Empty, ex);
            }
            return orderItem;
        }

        public List<OnlineOrderItem> GetOrderList(List<string> listOrderIds)
        {
            try
            {
                using (var conn = Conn())
                {
                    string sql = "select * from OnlineOrderItem where orderId in @OrderIds";
                    return conn.Query<OnlineOrderItem>(sql, new { OrderIds = listOrderIds }).ToList();
                }
            }
            catch (Exception ex)
            {
                LogUtil.ErrorLog("获取在线订单流水列表异常", ex);
                return null;
            }
        }
        #endregion
    }
}
