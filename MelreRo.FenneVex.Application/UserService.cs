/*
 * Staff calls to the server through UserRepository, using the Key and SecretKey read from the
 * global ProgramConfig at each call.
 */
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Infrastructure.Repository;

namespace MelreRo.FenneVex.Application
{
    /// <summary>
    /// 店员服务
    /// </summary>
    public class UserService : IUserService
    {
        private UserRepository _userRepository;

        public UserService(UserRepository userRepository)
        {
            _userRepository = userRepository;
        }

        /// <summary>
        /// 店员登录，返回服务器应答的 JSON 文本；请求失败时为 {"status":-1,"message":错误}
        /// </summary>
        public string NewStaffLogin(string account, string password, string arg3)
        {
            ProgramConfig programConfig = GlobalCacheService.Instance.ProgramConfig;
            // The repository response comes back as JSON text rather than a ResultModel, so the
            // caller reads status and message from it itself.
            return _userRepository.NewStaffLogin(programConfig.Key, programConfig.SecretKey, account, password).ToJsonText();
        }

        /// <summary>
        /// 是否在顾客联上打印开票二维码；请求失败时为 false
        /// </summary>
        public ResultModel<bool> GetUserBills(string uid)
        {
            ProgramConfig programConfig = GlobalCacheService.Instance.ProgramConfig;
            // Data is the server's answer converted to bool.
            return _userRepository.GetUserBills(programConfig.Key, programConfig.SecretKey, uid).ToResultModel<bool>();
        }
    }
}
