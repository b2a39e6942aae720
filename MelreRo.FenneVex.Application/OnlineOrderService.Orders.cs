/*
 * Wraps the online order server and the local order store for one shop. Each server call passes
 * the Key and SecretKey from the global program config and turns the ResponseModel into a
 * ResultModel, with list answers unpacked from their list and count fields by ToListResultModel.
 * Local order calls go straight to the client repository. Printing reads the printer name and
 * online print config from the global cache, and saving that config writes config.json before
 * replacing the cached copy. The private helpers build receipt pieces: titles, barcodes, status
 * text, space padding and blank lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Common.PrintHelper;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Config;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Infrastructure.Repository;
using Newtonsoft.Json.Linq;

namespace MelreRo.FenneVex.Application
{
    public partial class OnlineOrderService
    {
        /// <summary>
        /// Server-side order calls; every server method here passes it the Key and SecretKey.
        /// </summary>
        private IOnlineOrderRepository _onlineOrderRepository;
        /// <summary>
        /// Local order storage; the local order methods hand their arguments to it unchanged.
        /// </summary>
        private IOnlineOrderClientRepository _onlineOrderClientRepository;

        public OnlineOrderService(IOnlineOrderRepository onlineOrderRepository, IOnlineOrderClientRepository onlineOrderClientRepository)
        {
            _onlineOrderRepository = onlineOrderRepository;
            _onlineOrderClientRepository = onlineOrderClientRepository;
        }

        /// <summary>
        /// Read on every call rather than stored, so a changed ProgramConfig takes effect at the
        /// next request.
        /// </summary>
        private string Key
        {
            get { return GlobalCacheService.Instance.ProgramConfig.Key; }
        }

        private string SecretKey
        {
            get { return GlobalCacheService.Instance.ProgramConfig.SecretKey; }
        }

        #region 服务器订单

        /// <summary>
        /// 门店开通的订单类型（服务器的 storepro2 即 storepro）
        /// </summary>
        public ResultModel<List<OnlineOrderTypeEnum>> GetShopType()
        {
            // Only Status 1 counts as success; any other status keeps the server's message and
            // leaves Data null.
            ResponseModel response = _onlineOrderRepository.GetShopType(Key, SecretKey);
            ResultModel<List<OnlineOrderTypeEnum>> result = new ResultModel<List<OnlineOrderTypeEnum>>()
            {
                Result = response.Status == 1 ? ResultCode.成功 : ResultCode.失败,
                Message = response.Message
            };
            if (result.Result == ResultCode.成功)
            {
                // Data maps type names to flags; only flags equal to 1 are kept, storepro2 maps to
                // storepro, and other names must be OnlineOrderTypeEnum member names or Enum.Parse
                // throws. For example {"storepro2":1,"Agent":1,"storepro":0} gives [storepro,
                // Agent]; if storepro and storepro2 are both 1, storepro appears twice.
                result.Data = ((JObject)response.Data).Properties().Where(x => (int)x.Value == 1)
                    .Select(x => x.Name == "storepro2" ? OnlineOrderTypeEnum.storepro : (OnlineOrderTypeEnum)Enum.Parse(typeof(OnlineOrderTypeEnum), x.Name)).ToList();
            }
            return result;
        }

        /// <summary>
        /// 同步一页某类型的订单（addTime 之后有变动的），page.DataCount 为总数
        /// </summary>
        public ResultModel<List<OnlineOrderItem>> SyncOrder(OnlineOrderTypeEnum orderType, string addTime, string startTime, string endTime, Page page)
        {
            // page goes both to the request and to ToListResultModel, which writes the server's
            // total into page.DataCount on success.
            return ToListResultModel<OnlineOrderItem>(_onlineOrderRepository.SyncOrder(Key, SecretKey, orderType, addTime, startTime, endTime, page), page);
        }

        /// <summary>
        /// 服务器上的订单详情（含商品明细）
        /// </summary>
        public ResultModel<OnlineOrderItem> GetOrderDetail(OnlineOrderTypeEnum orderType, string orderId)
        {
            return _onlineOrderRepository.GetOrderDetail(Key, SecretKey, orderType, orderId).ToResultModel<OnlineOrderItem>();
        }

        /// <summary>
        /// 修改服务器上的订单状态
        /// </summary>
        public ResultModel<OnlineOrderItem> UpdateOrderStatus(OnlineOrderTypeEnum orderType, string orderId, int tableId, int dinStatus, int paid, int sent, string logistics, string logisticsId)
        {
            return _onlineOrderRepository.UpdateOrderStatus(Key, SecretKey, orderType, orderId, tableId, dinStatus, paid, sent, logistics, logisticsId).ToResultModel<OnlineOrderItem>();
        }

        #endregion

        #region 退款

        /// <summary>
        /// 待处理的买家退款申请；取不到时为空列表
        /// </summary>
        public ResultModel<List<OnlineOrderInfo>> GetOrderRefund()
        {
            // No page is given, so the count field is not read.
            ResultModel<List<OnlineOrderInfo>> result = ToListResultModel<OnlineOrderInfo>(_onlineOrderRepository.GetOrderRefund(Key, SecretKey), null);
            if (result.Result != ResultCode.成功)
            {
                // Failure keeps its code and message but gets an empty list, so callers can
                // enumerate Data without a null check.
                result.Data = new List<OnlineOrderInfo>();
            }
            return result;
        }

        /// <summary>
        /// 订单的退款记录
        /// </summary>
        public ResultModel<OrderRefundLog> GetRefundlog(string orderId)
        {
            return _onlineOrderRepository.GetRefundlog(Key, SecretKey, orderId).ToResultModel<OrderRefundLog>();
        }

        /// <summary>
        /// 处理退款申请：agree 1 同意退款
        /// </summary>
        public ResultModel<string> RefundMoney(string orderId, int agree, string reason)
        {
            return _onlineOrderRepository.RefundMoney(Key, SecretKey, orderId, agree, reason).ToResultModel();
        }

        /// <summary>
        /// 关闭退款申请（拒绝退款）
        /// </summary>
        public ResultModel<string> ClosOrderRefund(string orderId)
        {
            return _onlineOrderRepository.ClosOrderRefund(Key, SecretKey, orderId).ToResultModel();
        }

        #endregion

        #region 本地订单

        public int AddOrUpdateOnlineOrderItemBatch(OnlineOrderTypeEnum onlineOrderType, List<OnlineOrderItem> listItem)
        {
            return _onlineOrderClientRepository.AddOrUpdateOnlineOrderItemBatch(onlineOrderType, listItem);
        }

        public int UpdateOnlineOrderItem(OnlineOrderItem orderItem)
        {
            return _onlineOrderClientRepository.UpdateOnlineOrderItem(orderItem);
        }

        public List<OnlineOrderItem> GetOnlineOrderItemList(OnlineOrderTypeEnum onlineOrderType, Page page)
        {
            return _onlineOrderClientRepository.GetOnlineOrderItemList(onlineOrderType, page);
        }

        public List<OnlineOrderItem> SearchOrderList(OnlineOrderTypeEnum orderType, string content, int payStatus, int orderStatus, Page page)
        {
            return _onlineOrderClientRepository.SearchOrderList(orderType, content, payStatus, orderStatus, page);
        }

        public int GetLastOrderTime(OnlineOrderTypeEnum onlineOrderType, string starttime, string endtime)
        {
            return _onlineOrderClientRepository.GetLastOrderTime(onlineOrderType, starttime, endtime);
        }

        public List<OnlineOrderItem> GetOrderList(List<string> listOrderIds)
        {
            return _onlineOrderClientRepository.GetOrderList(listOrderIds);
        }

        #endregion

        #region 打印与设置

        /// <summary>
        /// 打印零售（代购）订单的小票（顾客联）；打印机为"关闭打印功能"时不打印
        /// </summary>
        public ResultModel<string> PrintRetailOrder(OnlineOrderItem orderItem)
        {
            // The literal 关闭打印功能 is the printer setting that switches printing off.
            string printName = GlobalCacheService.Instance.PrintConfig.PrintName;
            if (printName == "关闭打印功能")
            {
                return new ResultModel<string>() { Result = ResultCode.失败, Message = "打印功能已关闭" };
            }
            // The receipt is built as the customer copy from the cached online print config, and
            // PrintUtil's result is returned as is.
            return PrintUtil.Print(printName, CreatePrintRetailSource(orderItem, PrintTypeEnum.顾客联, GlobalCacheService.Instance.OnlineOrderPrintConfig, true));
        }

        /// <summary>
        /// 保存在线订单打印配置到程序目录下 Config\config.json 的 OnlineOrderPrintConfig 节
        /// </summary>
        public ResultModel<string> SaveOnlineOrderPrintConfig(OnlineOrderPrintConfig printConfig)
        {
            ResultModel<string> result = new ResultModel<string>();
            try
            {
                // The path is based on the program directory, not the working directory, so it
                // holds however the program is started.
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "config.json");
                // The whole file is parsed and only the OnlineOrderPrintConfig node is replaced,
                // so the other sections survive the rewrite.
                JObject config = JObject.Parse(File.ReadAllText(path, Encoding.UTF8));
                config["OnlineOrderPrintConfig"] = JObject.FromObject(printConfig);
                File.WriteAllText(path, config.ToString(), Encoding.UTF8);
                // The cache changes only after the write succeeds; if reading, parsing or writing
                // throws, the cached config stays as it was and the error is logged and returned
                // as the message.
                GlobalCacheService.Instance.OnlineOrderPrintConfig = printConfig;
                result.Result = ResultCode.成功;
            }
            catch (Exception ex)
            {
                LogUtil.ErrorLog("保存在线订单打印配置异常", ex);
                result.Result = ResultCode.失败;
                result.Message = ex.Message;
            }
            return result;
        }

        #endregion

        #region 应答转换

        /// <summary>
        /// 列表应答 {"list":[...],"count":n} 转结果；给了 page 时记下总数
        /// </summary>
        private ResultModel<List<T>> ToListResultModel<T>(ResponseModel response, Page page)
        {
            ResultModel<JObject> data = response.ToResultModel<JObject>();
            ResultModel<List<T>> result = new ResultModel<List<T>>() { Result = data.Result, Message = data.Message };
            if (result.Result == ResultCode.成功)
            {
                // The list array is converted to List<T> with the default Newtonsoft settings.
                result.Data = data.Data["list"].ToObject<List<T>>();
                if (page != null)
                {
                    // count is the server's total over all pages, not the size of this page's
                    // list.
                    page.DataCount = (int)data.Data["count"];
                }
            }
            return result;
        }

        #endregion

        #region 打印辅助

        /// <summary>
        /// 小票标题
        /// </summary>
        private string GetHeaderContent(PrintTypeEnum printType, OnlineOrderTypeEnum orderType)
        {
            // Only Agent orders get 代购订单 and only 商户联 prints as 商户联: Agent with 顾客联 gives
            // 代购订单（顾客联）, any other type with 商户联 gives 在线订单（商户联）.
            return string.Format("{0}（{1}）", orderType == OnlineOrderTypeEnum.Agent ? "代购订单" : "在线订单",
                printType == PrintTypeEnum.商户联 ? "商户联" : "顾客联");
        }

        /// <summary>
        /// 订单号条形码，尺寸取打印配置
        /// </summary>
        private Image GetBarCode(string orderId, OnlineOrderPrintConfig printConfig)
        {
            // showText false renders a pure barcode with no text beneath, so the 宋体 font is not
            // drawn.
            return Common.BarCode.BarcodeUtils.GenerateCode(false, new Font("宋体", 7), orderId, printConfig.Width, printConfig.Height);
        }

        private string ConvertTimeToString(string unixTime)
        {
            // unixTime must be a whole-number string; long.Parse throws on empty or non-numeric
            // input.
            return UnixTimeUtil.ToTimeString(long.Parse(unixTime));
        }

        /// <summary>
        /// 订单状态 din_status 0/1/2
        /// </summary>
        public static readonly string[] OrderStatusNames = { "待确认", "已确认", "已完成" };

        /// <summary>
        /// 付款状态 paid 0/1
        /// </summary>
        public static readonly string[] PayStatusNames = { "未付款", "已付款" };

        /// <summary>
        /// 状态文字（下标为状态值），没有的状态显示数字
        /// </summary>
        public static string GetStatusName(string[] names, int status)
        {
            // The status value is the array index: GetStatusName(OrderStatusNames, 2) gives 已完成,
            // while 3 or -1 falls outside and comes back as "3" or "-1".
            return status >= 0 && status < names.Length ? names[status] : status.ToString();
        }

        private string GetOrderStatus(int dinStatus)
        {
            return GetStatusName(OrderStatusNames, dinStatus);
        }

        private string GetPayStatus(int paid)
        {
            return GetStatusName(PayStatusNames, paid);
        }

        /// <summary>
        /// 补空格使 text 占 width 列（汉字占两列）
        /// </summary>
        private string AddDataEmptySplit(int width, string text)
        {
            // Any char above 127 counts as two columns, so "A汉" measures 3; with width 8 that
            // gives 5 spaces, and text at or past the width gives an empty string.
            int length = text.Sum(c => c > 127 ? 2 : 1);
            return new string(' ', Math.Max(width - length, 0));
        }

        /// <summary>
        /// 加一行空行（小票之间留白）
        /// </summary>
        private void PrintNullLine(OnlineOrderPrintConfig printConfig, List<ContentProperty> data)
        {
            // Empty text still takes one line of height, since PrintUtil measures an empty line as
            // a space.
            data.Add(new ContentProperty()
            {
                ContentType = ContentTypeEnum.Text,
                Content = string.Empty,
                Font = new Font("Arial", 8, FontStyle.Regular),
                Brush = new SolidBrush(Color.Black)
            });
        }

        #endregion
    }
}
