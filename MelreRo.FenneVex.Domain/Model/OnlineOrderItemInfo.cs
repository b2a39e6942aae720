namespace MelreRo.FenneVex.Domain.Model
{
    /// <summary>
    /// 在线订单商品明细
    /// </summary>
    public class OnlineOrderItemInfo
    {
        /// <summary>
        /// 商品名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public int? Count { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public decimal Price { get; set; }
    }
}
