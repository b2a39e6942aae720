namespace MelreRo.FenneVex.Domain.Model
{
    /// <summary>
    /// 核销码记录(结算单打印)
    /// </summary>
    public class VerifyCode
    {
    }
}
