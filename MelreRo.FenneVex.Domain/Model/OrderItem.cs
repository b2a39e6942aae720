namespace MelreRo.FenneVex.Domain.Model
{
    /// <summary>
    /// 收款订单(打印小票及本地流水使用)
    /// </summary>
    public class OrderItem
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// 门店名
        /// </summary>
        public string ShopName { get; set; }

        /// <summary>
        /// 门店昵称
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 公司名
        /// </summary>
        public string Company { get; set; }

        /// <summary>
        /// 订单金额
        /// </summary>
        public float? PayMoney { get; set; }

        /// <summary>
        /// 优惠券优惠金额
        /// </summary>
        public float? CouponDiscount { get; set; }

        /// <summary>
        /// 门店优惠金额
        /// </summary>
        public float? StoreDiscount { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public float? Pri_Paymoney { get; set; }

        /// <summary>
        /// 退款金额
        /// </summary>
        public float? RefundMoney { get; set; }

        /// <summary>
        /// 总金额
        /// </summary>
        public float? TotalMoney { get; set; }

        /// <summary>
        /// 累计金额
        /// </summary>
        public float? SuMoney { get; set; }

        /// <summary>
        /// 累计笔数
        /// </summary>
        public int SuNum { get; set; }

        /// <summary>
        /// 付款账号
        /// </summary>
        public string Buyer_Account { get; set; }

        /// <summary>
        /// 下单时间(Unix秒)
        /// </summary>
        public int AddTime { get; set; }

        /// <summary>
        /// 付款时间(Unix秒)
        /// </summary>
        public int PayTime { get; set; }

        /// <summary>
        /// 退款时间(Unix秒)
        /// </summary>
        public int RefundTime { get; set; }

        /// <summary>
        /// 付款状态 1已付款
        /// </summary>
        public int? PayStatus { get; set; }

        /// <summary>
        /// 支付渠道 alipay/wxpay/bdpay/best/cash...
        /// </summary>
        public string Payment { get; set; }

        /// <summary>
        /// 付款方式 1条码支付 2现金 其他二维码支付
        /// </summary>
        public int? PayType { get; set; }

        /// <summary>
        /// 是否退款
        /// </summary>
        public int Is_Refund { get; set; }

        /// <summary>
        /// 退款次数
        /// </summary>
        public int RefundNum { get; set; }

        /// <summary>
        /// 退款原因
        /// </summary>
        public string Reason { get; set; }

        /// <summary>
        /// 优惠名称
        /// </summary>
        public string Dis_Name { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks { get; set; }

        /// <summary>
        /// 银行类型
        /// </summary>
        public string Bank_Type { get; set; }

        /// <summary>
        /// 交易流水号
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 是否已打印
        /// </summary>
        public bool IsPrint { get; set; }
    }
}
