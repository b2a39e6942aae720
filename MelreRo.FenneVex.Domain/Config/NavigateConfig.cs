using System.Collections.Generic;

namespace MelreRo.FenneVex.Domain.Config
{
    /// <summary>
    /// 导航配置
    /// </summary>
    public class NavigateConfig
    {
        /// <summary>
        /// 导航项
        /// </summary>
        public List<NavigateItem> Navigates { get; set; }
    }
}
