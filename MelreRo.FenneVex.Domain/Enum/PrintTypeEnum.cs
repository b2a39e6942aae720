/*
 * Lists receipt kinds with Chinese and English aliases for each kind; compare by number, since
 * converting 2 back to text may give any of its four names.
 */
namespace MelreRo.FenneVex.Domain.Enum
{
    /// <summary>
    /// 打印单据类型
    /// 同一单据的不同名称取相同的值
    /// </summary>
    public enum PrintTypeEnum
    {
        #region 商户联
        商户小票 = 1,
        商户联 = 1,
        Merchant = 1,
        #endregion

        #region 顾客联
        顾客小票 = 2,
        顾客联 = 2,
        Buyer = 2,
        Customer = 2,
        #endregion

        #region 扫码结账单
        扫码打印 = 3,
        结账单 = 3,
        #endregion

        #region 退款单
        退款单 = 4,
        Refund = 4,
        #endregion

        #region 撤销单
        撤销单 = 5,
        BuyerRevoke = 5,
        #endregion
    }
}
