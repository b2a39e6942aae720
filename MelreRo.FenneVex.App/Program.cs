/*
 * Starts the application. It loads config.json into the global cache, logs the staff member in,
 * fetches the shop settings and the merchant's payment types, then runs the main form. Start has
 * to finish before MainFrm is created, because the main form's title reads the session and the
 * services read ProgramConfig from the cache. Only a failed login stops startup with a message; a
 * missing file or section surfaces as an exception from Start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;
using Newtonsoft.Json.Linq;

namespace MelreRo.FenneVex.App
{
    public static class Program
    {
        /// <summary>
        /// 程序入口：读配置、店员登录、填充全局缓存，然后显示主窗体
        /// </summary>
        [STAThread]
        static void Main()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            // The config path is resolved against the executable's folder, not the current working
            // directory.
            if (!Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "config.json")))
            {
                return;
            }
            System.Windows.Forms.Application.Run(new MainFrm());
        }

        /// <summary>
        /// 读配置文件、登录并填充 GlobalCacheService；登录失败时提示并返回 false
        /// </summary>
        /// <param name="configFile">配置文件(config.json)路径</param>
        public static bool Start(string configFile)
        {
            var cache = GlobalCacheService.Instance;

            #region 配置
            // Each named section has to be present. A missing one makes the indexer return null,
            // and calling ToObject on it throws.
            var config = JObject.Parse(File.ReadAllText(configFile, Encoding.UTF8));
            cache.ProgramConfig = config["ProgramConfig"].ToObject<ProgramConfig>();
            cache.PrintConfig = config["PrintConfig"].ToObject<PrintConfig>();
            cache.OnlineOrderPrintConfig = config["OnlineOrderPrintConfig"].ToObject<OnlineOrderPrintConfig>();
            cache.NavigateConfig = config["NavigateConfig"].ToObject<NavigateConfig>();
            cache.SimulateConfigInfo = config["SimulateConfigInfo"].ToObject<List<SimulationConfig>>();
            // Assigned before any server request below, so the login and shop requests use the
            // loaded configuration.
            ServerUrlConfig.ProgramConfig = cache.ProgramConfig;
            #endregion

            #region 店员登录
            var userService = new UserService(new UserRepository(new CommonResultRepository()));
            var login = JObject.Parse(userService.NewStaffLogin((string)config["LoginName"], (string)config["Password"], ""));
            // Success is recognised only by the exact message text SUCCESS. Any other value,
            // including a missing message, counts as failure.
            if ((string)login["message"] != "SUCCESS")
            {
                LFMessageBox.Show("登录失败：" + (string)login["message"], "提示");
                return false;
            }
            cache.Session = new SessionInfo()
            {
                LoginName = (string)login["login_name"],
                UId = (int)login["uid"],
                Job = (int)login["job"],
                Rule_list = login["rule_list"].ToObject<List<UserPowerInfo>>()
            };
            #endregion

            #region 门店配置与支付通道
            var repository = new CommonResultRepository();
            var shopInfo = repository.Request(ServerUrlConfig.GetShopInfoUrl, repository.GetParameters(cache.ProgramConfig.Key, cache.ProgramConfig.SecretKey), true);
            cache.ShopConfig = ((JToken)shopInfo.Data).ToObject<ShopConfig>();
            var payTypeList = repository.Request(ServerUrlConfig.GetMerchantPayTypeList, repository.GetParameters(cache.ProgramConfig.Key, cache.ProgramConfig.SecretKey), true);
            cache.CommercialPayList = payTypeList.Data.ToString();
            #endregion

            // One id per run, in the 32-hex-digit N format, which is sent along with payment and
            // summary requests.
            cache.GuidValue = Guid.NewGuid().ToString("N");
            cache.QrCodeSavePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QrCode");
            // CreateDirectory does nothing when the folder already exists, so repeated starts
            // don't fail here.
            Directory.CreateDirectory(cache.QrCodeSavePath);
            return true;
        }
    }
}
