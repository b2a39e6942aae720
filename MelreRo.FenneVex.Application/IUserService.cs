using MelreRo.FenneVex.Domain;

namespace MelreRo.FenneVex.Application
{
    /// <summary>
    /// 店员服务
    /// </summary>
    public interface IUserService
    {
        /// <summary>
        /// 店员登录，返回服务器的 JSON 文本
        /// </summary>
        string NewStaffLogin(string account, string password, string arg3);

        /// <summary>
        /// 是否在顾客联上打印开票二维码
        /// </summary>
        ResultModel<bool> GetUserBills(string uid);
    }
}
