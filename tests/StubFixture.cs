/*
 * Runs a single in-process stub server for the "stub" test collection on a free loopback port, and
 * routes default-proxy web requests to it. FreshData resets the server's state from data.json
 * between tests. Dispose stops the server when xUnit disposes the collection fixture.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using MelreRo.FenneVex.Infrastructure.Repository;
using MelreRo.FenneVex.Stubs;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MelreRo.FenneVex.Tests
{
    /// <summary>
    /// 共用的替身服务器：在进程内以空闲端口启动（状态取自输出目录里的 data.json），
    /// 并让所有 HttpWebRequest 通过 WebRequest.DefaultWebProxy 走到它。
    /// 用法：[Collection("stub")] 的测试类在构造函数里接收 StubFixture 并调 FreshData()，每个测试都从数据文件的状态开始。
    /// SqliteCommon.DbPath 是全局的，用本地库的测试类也放进这个集合（串行执行），在构造函数里调 FreshDb()。
    /// </summary>
    public class StubFixture : IDisposable
    {
        private static readonly string DataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json");

        public StubServer Server { get; private set; }

        public string Key
        {
            // Read from Data on every access, so the value follows the most recent FreshData
            // reload.
            get { return (string)Server.Data["merchant"]["key"]; }
        }

        public string Secret
        {
            get { return (string)Server.Data["merchant"]["secret"]; }
        }

        public StubFixture()
        {
            // Binding to port 0 lets the OS pick a free port. The probe is then stopped so the
            // stub server can bind to that same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = StubServer.Start(port, DataFile);
            // Every HttpWebRequest that uses the default proxy now reaches the stub, whatever host
            // its URL names.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        /// <summary>
        /// 替身的数据回到重新读入的数据文件：逐节替换（服务器锁的是 Data 这个对象，所以不换掉它）
        /// </summary>
        public void FreshData()
        {
            var fresh = JObject.Parse(File.ReadAllText(DataFile, Encoding.UTF8));
            lock (Server.Data)
            {
                Server.Data.RemoveAll();
                foreach (var property in fresh.Properties())
                {
                    Server.Data.Add(property.Name, property.Value);
                }
            }
        }

        /// <summary>
        /// 新建一个空的 SQLite 库文件并让 SqliteCommon 使用它
        /// </summary>
        public static void FreshDb()
        {
            // The new GUID in the name gives every call its own file, so no test sees rows left
            // behind by another test.
            SqliteCommon.DbPath = Path.Combine(Path.GetTempPath(), "fennevex-test-" + Guid.NewGuid().ToString("N") + ".db");
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    /// <summary>
    /// xUnit creates one StubFixture for all classes in this collection and runs those classes one
    /// after another.
    /// </summary>
    [CollectionDefinition("stub")]
    public class StubCollection : ICollectionFixture<StubFixture>
    {
    }
}
