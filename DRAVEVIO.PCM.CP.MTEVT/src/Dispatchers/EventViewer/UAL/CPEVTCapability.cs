/*
 * Supplies the event viewer's GUI settings for a device: CPEVTCapability builds a DataHelper from
 * the navigator object on each call and passes its CSA support flag into a new PCMEVTGUISettings,
 * whose other properties return fixed values.
 */
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.EVTCapabilityInterface;

namespace DRAVEVIO.PCM.CP.MTEVT.Dispatchers.EventViewer.UAL
{
    public class CPEVTCapability : IPCMEVTCapability
    {
        /// <summary>
        /// Replaced on every GetEVTGUISettings call, so it only reflects the last device asked
        /// about.
        /// </summary>
        private DataHelper _dataHelper = null;
        private CommonHelper _sharedMethods = new CommonHelper();
        public IPCMEVTGUISettings GetEVTGUISettings(IPCMNavigatorStructureObject NSO)
        {
            _dataHelper = _sharedMethods.InitializeDataHelper(NSO);
            return new PCMEVTGUISettings(_dataHelper.IsCSASupported);
        }
    }

    public class PCMEVTGUISettings : IPCMEVTGUISettings
    {        
        /// <summary>
        /// The constructor always overwrites this default.
        /// </summary>
        bool _isCSASupported = true;

        public PCMEVTGUISettings(bool isCSASupported)
        {
            _isCSASupported = isCSASupported;
        }

        public bool? EnableCancelButton
        {
            get { return false; }
        }

        public bool? EnableDeleteAllBeforeLastRead
        {
            get { return null; }
        }

        public bool? IsUserIsAllowedToViewAuditLogEvents
        {
            //For COM603, By default IED User Management should be supported
            get
            {
                // Audit log viewing follows the CSA flag exactly.
                if (_isCSASupported)
                {
                    return true;
                }

                else
                    return false;
            }
        }

        public CyclicEventReadingInterval SetCyclicEventReadingInterval
        {
            // The same interval is returned for every device.
            get { return CyclicEventReadingInterval.Interval_30_S; }
        }
    }
}
