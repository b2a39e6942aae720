using System.Collections.Generic;

namespace MelreRo.FenneVex.Domain.Model
{
    /// <summary>
    /// 登录员工信息
    /// </summary>
    public class SessionInfo
    {
        /// <summary>
        /// 登录名
        /// </summary>
        public string LoginName { get; set; }

        /// <summary>
        /// 员工Id
        /// </summary>
        public int UId { get; set; }

        /// <summary>
        /// 职务(JobFlag)
        /// </summary>
        public int Job { get; set; }

        /// <summary>
        /// 权限列表
        /// </summary>
        public List<UserPowerInfo> Rule_list { get; set; }
    }
}
