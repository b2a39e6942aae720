/*
 * Wraps a member list, and List stays null until assigned.
 */
using System.Collections.Generic;

namespace MelreRo.FenneVex.Domain.Model
{
    /// <summary>
    /// 会员列表
    /// </summary>
    public class MemberInfoList
    {
        public List<MemberInfo> List { get; set; }
    }
}
