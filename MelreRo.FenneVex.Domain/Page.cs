namespace MelreRo.FenneVex.Domain
{
    /// <summary>
    /// 分页信息
    /// </summary>
    public class Page
    {
        /// <summary>
        /// 当前页(从1开始)
        /// </summary>
        public int CurrentPage { get; set; }

        /// <summary>
        /// 每页条数
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// 总条数
        /// </summary>
        public int DataCount { get; set; }
    }
}
