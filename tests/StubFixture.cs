using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using MelreRo.FenneVex.Infrastructure.Repository;
using MelreRo.FenneVex.Stubs;
using Xunit;

namespace MelreRo.FenneVex.Tests
{
    /// <summary>
    /// 共用的替身服务器：在进程内以空闲端口启动（状态取自输出目录里新读入的 data.json），
    /// 并让所有 HttpWebRequest 通过 WebRequest.DefaultWebProxy 走到它。
    /// 用法：[Collection("stub")] 的测试类在构造函数里接收 StubFixture。
    /// SqliteCommon.DbPath 是全局的，用本地库的测试类也放进这个集合（串行执行），在构造函数里调 FreshDb()。
    /// </summary>
    public class StubFixture : IDisposable
    {
        public StubServer Server { get; private set; }

        public int Port
        {
            get { return Server.Port; }
        }

        public string Key
        {
            get { return (string)Server.Data["merchant"]["key"]; }
        }

        public string Secret
        {
            get { return (string)Server.Data["merchant"]["secret"]; }
        }

        public StubFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = StubServer.Start(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"));
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        /// <summary>
        /// 新建一个空的 SQLite 库文件并让 SqliteCommon 使用它
        /// </summary>
        public static string FreshDb()
        {
            SqliteCommon.DbPath = Path.Combine(Path.GetTempPath(), "fennevex-test-" + Guid.NewGuid().ToString("N") + ".db");
            return SqliteCommon.DbPath;
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    [CollectionDefinition("stub")]
    public class StubCollection : ICollectionFixture<StubFixture>
    {
    }
}
