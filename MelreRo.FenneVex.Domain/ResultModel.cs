using MelreRo.FenneVex.Domain.Enum;

namespace MelreRo.FenneVex.Domain
{
    /// <summary>
    /// 业务处理结果
    /// </summary>
    /// <typeparam name="T">返回数据类型</typeparam>
    public class ResultModel<T>
    {
        /// <summary>
        /// 结果
        /// </summary>
        public ResultCode Result { get; set; }

        /// <summary>
        /// 提示信息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 返回数据
        /// </summary>
        public T Data { get; set; }
    }
}
