using System.Collections.Generic;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Model;

namespace MelreRo.FenneVex.Application
{
    /// <summary>
    /// 在线订单服务
    /// </summary>
    public interface IOnlineOrderService
    {
        /// <summary>
        /// 待处理的买家退款申请
        /// </summary>
        ResultModel<List<OnlineOrderInfo>> GetOrderRefund();
    }
}
