/*
 * Declares two queries on a navigator object: a boolean connection state and an integer health
 * status.
 */
namespace DRAVEVIO.PCM.CP.Core.Interfaces
{
    public interface ICommunicationStatus
    {
        bool GetConnectionStatus(object nso);

        int GetIEDHealthStatus(object nso);
    }
}
