/*
 * Lists payment channels where every alias of one channel shares a number, so parsing any
 * spelling, such as "Wx" or "微信", yields the same value 2.
 */
namespace MelreRo.FenneVex.Domain.Enum
{
    /// <summary>
    /// 支付方式
    /// 同一渠道的不同名称取相同的值
    /// </summary>
    public enum PayTypeEnum
    {
        /// <summary>
        /// Zero, the default of an unset field.
        /// </summary>
        None = 0,

        #region 支付宝
        /// <summary>
        /// Because names share values, ToString on 1 may give any of these names, so compare
        /// numbers rather than names.
        /// </summary>
        Alipay = 1,
        Ali = 1,
        支付宝 = 1,
        #endregion

        #region 微信
        Wechat = 2,
        Wechatpay = 2,
        Wxpay = 2,
        Wx = 2,
        微信 = 2,
        #endregion

        #region 百度钱包
        BaiDu = 3,
        Baidupay = 3,
        BDPay = 3,
        BdPay = 3,
        Bd = 3,
        百度钱包 = 3,
        #endregion

        #region 翼支付
        BestPay = 4,
        Hui = 4,
        翼支付 = 4,
        UnionPay = 4,
        #endregion

        #region 网商银行
        /// <summary>
        /// Bank-routed Alipay and WeChat take 5 and 6, apart from the direct channels 1 and 2.
        /// </summary>
        MyBankAlipay = 5,
        SxfAlipay = 5,
        MyBankWeChat = 6,
        SxfWxpay = 6,
        #endregion

        #region 富友
        FYAlipay = 7,
        FUIOUAlipay = 7,
        FUIOUWXPAY = 8,
        FUIOUWxpay = 8,
        #endregion

        #region 现金
        Cash = 9,
        现金 = 9,
        #endregion

        /// <summary>
        /// 移动支付(支付宝+微信)
        /// </summary>
        MobilePay = 10,

        自助点菜 = 11
    }
}
