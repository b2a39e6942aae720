namespace MelreRo.FenneVex.Domain.Enum
{
    /// <summary>
    /// 员工权限
    /// </summary>
    public enum PowerAction
    {
        /// <summary>
        /// 交易撤销
        /// </summary>
        TradeRemove = 1,

        /// <summary>
        /// 会员消费
        /// </summary>
        Consume = 2,

        /// <summary>
        /// 会员充值
        /// </summary>
        Recharge = 3,

        /// <summary>
        /// 发卡
        /// </summary>
        EmitCard = 4,

        /// <summary>
        /// 赠送积分
        /// </summary>
        GrantScore = 5
    }
}
