namespace MelreRo.FenneVex.Application
{
    /// <summary>
    /// 本地（SQLite）在线订单服务
    /// </summary>
    public interface IOnlineOrderClientService
    {
    }
}
