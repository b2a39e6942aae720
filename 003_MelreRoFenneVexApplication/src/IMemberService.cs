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
        ResultModel<MemberInfoList> GetMemberList(Page page, string arg2, string keyword);

        /// <summary>
        /// 计算会员折扣
        /// </summary>
        ResultModel<MemberDiscountInfo> MemcComputeDiscount(int memberId, decimal money);

        /// <summary>
        /// 会员消费
        /// </summary>
        bool PayOrder(int memberId, decimal money, decimal arg3, decimal actualPrice, decimal payPrice, decimal arg6, string orderNo, int cardId, string arg9, int arg10, PayTypeEnum payType, string arg12);

        /// <summary>
        /// 打印会员交易小票
        /// </summary>
        void PrintVoucher(MemberTransTypeEnum transType, Dictionary<string, string> data);
    }
}
