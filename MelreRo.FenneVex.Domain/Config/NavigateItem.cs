namespace MelreRo.FenneVex.Domain.Config
{
    /// <summary>
    /// 导航项
    /// </summary>
    public class NavigateItem
    {
        /// <summary>
        /// 名称(插件窗体的Key,如OnlineOrder)
        /// </summary>
        public string Name { get; set; }
    }
}
