/*
 * Renders a string as a Code128 bitmap through ZXing at a requested size.
 */
using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.Rendering;

namespace MelreRo.FenneVex.Common.BarCode
{
    /// <summary>
    /// 条形码生成
    /// </summary>
    public static class BarcodeUtils
    {
        /// <summary>
        /// 生成 Code128 条形码图片
        /// </summary>
        /// <param name="showText">是否在码下显示内容文字</param>
        /// <param name="font">文字字体</param>
        /// <param name="content">条码内容</param>
        /// <param name="width">宽</param>
        /// <param name="height">高</param>
        public static Image GenerateCode(bool showText, Font font, string content, int width, int height)
        {
            // Margin 0 lets the bars fill the whole width and height; PureBarcode is the inverse
            // of showText, so the font only matters when text is shown.
            var writer = new BarcodeWriter()
            {
                Format = BarcodeFormat.CODE_128,
                Options = new EncodingOptions()
                {
                    Width = width,
                    Height = height,
                    Margin = 0,
                    PureBarcode = !showText
                },
                Renderer = new BitmapRenderer() { TextFont = font }
            };
            // Write returns the rendered bitmap, typed here as Image.
            return writer.Write(content);
        }
    }
}
