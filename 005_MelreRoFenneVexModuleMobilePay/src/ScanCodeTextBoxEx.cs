using System.Windows.Forms;

namespace MelreRo.FenneVex.Module.MobilePay
{
    /// <summary>
    /// 扫码枪输入框
    /// </summary>
    public class ScanCodeTextBoxEx : TextBox
    {
    }
}
