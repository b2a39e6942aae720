/*
 * Stores the shared request helper given to its constructor in a private field, like the other
 * server repositories.
 */
namespace MelreRo.FenneVex.Infrastructure.Repository
{
    /// <summary>
    /// 其他请求
    /// </summary>
    public class OtherRespository
    {
        private ICommonResultRepository _commonResultRepository;

        public OtherRespository(ICommonResultRepository commonResultRepository)
        {
            _commonResultRepository = commonResultRepository;
        }
    }
}
