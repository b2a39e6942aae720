namespace MelreRo.FenneVex.Domain.Model
{
    /// <summary>
    /// 商家网站门店
    /// </summary>
    public class WangCommodityStore
    {
    }
}
