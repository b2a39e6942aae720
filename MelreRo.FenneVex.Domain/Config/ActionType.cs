namespace MelreRo.FenneVex.Domain.Config
{
    /// <summary>
    /// 模拟动作类型
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// 按键(按KeyCode发送按键)
        /// </summary>
        按键 = 0,

        /// <summary>
        /// 点击(在Location坐标处点击鼠标)
        /// </summary>
        点击 = 1
    }
}
