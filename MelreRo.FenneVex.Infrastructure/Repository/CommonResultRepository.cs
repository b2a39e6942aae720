/*
 * Turns a parameter dictionary into a signed HTTP request and a ResponseModel. GetParameters seeds
 * each dictionary with key, timestamp and an MD5 sign. Callers add their own fields, and
 * optionally page fields through GetPageDic. Request then encodes the dictionary, sends it and
 * parses the JSON reply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain;
using Newtonsoft.Json.Linq;

namespace MelreRo.FenneVex.Infrastructure.Repository
{
    /// <summary>
    /// 带签名的服务器请求：表单 POST（或 GET 查询串），返回 ResponseModel
    /// </summary>
    public class CommonResultRepository : ICommonResultRepository
    {
        /// <summary>
        /// 公共参数：sign = md5(key + timestamp + secretKey) 小写十六进制
        /// </summary>
        public Dictionary<string, string> GetParameters(string key, string secretKey)
        {
            // A fresh timestamp is taken on every call, so the dictionary should be built just
            // before the request it signs. The sign covers only key, timestamp and secret, not the
            // other fields.
            string timestamp = UnixTimeUtil.GetUnixTime(DateTime.Now).ToString();
            // For key "k1", timestamp "123" and secret "s9", sign is the MD5 of the UTF-8 text
            // "k1123s9", written as 32 lowercase hex digits.
            return new Dictionary<string, string>
            {
                { "key", key },
                { "timestamp", timestamp },
                { "sign", Md5(key + timestamp + secretKey) }
            };
        }

        /// <summary>
        /// Adds page and pagesize to the dictionary passed in and returns that same instance.
        /// Calling it twice on one dictionary throws, because the names already exist.
        /// </summary>
        public Dictionary<string, string> GetPageDic(Page page, Dictionary<string, string> dic)
        {
            dic.Add("page", page.CurrentPage.ToString());
            dic.Add("pagesize", page.PageSize.ToString());
            return dic;
        }

        /// <summary>
        /// 发送请求（走系统代理设置）。Data 为返回的 data 节，没有时为整个返回对象；网络异常时 Status 为 -1
        /// </summary>
        public ResponseModel Request(string url, Dictionary<string, string> dic, bool isPost)
        {
            ResponseModel responseModel = new ResponseModel();
            try
            {
                // Values are escaped with Uri.EscapeDataString and null becomes empty, but keys
                // are joined as they are. For example, {"a":"x y"} yields a=x%20y.
                string param = string.Join("&", dic.Select(x => x.Key + "=" + Uri.EscapeDataString(x.Value ?? string.Empty)));
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(isPost ? url : url + (url.Contains("?") ? "&" : "?") + param);
                request.Method = isPost ? "POST" : "GET";
                if (isPost)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(param);
                    request.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
                    request.ContentLength = bytes.Length;
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    JObject obj = JObject.Parse(reader.ReadToEnd());
                    responseModel.Status = obj.Value<int>("status");
                    responseModel.Message = obj.Value<string>("message");
                    // Data falls back to the whole parsed object only when the reply has no data
                    // property. That object is what ToJsonText then prints.
                    responseModel.Data = obj["data"] ?? obj;
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and turned into Status -1 with the exception message, and
                // Data stays null. This includes an HTTP error status thrown by GetResponse and a
                // reply that is not JSON.
                LogUtil.ErrorLog("请求异常:" + url, ex);
                responseModel.Status = -1;
                responseModel.Message = ex.Message;
            }
            return responseModel;
        }

        private static string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }
    }
}
