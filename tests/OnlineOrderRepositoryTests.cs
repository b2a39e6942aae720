/*
 * Checks OnlineOrderRepository in two ways: through calls answered by the stub server, using the
 * key and secret that StubFixture holds, and through the local SQLite table of OnlineOrderItem
 * rows. xUnit builds a new instance for each test, so the constructor resets the stub's data and
 * the database before every test, and each test starts from the same seeded orders. Server calls
 * return a ResponseModel whose Status is 1 when the server accepts and 0 when it refuses, with
 * Data read as a JObject. The local-store tests seed rows with AddOrUpdateOnlineOrderItemBatch and
 * read them back by type, page, search filters or time window.
 */
using System.Collections.Generic;
using System.Linq;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MelreRo.FenneVex.Tests
{
    /// <summary>
    /// xUnit never runs tests of one collection in parallel with each other. That matters here
    /// because every test rewrites the same stub data and database file.
    /// </summary>
    [Collection("stub")]
    public class OnlineOrderRepositoryTests
    {
        private readonly StubFixture _stub;
        private readonly OnlineOrderRepository _repository = new OnlineOrderRepository(new CommonResultRepository());

        public OnlineOrderRepositoryTests(StubFixture stub)
        {
            _stub = stub;
            // Both resets run before each test, so exact counts and ids in the assertions hold
            // whatever an earlier test changed.
            stub.FreshData();
            StubFixture.FreshDb();
        }

        /// <summary>
        /// CurrentPage counts from 1. For example, NewPage(2, 2) over three stored rows yields only
        /// the third row.
        /// </summary>
        private static Page NewPage(int current, int size)
        {
            return new Page { CurrentPage = current, PageSize = size };
        }

        /// <summary>
        /// Keeps the server's order of the entries under Data.list, so assertions can compare
        /// ordered id sequences rather than sets.
        /// </summary>
        private static List<string> OrderIds(ResponseModel response)
        {
            return ((JObject)response.Data)["list"].Select(x => (string)x["orderid"]).ToList();
        }

        #region 服务器接口

        [Fact]
        public void ShopTypeListSyncAndDetail()
        {
            Assert.Equal(1, (int)((JObject)_repository.GetShopType(_stub.Key, _stub.Secret).Data)["storepro2"]);

            // With a page size of 2, count still reports all 4 retail orders, while list holds
            // only the first page, and that page starts with the highest id.
            var list = _repository.GetOrderList(_stub.Key, _stub.Secret, OnlineOrderTypeEnum.retail, "", "", NewPage(1, 2));
            Assert.Equal(4, (int)((JObject)list.Data)["count"]);
            Assert.Equal(new[] { "R20250101004", "R20250101003" }, OrderIds(list));
            Assert.Equal(3, OrderIds(_repository.GetOrderList(_stub.Key, _stub.Secret, OnlineOrderTypeEnum.storepro, "", "", NewPage(1, 10))).Count);
            // The trailing optional argument narrows the retail list down to a single order.
            Assert.Equal(new[] { "R20250101003" }, OrderIds(_repository.GetOrderList(_stub.Key, _stub.Secret, OnlineOrderTypeEnum.retail, "", "", NewPage(1, 10), "38001")));

            // syncOrderAll: every type, inside the time window; syncOrder: one type, newer than addtime
            Assert.Equal(new[] { "W20250101001", "F20250101003" }, OrderIds(_repository.SyncOrderAll(_stub.Key, _stub.Secret, "", "1735709400", "1735710000", NewPage(1, 10))));
            // SyncOrder is limited to the food type and to orders added after the given addtime,
            // and it returns them newest first.
            Assert.Equal(new[] { "F20250101003", "F20250101002" }, OrderIds(_repository.SyncOrder(_stub.Key, _stub.Secret, OnlineOrderTypeEnum.food, "1735708230", "", "", NewPage(1, 10))));

            // the answer's field names map onto OnlineOrderItem
            var detail = ((JObject)_repository.GetOrderDetail(_stub.Key, _stub.Secret, OnlineOrderTypeEnum.food, "F20250101002").Data).ToObject<OnlineOrderItem>();
            // ToObject maps the answer's field names onto properties. Info[1].Count reads the
            // second line of the order.
            Assert.Equal("A2", detail.TableNo);
            Assert.Equal(1, detail.PaId);
            Assert.Equal(2, detail.Info[1].Count);
            // A food order id asked for under the retail type is refused, so the type is part of
            // the lookup on the server.
            Assert.Equal(0, _repository.GetOrderDetail(_stub.Key, _stub.Secret, OnlineOrderTypeEnum.retail, "F20250101002").Status);
        }

        [Fact]
        public void UpdateDeliverAndPrintChangeTheServer()
        {
            // The detail read back shows that the 3, 1 and 2 land in Din_Status, PaId and Sent,
            // and the last argument lands in Logisticsid.
            Assert.Equal(1, _repository.UpdateOrderStatus(_stub.Key, _stub.Secret, OnlineOrderTypeEnum.shop, "S20250101001", 0, 3, 1, 2, "顺丰速运", "SF9").Status);
            var detail = ((JObject)_repository.GetOrderDetail(_stub.Key, _stub.Secret, OnlineOrderTypeEnum.shop, "S20250101001").Data).ToObject<OnlineOrderItem>();
            Assert.Equal(new object[] { 3, 1, 2, "SF9" }, new object[] { detail.Din_Status, detail.PaId, detail.Sent, detail.Logisticsid });
            // An unknown order id is refused with Status 0, not reported as updated.
            Assert.Equal(0, _repository.UpdateOrderStatus(_stub.Key, _stub.Secret, OnlineOrderTypeEnum.shop, "NONE", 0, 3, 1, 2, "", "").Status);

            Assert.Equal(1, _repository.AddDeliver(_stub.Key, _stub.Secret, OnlineOrderTypeEnum.waimai, "小王", "13500000000").Status);
            // Reads the stub's own data instead of a repository answer, so this proves the courier
            // reached the server.
            Assert.Equal("小王", (string)_stub.Server.Data["delivers"].Last["dname"]);

            Assert.Equal(1, _repository.SyncPrintNewOrder(_stub.Key, _stub.Secret, "", "P20250101001").Status);
            Assert.Equal(1, _repository.SyncPrintSuccessOrder(_stub.Key, _stub.Secret, "", "P20250101001").Status);
            // A new-print call followed by a success call leaves print_status at 2. The print
            // calls pass an empty type, but the order is read back under storepro.
            Assert.Equal(2, (int)((JObject)_repository.GetOrderDetail(_stub.Key, _stub.Secret, OnlineOrderTypeEnum.storepro, "P20250101001").Data)["print_status"]);
            Assert.Equal(0, _repository.SyncPrintNewOrder(_stub.Key, _stub.Secret, "", "NONE").Status);
        }

        [Fact]
        public void CallsAndVerifyCodes()
        {
            Assert.Equal(new[] { "F20250101003" }, OrderIds(_repository.PollCall(_stub.Key, _stub.Secret)));
            // Closing removes the call from the poll, so the next poll is empty and a second close
            // of the same order is refused.
            Assert.Equal(1, _repository.CloseCall(_stub.Key, _stub.Secret, "F20250101003").Status);
            Assert.Empty(OrderIds(_repository.PollCall(_stub.Key, _stub.Secret)));
            Assert.Equal(0, _repository.CloseCall(_stub.Key, _stub.Secret, "F20250101003").Status);

            var verify = _repository.VerifyCode(_stub.Key, _stub.Secret, "880001");
            Assert.Equal("S20250101002", (string)((JObject)verify.Data)["orderid"]);
            // A verify code works once: the same code is refused on its second use.
            Assert.Equal(0, _repository.VerifyCode(_stub.Key, _stub.Secret, "880001").Status);
        }

        [Fact]
        public void RefundRequestsAreAnsweredOnce()
        {
            // Deserializing into OnlineOrderInfo also checks that diningtype, refundmoney and
            // refundreason map onto its properties.
            var pending = ((JObject)_repository.GetOrderRefund(_stub.Key, _stub.Secret).Data)["list"].ToObject<List<OnlineOrderInfo>>();
            var request = pending.Single(x => x.OrderID == "W20250101002");
            Assert.Equal(new object[] { 2, "24.00", "送餐太慢" }, new object[] { request.DiningType, request.ReFundMoney, request.ReFundReason });

            // An approved refund leaves the pending list, is recorded in the refund log with its
            // amount, and cannot be approved a second time.
            Assert.Equal(1, _repository.RefundMoney(_stub.Key, _stub.Secret, "W20250101002", 1, "").Status);
            Assert.DoesNotContain("W20250101002", OrderIds(_repository.GetOrderRefund(_stub.Key, _stub.Secret)));
            Assert.Equal("24.00", (string)((JObject)_repository.GetRefundlog(_stub.Key, _stub.Secret, "W20250101002").Data)["list"][0]["refundmoney"]);
            Assert.Equal(0, _repository.RefundMoney(_stub.Key, _stub.Secret, "W20250101002", 1, "").Status);

            ((JArray)_stub.Server.Data["orderRefunds"]).Add(new JObject { ["diningtype"] = 1, ["orderid"] = "F20250101001", ["addtime"] = "", ["refundmoney"] = "32.00", ["refundreason"] = "", ["status"] = 0 });
            Assert.Equal(1, _repository.ClosOrderRefund(_stub.Key, _stub.Secret, "F20250101001").Status);
            Assert.DoesNotContain("F20250101001", OrderIds(_repository.GetOrderRefund(_stub.Key, _stub.Secret)));
            Assert.Equal(0, _repository.ClosOrderRefund(_stub.Key, _stub.Secret, "F20250101001").Status);
        }

        #endregion

        #region 本地库

        /// <summary>
        /// Time and AddTime are set apart on purpose. Paging and GetLastOrderTime filter and sort
        /// on different ones of them.
        /// </summary>
        private static OnlineOrderItem Item(string orderId, int time, string addTime, string tel, int paid)
        {
            return new OnlineOrderItem { OrderId = orderId, Time = time, AddTime = addTime, Tel = tel, PaId = paid, TrueName = "顾客" + orderId };
        }

        [Fact]
        public void LocalStoreBatchPagingAndSearch()
        {
            // Insert and update bind @Order_Type/@order_type from Order_type: Mono.Data.Sqlite looks names up case-insensitively
            Assert.Equal(3, _repository.AddOrUpdateOnlineOrderItemBatch(OnlineOrderTypeEnum.retail, new List<OnlineOrderItem>
            {
                Item("L1", 100, "1001", "13800000001", 0), Item("L2", 200, "1003", "13800000002", 1), Item("L3", 300, "1002", "13900000003", 1)
            }));
            var changed = Item("L2", 200, "1004", "999", 1);
            changed.Din_Status = 2;
            // The update path returns 1 for the changed row. The read-back shows it keeps the
            // stored Tel ("999" is dropped) but takes the new Din_Status of 2.
            Assert.Equal(1, _repository.AddOrUpdateOnlineOrderItemBatch(OnlineOrderTypeEnum.retail, new List<OnlineOrderItem> { changed }));
            var l2 = _repository.GetOnlineOrderDetailByOrderId(OnlineOrderTypeEnum.retail, "L2");
            Assert.Equal(new object[] { "13800000002", 2, "retail" }, new object[] { l2.Tel, l2.Din_Status, l2.Order_type });

            l2.Sent = 1;
            Assert.Equal(1, _repository.UpdateOnlineOrderItem(l2));

            var page = NewPage(2, 2);
            // Rows come back by Time, highest first: L3 (300), L2 (200), L1 (100). Page 2 of size
            // 2 therefore holds only L1, and DataCount still counts all 3.
            Assert.Equal(new[] { "L1" }, _repository.GetOnlineOrderItemList(OnlineOrderTypeEnum.retail, page).Select(x => x.OrderId));
            Assert.Equal(3, page.DataCount);
            // The text matches inside Tel: "13900000003" contains "9000", and L2's stored
            // "13800000002" does not. A value of -1 turns off the PaId and Din_Status filters.
            Assert.Equal(new[] { "L3" }, _repository.SearchOrderList(OnlineOrderTypeEnum.retail, "9000", -1, -1, NewPage(1, 10)).Select(x => x.OrderId));
            Assert.Equal(new[] { "L3", "L2" }, _repository.SearchOrderList(OnlineOrderTypeEnum.retail, "", 1, -1, NewPage(1, 10)).Select(x => x.OrderId));
            Assert.Equal(new[] { "L2" }, _repository.SearchOrderList(OnlineOrderTypeEnum.retail, " ", -1, 2, NewPage(1, 10)).Select(x => x.OrderId));

            // 库里同一订单有两行时批量在那一张上出错：整批回滚，报告没有写入
            using (var conn = new Mono.Data.Sqlite.SqliteConnection("Data Source=" + SqliteCommon.DbPath))
            {
                conn.Open();
                // This raw insert goes around the repository, so a duplicate L3 row can exist for
                // the batch to trip on.
                new Mono.Data.Sqlite.SqliteCommand("insert into OnlineOrderItem (OrderId, Order_Type) values ('L3', 'retail')", conn).ExecuteNonQuery();
            }
            // L4 comes before L3 in the batch, so L4 being absent shows that its insert was rolled
            // back, not skipped.
            Assert.Equal(0, _repository.AddOrUpdateOnlineOrderItemBatch(OnlineOrderTypeEnum.retail, new List<OnlineOrderItem> { Item("L4", 400, "1005", "4", 0), Item("L3", 300, "1002", "3", 1) }));
            Assert.Null(_repository.GetOnlineOrderDetailByOrderId(OnlineOrderTypeEnum.retail, "L4"));
        }

        [Fact]
        public void LocalStoreStoreProAndLastOrders()
        {
            _repository.AddOrUpdateOnlineOrderItemBatch(OnlineOrderTypeEnum.retail, new List<OnlineOrderItem>
            {
                Item("L1", 100, "1001", "1", 0), Item("L2", 200, "1003", "2", 0), Item("L3", 300, "1002", "3", 0)
            });
            _repository.AddOrUpdateOnlineOrderItemBatch(OnlineOrderTypeEnum.storepro, new List<OnlineOrderItem> { Item("P1", 50, "2000", "4", 0) });

            // The order type is part of the key: P1, stored as storepro, is invisible when read as
            // retail.
            Assert.Equal("storepro", _repository.GetOnlineOrderDetailByOrderId(OnlineOrderTypeEnum.storepro, "P1").Order_type);
            Assert.Null(_repository.GetOnlineOrderDetailByOrderId(OnlineOrderTypeEnum.retail, "P1"));

            // GetLastOrderTime returns the largest AddTime among rows whose Time is after the
            // start. After 150 it sees L2 (1003) and L3 (1002) and returns 1003. After 250 it sees
            // only L3 and returns 1002. After 300 nothing qualifies and it returns 0, so the start
            // bound is exclusive.
            Assert.Equal(1003, _repository.GetLastOrderTime(OnlineOrderTypeEnum.retail, "150", "400"));
            Assert.Equal(1002, _repository.GetLastOrderTime(OnlineOrderTypeEnum.retail, "250", "400"));
            Assert.Equal(0, _repository.GetLastOrderTime(OnlineOrderTypeEnum.retail, "300", "400"));
            // P1 is returned even though its Time of 50 is the smallest, so Time does not decide
            // which order is last.
            Assert.Equal("P1", _repository.GetLastOrder().OrderId);
            // The lookup spans both types and drops the unknown "X". OrderBy is used because the
            // returned order is not asserted.
            Assert.Equal(new[] { "L1", "L3", "P1" }, _repository.GetOrderList(new List<string> { "L1", "L3", "P1", "X" }).Select(x => x.OrderId).OrderBy(x => x));
        }

        #endregion
    }
}
