namespace MelreRo.FenneVex.Domain.Model
{
    /// <summary>
    /// 会员信息
    /// </summary>
    public class MemberInfo
    {
        public int Id { get; set; }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string CardNum { get; set; }

        /// <summary>
        /// 会员卡Id
        /// </summary>
        public string CardId { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string Truename { get; set; }

        /// <summary>
        /// 头像
        /// </summary>
        public string Portrait { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public int Sex { get; set; }

        /// <summary>
        /// 领卡时间(Unix秒)
        /// </summary>
        public int Getcardtime { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 会员到期时间(Unix秒)
        /// </summary>
        public int Mem_expiredate { get; set; }

        /// <summary>
        /// 可用积分
        /// </summary>
        public int Avail_score { get; set; }

        /// <summary>
        /// 余额
        /// </summary>
        public decimal Money { get; set; }

        /// <summary>
        /// 赠送余额
        /// </summary>
        public decimal Freemoney { get; set; }

        /// <summary>
        /// 卡到期时间(Unix秒)
        /// </summary>
        public int Expiredate { get; set; }

        /// <summary>
        /// 剩余天数
        /// </summary>
        public int Expiredays { get; set; }

        /// <summary>
        /// 剩余次数
        /// </summary>
        public int Avail_times { get; set; }

        public string QQ { get; set; }

        public string Birthday { get; set; }

        public string Tel { get; set; }

        public string Address { get; set; }

        /// <summary>
        /// 消费次数
        /// </summary>
        public int Expensecount { get; set; }

        public string Remarks { get; set; }

        /// <summary>
        /// 推荐人Id
        /// </summary>
        public int RefererId { get; set; }

        /// <summary>
        /// 最后消费时间(Unix秒)
        /// </summary>
        public int Lastexpensetime { get; set; }

        /// <summary>
        /// 卡类型(CardType)
        /// </summary>
        public int Cardtype { get; set; }

        /// <summary>
        /// 卡名称
        /// </summary>
        public string Cardname { get; set; }

        /// <summary>
        /// 可用期限
        /// </summary>
        public string Avail_periods { get; set; }

        /// <summary>
        /// 免密支付 0需要密码
        /// </summary>
        public int Nopwd { get; set; }
    }
}
