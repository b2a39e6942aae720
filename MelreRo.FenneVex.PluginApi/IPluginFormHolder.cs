/*
 * Declares the one call through which a holder hands out its plugin forms, keyed by string.
 */
using System.Collections.Generic;

namespace MelreRo.FenneVex.PluginApi
{
    /// <summary>
    /// 插件窗体宿主（主窗体实现），按名称取插件窗体，如 "cash"
    /// </summary>
    public interface IPluginFormHolder
    {
        Dictionary<string, BaseForm> GetPluginForms();
    }
}
