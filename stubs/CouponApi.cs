// 替身：门店的支付宝单品优惠券（新接口 api2.cashpoint.example/payapi/pay/sin_coupon，付款窗口的优惠券列表）。
// 数据在 data.json 的 coupons 节，字段同 AliCouponInfo（ItemId、ItemName、SkuName、Price）。
using Newtonsoft.Json.Linq;

namespace MelreRo.FenneVex.Stubs
{
    public partial class StubServer
    {
        partial void RegisterCoupon()
        {
            Route("api2.cashpoint.example/payapi/pay/sin_coupon", p => !Signed(p) ? NewFail("签名错误") : NewOk(new JObject { ["list"] = Data["coupons"] }));
        }
    }
}
