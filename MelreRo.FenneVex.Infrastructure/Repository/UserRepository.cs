/*
 * Wraps staff calls to the server. Each method takes the signed key, timestamp and sign dictionary
 * from the shared helper, adds its fields, posts it and returns the helper's ResponseModel.
 */
using System.Collections.Generic;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Config;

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

        /// <summary>
        /// 店员登录（新接口 staff_login，平铺返回 mid、uid、job、rule_id、login_name、rule_list）
        /// </summary>
        public ResponseModel NewStaffLogin(string key, string secretKey, string loginName, string password)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            dic.Add("login_name", loginName);
            // The login name and password are sent in the POST form body and escaped like any
            // other value.
            dic.Add("password", password);
            return _commonResultRepository.Request(ServerUrlConfig.NewCheckStaffUrl, dic, true);
        }

        /// <summary>
        /// 店员是否开通电子发票（data 为 true/false）
        /// </summary>
        public ResponseModel GetUserBills(string key, string secretKey, string uid)
        {
            Dictionary<string, string> dic = _commonResultRepository.GetParameters(key, secretKey);
            // uid is sent as given, so a null uid is sent as an empty value.
            dic.Add("uid", uid);
            return _commonResultRepository.Request(ServerUrlConfig.GetBillsUrl, dic, true);
        }
    }
}
