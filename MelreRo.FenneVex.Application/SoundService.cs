/*
 * Plays wav files from one shared instance without blocking the caller, skipping playback on Unix
 * machines without /dev/snd and logging instead of throwing when playback fails.
 */
using System;
using System.IO;
using System.Media;
using System.Threading.Tasks;
using MelreRo.FenneVex.Common;

namespace MelreRo.FenneVex.Application
{
    /// <summary>
    /// 声音播放；播放失败只记日志
    /// </summary>
    public class SoundService
    {
        /// <summary>
        /// Created once, when the class is first used.
        /// </summary>
        private static readonly SoundService _instance = new SoundService();

        public static SoundService Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 在后台播放 wav 文件
        /// </summary>
        public void PlaySound(string path)
        {
            // 没有声卡的 Linux 机器上 Mono 的 SoundPlayer 会一直空转，这时不播放只记日志
            if (Environment.OSVersion.Platform == PlatformID.Unix && !Directory.Exists("/dev/snd"))
            {
                LogUtil.BehaviorLog("没有声音设备，不播放：" + path);
                return;
            }
            // PlaySync runs on a pool task, so PlaySound returns at once and overlapping calls may
            // play together; failures show up only in the error log.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    new SoundPlayer(path).PlaySync();
                }
                catch (Exception ex)
                {
                    LogUtil.ErrorLog("播放声音失败：" + path, ex);
                }
            });
        }
    }
}
