/*
 * Fetches the store's Alipay single-item coupons. The request carries the cached ProgramConfig Key
 * and SecretKey, and the response becomes a JObject result. That object's list field becomes the
 * typed coupon list, while the result code and message pass through unchanged.
 */
using System.Collections.Generic;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;
using Newtonsoft.Json.Linq;

namespace MelreRo.FenneVex.Application
{
    public partial class CashService
    {
        #region 单品优惠券

        /// <summary>
        /// 门店的支付宝单品优惠券(付款窗口的优惠券列表)
        /// </summary>
        public ResultModel<List<AliCouponInfo>> GetSinCouponList()
        {
            var programConfig = GlobalCacheService.Instance.ProgramConfig;
            var repository = new CommonResultRepository();
            var result = repository.Request(ServerUrlConfig.GetSinCouponUrl, repository.GetParameters(programConfig.Key, programConfig.SecretKey), true).ToResultModel<JObject>();
            // When the request result has no Data, the returned Data is null too.
            return new ResultModel<List<AliCouponInfo>>() { Result = result.Result, Message = result.Message, Data = result.Data?["list"].ToObject<List<AliCouponInfo>>() };
        }

        #endregion
    }
}
