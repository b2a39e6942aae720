using System.Collections.Generic;
using MelreRo.FenneVex.Domain;

namespace MelreRo.FenneVex.Infrastructure.Repository
{
    /// <summary>
    /// 带签名的服务器请求
    /// </summary>
    public interface ICommonResultRepository
    {
        /// <summary>
        /// 公共参数：key、timestamp、sign
        /// </summary>
        Dictionary<string, string> GetParameters(string key, string secretKey);

        /// <summary>
        /// 加入分页参数 page、pagesize
        /// </summary>
        Dictionary<string, string> GetPageDic(Page page, Dictionary<string, string> dic);

        /// <summary>
        /// 发送请求并解析返回的 JSON
        /// </summary>
        ResponseModel Request(string url, Dictionary<string, string> dic, bool isPost);
    }
}
