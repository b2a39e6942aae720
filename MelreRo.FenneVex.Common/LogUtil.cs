/*
 * Appends timestamped lines to daily files in a Log folder under the program directory, one file
 * per kind (Error or Behavior) per day; all writes go through Write under one lock.
 */
using System;
using System.IO;

namespace MelreRo.FenneVex.Common
{
    /// <summary>
    /// 日志帮助类：错误日志和行为日志按天追加到程序目录下的 Log 文件夹
    /// </summary>
    public static class LogUtil
    {
        /// <summary>
        /// Serialises directory creation and appends within this process so concurrent lines do not
        /// interleave.
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// 记录错误日志
        /// </summary>
        public static void ErrorLog(string message, Exception ex)
        {
            Write("Error", message, ex);
        }

        /// <summary>
        /// 记录行为日志
        /// </summary>
        public static void BehaviorLog(string message)
        {
            Write("Behavior", message, null);
        }

        /// <summary>
        /// 记录行为日志（带异常）
        /// </summary>
        public static void BehaviorLog(string message, Exception ex)
        {
            Write("Behavior", message, ex);
        }

        private static void Write(string kind, string message, Exception ex)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            // Time, message, then a space and the exception's ToString when ex is given, ending
            // with a newline.
            string text = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}{3}", DateTime.Now, message,
                ex == null ? string.Empty : " " + ex, Environment.NewLine);
            lock (_lock)
            {
                Directory.CreateDirectory(dir);
                // File name is the kind, an underscore, the yyyyMMdd date and .log.
                File.AppendAllText(Path.Combine(dir, string.Format("{0}_{1:yyyyMMdd}.log", kind, DateTime.Now)), text);
            }
        }
    }
}
