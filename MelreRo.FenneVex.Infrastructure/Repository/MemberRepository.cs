/*
 * Wraps member calls to the server: member lookup, discount and balance payment, top-up, points
 * and coupons. Each method takes a fresh signed dictionary from the shared helper, adds its fields
 * under the server's names and posts it. It returns the helper's ResponseModel, with network
 * failures as Status -1. Amounts are sent as decimal.ToString() text and ids as int text. The
 * class keeps no state except the helper, so calls do not depend on one another.
 */
using System.Collections.Generic;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Config;

namespace MelreRo.FenneVex.Infrastructure.Repository
{
    /// <summary>
    /// 会员相关请求（旧接口 /UserApi/Index/*）
    /// </summary>
    public class MemberRepository
    {
        private ICommonResultRepository _commonResultRepository;

        public MemberRepository(ICommonResultRepository commonResultRepository)
        {
            _commonResultRepository = commonResultRepository;
        }

        #region 会员信息

        /// <summary>
        /// 会员列表，keyword 为完整的卡号/手机号/姓名
        /// </summary>
        public ResponseModel GetMemberList(string key, string secretKey, Page page, string cardId, string keyword)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            // Page fields are added right after the signed ones. GetPageDic returns the same
            // dictionary, so the reassignment keeps the same instance and cardid and keyword still
            // land in it.
            dic = _commonResultRepository.GetPageDic(page, dic);
            dic.Add("cardid", cardId);
            // A null cardId or keyword is still added, and it is sent as an empty value.
            dic.Add("keyword", keyword);
            return _commonResultRepository.Request(ServerUrlConfig.GetMemberListUrl, dic, true);
        }

        /// <summary>
        /// 会员详情
        /// </summary>
        public ResponseModel GetMemberDetail(string key, string secretKey, string cardNum)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("cardnum", cardNum);
            // The card number is sent as cardnum, unlike the numeric id used by the payment and
            // points calls.
            return _commonResultRepository.Request(ServerUrlConfig.GetUserInfoUrl, dic, true);
        }

        /// <summary>
        /// 验证会员支付密码
        /// </summary>
        public ResponseModel CheckPayPassword(string key, string secretKey, int memberId, string password)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("id", memberId.ToString());
            // The password is sent as a field in the POST body and escaped like any other value.
            dic.Add("paypwd", password);
            return _commonResultRepository.Request(ServerUrlConfig.GetMemberPaypwdUrl, dic, true);
        }

        #endregion

        #region 消费

        /// <summary>
        /// 按会员折扣计算应付金额
        /// </summary>
        public ResponseModel MemcOrder(string key, string secretKey, int memberId, decimal money)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("id", memberId.ToString());
            // decimal.ToString() uses the current culture and keeps the value's scale, so 12.50m
            // goes as "12.50" where the decimal separator is a dot.
            dic.Add("money", money.ToString());
            return _commonResultRepository.Request(ServerUrlConfig.GetMemcOrderUrl, dic, true);
        }

        /// <summary>
        /// 会员余额付款
        /// </summary>
        public ResponseModel PayOrder(string key, string secretKey, int memberId, decimal money, decimal scoreMoney,
            decimal actualPrice, decimal payPrice, decimal couponMoney, string orderNo, int cardId, string couponId,
            int score, int payType, string remark)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            // Twelve fields follow the signed ones. Amounts are formatted as in MemcOrder, so a
            // payment of 30m with 5m coupon money goes as money=30 and coupon_money=5.
            dic.Add("id", memberId.ToString());
            dic.Add("money", money.ToString());
            dic.Add("score_money", scoreMoney.ToString());
            dic.Add("actual_price", actualPrice.ToString());
            dic.Add("pay_price", payPrice.ToString());
            dic.Add("coupon_money", couponMoney.ToString());
            dic.Add("ordersn", orderNo);
            dic.Add("cardid", cardId.ToString());
            // A null couponId is sent as an empty value.
            dic.Add("couponid", couponId);
            dic.Add("score", score.ToString());
            dic.Add("paytype", payType.ToString());
            dic.Add("remark", remark);
            return _commonResultRepository.Request(ServerUrlConfig.GetPayOrderUrl, dic, true);
        }

        #endregion

        #region 充值

        /// <summary>
        /// 充值规则
        /// </summary>
        public ResponseModel GetRuleList(string key, string secretKey)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            // Only the key, timestamp and sign fields are sent.
            return _commonResultRepository.Request(ServerUrlConfig.GetRuleListUrl, dic, true);
        }

        /// <summary>
        /// 会员充值，ruleId 为 0 时不用规则
        /// </summary>
        public ResponseModel Recharge(string key, string secretKey, int memberId, decimal money, int ruleId)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("id", memberId.ToString());
            dic.Add("money", money.ToString());
            // ruleId is sent as its text, so the no-rule case goes as ruleid=0.
            dic.Add("ruleid", ruleId.ToString());
            return _commonResultRepository.Request(ServerUrlConfig.GetRechargeUrl, dic, true);
        }

        #endregion

        #region 积分

        /// <summary>
        /// 授予积分的原因
        /// </summary>
        public ResponseModel GetReasons(string key, string secretKey)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            return _commonResultRepository.Request(ServerUrlConfig.GetReasonsUrl, dic, true);
        }

        /// <summary>
        /// 授予积分
        /// </summary>
        public ResponseModel ReScore(string key, string secretKey, int memberId, int score, string reason)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("id", memberId.ToString());
            // score is sent as given; a negative value is not checked here.
            dic.Add("score", score.ToString());
            dic.Add("reason", reason);
            return _commonResultRepository.Request(ServerUrlConfig.GetReScoreUrl, dic, true);
        }

        /// <summary>
        /// 积分核销
        /// </summary>
        public ResponseModel DelScore(string key, string secretKey, int memberId, int score)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("id", memberId.ToString());
            dic.Add("score", score.ToString());
            // Posts to MemberDelscore with the same id and score fields as ReScore, but without a
            // reason.
            return _commonResultRepository.Request(ServerUrlConfig.MemberDelscore, dic, true);
        }

        #endregion

        #region 卡券

        /// <summary>
        /// 门店可发放的卡券
        /// </summary>
        public ResponseModel GetPlatPassList(string key, string secretKey)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            // Like GetRuleList and GetReasons, this call carries only the signed fields.
            return _commonResultRepository.Request(ServerUrlConfig.GetPlatPassUrl, dic, true);
        }

        /// <summary>
        /// 给会员发放一张卡券
        /// </summary>
        public ResponseModel SendPlatPass(string key, string secretKey, int memberId, int passId)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("id", memberId.ToString());
            // Each call sends one pass id, so sending several coupons takes several calls.
            dic.Add("passid", passId.ToString());
            return _commonResultRepository.Request(ServerUrlConfig.GetSendPlatPassUrl, dic, true);
        }

        #endregion
    }
}
