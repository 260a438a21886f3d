/*
 * Declares a broker whose single member hands callers an IAuthorityService instance.
 */
namespace DRAVEVIO.PCM.CP.Core.Interfaces
{
    public interface IAuthorityServiceBroker
    {
        IAuthorityService GetAuthorityService();
    }
}
