/*
 * Failure is 0, the default; 成功 and Success are both 1.
 */
namespace MelreRo.FenneVex.Domain.Enum
{
    /// <summary>
    /// 处理结果
    /// </summary>
    public enum ResultCode
    {
        失败 = 0,
        成功 = 1,
        Success = 1
    }
}
