using System.Collections.Generic;
using MelreRo.FenneVex.Common;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MelreRo.FenneVex.Tests
{
    public class JsonHelperTests
    {
        [Fact]
        public void DeserializeServesDynamicAndDictionaryUse()
        {
            dynamic obj = JsonHelper.Deserialize("{\"message\":\"SUCCESS\",\"status\":10000,\"food\":1,\"pay\":{\"pay_alipay\":\"0\"}}");
            Assert.True(obj.message == "SUCCESS" && int.Parse(obj.status.ToString()) == 10000);
            Assert.True(obj.food == 1 && obj.pay.pay_alipay == "0");

            var dic = (IDictionary<string, object>)obj;
            Assert.True(dic.ContainsKey("food"));
            Assert.False(dic.ContainsKey("waimai"));
            Assert.Equal("0", ((IDictionary<string, object>)dic["pay"])["pay_alipay"]);

            Assert.NotNull(JsonHelper.Deserialize<dynamic>("{\"message\":\"SUCCESS\"}") as JObject);
        }
    }
}
