using System;
using MelreRo.FenneVex.Domain;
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

        public string NewStaffLogin(string account, string password, string arg3)
        {
            throw new NotImplementedException();
        }

        public ResultModel<bool> GetUserBills(string uid)
        {
            throw new NotImplementedException();
        }
    }
}
