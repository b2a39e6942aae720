namespace MelreRo.FenneVex.Domain.Enum
{
    /// <summary>
    /// 会员交易类型
    /// </summary>
    public enum MemberTransTypeEnum
    {
        消费 = 1
    }
}
