namespace MelreRo.FenneVex.PluginApi
{
    /// <summary>
    /// 宿主程序上下文，传给插件窗体和控件
    /// </summary>
    public interface IAppContext
    {
    }
}
