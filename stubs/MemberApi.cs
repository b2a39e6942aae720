// 替身：商户平台的会员接口（旧接口 api.cashpoint.example/UserApi/Index/*）：会员列表与详情、支付密码、
// 折扣计算与余额付款、充值与充值规则、授予积分与原因、积分核销、门店卡券与发放。
// 数据在 data.json 的 members 节：list（会员，含 paypwd 支付密码、discount 折扣如 9 即 9 折、
// coupons 已发的券）、rules（充满 money 送 give）、reasons（积分原因）、coupons（可发的券与剩余 num）。
// 应答里的会员不含 paypwd；金额按两位小数。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace MelreRo.FenneVex.Stubs
{
    public partial class StubServer
    {
        private const string MemberPath = "api.cashpoint.example/UserApi/Index/";

        partial void RegisterMember()
        {
            Route(MemberPath + "getMemberList", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                string keyword = Param(p, "keyword");
                string cardId = Param(p, "cardid");
                var rows = Members().Where(m => (string)m["cardnum"] == keyword || (string)m["tel"] == keyword || (string)m["truename"] == keyword)
                    .Where(m => cardId == string.Empty || (string)m["cardid"] == cardId)
                    .Select(PublicMember);
                return Ok(PageOf(rows, p));
            });

            Route(MemberPath + "getUserInfo", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var member = Members().FirstOrDefault(m => (string)m["cardnum"] == Param(p, "cardnum"));
                return member == null ? Fail("会员不存在") : Ok(PublicMember(member));
            });

            Route(MemberPath + "memberPaypwd", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var member = FindMember(p);
                if (member == null) return Fail("会员不存在");
                return (string)member["paypwd"] == Param(p, "paypwd") ? Ok(null) : Fail("支付密码错误");
            });

            Route(MemberPath + "memcOrder", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var member = FindMember(p);
                decimal money;
                if (member == null) return Fail("会员不存在");
                if (!TryMoney(p, "money", out money)) return Fail("金额不正确");
                decimal discount = (decimal)member["discount"];
                return Ok(new JObject
                {
                    ["actualprice"] = Money2(Math.Round(money * discount / 10, 2)),
                    ["discountrate"] = discount.ToString(CultureInfo.InvariantCulture)
                });
            });

            Route(MemberPath + "payOrder", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var member = FindMember(p);
                decimal payPrice;
                if (member == null) return Fail("会员不存在");
                if (!TryMoney(p, "pay_price", out payPrice)) return Fail("金额不正确");
                decimal money = (decimal)member["money"];
                decimal freemoney = (decimal)member["freemoney"];
                if (payPrice > money + freemoney) return Fail("余额不足");
                // 先扣充值余额，不够再扣赠送余额
                decimal fromMoney = Math.Min(money, payPrice);
                member["money"] = money - fromMoney;
                member["freemoney"] = freemoney - (payPrice - fromMoney);
                member["expensecount"] = (int)member["expensecount"] + 1;
                member["lastexpensetime"] = Now();
                return Ok(PublicMember(member));
            });

            Route(MemberPath + "getRuleList", p => !Signed(p) ? Fail("签名错误") : Ok(Data["members"]["rules"]));

            Route(MemberPath + "recharge", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var member = FindMember(p);
                decimal money;
                if (member == null) return Fail("会员不存在");
                if (!TryMoney(p, "money", out money)) return Fail("充值金额不正确");
                decimal give = 0;
                int ruleId = IntParam(p, "ruleid", 0);
                if (ruleId > 0)
                {
                    var rule = ((JArray)Data["members"]["rules"]).FirstOrDefault(r => (int)r["id"] == ruleId);
                    if (rule == null) return Fail("充值规则不存在");
                    if (money < (decimal)rule["money"]) return Fail("充值金额未达到规则要求");
                    give = (decimal)rule["give"];
                }
                member["money"] = (decimal)member["money"] + money;
                member["freemoney"] = (decimal)member["freemoney"] + give;
                return Ok(PublicMember(member));
            });

            Route(MemberPath + "reasons", p => !Signed(p) ? Fail("签名错误") : Ok(Data["members"]["reasons"]));

            Route(MemberPath + "reScore", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var member = FindMember(p);
                int score = IntParam(p, "score", 0);
                if (member == null) return Fail("会员不存在");
                if (score <= 0) return Fail("积分不正确");
                member["avail_score"] = (int)member["avail_score"] + score;
                return Ok(PublicMember(member));
            });

            Route(MemberPath + "delscore", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var member = FindMember(p);
                int score = IntParam(p, "score", 0);
                if (member == null) return Fail("会员不存在");
                if (score <= 0) return Fail("积分不正确");
                if (score > (int)member["avail_score"]) return Fail("积分不足");
                member["avail_score"] = (int)member["avail_score"] - score;
                return Ok(PublicMember(member));
            });

            Route(MemberPath + "platPassList", p => !Signed(p) ? Fail("签名错误") : Ok(Data["members"]["coupons"]));

            Route(MemberPath + "sendPlatPass", p =>
            {
                if (!Signed(p)) return Fail("签名错误");
                var member = FindMember(p);
                if (member == null) return Fail("会员不存在");
                var coupon = ((JArray)Data["members"]["coupons"]).FirstOrDefault(c => (int)c["id"] == IntParam(p, "passid", 0));
                if (coupon == null) return Fail("卡券不存在");
                if ((int)coupon["num"] <= 0) return Fail("卡券已发完");
                coupon["num"] = (int)coupon["num"] - 1;
                ((JArray)member["coupons"]).Add(new JObject { ["id"] = coupon["id"], ["title"] = coupon["title"], ["sendtime"] = Now() });
                return Ok(PublicMember(member));
            });
        }

        private IEnumerable<JObject> Members()
        {
            return ((JArray)Data["members"]["list"]).Cast<JObject>();
        }

        private JObject FindMember(Dictionary<string, string> p)
        {
            int id = IntParam(p, "id", 0);
            return Members().FirstOrDefault(m => (int)m["id"] == id);
        }

        /// <summary>
        /// 应答用的会员：去掉支付密码
        /// </summary>
        private static JObject PublicMember(JObject member)
        {
            var copy = (JObject)member.DeepClone();
            copy.Remove("paypwd");
            return copy;
        }

        /// <summary>
        /// 大于 0 的金额
        /// </summary>
        private static bool TryMoney(Dictionary<string, string> p, string name, out decimal money)
        {
            return decimal.TryParse(Param(p, name), NumberStyles.Number, CultureInfo.InvariantCulture, out money) && money > 0;
        }

        private static string Money2(decimal money)
        {
            return money.ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
