namespace MelreRo.FenneVex.Application
{
    /// <summary>
    /// 服务标记接口
    /// </summary>
    public interface IService
    {
    }
}
