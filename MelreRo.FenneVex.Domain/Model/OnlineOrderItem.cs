using System.Collections.Generic;

namespace MelreRo.FenneVex.Domain.Model
{
    /// <summary>
    /// 在线订单(本地表 OnlineOrderItem 的一行)
    /// </summary>
    public class OnlineOrderItem
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// 消费金额
        /// </summary>
        public string TotalPrice { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public string ActualPrice { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string Tel { get; set; }

        /// <summary>
        /// 下单时间(Unix秒)
        /// </summary>
        public int Time { get; set; }

        /// <summary>
        /// 预订日期
        /// </summary>
        public string Odate { get; set; }

        /// <summary>
        /// 预订时间
        /// </summary>
        public string Otime { get; set; }

        /// <summary>
        /// 人数
        /// </summary>
        public int Num { get; set; }

        /// <summary>
        /// 付款状态
        /// </summary>
        public int PaId { get; set; }

        /// <summary>
        /// 订单状态
        /// </summary>
        public int Din_Status { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string TrueName { get; set; }

        /// <summary>
        /// 发货状态
        /// </summary>
        public int Sent { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Des { get; set; }

        /// <summary>
        /// 订单类型(OnlineOrderTypeEnum 的小写名称)
        /// </summary>
        public string Order_type { get; set; }

        /// <summary>
        /// 更新时间(Unix秒)
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 桌台Id
        /// </summary>
        public int TableId { get; set; }

        /// <summary>
        /// 房间名
        /// </summary>
        public string RoomName { get; set; }

        /// <summary>
        /// 商品总数
        /// </summary>
        public int Totalqty { get; set; }

        /// <summary>
        /// 配送方式 1到店自取
        /// </summary>
        public int Dc_adr_type { get; set; }

        /// <summary>
        /// 桌号
        /// </summary>
        public string TableNo { get; set; }

        /// <summary>
        /// 物流公司
        /// </summary>
        public string Logistics { get; set; }

        /// <summary>
        /// 物流单号
        /// </summary>
        public string Logisticsid { get; set; }

        /// <summary>
        /// 商品明细
        /// </summary>
        public List<OnlineOrderItemInfo> Info { get; set; }
    }
}
