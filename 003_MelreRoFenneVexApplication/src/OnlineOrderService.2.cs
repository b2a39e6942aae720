using System;
using System.Collections.Generic;
using System.Drawing;
using MelreRo.FenneVex.Common.PrintHelper;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;

namespace MelreRo.FenneVex.Application
{
    public partial class OnlineOrderService
    {
        private IOnlineOrderRepository _onlineOrderRepository;
        private IOnlineOrderClientRepository _onlineOrderClientRepository;

        public OnlineOrderService(IOnlineOrderRepository onlineOrderRepository, IOnlineOrderClientRepository onlineOrderClientRepository)
        {
            _onlineOrderRepository = onlineOrderRepository;
            _onlineOrderClientRepository = onlineOrderClientRepository;
        }

        #region 退款

        /// <summary>
        /// 待处理的买家退款申请
        /// </summary>
        public ResultModel<List<OnlineOrderInfo>> GetOrderRefund()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region 打印辅助

        /// <summary>
        /// 小票标题
        /// </summary>
        private string GetHeaderContent(PrintTypeEnum printType, OnlineOrderTypeEnum orderType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 订单号条形码，尺寸取打印配置
        /// </summary>
        private Image GetBarCode(string orderId, OnlineOrderPrintConfig printConfig)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// unix 时间（秒）转显示时间
        /// </summary>
        private string ConvertTimeToString(string unixTime)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 订单状态文字
        /// </summary>
        private string GetOrderStatus(int dinStatus)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 付款状态文字
        /// </summary>
        private string GetPayStatus(int paid)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 补空格使 text 占 width 列
        /// </summary>
        private string AddDataEmptySplit(int width, string text)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 按打印配置加尾部空行
        /// </summary>
        private void PrintNullLine(OnlineOrderPrintConfig printConfig, List<ContentProperty> data)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
