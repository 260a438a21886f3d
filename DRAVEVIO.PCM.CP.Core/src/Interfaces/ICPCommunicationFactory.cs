/*
 * Declares a factory that returns an ICPCommunication chosen by a ProtocolEnum value.
 */
using DRAVEVIO.PCM.CP.Core.Enums;

namespace DRAVEVIO.PCM.CP.Core.Interfaces
{
    public interface ICPCommunicationFactory
    {
        ICPCommunication GetPCMCPCommunication(ProtocolEnum ProtocolType);        
    }
}
