namespace MelreRo.FenneVex.Domain.Model
{
    /// <summary>
    /// 会员充值规则（充满 Money 送 Give）
    /// </summary>
    public class MemberRechargeRule
    {
        public int Id { get; set; }

        /// <summary>
        /// 规则名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 充值金额门槛
        /// </summary>
        public decimal Money { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal Give { get; set; }
    }
}
