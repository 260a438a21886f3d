/*
 * Extends the access point definition with a list of logical device definitions, which callers
 * read and replace as a whole. The list is not created here, so it stays null until a caller
 * assigns one.
 */
using System.Collections.Generic;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity;

namespace DRAVEVIO.PCM.CP.SCLDS.Classes
{
    public class AccessPointServerDefinition : AccessPointDefinition
        , DRAVEVIO.PCM.PCMInterfaces.Connectivity.IAccessPointServerDefinition
    {
        private List<DRAVEVIO.PCM.PCMInterfaces.Connectivity.ILDeviceDefinition> _logicalDevices;
        public System.Collections.Generic.List<DRAVEVIO.PCM.PCMInterfaces.Connectivity.ILDeviceDefinition> LogicalDevices
        {
            get { return this._logicalDevices; }
            set { this._logicalDevices = value; }
        }
    }
}
