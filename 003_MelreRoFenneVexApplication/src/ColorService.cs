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

        private Color _normalColor = Color.FromArgb(0, 122, 204);
        private ColorType _colorType = ColorType.blue;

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
            get { return _normalColor; }
            set
            {
                _normalColor = value;
                RaiseAppColorChanged();
            }
        }

        /// <summary>
        /// 皮肤；设置时主题色随之改变
        /// </summary>
        public ColorType ColorType
        {
            get { return _colorType; }
            set
            {
                _colorType = value;
                switch (value)
                {
                    case ColorType.orange:
                        _normalColor = Color.FromArgb(255, 128, 0);
                        break;
                    case ColorType.green:
                        _normalColor = Color.FromArgb(0, 153, 68);
                        break;
                    default:
                        _normalColor = Color.FromArgb(0, 122, 204);
                        break;
                }
                RaiseAppColorChanged();
            }
        }

        protected void RaiseAppColorChanged()
        {
            var handler = OnAppColorChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
