using MelreRo.FenneVex.Application;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Module.MobilePay
{
    /// <summary>
    /// 会员支付通道容器(会员付款面板的父控件)
    /// 宿主：Init → Active(金额) → 收到 ResultEnter 时调 Enter()，返回 1 即结束(IsPaySuccess 为是否已扣款)；
    /// Esc 键调 Esc()，返回 1 即关闭。回车/Tab 由面板里的输入框自己处理，宿主不要截走。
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

        private uc_MemberScanCode _memberScanCode;
        private bool _isPaySuccess = false;

        public MemberPayChannelControl()
        {
            _memberScanCode = new uc_MemberScanCode();
            _memberScanCode.Dock = DockStyle.Fill;
            this.Size = _memberScanCode.Size;
            this.Controls.Add(_memberScanCode);
        }

        #region 属性

        /// <summary>
        /// 本次付款是否已扣款成功（Active 时复位）
        /// </summary>
        public bool IsPaySuccess
        {
            get { return _isPaySuccess; }
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="memberService">会员服务</param>
        /// <param name="resultEnter">面板结束一次付款尝试时的回调，宿主在其中调 Enter()</param>
        /// <param name="styleAction">Enter/Esc 按钮锁定样式（lockEnterStyle、unLockEnterStyle、lockEscStyle、unLockEscStyle）</param>
        public void Init(IMemberService memberService, ResultEnter resultEnter, Dictionary<string, Action> styleAction)
        {
            _memberScanCode.Init(memberService, resultEnter, styleAction, PaySuccessHide);
        }

        /// <summary>
        /// 激活：开始一笔新的会员付款
        /// </summary>
        public void Active(string money)
        {
            _isPaySuccess = false;
            this.Visible = true;
            _memberScanCode.Active(money);
        }

        /// <summary>
        /// 确认：返回 1 结束，0 留在面板
        /// </summary>
        public int Enter()
        {
            return _memberScanCode.Enter();
        }

        /// <summary>
        /// 取消：返回 1 关闭，0 留在面板
        /// </summary>
        public int Esc()
        {
            return _memberScanCode.Esc();
        }

        #endregion

        /// <summary>
        /// 扣款成功：记下结果并隐藏面板
        /// </summary>
        private void PaySuccessHide()
        {
            _isPaySuccess = true;
            this.Visible = false;
        }
    }
}
