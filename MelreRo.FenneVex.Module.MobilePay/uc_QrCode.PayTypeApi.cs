/*
 * Works out which QR-code payment API name the control should call for a given wallet type, using
 * the merchant's cached channel switches. The cached pay list is turned into a string, parsed as
 * JSON and then read in one of two ways: as a key/value dictionary for the auto scan, or by member
 * name for the fixed rules. Channel names take the form "<prefix>.<wallet>.qrcode". No state is
 * kept between calls, and each call rereads the cache.
 */
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Enum;
using MelreRo.FenneVex.Domain.Model;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Module.MobilePay
{
    public partial class uc_QrCode : UserControl
    {
        /// <summary>
        /// Maps a wallet type to the QR-code API name. Unmatched enum values get
        /// "pay.alipay.qrcode", WeChat without a matching channel "pay.wxpay.qrcode". With auto,
        /// Alipay and WeChat take the first enabled channel key; otherwise fixed rules apply.
        /// Without merchant pay settings both keep their default.
        /// </summary>
        private string GetPayTypeApiStr(PayTypeEnum _payTypeEnum, bool auto = false)
        {
            // Declared dynamic so the same parsed value can be cast to a dictionary and also read
            // by member name, as in PayTypeStr.pay_alipay. Both uses rely on the runtime shape of
            // what JsonHelper.Deserialize returns.
            dynamic PayTypeStr = GlobalCacheService.Instance.CommercialPayList;
            // When the cache is null nothing is parsed, so PayTypeStr stays null and the Alipay
            // and WeChat branches break out with their defaults.
            if (PayTypeStr != null) PayTypeStr = JsonHelper.Deserialize(PayTypeStr.ToString());
            var PayTypeApiStr = "pay.alipay.qrcode";
            switch (_payTypeEnum)
            {
                case PayTypeEnum.Alipay:
                    if (PayTypeStr == null) break;
                    if (auto)
                    {
                        // Dictionary order decides the winner when several channels are enabled,
                        // because the loop stops at the first match.
                        foreach (var YJZFMerchantPayTypeInfo in (IDictionary<string, object>)PayTypeStr)
                        {
                            // Both checks are substring tests, so the key only has to contain
                            // "_alipay" and the value only has to contain a "1" somewhere.
                            if (YJZFMerchantPayTypeInfo.Key.Contains("_alipay") && YJZFMerchantPayTypeInfo.Value.ToString().Contains("1"))
                            {
                                // The prefix is the key text before its first underscore. For
                                // example, "heli_alipay" with value "1" yields
                                // "heli.alipay.qrcode".
                                PayTypeApiStr = YJZFMerchantPayTypeInfo.Key.Split('_')[0] + ".alipay.qrcode";
                                break;
                            }
                        }
                        // Returns early, giving "pay.alipay.qrcode" when no key matched.
                        return PayTypeApiStr;
                    }
                    else
                    {
                        // Each of the four rules requires exactly one switch to be "1" and the
                        // other three "0", so at most one assignment runs. Any other mix, with
                        // none or several switches on, keeps "pay.alipay.qrcode".
                        if (PayTypeStr.pay_alipay == "0" && PayTypeStr.mybank_alipay == "1" &&
                            PayTypeStr.heli_alipay == "0" && PayTypeStr.fuiou_alipay == "0")
                            PayTypeApiStr = "mybank.alipay.qrcode";
                        // This rule assigns the value that is already the default and changes
                        // nothing; it only spells the case out.
                        if (PayTypeStr.pay_alipay == "1" && PayTypeStr.mybank_alipay == "0" &&
                            PayTypeStr.heli_alipay == "0" && PayTypeStr.fuiou_alipay == "0")
                            PayTypeApiStr = "pay.alipay.qrcode";
                        if (PayTypeStr.pay_alipay == "0" && PayTypeStr.mybank_alipay == "0" &&
                            PayTypeStr.heli_alipay == "1" && PayTypeStr.fuiou_alipay == "0")
                            PayTypeApiStr = "heli.alipay.qrcode";
                        if (PayTypeStr.fuiou_alipay == "1" && PayTypeStr.pay_alipay == "0" &&
                            PayTypeStr.mybank_alipay == "0" && PayTypeStr.heli_alipay == "0")
                            PayTypeApiStr = "fuiou.alipay.qrcode";
                    }
                    break;
                case PayTypeEnum.Wxpay:
                    // Set before the null check so that WeChat gets its own default even without
                    // merchant settings.
                    PayTypeApiStr = "pay.wxpay.qrcode";
                    if (PayTypeStr == null) break;
                    if (auto)
                    {
                        // Same first-match scan as the Alipay branch. The WeChat default stays
                        // when nothing matches.
                        foreach (var YJZFMerchantPayTypeInfo in (IDictionary<string, object>)PayTypeStr)
                        {
                            if (YJZFMerchantPayTypeInfo.Key.Contains("_wxpay") && YJZFMerchantPayTypeInfo.Value.ToString().Contains("1"))
                            {
                                // For example, "fuiou_wxpay" with value "1" yields
                                // "fuiou.wxpay.qrcode".
                                PayTypeApiStr = YJZFMerchantPayTypeInfo.Key.Split('_')[0] + ".wxpay.qrcode";
                                break;
                            }
                        }
                        return PayTypeApiStr;
                    }
                    else
                    {
                        // Only one "1" among the four WeChat switches picks that channel.
                        // Otherwise the WeChat default is returned.
                        if (PayTypeStr.pay_wxpay == "0" && PayTypeStr.mybank_wxpay == "1" &&
                            PayTypeStr.heli_wxpay == "0" && PayTypeStr.fuiou_wxpay == "0")
                            PayTypeApiStr = "mybank.wxpay.qrcode";
                        if (PayTypeStr.pay_wxpay == "1" && PayTypeStr.mybank_wxpay == "0" &&
                            PayTypeStr.heli_wxpay == "0" && PayTypeStr.fuiou_wxpay == "0")
                            PayTypeApiStr = "pay.wxpay.qrcode";
                        if (PayTypeStr.pay_wxpay == "0" && PayTypeStr.mybank_wxpay == "0" &&
                            PayTypeStr.heli_wxpay == "1" && PayTypeStr.fuiou_wxpay == "0")
                            PayTypeApiStr = "heli.wxpay.qrcode";
                        if (PayTypeStr.pay_wxpay == "0" && PayTypeStr.mybank_wxpay == "0" &&
                            PayTypeStr.heli_wxpay == "0" && PayTypeStr.fuiou_wxpay == "1")
                            PayTypeApiStr = "fuiou.wxpay.qrcode";
                    }
                    break;
                // The remaining wallet types map to fixed names and never read the merchant
                // settings, so a null cache has no effect on them.
                case PayTypeEnum.BestPay:
                    PayTypeApiStr = "pay.best.qrcode";
                    break;
                case PayTypeEnum.BDPay:
                    PayTypeApiStr = "pay.bdpay.qrcode";
                    break;
                // The Sxf wallet types share the "mybank" prefix with the mybank switch rules
                // above.
                case PayTypeEnum.SxfAlipay:
                    PayTypeApiStr = "mybank.alipay.qrcode";
                    break;
                case PayTypeEnum.SxfWxpay:
                    PayTypeApiStr = "mybank.wxpay.qrcode";
                    break;
                case PayTypeEnum.FUIOUAlipay:
                    PayTypeApiStr = "fuiou.alipay.qrcode";
                    break;
                case PayTypeEnum.FUIOUWxpay:
                    PayTypeApiStr = "fuiou.wxpay.qrcode";
                    break;
            }
            // Reached by every non-auto path, including enum values that have no case and so
            // return "pay.alipay.qrcode".
            return PayTypeApiStr;
        }
    }
}
