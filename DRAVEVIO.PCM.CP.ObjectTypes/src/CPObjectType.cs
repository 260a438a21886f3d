using System.Collections;
using System.ComponentModel;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.DataAccess;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.CP.ObjectTypes.Classes
{
    /// <summary>
    /// The package's object type: one instance per supported IED type, created by the object-type
    /// factory by reflection from the AssemblyDetails row of ConnPackConfigV13.xml. Its properties
    /// are those of PropertyHandler, filled from the chosen IED description file.
    /// </summary>
    public partial class CPObjectType : IPCMObjectType
    {
        private readonly string _name;
        private readonly PropertyHandler _propertyHandler = new PropertyHandler();

        /// <summary>
        /// Arguments in the order the factory passes them: IED name, package folder, IED family,
        /// IED version and revision of the chosen description file (name parts 2 and 3), UI
        /// culture, IED type name (parts 0 and 1) and every description file found for the IED.
        /// </summary>
        public CPObjectType(string iedName, string connpackLocation, string iedFamily, string terminalVersion, string cultureName, string iedRevision, string iedNameForConnPack, Hashtable iedDescriptionFiles)
        {
            _name = iedName;
            _propertyHandler.CPLocation = connpackLocation;
            _propertyHandler.ConnPackLocation = connpackLocation;
            _propertyHandler.IEDFamily = iedFamily;
            _propertyHandler.TerminalVersion = terminalVersion;
            _propertyHandler.CurrentCultureName = cultureName;
            _propertyHandler.IEDRevision = iedRevision;
            _propertyHandler.IEDNameForConnPack = iedNameForConnPack;
            _propertyHandler.SupportedIEDDescriptionFiles = iedDescriptionFiles;
            // Callers read the properties with the object type as the component.
            TypeDescriptor.CreateAssociation(this, _propertyHandler);
            // Every dispatcher loads its facades through the Facade table of the package's configuration.
            if (CoreHelper.FacadeAssemblyDetails == null)
            {
                IDataAccess configuration = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.XMLDataAccess);
                configuration.OpenConnection(connpackLocation + System.IO.Path.DirectorySeparatorChar + "ConnPackConfigV13.xml");
                CoreHelper.FacadeAssemblyDetails = configuration.ExecuteSelect("//Facades");
            }
        }

        public string Name
        {
            get { return _name; }
        }

        public DataStructureObjectType Type
        {
            get { return DataStructureObjectType.Ied; }
        }

        public PropertyDescriptorCollection GetProperties(IPCMNavigatorStructureObject nso)
        {
            return TypeDescriptor.GetProperties(_propertyHandler);
        }
    }
}
