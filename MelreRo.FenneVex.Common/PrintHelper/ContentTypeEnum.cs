/*
 * Chinese and English names are aliases: 文本 = Text, 图片 = Image, 分割线 = Space.
 */
namespace MelreRo.FenneVex.Common.PrintHelper
{
    /// <summary>
    /// 打印元素类型
    /// </summary>
    public enum ContentTypeEnum
    {
        文本 = 0,
        Text = 0,
        图片 = 1,
        Image = 1,
        分割线 = 2,
        Space = 2
    }
}
