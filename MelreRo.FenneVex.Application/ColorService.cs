/*
 * Process-wide singleton exposing the application's skin: a fixed theme colour of RGB 0, 122, 204
 * and the blue skin type, plus an event meant for subscribers that redraw on colour change.
 */
using System;
using System.Drawing;

namespace MelreRo.FenneVex.Application
{
    /// <summary>
    /// 皮肤颜色服务；颜色改变时通知订阅者重绘
    /// </summary>
    public class ColorService
    {
        private static readonly ColorService _instance = new ColorService();

        public static ColorService Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 程序颜色改变
        /// </summary>
        public event EventHandler OnAppColorChanged;

        /// <summary>
        /// 主题色
        /// </summary>
        public Color NormalColor
        {
            get { return Color.FromArgb(0, 122, 204); }
        }

        /// <summary>
        /// 皮肤
        /// </summary>
        public ColorType ColorType
        {
            get { return ColorType.blue; }
        }
    }
}
