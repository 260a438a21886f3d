/*
 * Declares a broker whose one member returns an ICPChangeSemanticService.
 */
namespace DRAVEVIO.PCM.CP.Core.Interfaces
{
    public interface ICPChangeSemanticServiceBroker
    {
        ICPChangeSemanticService GetSemanticService();
    }
}
