namespace MelreRo.FenneVex.Domain.Enum
{
    /// <summary>
    /// 在线订单类型
    /// 小写名称会以ToString().ToLower()存入本地数据库,各值不能相同
    /// </summary>
    public enum OnlineOrderTypeEnum
    {
        none = 0,

        /// <summary>
        /// 餐饮
        /// </summary>
        food = 1,

        /// <summary>
        /// 外卖
        /// </summary>
        waimai = 2,

        /// <summary>
        /// 预订
        /// </summary>
        book = 3,

        /// <summary>
        /// 零售
        /// </summary>
        retail = 4,

        /// <summary>
        /// 酒店
        /// </summary>
        hotel = 5,

        /// <summary>
        /// 商城
        /// </summary>
        shop = 6,

        /// <summary>
        /// 门店商品
        /// </summary>
        storepro = 7,

        /// <summary>
        /// 团购
        /// </summary>
        groupon = 8,

        /// <summary>
        /// 代购
        /// </summary>
        Agent = 9,

        全部订单 = 10
    }
}
