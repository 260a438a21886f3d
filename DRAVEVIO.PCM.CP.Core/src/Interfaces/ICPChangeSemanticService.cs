/*
 * Declares one boolean call that applies a ChangeSemanticEnum to a navigator object with string
 * arguments.
 */
namespace DRAVEVIO.PCM.CP.Core.Interfaces
{
    public interface ICPChangeSemanticService
    {
        bool DoChangeSemantic(object NavigatorStructureObject, ChangeSemanticEnum SemanticEnum, string[] paramArray);
    }
}
