/*
 * Member operations for the cashier. Each call reads Key and SecretKey from the cached
 * ProgramConfig, forwards to MemberRepository and converts the response to a ResultModel; PayOrder
 * instead reduces the response to a bool. Printing builds a member transaction voucher as
 * ContentProperty elements from a string dictionary. It sends the voucher to the printer named in
 * the cached PrintConfig unless printing is switched off.
 */
using System.Collections.Generic;
using System.Drawing;
using MelreRo.FenneVex.Common.PrintHelper;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;
using Newtonsoft.Json.Linq;

namespace MelreRo.FenneVex.Application
{
    /// <summary>
    /// 会员服务
    /// </summary>
    public class MemberService : IMemberService
    {
        private MemberRepository _memberRepository;

        public MemberService(MemberRepository memberRepository)
        {
            _memberRepository = memberRepository;
        }

        /// <summary>
        /// Read from the global cache on every call. ProgramConfig must therefore be set before any
        /// member request, and a changed key applies at once.
        /// </summary>
        private string Key
        {
            get { return GlobalCacheService.Instance.ProgramConfig.Key; }
        }

        private string SecretKey
        {
            get { return GlobalCacheService.Instance.ProgramConfig.SecretKey; }
        }

        #region 会员信息

        public ResultModel<MemberInfo> GetMemberDetail(string cardNum)
        {
            return _memberRepository.GetMemberDetail(Key, SecretKey, cardNum).ToResultModel<MemberInfo>();
        }

        public ResultModel<MemberInfoList> GetMemberList(Page page, string cardId, string keyword)
        {
            return _memberRepository.GetMemberList(Key, SecretKey, page, cardId, keyword).ToResultModel<MemberInfoList>();
        }

        public ResultModel<string> CheckPayPassword(int memberId, string password)
        {
            return _memberRepository.CheckPayPassword(Key, SecretKey, memberId, password).ToResultModel();
        }

        #endregion

        #region 消费

        public ResultModel<MemberDiscountInfo> MemcComputeDiscount(int memberId, decimal money)
        {
            // The discount comes from the server through the repository's MemcOrder request;
            // nothing is calculated locally.
            return _memberRepository.MemcOrder(Key, SecretKey, memberId, money).ToResultModel<MemberDiscountInfo>();
        }

        public bool PayOrder(int memberId, decimal money, decimal scoreMoney, decimal actualPrice, decimal payPrice, decimal couponMoney, string orderNo, int cardId, string couponId, int score, PayTypeEnum payType, string remark)
        {
            // payType is sent as its integer enum value.
            ResponseModel response = _memberRepository.PayOrder(Key, SecretKey, memberId, money, scoreMoney, actualPrice,
                payPrice, couponMoney, orderNo, cardId, couponId, score, (int)payType, remark);
            // Only Status 1 counts as success; the rest of the response is not returned.
            return response.Status == 1;
        }

        #endregion

        #region 充值

        public ResultModel<List<MemberRechargeRule>> GetRuleList()
        {
            return _memberRepository.GetRuleList(Key, SecretKey).ToResultModel<List<MemberRechargeRule>>();
        }

        public ResultModel<string> Recharge(int memberId, decimal money, int ruleId)
        {
            return _memberRepository.Recharge(Key, SecretKey, memberId, money, ruleId).ToResultModel();
        }

        #endregion

        #region 积分

        public ResultModel<List<string>> GetReasons()
        {
            return _memberRepository.GetReasons(Key, SecretKey).ToResultModel<List<string>>();
        }

        public ResultModel<string> ReScore(int memberId, int score, string reason)
        {
            return _memberRepository.ReScore(Key, SecretKey, memberId, score, reason).ToResultModel();
        }

        public ResultModel<string> DelScore(int memberId, int score)
        {
            return _memberRepository.DelScore(Key, SecretKey, memberId, score).ToResultModel();
        }

        #endregion

        #region 卡券

        public ResultModel<List<MemberCouponInfo>> GetCouponList()
        {
            return _memberRepository.GetPlatPassList(Key, SecretKey).ToResultModel<List<MemberCouponInfo>>();
        }

        public ResultModel<string> SendCoupon(int memberId, int couponId)
        {
            return _memberRepository.SendPlatPass(Key, SecretKey, memberId, couponId).ToResultModel();
        }

        #endregion

        #region 打印

        /// <summary>
        /// 打印会员交易凭证到小票打印机；打印机为"关闭打印功能"时不打印
        /// </summary>
        public void PrintVoucher(MemberTransTypeEnum transType, Dictionary<string, string> data)
        {
            string printName = GlobalCacheService.Instance.PrintConfig.PrintName;
            // As in CashService, the printer name 关闭打印功能 disables printing. Here the method just
            // returns, and the PrintUtil result is not passed back.
            if (printName == "关闭打印功能")
            {
                return;
            }
            PrintUtil.Print(printName, CreatePrintSource(transType, data));
        }

        /// <summary>
        /// 会员凭证的打印内容，自上而下
        /// </summary>
        private List<ContentProperty> CreatePrintSource(MemberTransTypeEnum transType, Dictionary<string, string> data)
        {
            List<ContentProperty> printSource = new List<ContentProperty>();
            string title = string.Empty;
            // Only 消费 has a title; any other transaction type prints an empty 12-point title line.
            switch (transType)
            {
                case MemberTransTypeEnum.消费:
                    title = "会员消费凭证";
                    break;
            }
            printSource.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.文本,
                Content = title,
                Font = new Font("Arial", 12, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
            });
            // The dictionary must hold every key read below: Truename, CardNum, OrderId, AddTime,
            // PayStatus, Amount, DiscInfo, DiscAmount, BalMoney, PayTime and Remarks. A missing
            // key throws KeyNotFoundException before anything is printed.
            AddTextLine(printSource, "门店：{0}", GlobalCacheService.Instance.ShopConfig.ShopName);
            AddTextLine(printSource, "持卡人：{0}", data["Truename"]);
            AddTextLine(printSource, "会员卡号：{0}", data["CardNum"]);
            AddTextLine(printSource, "交易单号：{0}", data["OrderId"]);
            AddTextLine(printSource, "交易时间：{0}", data["AddTime"]);
            // Values print as given, so the status and amounts must already be display text.
            AddTextLine(printSource, "交易状态：{0}", data["PayStatus"]);
            // The split lines separate the header, the amount block and the signature line.
            printSource.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.分割线,
                Content = "-",
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
            });
            AddTextLine(printSource, "交易金额：{0}", data["Amount"]);
            AddTextLine(printSource, "优惠信息：{0}", data["DiscInfo"]);
            AddTextLine(printSource, "实付金额：{0}", data["DiscAmount"]);
            AddTextLine(printSource, "卡内余额：{0}", data["BalMoney"]);
            AddTextLine(printSource, "付款时间：{0}", data["PayTime"]);
            AddTextLine(printSource, "备注：{0}", data["Remarks"]);
            printSource.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.分割线,
                Content = "-",
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
            });
            // An empty value prints the signature label alone.
            AddTextLine(printSource, "持卡人签名：{0}", string.Empty);
            return printSource;
        }

        private void AddTextLine(List<ContentProperty> printSource, string format, string value)
        {
            // Each call adds one 8-point text element. For example, "卡内余额：{0}" with 20.00 gives
            // 卡内余额：20.00.
            printSource.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.文本,
                Content = string.Format(format, value),
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
            });
        }

        #endregion

        #region 结果转换

        #endregion
    }
}
