namespace MelreRo.FenneVex.Domain.Model
{
    /// <summary>
    /// 员工权限项
    /// </summary>
    public class UserPowerInfo
    {
        /// <summary>
        /// 权限(PowerAction)
        /// </summary>
        public int Key { get; set; }

        /// <summary>
        /// 0无权限
        /// </summary>
        public int Value { get; set; }
    }
}
