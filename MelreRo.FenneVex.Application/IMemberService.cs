using System.Collections.Generic;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;

namespace MelreRo.FenneVex.Application
{
    /// <summary>
    /// 会员服务
    /// </summary>
    public interface IMemberService
    {
        /// <summary>
        /// 会员详情
        /// </summary>
        ResultModel<MemberInfo> GetMemberDetail(string cardNum);

        /// <summary>
        /// 会员列表，keyword 为卡号/手机号/姓名
        /// </summary>
        ResultModel<MemberInfoList> GetMemberList(Page page, string cardId, string keyword);

        /// <summary>
        /// 计算会员折扣
        /// </summary>
        ResultModel<MemberDiscountInfo> MemcComputeDiscount(int memberId, decimal money);

        /// <summary>
        /// 会员消费
        /// </summary>
        bool PayOrder(int memberId, decimal money, decimal scoreMoney, decimal actualPrice, decimal payPrice, decimal couponMoney, string orderNo, int cardId, string couponId, int score, PayTypeEnum payType, string remark);

        /// <summary>
        /// 打印会员交易小票
        /// </summary>
        void PrintVoucher(MemberTransTypeEnum transType, Dictionary<string, string> data);

        /// <summary>
        /// 验证会员支付密码
        /// </summary>
        ResultModel<string> CheckPayPassword(int memberId, string password);

        /// <summary>
        /// 充值规则
        /// </summary>
        ResultModel<List<MemberRechargeRule>> GetRuleList();

        /// <summary>
        /// 会员充值，ruleId 为 0 时不用规则
        /// </summary>
        ResultModel<string> Recharge(int memberId, decimal money, int ruleId);

        /// <summary>
        /// 授予积分的原因
        /// </summary>
        ResultModel<List<string>> GetReasons();

        /// <summary>
        /// 授予积分
        /// </summary>
        ResultModel<string> ReScore(int memberId, int score, string reason);

        /// <summary>
        /// 积分核销
        /// </summary>
        ResultModel<string> DelScore(int memberId, int score);

        /// <summary>
        /// 门店可发放的卡券
        /// </summary>
        ResultModel<List<MemberCouponInfo>> GetCouponList();

        /// <summary>
        /// 给会员发放一张卡券
        /// </summary>
        ResultModel<string> SendCoupon(int memberId, int couponId);
    }
}
