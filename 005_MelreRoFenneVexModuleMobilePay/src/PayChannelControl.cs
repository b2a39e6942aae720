using MelreRo.FenneVex.Domain.Model;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Module.MobilePay
{
    /// <summary>
    /// 移动支付通道容器(二维码、条码付款面板的父控件)
    /// </summary>
    public partial class PayChannelControl : UserControl
    {
        /// <summary>
        /// 付款面板通知容器确认
        /// </summary>
        public delegate void ResultEnter();

        /// <summary>
        /// 当前选中的支付宝单品优惠券
        /// </summary>
        private AliCouponInfo _selectedAliCouponInfo;

        /// <summary>
        /// 获取当前选中的支付宝单品优惠券,未选中时为null
        /// </summary>
        public AliCouponInfo GetSelectedAliCouponInfo()
        {
            return _selectedAliCouponInfo;
        }
    }
}
