/*
 * Encodes text as a 200-pixel UTF-8 QR bitmap with ZXing, centres it on a copy of an optional
 * background, saves the result as JPEG when a path is given, and returns it for the caller to own
 * and dispose.
 */
using System.Drawing;
using System.Drawing.Imaging;
using ZXing;
using ZXing.QrCode;

namespace MelreRo.FenneVex.Common.QrCodeHelper
{
    /// <summary>
    /// 二维码图片生成
    /// </summary>
    public static class QrCodeImageUtil
    {
        /// <summary>
        /// 生成二维码图片；background 不为空时二维码画在背景图正中，savePath 不为空时另存为 jpg
        /// </summary>
        public static Image CreateQrImage(string content, Image background, string savePath)
        {
            var writer = new BarcodeWriter()
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new QrCodeEncodingOptions()
                {
                    CharacterSet = "UTF-8",
                    Width = 200,
                    Height = 200,
                    Margin = 1
                }
            };
            Image image = writer.Write(content);

            if (background != null)
            {
                var bitmap = new Bitmap(background.Width, background.Height);
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.DrawImage(background, 0, 0, background.Width, background.Height);
                    // The side is capped by the background's shorter edge. A 200-pixel code on
                    // 640x480 stays 200 and is drawn at (220,140); on 150x300 it shrinks to 150
                    // and is drawn at (0,75).
                    int size = System.Math.Min(image.Width, System.Math.Min(background.Width, background.Height));
                    g.DrawImage(image, (background.Width - size) / 2, (background.Height - size) / 2, size, size);
                }
                // The plain code is no longer returned, so it is released here, while the caller's
                // background stays undisposed.
                image.Dispose();
                image = bitmap;
            }

            if (!string.IsNullOrEmpty(savePath))
            {
                image.Save(savePath, ImageFormat.Jpeg);
            }
            return image;
        }
    }
}
