using System.Windows.Forms;

namespace MelreRo.FenneVex.Plugin.OnlineOrder
{
    /// <summary>
    /// 传给子窗体的数据：打开它的窗体
    /// </summary>
    public class FrmDataObject
    {
        /// <summary>
        /// 打开子窗体的窗体
        /// </summary>
        public Form Frm { get; set; }
    }
}
