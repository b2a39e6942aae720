namespace MelreRo.FenneVex.Domain.Enum
{
    /// <summary>
    /// 员工职务
    /// </summary>
    public enum JobFlag
    {
        /// <summary>
        /// 管理员
        /// </summary>
        Administrator = 1
    }
}
