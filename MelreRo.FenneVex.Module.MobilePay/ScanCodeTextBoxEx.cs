/*
 * A text box for scanner input that passes Enter and Tab to KeyDown handlers instead of moving
 * focus or leaving them in the text.
 */
using System.Windows.Forms;

namespace MelreRo.FenneVex.Module.MobilePay
{
    /// <summary>
    /// 扫码枪输入框：回车和Tab都交给 KeyDown(扫码枪以其中之一结束付款码)，不作为字符留在框里
    /// </summary>
    public class ScanCodeTextBoxEx : TextBox
    {
        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Tab || keyData == Keys.Return || base.IsInputKey(keyData);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // This swallows the characters so they never reach the text.
            if (e.KeyChar == '\r' || e.KeyChar == '\t')
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }
    }
}
