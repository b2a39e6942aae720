/*
 * Holds one discounted item and turns it into the goods_detail JSON sent at payment.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelreRo.FenneVex.Domain.Model
{
    /// <summary>
    /// 支付宝优惠单品
    /// </summary>
    public class AliCouponInfo
    {
        /// <summary>
        /// 商品编号
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 规格名称
        /// </summary>
        public string SkuName { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 付款时提交的商品明细参数(goods_detail)
        /// </summary>
        public string ToParameterString()
        {
            // Builds a one-element array such as
            // [{"goods_id":"A1","goods_name":"Tea","quantity":1,"price":12.5}]; SkuName is not
            // sent and quantity is fixed at 1.
            var goodsDetail = new List<object>
            {
                new
                {
                    goods_id = ItemId,
                    goods_name = ItemName,
                    quantity = 1,
                    price = Price
                }
            };
            // Under Json.NET's default settings, null strings are written as null instead of
            // dropping the keys.
            return JsonConvert.SerializeObject(goodsDetail);
        }
    }
}
