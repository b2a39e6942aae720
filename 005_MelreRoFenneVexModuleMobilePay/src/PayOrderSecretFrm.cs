using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Domain.Model;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Module.MobilePay
{
    /// <summary>
    /// 会员支付密码验证窗口
    /// </summary>
    public partial class PayOrderSecretFrm : Form
    {
        private IMemberService _memberService;
        private MemberInfo _memberInfo;

        public PayOrderSecretFrm(IMemberService memberService, MemberInfo memberInfo)
        {
            _memberService = memberService;
            _memberInfo = memberInfo;
        }
    }
}
