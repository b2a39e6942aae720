/*
 * Mouse handler that puts a PictureBox back to its normal image, looked up through ImagesContainer
 * from the name template in its Tag.
 */
using System.Windows.Forms;
using MelreRo.FenneVex.Resources;

namespace MelreRo.FenneVex.Common
{
    /// <summary>
    /// 图片按钮样式：PictureBox.Tag 存图片名模板（如 "btn_alipay_{0}.jpg"），{0} 为状态
    /// </summary>
    public static class NavigateStyleTool
    {
        /// <summary>
        /// 鼠标抬起：按钮恢复普通状态图片
        /// </summary>
        public static void ImageMouseUp(object sender, MouseEventArgs e)
        {
            var pictureBox = (PictureBox)sender;
            // Tag must be set; its {0} is filled with "normal".
            pictureBox.Image = ImagesContainer.GetImage(string.Format(pictureBox.Tag.ToString(), "normal"));
        }
    }
}
