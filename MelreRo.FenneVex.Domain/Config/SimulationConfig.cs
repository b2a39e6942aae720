using System;

namespace MelreRo.FenneVex.Domain.Config
{
    /// <summary>
    /// One simulated action step. Location and KeyCode are raw strings, and Frequency has no range
    /// check.
    /// </summary>
    public class SimulationConfig
    {
        /// <summary>
        /// 模拟动作类型
        /// </summary>
        public ActionType Type { get; set; }

        /// <summary>
        /// 坐标
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// 按键
        /// </summary>
        public string KeyCode { get; set; }

        /// <summary>
        /// 执行次数
        /// </summary>
        public int Frequency { get; set; }
    }
}
