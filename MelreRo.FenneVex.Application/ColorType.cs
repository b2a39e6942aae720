/*
 * Skin colours. Each Chinese name shares its value with an English alias, so 蓝色 equals blue.
 */
namespace MelreRo.FenneVex.Application
{
    /// <summary>
    /// 皮肤颜色
    /// </summary>
    public enum ColorType
    {
        蓝色 = 0,
        blue = 0,
        橙色 = 1,
        orange = 1,
        绿色 = 2,
        green = 2
    }
}
