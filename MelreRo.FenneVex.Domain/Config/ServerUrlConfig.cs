/*
 * Builds the HTTP endpoint addresses the client calls, each one a base address followed by a fixed
 * path, all held in static members so the whole process shares a single set. Three base fields,
 * ServerUrl, NewServerUrl and PlugInServerUrl, are replaced by assigning a ProgramConfig, whose
 * setter then calls CleanData. Twenty-four endpoints cache their string in a private field on
 * first read, so they keep the base that was current at that moment until CleanData empties the
 * caches. The rest are expression-bodied and rebuild from the current base on each read.
 */
using System;

namespace MelreRo.FenneVex.Domain.Config
{
    /// <summary>
    /// Static only: no instance state exists, and every reader in the process sees the same base
    /// addresses and caches.
    /// </summary>
    public class ServerUrlConfig
    {
        /// <summary>
        /// Public and writable, so it can be assigned directly; doing that does not reset the
        /// cached endpoint strings, which keep the old base until CleanData runs.
        /// </summary>
        public static string ServerUrl = "http://api.cashpoint.example";

        /// <summary>
        /// These numbered variants are plain static fields; nothing in this class reads them or
        /// copies them into ServerUrl.
        /// </summary>
        public static string ServerUrl0 = "http://api.cashpoint.example";
        public static string ServerUrl1 = "http://203.0.113.10:91";
        public static string ServerUrl2 = "http://api.cashpoint.example:91";
        public static string ServerUrl3 = "http://api.cashpoint.example";
        //API地址
        public static string NewServerUrl = "http://api2.cashpoint.example";

        /// <summary>
        /// Numbered alternatives for the newer API base; like the ServerUrl variants, this class
        /// never reads them.
        /// </summary>
        public static string NewServerUrl0 = "http://api2.cashpoint.example";
        public static string NewServerUrl1 = "http://203.0.113.10:92";
        public static string NewServerUrl2 = "http://api2.cashpoint.example:91";
        public static string NewServerUrl3 = "http://api2.cashpoint.example";

        /// <summary>
        /// A separate test base address; no property in this class builds an endpoint from it.
        /// </summary>
        public static string TestNewServerUrl = "http://test.cashpoint.example";
        /// <summary>
        /// Base address that can be replaced through the ProgramConfig setter; no endpoint in this
        /// class is built from it.
        /// </summary>
        public static string PlugInServerUrl = "http://plugin.cashpoint.example";

        /// <summary>
        /// Write-only property: it copies base addresses out of the given settings and has no
        /// getter to read them back.
        /// </summary>
        public static ProgramConfig ProgramConfig
        {
            set
            {
                // A null config is ignored, so all three base addresses and every cached endpoint
                // stay as they were.
                if (value == null)
                {
                    return;
                }

                // Each base falls back to the same default as its field initializer when the
                // setting is null or empty; for example, an empty ServerUrl in the config resets
                // ServerUrl to its initial value instead of leaving it blank.
                ServerUrl = !string.IsNullOrEmpty(value.ServerUrl) ? value.ServerUrl : "http://api.cashpoint.example";
                NewServerUrl = !string.IsNullOrEmpty(value.NewServerUrl) ? value.NewServerUrl : "http://api2.cashpoint.example";
                PlugInServerUrl = !string.IsNullOrEmpty(value.PlugInServerUrl) ? value.PlugInServerUrl : "http://plugin.cashpoint.example";
                // Must run after the three bases are replaced; otherwise cached endpoints such as
                // BarCodePayUrl would keep the previous host.
                CleanData();
            }
        }

        /// <summary>
        /// 清空Url
        /// </summary>
        public static void CleanData()
        {
            // Resetting to empty works because each cached getter treats an empty field as "not
            // built yet" and rebuilds it from the current base on its next read; this list covers
            // all twenty-four cached fields.
            getShopInfoUrl = string.Empty;
            systemNotifyUrl = string.Empty;
            postInitSettlementUrl = string.Empty;
            getSettlementUrl = string.Empty;
            getSettlementUrl = string.Empty;
            editStaffUrl = string.Empty;
            checkStaffUrl = string.Empty;
            getSkuListUrl = string.Empty;
            getOrderListByOrderidUrl = string.Empty;
            cancelOrderUrl = string.Empty;
            getOrderDetailUrl = string.Empty;
            getAllOrderListUrl = string.Empty;
            getOrderStatusUrl = string.Empty;
            refundNoAuthorityUrl = string.Empty;
            cashrefundUrl = string.Empty;
            refundUrl = string.Empty;
            cashRepayUrl = string.Empty;
            qrCodeRepayUrl = string.Empty;
            qrCodePayUrl = string.Empty;
            barCodePayUrl = string.Empty;
            newBarCodePayUrl = string.Empty;
            newQrCodePayUrl = string.Empty;
            getNewOrderDetailUrl = string.Empty;
            getNewCashOrderDetailUrl = string.Empty;
            newcheckStaffUrl = string.Empty;
        }

        /// <summary>
        /// Expression-bodied, so it follows the current ServerUrl on every read and needs no
        /// clearing.
        /// </summary>
        public static string GetRefundLogUrl => $"{ServerUrl}/PayApi/OfflinePay/getRefundLog";

        #region Url地址
        /// <summary>
        /// Built from NewServerUrl on every read rather than cached.
        /// </summary>
        public static string GetSinCouponUrl => $"{NewServerUrl}/payapi/pay/sin_coupon";

        /// <summary>
        /// Empty means "not built yet"; BarCodePayUrl fills it on first read and CleanData empties
        /// it again.
        /// </summary>
        private static string barCodePayUrl = string.Empty;
        /// <summary>
        /// 刷卡支付
        /// </summary>
        public static string BarCodePayUrl
        {
            // Lazy build: the first read after start-up or after CleanData joins ServerUrl with
            // the path, and later reads return the stored string even if ServerUrl has since been
            // assigned directly.
            get
            {
                if (string.IsNullOrEmpty(barCodePayUrl))
                {
                    barCodePayUrl = $"{ServerUrl}/PayApi/OfflinePay/barcode";
                }
                return barCodePayUrl;
            }
        }
        /// <summary>
        /// Cache for the newer API's barcode endpoint; it is built from NewServerUrl, not
        /// ServerUrl.
        /// </summary>
        private static string newBarCodePayUrl = string.Empty;
        public static string NewBarCodePayUrl
        {
            get
            {
                if (string.IsNullOrEmpty(newBarCodePayUrl))
                {
                    newBarCodePayUrl = $"{NewServerUrl}/payapi/pay/barcode";
                }
                return newBarCodePayUrl;
            }
        }
        /// <summary>
        /// Cached like the other endpoints, built from NewServerUrl, and cleared by CleanData.
        /// </summary>
        private static string newQrCodePayUrl = string.Empty;
        public static string NewQrCodePayUrl
        {
            get
            {
                if (string.IsNullOrEmpty(newQrCodePayUrl))
                {
                    newQrCodePayUrl = $"{NewServerUrl}/payapi/pay/qrcode";
                }
                return newQrCodePayUrl;
            }
        }
        /// <summary>
        /// Cached in the same way; a base change made through the ProgramConfig setter takes effect
        /// here only because CleanData empties this field.
        /// </summary>
        private static string qrCodePayUrl = string.Empty;
        /// <summary>
        /// 扫码支付
        /// </summary>
        public static string QrCodePayUrl
        {
            get
            {
                if (string.IsNullOrEmpty(qrCodePayUrl))
                {
                    qrCodePayUrl = $"{ServerUrl}/PayApi/OfflinePay/qrcode";
                }
                return qrCodePayUrl;
            }
        }

        /// <summary>
        /// Cached field for the repay endpoint on the ServerUrl base.
        /// </summary>
        private static string qrCodeRepayUrl = string.Empty;
        /// <summary>
        /// 扫码撤单
        /// </summary>
        public static string QrCodeRepayUrl
        {
            get
            {
                if (string.IsNullOrEmpty(qrCodeRepayUrl))
                {
                    qrCodeRepayUrl = $"{ServerUrl}/PayApi/OfflinePay/repay";
                }
                return qrCodeRepayUrl;
            }
        }

        /// <summary>
        /// The built string ends with a slash, unlike most endpoints here.
        /// </summary>
        private static string cashRepayUrl = string.Empty;
        /// <summary>
        /// 现金撤销
        /// </summary>
        public static string CashRepayUrl
        {
            get
            {
                if (string.IsNullOrEmpty(cashRepayUrl))
                {
                    // Read once and stored; the trailing slash is part of the cached value.
                    cashRepayUrl = $"{ServerUrl}/PayApi/OfflinePay/cash/";
                }
                return cashRepayUrl;
            }
        }


        /// <summary>
        /// Cached field; the getter rebuilds it whenever it is empty.
        /// </summary>
        private static string refundUrl = string.Empty;
        /// <summary>
        /// 主动退款接口
        /// </summary>
        public static string RefundUrl
        {
            get
            {
                if (string.IsNullOrEmpty(refundUrl))
                {
                    refundUrl = $"{ServerUrl}/PayApi/OfflinePay/refund";
                }

                return refundUrl;
            }
        }
        /// <summary>
        /// Separate cache from refundUrl, with its own path on the same base.
        /// </summary>
        private static string cashrefundUrl = string.Empty;
        /// <summary>
        /// 主动退款接口
        /// </summary>
        public static string CashRefundUrl
        {
            get
            {
                if (string.IsNullOrEmpty(cashrefundUrl))
                {
                    cashrefundUrl = $"{ServerUrl}/PayApi/OfflinePay/cashRefund";
                }

                return cashrefundUrl;
            }
        }

        /// <summary>
        /// Cached in the same way; the built path also ends with a slash.
        /// </summary>
        private static string refundNoAuthorityUrl = string.Empty;
        public static string RefundNoAuthorityUrl
        {
            get
            {
                if (string.IsNullOrEmpty(refundNoAuthorityUrl))
                {
                    refundNoAuthorityUrl = $"{ServerUrl}/PayApi/OfflinePay/refundNoPwd/";
                }

                return refundNoAuthorityUrl;
            }
        }
        
        /// <summary>
        /// Cached order-status endpoint on the ServerUrl base.
        /// </summary>
        private static string getOrderStatusUrl = string.Empty;
        /// <summary>
        /// 主动监测订单状态
        /// </summary>
        public static string GetOrderStatusUrl
        {
            get
            {
                if (string.IsNullOrEmpty(getOrderStatusUrl))
                {
                    getOrderStatusUrl = $"{ServerUrl}/PayApi/OfflinePay/getOrderStatus";
                }
                return getOrderStatusUrl;
            }
        }

        /// <summary>
        /// Cached endpoint; cleared with the others in CleanData.
        /// </summary>
        private static string getAllOrderListUrl = string.Empty;
        //主动获取已付款订单列表
        public static string GetAllOrderListUrl
        {
            get
            {
                if (string.IsNullOrEmpty(getAllOrderListUrl))
                {
                    getAllOrderListUrl = $"{ServerUrl}/PayApi/OfflinePay/getOrderList";
                }
                return getAllOrderListUrl;
            }
        }

        /// <summary>
        /// Cached endpoint on the ServerUrl base.
        /// </summary>
        private static string getOrderDetailUrl = string.Empty;
        public static string GetOrderDetailUrl
        {
            get
            {
                if (string.IsNullOrEmpty(getOrderDetailUrl))
                {
                    getOrderDetailUrl = $"{ServerUrl}/PayApi/OfflinePay/getOrderDetails";
                }
                return getOrderDetailUrl;
            }
        }

        /// <summary>
        /// Cached endpoint built from NewServerUrl.
        /// </summary>
        private static string getNewOrderDetailUrl = string.Empty;
        /// <summary>
        /// 扫码订单详情
        /// </summary>
        public static string GetNewOrderDetailUrl
        {
            get
            {
                if (string.IsNullOrEmpty(getNewOrderDetailUrl))
                {
                    // Uses the lower-case path style of the newer API, like the other endpoints
                    // built from NewServerUrl.
                    getNewOrderDetailUrl = $"{NewServerUrl}/payapi/pay/order_list";
                }
                return getNewOrderDetailUrl;
            }
        }

        /// <summary>
        /// Cached endpoint built from NewServerUrl under the cash path.
        /// </summary>
        private static string getNewCashOrderDetailUrl = string.Empty;
        /// <summary>
        /// 现金订单详情
        /// </summary>
        public static string GetNewCashOrderDetailUrl
        {
            get
            {
                if (string.IsNullOrEmpty(getNewCashOrderDetailUrl))
                {
                    // The stray second semicolon is an empty statement and does not change the
                    // result.
                    getNewCashOrderDetailUrl = $"{NewServerUrl}/payapi/cash/order_list"; ;
                }
                return getNewCashOrderDetailUrl;
            }
        }

        /// <summary>
        /// Cached endpoint on the ServerUrl base.
        /// </summary>
        private static string cancelOrderUrl = string.Empty;
        /// <summary>
        /// 撤销交易
        /// </summary>
        public static string CancelOrderUrl
        {
            get
            {
                if (string.IsNullOrEmpty(cancelOrderUrl))
                {
                    cancelOrderUrl = $"{ServerUrl}/PayApi/OfflinePay/cancel";
                }
                return cancelOrderUrl;
            }
        }

        /// <summary>
        /// Cached endpoint on the ServerUrl base.
        /// </summary>
        private static string getOrderListByOrderidUrl = string.Empty;
        /// <summary>
        /// 获取订单列表(by订单Id)
        /// </summary>
        public static string GetOrderListByOrderidUrl
        {
            get
            {
                if (string.IsNullOrEmpty(getOrderListByOrderidUrl))
                {
                    getOrderListByOrderidUrl = $"{ServerUrl}/PayApi/OfflinePay/getOrderListByOrderid";
                }
                return getOrderListByOrderidUrl;
            }
        }


        /// <summary>
        /// Cached endpoint; its path sits under Coupon instead of OfflinePay.
        /// </summary>
        private static string getSkuListUrl = string.Empty;

        /// <summary>
        /// 获取sku详情
        /// </summary>
        public static string GetSkuListUrl
        {
            get
            {
                if (string.IsNullOrEmpty(getSkuListUrl))
                {
                    getSkuListUrl = $"{ServerUrl}/PayApi/Coupon/getSkuList";
                }
                return getSkuListUrl;
            }
        }

        /// <summary>
        /// Cached endpoint for the older staff check, on the ServerUrl base.
        /// </summary>
        private static string checkStaffUrl = string.Empty;
        /// <summary>
        /// 检查员工号密码
        /// </summary>
        public static string CheckStaffUrl
        {
            get
            {
                if (string.IsNullOrEmpty(checkStaffUrl))
                {
                    checkStaffUrl = $"{ServerUrl}/PayApi/OfflinePay/checkStaff";
                }
                return checkStaffUrl;
            }
        }

        /// <summary>
        /// Cached endpoint for the newer staff login, built from NewServerUrl.
        /// </summary>
        private static string newcheckStaffUrl = string.Empty;
        /// <summary>
        /// 检查员工号密码
        /// </summary>
        public static string NewCheckStaffUrl
        {
            get
            {
                if (string.IsNullOrEmpty(newcheckStaffUrl))
                {
                    // Same caching rule as CheckStaffUrl but a different base and path, so the two
                    // can point to different hosts.
                    newcheckStaffUrl = $"{NewServerUrl}/bsapi/merchant/staff_login";
                }
                return newcheckStaffUrl;
            }
        }

        /// <summary>
        /// Cached endpoint on the ServerUrl base.
        /// </summary>
        private static string editStaffUrl = string.Empty;
        /// <summary>
        /// 编辑员工
        /// </summary>
        public static string EditStaffUrl
        {
            get
            {
                if (string.IsNullOrEmpty(editStaffUrl))
                {
                    editStaffUrl = $"{ServerUrl}/PayApi/OfflinePay/editStaff";
                }
                return editStaffUrl;
            }
        }

        /// <summary>
        /// Cached endpoint on the ServerUrl base.
        /// </summary>
        private static string getShopInfoUrl = string.Empty;
        /// <summary>
        /// 获取店铺配置
        /// </summary>
        public static string GetShopInfoUrl
        {
            get
            {
                if (string.IsNullOrEmpty(getShopInfoUrl))
                {
                    getShopInfoUrl = $"{ServerUrl}/PayApi/OfflinePay/getShopInfo";
                }
                return getShopInfoUrl;
            }
        }

        /// <summary>
        /// Cached endpoint; CleanData clears it along with the rest.
        /// </summary>
        private static string getSettlementUrl = string.Empty;
        /// <summary>
        /// 获取今日交易统计
        /// </summary>
        public static string GetSettlementUrl
        {
            get
            {
                if (string.IsNullOrEmpty(getSettlementUrl))
                {
                    // The path differs from the property name; the stored string is whatever this
                    // line builds.
                    getSettlementUrl = $"{ServerUrl}/PayApi/OfflinePay/getSummaryLog";
                }
                return getSettlementUrl;
            }
        }

        /// <summary>
        /// Cached endpoint on the ServerUrl base.
        /// </summary>
        private static string postInitSettlementUrl = string.Empty;
        /// <summary>
        /// 初始化统计
        /// </summary>
        public static string PostInitSettlementUrl
        {
            get
            {
                if (string.IsNullOrEmpty(postInitSettlementUrl))
                {
                    postInitSettlementUrl = $"{ServerUrl}/PayApi/OfflinePay/initSummary";
                }
                return postInitSettlementUrl;
            }
        }

        /// <summary>
        /// Private but expression-bodied, so the public wrapper below also rebuilds from the
        /// current ServerUrl on each read.
        /// </summary>
        private static string onlinePrintOrderUrl => $"{ServerUrl}/UserApi/Order/printOrder";
        public static string OnlinePrintOrderUrl
        {
            get { return onlinePrintOrderUrl; }
        }


        /// <summary>
        /// Cached endpoint on the ServerUrl base.
        /// </summary>
        private static string systemNotifyUrl = string.Empty;
        /// <summary>
        /// 获取通知
        /// </summary>
        public static string SystemNotifyUrl
        {
            get
            {
                if (string.IsNullOrEmpty(systemNotifyUrl))
                {
                    systemNotifyUrl = $"{ServerUrl}/PayApi/OfflinePay/getNotice";
                }
                return systemNotifyUrl;
            }
        }

        /// <summary>
        /// From here on most endpoints are expression-bodied, so each read joins the current base
        /// with the path and nothing needs clearing.
        /// </summary>
        public static string UpdateUrl => $"{ServerUrl}/Home/Index/getCustomerUpgrade";

        /// <summary>
        /// Builds a fresh string from ServerUrl on every read.
        /// </summary>
        public static string VerifyGoodsUrl => $"{ServerUrl}/Home/Koubei/verify_goods";

        public static string GetStoresUrl => $"{ServerUrl}/Home/Koubei/get_koubei_shop";

        public static string GetVerifyGoodsRecordUrl => $"{ServerUrl}/Home/Koubei/verify_lists";
        
        public static string WangOrderListUrl => $"{ServerUrl}/Home/Koubei/ktv_order_lists";

        public static string WangOrderRefundListUrl => $"{ServerUrl}/Home/Koubei/get_refund_lists";

        public static string WangOrderEnableRefundListUrl => $"{ServerUrl}/Home/Koubei/refund_food_query";

        public static string WangOrderRefundUrl => $"{ServerUrl}/Home/Koubei/ktv_refund";

        public static string WangOrderTotalMoneyUrl => $"{ServerUrl}/Home/Koubei/ktv_order_amount";

        public static string WangOrderTotalRefundMoneyUrl => $"{ServerUrl}/Home/Koubei/ktv_refund_order_amount";

        public static string WangOrderEditUrl => $"{ServerUrl}/Home/Koubei/edit_order";

        public static string WangOrderTableListUrl => $"{ServerUrl}/Home/Koubei/table_lists";

        public static string WangOrderTableEditUrl => $"{ServerUrl}/Home/Koubei/edit_table";

        /// <summary>
        /// Built on each read, like the neighbouring properties.
        /// </summary>
        public static string WangOrderNewUrl => $"{ServerUrl}/Home/Koubei/get_order_notify";
        public static string WangReserveOrderListUrl => $"{ServerUrl}/Home/Koubei/reserve_lists";

        public static string WangReserveOrderEditUrl => $"{ServerUrl}/Home/Koubei/edit_reserve";

        public static string WangReservePackageListUrl => $"{ServerUrl}/Home/Koubei/product_lists";

        public static string WangReservePackageEditUrl => $"{ServerUrl}/Home/Koubei/edit_product";

        /// <summary>
        /// Recomputed from ServerUrl on every access.
        /// </summary>
        public static string GetBankCollectUrl => $"{ServerUrl}/Home/Index/getBankCollect";

        public static string GetCustomerServiceUrl => $"{ServerUrl}/Home/Index/getCustomerService";
        

        /// <summary>
        /// The endpoints in this group share one path prefix on the ServerUrl base and are rebuilt
        /// on each read.
        /// </summary>
        public static string GetCardListUrl => $"{ServerUrl}/UserApi/Index/getCardList";

        public static string GetMemberListUrl => $"{ServerUrl}/UserApi/Index/getMemberList";

        public static string GetUserInfoUrl => $"{ServerUrl}/UserApi/Index/getUserInfo";

        public static string GetCardnumUrl => $"{ServerUrl}/UserApi/Index/getCardnum";

        public static string GetAddMemberUrl => $"{ServerUrl}/UserApi/Index/addMember";

        public static string GetScannerUrl => $"{ServerUrl}/UserApi/Index/scanner";
        public static string GetScannerListUrl => $"{ServerUrl}/UserApi/Index/scannerList";

        public static string UpLoadMemberImg => $"{ServerUrl}/UserApi/Index/yunUpload";

        public static string MemberDelscore => $"{ServerUrl}/UserApi/Index/delscore";

        public static string GetCouponUrl => $"{ServerUrl}/UserApi/Index/getCoupon";

        public static string GetPlatPassUrl => $"{ServerUrl}/UserApi/Index/platPassList";
        public static string GetAlipassListUrl => $"{ServerUrl}/UserApi/Index/alipassList";
        public static string GetWxpassListUrl => $"{ServerUrl}/UserApi/Index/wxpassList";
        public static string GetSendPlatPassUrl => $"{ServerUrl}/UserApi/Index/sendPlatPass";
        public static string GetSendAlipassUrl => $"{ServerUrl}/UserApi/Index/sendAlipass";
        public static string GetSendWxpassUrl => $"{ServerUrl}/UserApi/Index/sendWxpass";
        public static string GetMemcOrderUrl => $"{ServerUrl}/UserApi/Index/memcOrder";

        public static string GetCalcOrderUrl => $"{ServerUrl}/UserApi/Index/calcOrder";

        public static string GetPayOrderUrl => $"{ServerUrl}/UserApi/Index/payOrder";

        public static string GetMemberPaypwdUrl => $"{ServerUrl}/UserApi/Index/memberPaypwd";

        public static string GetRuleListUrl => $"{ServerUrl}/UserApi/Index/getRuleList";

        public static string GetRechargeUrl => $"{ServerUrl}/UserApi/Index/recharge";

        public static string GetReasonsUrl => $"{ServerUrl}/UserApi/Index/reasons";

        public static string GetReScoreUrl => $"{ServerUrl}/UserApi/Index/reScore";

        public static string GetCouponSendLogUrl => $"{ServerUrl}/UserApi/Index/getCouponSendLog";

        public static string GetAlipassLogUrl => $"{ServerUrl}/UserApi/Index/aliPassLog";

        public static string GetWxPassLogUrl => $"{ServerUrl}/UserApi/Index/wxPassLog";

        public static string GetVerifyCodeUrl => $"{ServerUrl}/UserApi/Index/verifyCode";


        /// <summary>
        /// This group uses a different path prefix but the same base and the same per-read build.
        /// </summary>
        public static string GetShopTypeUrl => $"{ServerUrl}/UserApi/Order/getShopType";

        public static string GetOnlineOrderListUrl => $"{ServerUrl}/UserApi/Order/getOrderList";

        public static string GetOnlineOrderDetailUrl => $"{ServerUrl}/UserApi/Order/getOrderDetail";

        public static string GetUpdateOnlieOrderUrl => $"{ServerUrl}/UserApi/Order/updateOrder";

        public static string GetAddDeliverUrl => $"{ServerUrl}/UserApi/Order/addDeliver";

        public static string GetSyncOrderAllUrl => $"{ServerUrl}/UserApi/Order/syncOrderAll";

        public static string GetSyncOrderUrl => $"{ServerUrl}/UserApi/Order/syncOrder";

        public static string GetPollCallUrl => $"{ServerUrl}/UserApi/Order/pollCall";

        public static string GetCloseCallUrl => $"{ServerUrl}/UserApi/Order/closeCall";

        /// <summary>
        /// One of the few expression-bodied endpoints built from NewServerUrl rather than
        /// ServerUrl.
        /// </summary>
        public static string GetMerGatherUrl => $"{NewServerUrl}/bsapi/merchant/mer_gather";

        public static string GetMemberExpenseLogUrl => $"{ServerUrl}/UserApi/Index/memberExpenseLog";

        public static string GetMemberScoreLogUrl => $"{ServerUrl}/UserApi/Index/memberScoreLog";

        public static string GetMemberRechargeLogUrl => $"{ServerUrl}/UserApi/Index/memberRechargeLog";


        /// <summary>
        /// Rebuilt from ServerUrl on every read.
        /// </summary>
        public static string GetKoubeiOrderListUrl => $"{ServerUrl}/UserApi/Koubei/getOrderList";

        public static string GetKoubeiOrderDetailUrl => $"{ServerUrl}/UserApi/Koubei/getOrderDetail";

        public static string GetEditKoubeiOrder => $"{ServerUrl}/UserApi/Koubei/editOrder";

        public static string GetKoubeiPollCallUrl => $"{ServerUrl}/UserApi/Koubei/pollCall";

        public static string GetKoubeiCloseCallUrl => $"{ServerUrl}/UserApi/Koubei/closeCall";

        /// <summary>
        /// Uses NewServerUrl, so a config change to that base applies here at once without
        /// CleanData.
        /// </summary>
        public static string GetBehaviorUrl => $"{NewServerUrl}/bsapi/behav/soft";

        public static string GetFeedbackUrl => $"{NewServerUrl}/bsapi/merchant/mer_faq";

        public static string GetTimeUrl => $"{ServerUrl}/Home/Index/getTime";

        public static string GetBillsUrl => $"{ServerUrl}/UserApi/Index/getBills";


        public static string GetOrderRefundServiceUrl => $"{ServerUrl}/UserApi/Order/getOrderRefund";

        public static string ClosOrderRefundUrl => $"{ServerUrl}/UserApi/Order/closOrderRefund";

        public static string GetRefundlogUrl => $"{ServerUrl}/UserApi/Index/ajaxGetRefundlog";

        public static string GetRefundMoneyUrl => $"{ServerUrl}/UserApi/Index/refundMoney";

        /// <summary>
        /// Built on each read from ServerUrl.
        /// </summary>
        public static string VerifyCodeUrl => $"{ServerUrl}/UserApi/Order/verify_code";

        /// <summary>
        /// Recomputed from ServerUrl on every read.
        /// </summary>
        public static string WSDUrl => $"{ServerUrl}/PayApi/OfflinePay/bankQrcode";

        /// <summary>
        /// A plain field holding a fixed full address; the $ prefix has no placeholders, so it does
        /// not follow ServerUrl or change with the ProgramConfig setter.
        /// </summary>
        public static string VirtualSerialPortSoftUrl = $"http://images.cashpoint.example/files/虚拟串口软件.zip";

        /// <summary>
        /// Builds the same string as ClosOrderRefundUrl above, from the same base and path.
        /// </summary>
        public static string GetClosOrderRefundUrl => $"{ServerUrl}/UserApi/Order/closOrderRefund";

        /// <summary>
        /// Private expression-bodied member wrapped by a public getter; the pair always returns the
        /// current NewServerUrl plus the path.
        /// </summary>
        private static string getMerchantPayTypeList => $"{NewServerUrl}/bsapi/merchant/mer_service";

        /// <summary>
        /// /主动获取支付类型
        /// </summary>
        public static string GetMerchantPayTypeList
        {
            get { return getMerchantPayTypeList; }
        }



        /// <summary>
        /// Same wrapper pattern: computed from NewServerUrl on every read and never cached.
        /// </summary>
        private static string getNewCashPayUrl => $"{NewServerUrl}/payapi/cash/pay_order";

        /// <summary>
        /// /现金支付
        /// </summary>
        public static string GetNewCashPayUrl
        {
            get { return getNewCashPayUrl; }
        }

        /// <summary>
        /// Rebuilt from NewServerUrl each time it is read.
        /// </summary>
        private static string getNewCashRefundUrl => $"{NewServerUrl}/payapi/cash/refund_order";

        /// <summary>
        /// /现金支付退款
        /// </summary>
        public static string GetNewCashRefundUrl
        {
            get { return getNewCashRefundUrl; }
        }

        /// <summary>
        /// Rebuilt from NewServerUrl on each read.
        /// </summary>
        private static string getNewRefundUrl => $"{NewServerUrl}/payapi/pay/refund_order";

        /// <summary>
        /// /在线支付退款
        /// </summary>
        public static string GetNewRefundUrl
        {
            get { return getNewRefundUrl; }
        }

        /// <summary>
        /// Computed on each read from NewServerUrl.
        /// </summary>
        private static string getNewMer_Summary => $"{NewServerUrl}/bsapi/merchant/mer_summary";

        /// <summary>
        /// 商家服务商账户交易统计
        /// </summary>
        public static string GetNewMer_Summary
        {
            get { return getNewMer_Summary; }
        }

        /// <summary>
        /// Computed on each read from NewServerUrl, with no cache to clear.
        /// </summary>
        private static string getNewMer_SummaryList => $"{NewServerUrl}/bsapi/merchant/summary_list";

        /// <summary>
        /// 商家日交易统计
        /// </summary>
        public static string GetNewMer_SummaryList
        {
            get { return getNewMer_SummaryList; }
        }

        #endregion
    }
}
