using System.Xml;
using DRAVEVIO.PCM.CP.Core.Enums;

namespace DRAVEVIO.PCM.CP.Core.Interfaces
{
    /// <summary>
    /// Entry point for an object type: it loads the CP services and binds the global navigator
    /// structure object.
    /// </summary>
    public interface ICPObjectType
    {
        object GetDataObjectList();

        /// <summary>
        /// Each flag switches on one CP service, in the order the implementation expects.
        /// </summary>
        bool LoadCPServices(params bool[] cpServices);

        bool InitializeGlobalNSO(object iedNso);

        /// <summary>
        /// Returns the XML of the parameters that control a dependent parameter type inside the
        /// given function block type.
        /// </summary>
        XmlNode GetControllingParametersXml(PCMInterfaces.IPCMNavigatorStructureObject iedNSO, string fbTypeId, string depParamTypeId, string type);

        /// <summary>
        /// Gets the location of previous connection packages (eg. CPACK\Multimedia) installed
        /// </summary>
        string oldConnPackLocation { get; }
    }
}
