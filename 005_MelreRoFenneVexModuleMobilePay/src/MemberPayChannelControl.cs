using System.Windows.Forms;

namespace MelreRo.FenneVex.Module.MobilePay
{
    /// <summary>
    /// 会员支付通道容器(会员付款面板的父控件)
    /// </summary>
    public partial class MemberPayChannelControl : UserControl
    {
        /// <summary>
        /// 付款面板通知容器确认
        /// </summary>
        public delegate void ResultEnter();

        /// <summary>
        /// 付款成功后通知容器隐藏
        /// </summary>
        public delegate void ResultHide();
    }
}
