/*
 * Keeps the OtherRespository given to its constructor; the class declares no other members.
 */
using MelreRo.FenneVex.Infrastructure.Repository;

namespace MelreRo.FenneVex.Application
{
    /// <summary>
    /// 其他服务
    /// </summary>
    public class OtherService : IOtherService
    {
        private OtherRespository _otherRespository;

        public OtherService(OtherRespository otherRespository)
        {
            _otherRespository = otherRespository;
        }
    }
}
