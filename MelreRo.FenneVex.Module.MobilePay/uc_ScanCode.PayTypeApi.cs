/*
 * Chooses the gateway API name used for a barcode payment from the payment type and the merchant's
 * payment settings held in the global cache. The settings are read once per call and used two
 * ways: as a key/value dictionary when `auto` is set, and through dynamic member access for the
 * fixed flag rules otherwise. Alipay and WeChat depend on the settings, while the other listed
 * types map to fixed names. A type with no case keeps the initial default.
 */
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Enum;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Module.MobilePay
{
    public partial class uc_ScanCode : UserControl
    {
        /// <summary>
        /// Maps a payment type to a gateway API name such as "heli.wxpay.barcode". The default is
        /// "pay.alipay.barcode" ("pay.wxpay.barcode" for WeChat), so a type with no case below,
        /// missing settings, or settings matching no rule, fall back to it.
        /// </summary>
        private string GetPayTypeApiStr(PayTypeEnum _payTypeEnum, bool auto = false)
        {
            // The cached settings are dynamic; when present, their string form is passed through
            // JsonHelper.Deserialize so the result can serve both as a dictionary and as an object
            // with named flags.
            dynamic account_mode_config = GlobalCacheService.Instance.CommercialPayList;
            System.Collections.Generic.IDictionary<string, object>
        dictionary;

            string api;
            if (account_mode_config != null)
            {
                account_mode_config = JsonHelper.Deserialize(account_mode_config.ToString());
            }

            // A null settings value casts to a null dictionary, and each settings-dependent branch
            // checks for that before reading any flag.
            dictionary = (IDictionary<string, object>)account_mode_config;
            api = "pay.alipay.barcode";
            switch (_payTypeEnum)
            {
                case PayTypeEnum.Alipay:
                    if (auto && dictionary !=null)
                    {
                        // In auto mode the first entry, in enumeration order, whose key contains
                        // "_alipay" and whose value text contains "1" wins. For example,
                        // "heli_alipay" with "1" splits at '_' to "heli", giving
                        // "heli.alipay.barcode". If no entry matches, the default is returned.
                        // This scan has no exception handler, so a failure here reaches the
                        // caller.
                        foreach (KeyValuePair<string, object> keyValuePair in dictionary)
                        {
                            System.Console.WriteLine(keyValuePair.Key + ": " + keyValuePair.Value);
                            if (keyValuePair.Key.Contains("_alipay") && keyValuePair.Value.ToString().Contains("1"))
                            {
                                api = keyValuePair.Key.Split('_')[0] + ".alipay.barcode";
                                break;
                            }

                        }
                        return api;
                    }
                    else
                    {
                        if (dictionary == null) break;
                        // Each rule requires exactly one of the four flags to be "1" and the other
                        // three to be "0", so at most one rule can match. If two flags are "1", or
                        // any flag holds another value, api stays "pay.alipay.barcode". For
                        // example, pay "0", mybank "0", heli "1" and fuiou "0" give
                        // "heli.alipay.barcode".
                        if (account_mode_config.pay_alipay == "0" && account_mode_config.mybank_alipay == "1" && account_mode_config.heli_alipay == "0" && account_mode_config.fuiou_alipay == "0")
                        {
                            api = "mybank.alipay.barcode";
                        }
                        if (account_mode_config.pay_alipay == "1" && account_mode_config.mybank_alipay == "0" && account_mode_config.heli_alipay == "0" && account_mode_config.fuiou_alipay == "0")
                        {
                            api = "pay.alipay.barcode";
                        }
                        if (account_mode_config.pay_alipay == "0" && account_mode_config.mybank_alipay == "0" && account_mode_config.heli_alipay == "1" && account_mode_config.fuiou_alipay == "0")
                        {
                            api = "heli.alipay.barcode";
                        }
                        if (account_mode_config.fuiou_alipay == "1" && account_mode_config.pay_alipay == "0" && account_mode_config.mybank_alipay == "0" && account_mode_config.heli_alipay == "0")
                        {
                            api = "fuiou.alipay.barcode";
                        }
                        break;
                    }
                case PayTypeEnum.Wechat:
                    {
                        // Setting the WeChat default before the try means the catch path and the
                        // null-settings break both end with this name, not the Alipay default.
                        api = "pay.wxpay.barcode";
                        try
                        {
                            // On auto with no settings, control falls through to the default below
                            // instead of returning.
                            if (auto )
                            {
                                if (dictionary != null)
                                {
                                    foreach (KeyValuePair<string, object> keyValuePair in dictionary)
                                    {
                                        System.Console.WriteLine(keyValuePair.Key + ": " + keyValuePair.Value);
                                        if (keyValuePair.Key.Contains("_wxpay") && keyValuePair.Value.ToString().Contains("1"))
                                        {
                                            api = keyValuePair.Key.Split('_')[0] + ".wxpay.barcode";
                                            break;
                                        }

                                    }
                                    // Returning here skips the flag rules below, so in auto mode
                                    // those rules run only if the loop threw.
                                    return api;
                                }
                            }
                            
                        }
                        catch(Exception e)
                        {
                            LogUtil.ErrorLog(e.Message, e);
                        }

                        // These rules run when auto is false or when the loop above threw. Without
                        // settings the WeChat default is kept.
                        if (dictionary == null) break;
                        // This applies the same exactly-one-flag rule as Alipay, but over the
                        // _wxpay flags. For example, only fuiou_wxpay set to "1" gives
                        // "fuiou.wxpay.barcode", while mixed flags keep "pay.wxpay.barcode".
                        if (account_mode_config.pay_wxpay == "0" && account_mode_config.mybank_wxpay == "1" && account_mode_config.heli_wxpay == "0" && account_mode_config.fuiou_wxpay == "0")
                        {
                            api = "mybank.wxpay.barcode";
                        }
                        if (account_mode_config.pay_wxpay == "1" && account_mode_config.mybank_wxpay == "0" && account_mode_config.heli_wxpay == "0" && account_mode_config.fuiou_wxpay == "0")
                        {
                            api = "pay.wxpay.barcode";
                        }
                        if (account_mode_config.pay_wxpay == "0" && account_mode_config.mybank_wxpay == "0" && account_mode_config.heli_wxpay == "1" && account_mode_config.fuiou_wxpay == "0")
                        {
                            api = "heli.wxpay.barcode";
                        }
                        if (account_mode_config.fuiou_wxpay == "1" && account_mode_config.pay_wxpay == "0" && account_mode_config.mybank_wxpay == "0" && account_mode_config.heli_wxpay == "0")
                        {
                            api = "fuiou.wxpay.barcode";
                        }
                        break;

                    }

                // The remaining cases ignore both `auto` and the settings loaded above, and return
                // fixed names.
                case PayTypeEnum.UnionPay:
                    api = "pay.best.barcode";
                    break;
                case PayTypeEnum.BaiDu:
                    api = "pay.bdpay.barcode";
                    break;
                case PayTypeEnum.MyBankAlipay:
                    api = "mybank.alipay.barcode";
                    break;
                case PayTypeEnum.MyBankWeChat:
                    api = "mybank.wxpay.barcode";
                    break;
                case PayTypeEnum.FYAlipay:
                    api = "fuiou.alipay.barcode";
                    break;
                case PayTypeEnum.FUIOUWXPAY:
                    api = "fuiou.wxpay.barcode";
                    break;
            }
            // This is reached by types with no case, which keep "pay.alipay.barcode", by the
            // non-auto Alipay path, by Alipay with no settings, and by WeChat whenever its auto
            // loop did not return.
            return api;

        }

    }
}
