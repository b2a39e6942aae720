// 替身：商户平台服务器（ServerUrlConfig 里的 api / api2 / plugin.cashpoint.example）。
// 程序通过代理设置（http_proxy=http://127.0.0.1:PORT）把原样的 URL 发到这里；本类是核心：
// 监听、按 host + path 分发、解析表单与查询串、校验签名、拼装新旧两种接口的应答。
// 各业务区的路由写在各自的文件里（OnlineOrderApi.cs、PayApi.cs、MemberApi.cs、CouponApi.cs）。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;

namespace MelreRo.FenneVex.Stubs
{
    public partial class StubServer
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, Func<Dictionary<string, string>, JObject>> _routes =
            new Dictionary<string, Func<Dictionary<string, string>, JObject>>();

        /// <summary>
        /// 内存中的状态，启动时从数据文件读入（每个业务区一节）
        /// </summary>
        public JObject Data { get; private set; }

        public int Port { get; private set; }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
            Start(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"));
            Console.WriteLine("stub merchant server on http://*:{0}/ (use it as http_proxy)", port);
            Thread.Sleep(Timeout.Infinite);
        }

        public static StubServer Start(int port, string dataFile)
        {
            var server = new StubServer();
            server.Port = port;
            server.Data = JObject.Parse(File.ReadAllText(dataFile, Encoding.UTF8));
            server.RegisterOnlineOrder();
            server.RegisterPay();
            server.RegisterMember();
            server.RegisterCoupon();
            server._listener.Prefixes.Add(string.Format("http://*:{0}/", port));
            server._listener.Start();
            new Thread(server.Loop) { IsBackground = true, Name = "StubServer" }.Start();
            return server;
        }

        public void Stop()
        {
            _listener.Close();
        }

        partial void RegisterOnlineOrder();
        partial void RegisterPay();
        partial void RegisterMember();
        partial void RegisterCoupon();

        /// <summary>
        /// 注册路由，hostAndPath 如 "api.cashpoint.example/UserApi/Order/getShopType"（不分大小写）
        /// </summary>
        private void Route(string hostAndPath, Func<Dictionary<string, string>, JObject> handler)
        {
            _routes[hostAndPath.ToLowerInvariant()] = handler;
        }

        private void Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    // 客户端断开等：只记下，不让监听线程退出
                    Console.Error.WriteLine(ex);
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            string key = (request.Url.Host + request.Url.AbsolutePath).ToLowerInvariant();
            JObject answer;
            int code = 200;
            Func<Dictionary<string, string>, JObject> handler;
            if (!_routes.TryGetValue(key, out handler))
            {
                code = 404;
                answer = Fail("no stub route " + key);
            }
            else
            {
                try
                {
                    var parameters = ReadParameters(request);
                    lock (Data)
                    {
                        answer = handler(parameters);
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    code = 500;
                    answer = Fail(ex.ToString());
                }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString(Newtonsoft.Json.Formatting.None));
            context.Response.StatusCode = code;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// 查询串和 x-www-form-urlencoded 请求体合成一个字典（请求体优先）
        /// </summary>
        private static Dictionary<string, string> ReadParameters(HttpListenerRequest request)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var query = HttpUtility.ParseQueryString(request.Url.Query, Encoding.UTF8);
            foreach (string name in query.AllKeys.Where(x => x != null))
            {
                result[name] = query[name];
            }
            if (request.HasEntityBody)
            {
                string body;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                var form = HttpUtility.ParseQueryString(body, Encoding.UTF8);
                foreach (string name in form.AllKeys.Where(x => x != null))
                {
                    result[name] = form[name];
                }
            }
            return result;
        }

        #region 公共帮助

        /// <summary>
        /// 签名校验：key 是数据文件里的商户 key，且 sign = md5(key + timestamp + secret) 小写十六进制
        /// </summary>
        private bool Signed(Dictionary<string, string> p)
        {
            var merchant = (JObject)Data["merchant"];
            string key = Param(p, "key");
            return key == (string)merchant["key"]
                && Param(p, "sign") == Md5(key + Param(p, "timestamp") + (string)merchant["secret"]);
        }

        public static string Md5(string text)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// 取参数，没有时为空串
        /// </summary>
        private static string Param(Dictionary<string, string> p, string name)
        {
            string value;
            return p.TryGetValue(name, out value) && value != null ? value : string.Empty;
        }

        private static int IntParam(Dictionary<string, string> p, string name, int defaultValue)
        {
            int value;
            return int.TryParse(Param(p, name), out value) ? value : defaultValue;
        }

        public static int Now()
        {
            return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>
        /// 旧接口成功：{"status":1,"message":"成功","data":...}
        /// </summary>
        private static JObject Ok(object data)
        {
            return new JObject { ["status"] = 1, ["message"] = "成功", ["data"] = data == null ? JValue.CreateNull() : JToken.FromObject(data) };
        }

        /// <summary>
        /// 旧接口失败：{"status":0,"message":reason}
        /// </summary>
        private static JObject Fail(string message)
        {
            return new JObject { ["status"] = 0, ["message"] = message };
        }

        /// <summary>
        /// 新接口成功：{"status":10000,"message":"SUCCESS", ...fields}（字段平铺）
        /// </summary>
        private static JObject NewOk(object fields)
        {
            var result = new JObject { ["status"] = 10000, ["message"] = "SUCCESS" };
            if (fields != null)
            {
                result.Merge(JObject.FromObject(fields));
            }
            return result;
        }

        /// <summary>
        /// 新接口失败：{"status":40000,"message":reason}
        /// </summary>
        private static JObject NewFail(string message)
        {
            return new JObject { ["status"] = 40000, ["message"] = message };
        }

        /// <summary>
        /// 列表应答的 data：{"list":[本页], "count":总数}；page 从 1 开始，pagesize 缺省时不分页
        /// </summary>
        private static JObject PageOf(IEnumerable<JToken> rows, Dictionary<string, string> p)
        {
            var all = rows.ToList();
            int page = IntParam(p, "page", 1);
            int size = IntParam(p, "pagesize", all.Count == 0 ? 1 : all.Count);
            return new JObject { ["list"] = new JArray(all.Skip((page - 1) * size).Take(size)), ["count"] = all.Count };
        }

        #endregion
    }
}
