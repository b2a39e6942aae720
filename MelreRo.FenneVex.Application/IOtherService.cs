namespace MelreRo.FenneVex.Application
{
    /// <summary>
    /// 其他服务
    /// </summary>
    public interface IOtherService
    {
    }
}
