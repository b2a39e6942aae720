using System;

namespace MelreRo.FenneVex.Common
{
    /// <summary>
    /// Unix 时间帮助类
    /// </summary>
    public static class UnixTimeUtil
    {
        private static readonly DateTime _epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// 取时间对应的 Unix 秒数
        /// </summary>
        public static int GetUnixTime(DateTime time)
        {
            return (int)(time.ToUniversalTime() - _epoch).TotalSeconds;
        }

        /// <summary>
        /// Unix 秒转显示时间（本地时间 yyyy-MM-dd HH:mm:ss）
        /// </summary>
        public static string ToTimeString(long unixTime)
        {
            return DateTimeOffset.FromUnixTimeSeconds(unixTime).LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
