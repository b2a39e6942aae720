namespace MelreRo.FenneVex.Domain.Config
{
    /// <summary>
    /// 识别方式
    /// </summary>
    public enum DistinguishMode
    {
        默认 = 0,

        /// <summary>
        /// 会员缩短
        /// </summary>
        会员缩短 = 1
    }
}
