using System.Collections.Generic;

namespace MelreRo.FenneVex.Domain.Config
{
    /// <summary>
    /// 商户配置
    /// </summary>
    public class ShopConfig
    {
        /// <summary>
        /// 公司名
        /// </summary>
        public string Company { get; set; }
        /// <summary>
        /// 门店名
        /// </summary>
        public string ShopName { get; set; }

        /// <summary>
        /// 门店昵称
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// 支付宝线下
        /// </summary>
        public int Ali_C { get; set; }

        /// <summary>
        /// 翼支付扫码
        /// </summary>
        public int Best_C { get; set; }

        /// <summary>
        /// 微信线下
        /// </summary>
        public int WX_C { get; set; }

        /// <summary>
        /// 易联众百度
        /// </summary>
        public int BD_C { get; set; }

        /// <summary>
        /// 支付宝口碑
        /// </summary>
        public int MS_ALI_C { get; set; }

        /// <summary>
        /// 分期付
        /// </summary>
        public int LOAN_C { get; set; }

        /// <summary>
        /// Builds a new map on every call. A channel counts as enabled only when its field equals
        /// exactly 1, e.g. Ali_C = 2 gives alipay false. The only keys are alipay, wx, bd and best;
        /// MS_ALI_C and LOAN_C are not included.
        /// </summary>
        public Dictionary<string, bool> GetPayChannelAuthority()
        {
            Dictionary<string, bool> dic = new Dictionary<string, bool>();
            dic.Add("alipay", Ali_C == 1);
            dic.Add("wx", WX_C == 1);
            dic.Add("bd", BD_C == 1);
            dic.Add("best", Best_C == 1);
            return dic;
        }
    }
}
