// 替身：商户平台的线上订单接口（旧接口 api.cashpoint.example/UserApi/Order/*、/UserApi/Index/ajaxGetRefundlog、
// /UserApi/Index/refundMoney）和服务器时间 /Home/Index/getTime。数据在 data.json 的
// shopTypes、onlineOrders、orderRefunds、refundLogs、orderCalls、verifyCodes、delivers 节。
// 订单类型用服务器名（店铺专业版是 "storepro2"）；时间是 Unix 秒。
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace MelreRo.FenneVex.Stubs
{
    public partial class StubServer
    {
        private const string OldHost = "api.cashpoint.example";

        partial void RegisterOnlineOrder()
        {
            Route(OldHost + "/Home/Index/getTime", p => Ok(Now()));

            Route(OldHost + "/UserApi/Order/getShopType", p => !Signed(p) ? Fail("签名错误") : Ok(Data["shopTypes"]));

            Route(OldHost + "/UserApi/Order/getOrderList", p => !Signed(p) ? Fail("签名错误") : Ok(PageOf(FindOrders(p, true), p)));

            Route(OldHost + "/UserApi/Order/syncOrder", p => !Signed(p) ? Fail("签名错误") : Ok(PageOf(FindOrders(p, true), p)));

            Route(OldHost + "/UserApi/Order/syncOrderAll", p => !Signed(p) ? Fail("签名错误") : Ok(PageOf(FindOrders(p, false), p)));

            Route(OldHost + "/UserApi/Order/getOrderDetail", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var order = FindOrder(Param(p, "orderid"), Param(p, "order_type"));
                return order == null ? Fail("订单不存在") : Ok(order);
            });

            Route(OldHost + "/UserApi/Order/updateOrder", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var order = FindOrder(Param(p, "orderid"), Param(p, "order_type"));
                if (order == null) return Fail("订单不存在");
                foreach (string name in new[] { "tableid", "din_status", "paid", "sent", "shipcompany" })
                {
                    order[name] = IntParam(p, name, 0);
                }
                foreach (string name in new[] { "logistics", "logisticsid", "trackno" })
                {
                    order[name] = Param(p, name);
                }
                // 改过的订单算作新的，增量同步（addtime 之后）能取到
                order["addtime"] = Now().ToString();
                return Ok(order);
            });

            Route(OldHost + "/UserApi/Order/addDeliver", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                if (Param(p, "dname") == string.Empty) return Fail("配送员姓名不能为空");
                var delivers = (JArray)Data["delivers"];
                var deliver = new JObject { ["id"] = delivers.Count + 1, ["order_type"] = Param(p, "order_type"), ["dname"] = Param(p, "dname"), ["dtel"] = Param(p, "dtel") };
                delivers.Add(deliver);
                return Ok(deliver);
            });

            // order_status 1 = 新订单已收到，2 = 已打印
            Route(OldHost + "/UserApi/Order/printOrder", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var order = FindOrder(Param(p, "orderid"), null);
                if (order == null) return Fail("订单不存在");
                order["print_status"] = IntParam(p, "order_status", 0);
                return Ok(order);
            });

            Route(OldHost + "/UserApi/Order/pollCall", p => !Signed(p) ? Fail("签名错误")
                : Ok(PageOf(Data["orderCalls"].Where(x => (int)x["status"] == 0), p)));

            Route(OldHost + "/UserApi/Order/closeCall", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var calls = Data["orderCalls"].Where(x => (int)x["status"] == 0 && (string)x["orderid"] == Param(p, "orderid")).ToList();
                if (calls.Count == 0) return Fail("没有该订单的呼叫");
                calls.ForEach(x => x["status"] = 1);
                return Ok(null);
            });

            Route(OldHost + "/UserApi/Order/verify_code", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var code = Data["verifyCodes"].FirstOrDefault(x => (string)x["code"] == Param(p, "code"));
                if (code == null) return Fail("核销码不存在");
                if ((int)code["used"] == 1) return Fail("核销码已使用");
                code["used"] = 1;
                return Ok(FindOrder((string)code["orderid"], null));
            });

            // 新的待处理买家退款申请（status 0）：每条只交出一次（记下 handed），之后加的在下次轮询交出
            Route(OldHost + "/UserApi/Order/getOrderRefund", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var refunds = Data["orderRefunds"].Where(x => (int)x["status"] == 0 && x["handed"] == null).ToList();
                refunds.ForEach(x => x["handed"] = 1);
                return Ok(PageOf(refunds, p));
            });

            Route(OldHost + "/UserApi/Index/ajaxGetRefundlog", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                if (FindOrder(Param(p, "orderid"), null) == null) return Fail("订单不存在");
                return Ok(PageOf(Data["refundLogs"].Where(x => (string)x["orderid"] == Param(p, "orderid")), p));
            });

            // oid 是订单号；status 1 同意退款，0 拒绝（failurereason 为拒绝理由）
            Route(OldHost + "/UserApi/Index/refundMoney", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var refund = PendingRefund(Param(p, "oid"));
                if (refund == null) return Fail("没有待处理的退款申请");
                bool agree = Param(p, "status") == "1";
                refund["status"] = agree ? 1 : 2;
                ((JArray)Data["refundLogs"]).Add(new JObject
                {
                    ["orderid"] = refund["orderid"],
                    ["refundmoney"] = refund["refundmoney"],
                    ["status"] = refund["status"],
                    ["reason"] = agree ? refund["refundreason"] : Param(p, "failurereason"),
                    ["refundtime"] = Now().ToString()
                });
                return Ok(refund);
            });

            // 关闭退款申请（不退款，不再提醒）
            Route(OldHost + "/UserApi/Order/closOrderRefund", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var refund = PendingRefund(Param(p, "orderid"));
                if (refund == null) return Fail("没有待处理的退款申请");
                refund["status"] = 3;
                return Ok(refund);
            });
        }

        private JToken PendingRefund(string orderId)
        {
            return Data["orderRefunds"].FirstOrDefault(x => (int)x["status"] == 0 && (string)x["orderid"] == orderId);
        }

        /// <summary>
        /// 按订单号（和类型，给了的话）找订单
        /// </summary>
        private JToken FindOrder(string orderId, string orderType)
        {
            return Data["onlineOrders"].FirstOrDefault(x => (string)x["orderid"] == orderId
                && (string.IsNullOrEmpty(orderType) || (string)x["order_type"] == orderType));
        }

        /// <summary>
        /// 订单筛选，新的在前（按 time）：order_type（byType 时）、starttime/endtime（Unix 秒，含边界，按 time）、
        /// addtime（只要 addtime 更新的）、keyword（订单号、姓名、电话包含）；空参数不筛
        /// </summary>
        private IEnumerable<JToken> FindOrders(Dictionary<string, string> p, bool byType)
        {
            var orders = Data["onlineOrders"].AsEnumerable();
            if (byType)
            {
                orders = orders.Where(x => (string)x["order_type"] == Param(p, "order_type"));
            }
            int value;
            if (int.TryParse(Param(p, "starttime"), out value))
            {
                int start = value;
                orders = orders.Where(x => (int)x["time"] >= start);
            }
            if (int.TryParse(Param(p, "endtime"), out value))
            {
                int end = value;
                orders = orders.Where(x => (int)x["time"] <= end);
            }
            if (int.TryParse(Param(p, "addtime"), out value))
            {
                int add = value;
                orders = orders.Where(x => int.Parse((string)x["addtime"]) > add);
            }
            string keyword = Param(p, "keyword");
            if (keyword != string.Empty)
            {
                orders = orders.Where(x => new[] { "orderid", "truename", "tel" }.Any(n => ((string)x[n]).Contains(keyword)));
            }
            return orders.OrderByDescending(x => (int)x["time"]);
        }
    }
}
