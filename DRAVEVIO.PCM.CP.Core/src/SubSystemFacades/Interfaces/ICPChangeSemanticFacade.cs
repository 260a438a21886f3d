/*
 * Declares a single RestartIED call taking a navigator object and a parameter, returning an
 * object.
 */
using DRAVEVIO.PCM.CP.Core.Enums;

namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    public interface ICPChangeSemanticFacade
    {
              object RestartIED(object nso, object param);
    }
}
