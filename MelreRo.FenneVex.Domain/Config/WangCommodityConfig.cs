/*
 * Stores per-merchant commodity settings: a print name, two flags, a PID string that starts empty,
 * and a store object that starts null until assigned. It holds values only and runs no logic.
 */
#region

using MelreRo.FenneVex.Domain.Model;

#endregion

namespace MelreRo.FenneVex.Domain.Config
{
    /// <summary>
    /// 商家网站商品配置
    /// </summary>
    public class WangCommodityConfig
    {
        private string aliPID = string.Empty;
        public string PrintName { get; set; }

        public bool IsCustomer { get; set; }

        public bool IsShoper { get; set; }

        public string AliPID
        {
            get { return aliPID; }
            set { aliPID = value; }
        }

        /// <summary>
        /// Starts null, so readers of Store must allow for no store being set.
        /// </summary>
        private WangCommodityStore store;
        public WangCommodityStore Store
        {
            get { return store; }
            set { store = value; }
        }
    }
}
