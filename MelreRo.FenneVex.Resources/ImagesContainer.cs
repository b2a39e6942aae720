/*
 * Loads an image embedded in this assembly, found by its file name under Images.
 */
using System.Drawing;
using System.Reflection;

namespace MelreRo.FenneVex.Resources
{
    /// <summary>
    /// 内嵌图片资源，名称即文件名（皮肤图片带 blue./orange./green. 前缀）
    /// </summary>
    public static class ImagesContainer
    {
        /// <summary>
        /// 按文件名取内嵌图片
        /// </summary>
        public static Image GetImage(string name)
        {
            // A name with no matching resource gives a null stream, so FromStream then throws.
            var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("MelreRo.FenneVex.Resources.Images." + name);
            return Image.FromStream(stream);
        }
    }
}
