using System.Dynamic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MelreRo.FenneVex.Common
{
    /// <summary>
    /// JSON 帮助类（Newtonsoft）
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// 反序列化为 ExpandoObject：既可按 dynamic 取成员，也可转为 IDictionary&lt;string, object&gt;
        /// </summary>
        public static dynamic Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<ExpandoObject>(json, new ExpandoObjectConverter());
        }

        /// <summary>
        /// 反序列化为指定类型
        /// </summary>
        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
