using System;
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
