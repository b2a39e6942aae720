using System;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Module.MobilePay
{
    /// <summary>
    /// 现金收款窗口
    /// </summary>
    public partial class LFCashForm : Form
    {
        private string _money;
        private IntPtr _mainHandle;

        /// <summary>
        /// 是否在主付款控件中打开
        /// </summary>
        public bool IsInMainPayControl { get; set; }

        /// <summary>
        /// 收银员填写的备注
        /// </summary>
        public string Remark { get; set; }

        public LFCashForm(string money, IntPtr mainHandle)
        {
            _money = money;
            _mainHandle = mainHandle;
        }
    }
}
