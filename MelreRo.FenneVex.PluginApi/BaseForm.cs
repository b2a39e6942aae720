using System.Windows.Forms;

namespace MelreRo.FenneVex.PluginApi
{
    /// <summary>
    /// 插件窗体基类
    /// </summary>
    public class BaseForm : Form
    {
    }
}
