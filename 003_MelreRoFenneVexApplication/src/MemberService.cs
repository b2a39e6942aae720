using System;
using System.Collections.Generic;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;

namespace MelreRo.FenneVex.Application
{
    /// <summary>
    /// 会员服务
    /// </summary>
    public class MemberService : IMemberService
    {
        private ICommonResultRepository _commonResultRepository;

        public MemberService(ICommonResultRepository commonResultRepository)
        {
            _commonResultRepository = commonResultRepository;
        }

        public ResultModel<MemberInfo> GetMemberDetail(string cardNum)
        {
            throw new NotImplementedException();
        }

        public ResultModel<MemberInfoList> GetMemberList(Page page, string arg2, string keyword)
        {
            throw new NotImplementedException();
        }

        public ResultModel<MemberDiscountInfo> MemcComputeDiscount(int memberId, decimal money)
        {
            throw new NotImplementedException();
        }

        public bool PayOrder(int memberId, decimal money, decimal arg3, decimal actualPrice, decimal payPrice, decimal arg6, string orderNo, int cardId, string arg9, int arg10, PayTypeEnum payType, string arg12)
        {
            throw new NotImplementedException();
        }

        public void PrintVoucher(MemberTransTypeEnum transType, Dictionary<string, string> data)
        {
            throw new NotImplementedException();
        }
    }
}
