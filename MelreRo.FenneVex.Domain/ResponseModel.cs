using MelreRo.FenneVex.Domain.Enum;
using Newtonsoft.Json.Linq;

namespace MelreRo.FenneVex.Domain
{
    /// <summary>
    /// 服务器接口返回结果
    /// </summary>
    public class ResponseModel
    {
        /// <summary>
        /// 状态码(旧接口 1成功 0失败;新接口 10000成功 40000失败;网络异常 -1)
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 提示信息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 返回数据(有data时为data,否则为整个返回对象)
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// 转为服务结果：旧接口 status 1、新接口 status 10000 为成功，成功时 Data 由返回数据转换
        /// </summary>
        public ResultModel<T> ToResultModel<T>()
        {
            if (Status != 1 && Status != 10000)
            {
                return new ResultModel<T>() { Result = ResultCode.失败, Message = Message };
            }
            return new ResultModel<T>() { Result = ResultCode.成功, Message = Message, Data = ((JToken)Data).ToObject<T>() };
        }

        /// <summary>
        /// 服务器应答的 JSON 文本；请求失败（没有应答）时为 {"status":-1,"message":错误}
        /// </summary>
        public string ToJsonText()
        {
            if (Data == null)
            {
                return new JObject { ["status"] = Status, ["message"] = Message }.ToString();
            }
            return Data.ToString();
        }

        /// <summary>
        /// 只看成败的结果，Data 为提示信息
        /// </summary>
        public ResultModel<string> ToResultModel()
        {
            return new ResultModel<string>()
            {
                Result = Status == 1 || Status == 10000 ? ResultCode.成功 : ResultCode.失败,
                Message = Message,
                Data = Message
            };
        }
    }
}
