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
    }
}
