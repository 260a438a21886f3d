/*
 * Feature flags; EasyGOOSE and CFBRestart are aliases of EasyGoose and CFB.
 */
namespace DRAVEVIO.PCM.CP.Core.Interfaces
{
    public enum Feature
    {
        CFB = 1,
        FPN = 2,
        MultipleFPNMapping = 3,
        EasyGoose = 4,
        EasyGOOSE = EasyGoose,
        CFBRestart = CFB
    }
}
