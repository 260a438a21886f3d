/*
 * Declares CommunicationCompleteHandler, a delegate that takes no arguments and returns nothing.
 */
namespace DRAVEVIO.PCM.CP.Core.Interfaces
{
    public delegate void CommunicationCompleteHandler();
}
