namespace MelreRo.FenneVex.Infrastructure.Repository
{
    /// <summary>
    /// 店员相关请求
    /// </summary>
    public class UserRepository
    {
        private ICommonResultRepository _commonResultRepository;

        public UserRepository(ICommonResultRepository commonResultRepository)
        {
            _commonResultRepository = commonResultRepository;
        }
    }
}
