// 替身：商户平台的收银接口——条码/二维码下单（新接口 api2.cashpoint.example/payapi/pay/barcode|qrcode，
// method 如 "pay.alipay.barcode"）、订单状态/详情/撤销/全部订单/退款记录（旧接口 /PayApi/OfflinePay/*）、
// 现金收款与退款（/payapi/cash/pay_order|refund_order）、支付退款（/payapi/pay/refund_order）、
// 商户汇总与时间段汇总（/bsapi/merchant/mer_summary|summary_list）、结算（/PayApi/OfflinePay/getSummaryLog）、
// 店员登录（/bsapi/merchant/staff_login）、开票开关（/UserApi/Index/getBills）、支付通道开关
// （/bsapi/merchant/mer_service）、门店信息（/PayApi/OfflinePay/getShopInfo），以及顾客手机付二维码订单的
// 替身专用调用 POST api2.cashpoint.example/stub/customer-pay?orderid=…（可带 buyer=付款账号）。
// 数据在 data.json 的 payments（订单）、staff（店员：login_name、password、uid、job、rule_id、rule_list、bills）、
// shop（设备名与门店开关）、payChannels（通道开关，值为 "0"/"1"）、settlements（结算记录）节。
// 规则：付款码是 18 位数字，前两位 25–30 支付宝、10–15 微信、31 百度钱包、51 翼支付，且须与 method 的钱包一致；
// 条码订单金额不超过 1000 时当即付款，超过时要顾客在手机上输密码；二维码订单和这样的条码订单只由 customer-pay 付款；
// 未付款的订单可撤销（paystatus 2）；退款不能超过剩余实收（pri_paymoney），要带授权店员登录得到的 mid
// （商户号，即商户 key）；paytype 1 条码、0 二维码、2 现金；汇总只算已付款订单（撤销金额算已撤销订单），本班 = 还没结算过的订单。
// 金额两位小数，时间是 Unix 秒。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace MelreRo.FenneVex.Stubs
{
    public partial class StubServer
    {
        private const string PayHost = "api2.cashpoint.example";
        private const string OfflinePayPath = "api.cashpoint.example/PayApi/OfflinePay/";

        partial void RegisterPay()
        {
            #region 下单

            Route(PayHost + "/payapi/pay/barcode", p => !Signed(p) ? NewFail("签名错误") : CreatePayOrder(p, "barcode"));

            Route(PayHost + "/payapi/pay/qrcode", p => !Signed(p) ? NewFail("签名错误") : CreatePayOrder(p, "qrcode"));

            Route(PayHost + "/stub/customer-pay", p =>
            {
                var order = FindPayment(Param(p, "orderid"));
                if (order == null || (int)order["paytype"] == 2) return NewFail("订单不存在");
                if ((int)order["paystatus"] != 0) return NewFail((int)order["paystatus"] == 1 ? "订单已付款" : "订单已撤销");
                order["paystatus"] = 1;
                order["paytime"] = Now();
                order["buyer_account"] = Param(p, "buyer") == string.Empty ? "顾客" : Param(p, "buyer");
                return NewOk(new JObject { ["orderid"] = order["orderid"] });
            });

            Route(PayHost + "/payapi/cash/pay_order", p =>
            {
                if (!Signed(p)) return NewFail("签名错误");
                if (Param(p, "method") != "pay.order") return NewFail("method错误");
                decimal money;
                if (!TryMoney(Param(p, "money"), out money)) return NewFail("金额错误");
                var order = NewPayment("pay.order", string.Empty, "cash", 2, money, p);
                order["paystatus"] = 1;
                order["paytime"] = order["addtime"];
                order["buyer_account"] = "现金支付";
                order["remarks"] = Param(p, "remark");
                return NewOk(new JObject
                {
                    ["orderid"] = order["orderid"],
                    ["company"] = order["company"],
                    ["nickname"] = order["nickname"],
                    ["shopname"] = order["shopname"],
                    ["paytime"] = ((int)order["paytime"]).ToString(),
                    ["pri_paymoney"] = ((decimal)order["pri_paymoney"]).ToString("F2", CultureInfo.InvariantCulture)
                });
            });

            #endregion

            #region 订单

            Route(OfflinePayPath + "getOrderStatus", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var order = FindPayment(Param(p, "orderid"));
                if (order == null) return Fail("订单不存在");
                var status = new JObject();
                foreach (string name in new[] { "orderid", "buyer_account", "paystatus", "paytime", "pri_paymoney", "is_refund", "coupondiscount", "storediscount", "dis_name", "totalmoney" })
                {
                    status[name] = order[name];
                }
                return Ok(status);
            });

            Route(OfflinePayPath + "getOrderDetails", p => !Signed(p) ? Fail("签名错误") : OrderAnswer(p));

            Route(OfflinePayPath + "getOrderListByOrderid", p => !Signed(p) ? Fail("签名错误") : OrderAnswer(p));

            Route(OfflinePayPath + "cancel", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var order = FindPayment(Param(p, "orderid"));
                if (order == null) return Fail("订单不存在");
                if ((int)order["paystatus"] != 0) return Fail((int)order["paystatus"] == 1 ? "订单已付款，不能撤销" : "订单已撤销");
                order["paystatus"] = 2;
                order["refundtime"] = Now(); // 撤销单的撤销时间读 refundtime
                return Ok(PublicPayment(order));
            });

            Route(OfflinePayPath + "getOrderList", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                int start = IntParam(p, "starttime", 0);
                int end = IntParam(p, "endtime", int.MaxValue);
                var rows = Payments().Select((o, i) => new { o, i })
                    .Where(x => (int)x.o["addtime"] >= start && (int)x.o["addtime"] <= end)
                    .OrderByDescending(x => (int)x.o["addtime"]).ThenByDescending(x => x.i)
                    .Select(x => (JToken)PublicPayment(x.o));
                return Ok(PageOf(rows, p));
            });

            Route(OfflinePayPath + "getRefundLog", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var order = FindPayment(Param(p, "orderid"));
                return order == null ? Fail("订单不存在") : Ok(new JObject { ["list"] = order["refunds"] });
            });

            #endregion

            #region 退款

            Route(PayHost + "/payapi/cash/refund_order", p =>
            {
                if (!Signed(p)) return NewFail("签名错误");
                var order = FindPayment(Param(p, "orderid"));
                if (order == null || (string)order["payment"] != "cash") return NewFail("现金订单不存在");
                if (Param(p, "method") != "refund.order") return NewFail("method错误");
                return Refund(order, p);
            });

            Route(PayHost + "/payapi/pay/refund_order", p =>
            {
                if (!Signed(p)) return NewFail("签名错误");
                var order = FindPayment(Param(p, "orderid"));
                if (order == null || (string)order["payment"] == "cash") return NewFail("订单不存在");
                // "<bank>.<payment>.refund_order"：钱包须是订单的钱包，通道（有时）须是订单的通道
                string[] method = Param(p, "method").Split('.');
                if (method.Length != 3 || method[2] != "refund_order" || method[1] != (string)order["payment"]
                    || (method[0] != string.Empty && method[0] != (string)order["bank_type"]))
                {
                    return NewFail("method错误");
                }
                return Refund(order, p);
            });

            #endregion

            #region 汇总与结算

            Route(PayHost + "/bsapi/merchant/mer_summary", p =>
            {
                if (!Signed(p)) return NewFail("签名错误");
                if (Param(p, "method") != "mer.summary") return NewFail("method错误");
                if (Param(p, "starttime") == string.Empty && Param(p, "endtime") == string.Empty)
                {
                    return NewOk(Totals(ShiftPayments()));
                }
                int start, end;
                if (!int.TryParse(Param(p, "starttime"), out start) || !int.TryParse(Param(p, "endtime"), out end)) return NewFail("时间错误");
                return NewOk(Totals(Payments().Where(o => (int)o["addtime"] >= start && (int)o["addtime"] <= end)));
            });

            Route(PayHost + "/bsapi/merchant/summary_list", p =>
            {
                if (!Signed(p)) return NewFail("签名错误");
                int start, end;
                if (!int.TryParse(Param(p, "starttime"), out start) || !int.TryParse(Param(p, "endtime"), out end)) return NewFail("时间错误");
                var totals = Totals(Payments().Where(o => (int)o["addtime"] >= start && (int)o["addtime"] <= end));
                totals["starttime"] = start;
                totals["endtime"] = end;
                return NewOk(totals);
            });

            // clear=1 结算本班：本班订单记为已结算，下一班从零开始
            Route(OfflinePayPath + "getSummaryLog", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var shift = ShiftPayments().ToList();
                var totals = Totals(shift);
                if (Param(p, "clear") == "1")
                {
                    shift.ForEach(o => o["settled"] = 1);
                    var log = (JObject)totals.DeepClone();
                    log["time"] = Now();
                    log["guid"] = Param(p, "guid");
                    ((JArray)Data["settlements"]).Add(log);
                }
                return Ok(totals);
            });

            #endregion

            #region 店员、门店、通道

            Route(PayHost + "/bsapi/merchant/staff_login", p =>
            {
                if (!Signed(p)) return NewFail("签名错误");
                var staff = Data["staff"].FirstOrDefault(s => (string)s["login_name"] == Param(p, "login_name") && (string)s["password"] == Param(p, "password"));
                if (staff == null) return NewFail("账号或密码错误");
                return NewOk(new JObject
                {
                    ["mid"] = Data["merchant"]["key"],
                    ["uid"] = staff["uid"],
                    ["job"] = staff["job"],
                    ["rule_id"] = staff["rule_id"],
                    ["login_name"] = staff["login_name"],
                    ["rule_list"] = staff["rule_list"]
                });
            });

            Route("api.cashpoint.example/UserApi/Index/getBills", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var staff = Data["staff"].FirstOrDefault(s => ((int)s["uid"]).ToString() == Param(p, "uid"));
                return staff == null ? Fail("店员不存在") : Ok((int)staff["bills"] == 1);
            });

            Route(OfflinePayPath + "getShopInfo", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var shop = (JObject)Data["shop"].DeepClone();
                shop["company"] = Data["merchant"]["company"];
                shop["shopname"] = Data["merchant"]["shopname"];
                shop["nickname"] = Data["merchant"]["nickname"];
                return Ok(shop);
            });

            Route(PayHost + "/bsapi/merchant/mer_service", p => !Signed(p) ? NewFail("签名错误") : NewOk(Data["payChannels"]));

            #endregion
        }

        #region 订单帮助

        private IEnumerable<JObject> Payments()
        {
            return Data["payments"].Cast<JObject>();
        }

        private IEnumerable<JObject> ShiftPayments()
        {
            return Payments().Where(o => (int)o["settled"] == 0);
        }

        private JObject FindPayment(string orderId)
        {
            return Payments().FirstOrDefault(o => (string)o["orderid"] == orderId);
        }

        /// <summary>
        /// 应答里的订单：去掉替身内部的字段
        /// </summary>
        private static JObject PublicPayment(JObject order)
        {
            var result = (JObject)order.DeepClone();
            result.Remove("refunds");
            result.Remove("settled");
            return result;
        }

        private JObject OrderAnswer(Dictionary<string, string> p)
        {
            var order = FindPayment(Param(p, "orderid"));
            return order == null ? Fail("订单不存在") : Ok(PublicPayment(order));
        }

        private static bool TryMoney(string text, out decimal money)
        {
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out money) && money > 0 && Math.Round(money, 2) == money;
        }

        /// <summary>
        /// 新建一条订单记录（未付款），订单号 = 时间 + 序号
        /// </summary>
        private JObject NewPayment(string method, string bankType, string payment, int payType, decimal money, Dictionary<string, string> p)
        {
            var payments = (JArray)Data["payments"];
            string orderId = DateTime.Now.ToString("yyyyMMddHHmmss") + (payments.Count + 1).ToString("D4");
            var order = new JObject
            {
                ["orderid"] = orderId,
                ["method"] = method,
                ["bank_type"] = bankType,
                ["payment"] = payment,
                ["paytype"] = payType,
                ["paystatus"] = 0,
                ["paymoney"] = money,
                ["totalmoney"] = money,
                ["coupondiscount"] = 0m,
                ["storediscount"] = 0m,
                ["dis_name"] = string.Empty,
                ["pri_paymoney"] = money,
                ["refundmoney"] = 0m,
                ["refundnum"] = 0,
                ["is_refund"] = 0,
                ["refundtime"] = 0,
                ["reason"] = string.Empty,
                ["buyer_account"] = string.Empty,
                ["addtime"] = Now(),
                ["paytime"] = 0,
                ["tradeno"] = payType == 2 ? string.Empty : "T" + orderId,
                ["qr_code"] = string.Empty,
                ["remarks"] = string.Empty,
                ["goods_detail"] = Param(p, "goods_detail"),
                ["guid"] = Param(p, "guid"),
                ["company"] = Data["merchant"]["company"],
                ["nickname"] = Data["merchant"]["nickname"],
                ["shopname"] = Data["merchant"]["shopname"],
                ["settled"] = 0,
                ["refunds"] = new JArray()
            };
            payments.Add(order);
            return order;
        }

        /// <summary>
        /// 条码（kind "barcode"）或二维码（"qrcode"）下单，method 为 "&lt;bank&gt;.&lt;payment&gt;.&lt;kind&gt;"
        /// </summary>
        private JObject CreatePayOrder(Dictionary<string, string> p, string kind)
        {
            string[] method = Param(p, "method").Split('.');
            if (method.Length != 3 || method[2] != kind || !new[] { "alipay", "wxpay", "bdpay", "best" }.Contains(method[1]))
            {
                return NewFail("method错误");
            }
            string bank = method[0], payment = method[1];
            var channels = Data["payChannels"];
            if ((string)(channels[bank + "_" + payment] ?? channels[bank + "." + payment]) != "1")
            {
                return NewFail("商户未开通该支付通道");
            }
            decimal money;
            if (!TryMoney(Param(p, "money"), out money)) return NewFail("金额错误");
            string code = Param(p, "dynamic_id");
            if (kind == "barcode" && (!Regex.IsMatch(code, "^[0-9]{18}$") || WalletOfCode(code) != payment))
            {
                return NewFail("付款码无效，请重新扫描");
            }
            var order = NewPayment(Param(p, "method"), bank, payment, kind == "barcode" ? 1 : 0, money, p);
            if (kind == "barcode")
            {
                order["buyer_account"] = code.Substring(0, 4) + "****" + code.Substring(14);
                if (money <= 1000)
                {
                    order["paystatus"] = 1;
                    order["paytime"] = order["addtime"];
                }
            }
            else
            {
                order["qr_code"] = string.Format("https://qr.cashpoint.example/{0}/{1}", payment, order["orderid"]);
            }
            return NewOk(PublicPayment(order));
        }

        /// <summary>
        /// 付款码前两位对应的钱包，认不出时为空
        /// </summary>
        private static string WalletOfCode(string code)
        {
            int prefix = int.Parse(code.Substring(0, 2));
            if (prefix >= 25 && prefix <= 30) return "alipay";
            if (prefix >= 10 && prefix <= 15) return "wxpay";
            if (prefix == 31) return "bdpay";
            if (prefix == 51) return "best";
            return string.Empty;
        }

        /// <summary>
        /// 退款：须是已付款订单、带本商户的授权 mid，金额不超过剩余实收
        /// </summary>
        private JObject Refund(JObject order, Dictionary<string, string> p)
        {
            if (Param(p, "mid") != (string)Data["merchant"]["key"]) return NewFail("无权限退款");
            if ((int)order["paystatus"] != 1) return NewFail("订单未付款，不能退款");
            decimal money;
            if (!TryMoney(Param(p, "refund_money"), out money)) return NewFail("退款金额错误");
            decimal left = (decimal)order["pri_paymoney"];
            if (money > left) return NewFail(string.Format("退款金额超过可退金额{0}", left.ToString("F2", CultureInfo.InvariantCulture)));
            int now = Now();
            order["pri_paymoney"] = left - money;
            order["refundmoney"] = (decimal)order["refundmoney"] + money;
            order["refundnum"] = (int)order["refundnum"] + 1;
            order["is_refund"] = 1;
            order["refundtime"] = now;
            order["reason"] = Param(p, "reason");
            ((JArray)order["refunds"]).Add(new JObject { ["refundtime"] = now, ["refundmoney"] = money, ["reason"] = Param(p, "reason"), ["mid"] = Param(p, "mid") });
            return NewOk(new JObject
            {
                ["orderid"] = order["orderid"],
                ["is_refund"] = 1,
                ["refundmoney"] = money,
                ["refundtime"] = now,
                ["pri_paymoney"] = order["pri_paymoney"]
            });
        }

        /// <summary>
        /// 合计：已付款的笔数、订单金额、剩余实收、退款金额，已撤销订单的金额
        /// </summary>
        private static JObject Totals(IEnumerable<JObject> orders)
        {
            var list = orders.ToList();
            var paid = list.Where(o => (int)o["paystatus"] == 1).ToList();
            return new JObject
            {
                ["total_paid_count"] = paid.Count,
                ["total_paymoney"] = paid.Sum(o => (decimal)o["paymoney"]),
                ["total_pri_paymoney"] = paid.Sum(o => (decimal)o["pri_paymoney"]),
                ["total_refund_money"] = paid.Sum(o => (decimal)o["refundmoney"]),
                ["total_cancel_money"] = list.Where(o => (int)o["paystatus"] == 2).Sum(o => (decimal)o["paymoney"])
            };
        }

        #endregion
    }
}
