namespace MelreRo.FenneVex.Domain.Enum
{
    /// <summary>
    /// 按键动作(值与Keys的键值相同)
    /// </summary>
    public static class ActionKeyOver
    {
        /// <summary>
        /// 回车键(Keys.Enter)
        /// </summary>
        public const int 回车键 = 13;

        /// <summary>
        /// Esc键(Keys.Escape)
        /// </summary>
        public const int Esc键 = 27;
    }
}
