namespace MelreRo.FenneVex.Infrastructure.Repository
{
    /// <summary>
    /// 仓储标记接口
    /// </summary>
    public interface IRepository
    {
    }
}
