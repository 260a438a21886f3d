/*
 * Presents the wizard to the platform as an exclusive object tool for IED objects, shown in the
 * detail view, with a fixed name and caption, no verbs and no tool properties. The held node is
 * the only state: the constructor sets it and Initialize replaces it.
 */
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.CP.ConfigurationWizard.Classes
{
    /// <summary>
    /// The wizard as the tool that changed the IED's configuration, handed to the configuration
    /// data server when the wizard stores the IED.
    /// </summary>
    public class WizardTool : IPCMTool
    {
        /// <summary>
        /// Replaced on each Initialize; none of the members shown reads it.
        /// </summary>
        private IPCMNavigatorStructureObject _nso;

        public WizardTool(IPCMNavigatorStructureObject nso)
        {
            _nso = nso;
        }

        #region IPCMTool Members

        public string Name
        {
            get { return "Configuration Wizard"; }
        }

        public string Caption
        {
            get { return "Configuration Wizard"; }
        }

        public void Exit()
        { }

        public PCMVerbCollection GetVerbs(IPCMNavigatorStructureObject nso)
        {
            return new PCMVerbCollection();
        }

        public void Initialize(IPCMNavigatorStructureObject selectedObject)
        {
            _nso = selectedObject;
        }

        public bool IsExclusive
        {
            get { return true; }
        }

        public DataStructureType[] ObjectToolStructures
        {
            // A new array is built on each call, so changing the returned array does not change
            // the next answer.
            get { return new DataStructureType[] { DataStructureType.Object }; }
        }

        public DataStructureObjectType[] ObjectTypeTypes
        {
            get { return new DataStructureObjectType[] { DataStructureObjectType.IEDObject }; }
        }

        public PCMToolType Type
        {
            get { return PCMToolType.ObjectTool; }
        }

        public PCMToolView View
        {
            get { return PCMToolView.DetailView; }
        }

        /// <summary>
        /// The wizard has no properties to show, so callers always get null.
        /// </summary>
        public object GetToolProperties(IPCMNavigatorStructureObject selectedObject)
        {
            return null;
        }

        #endregion
    }
}
