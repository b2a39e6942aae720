using System.Drawing;

namespace MelreRo.FenneVex.Common.PrintHelper
{
    /// <summary>
    /// 小票上的一个打印元素（文本、图片或分割线），按加入顺序自上而下打印
    /// </summary>
    public class ContentProperty
    {
        /// <summary>
        /// 元素类型
        /// </summary>
        public ContentTypeEnum ContentType { get; set; }

        /// <summary>
        /// 文本内容（分割线时为组成线的字符）
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 字体
        /// </summary>
        public Font Font { get; set; }

        /// <summary>
        /// 画刷
        /// </summary>
        public Brush Brush { get; set; }

        /// <summary>
        /// 图片
        /// </summary>
        public Image Image { get; set; }

        /// <summary>
        /// 图片打印尺寸
        /// </summary>
        public Size ImageSize { get; set; }

        /// <summary>
        /// 左边距（像素）
        /// </summary>
        public int Left { get; set; }
    }
}
