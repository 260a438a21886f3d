/*
 * Exposes the GFC settings of a DistanceProtectionSettingData_630 instance: each list property
 * expands a stored value per setting group through the owner's GenerateSG, and each selector
 * returns the owner's dictionary. Nothing is copied, so every read reflects the owner's current
 * values.
 */
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.GPST.Classes._630Classes
{
    class DistanceProtectionSettingData_630_GFC : PCMInterfaces.Tools.GPST.IDistanceProtectionSettingData_630_GFC
    {
        DistanceProtectionSettingData_630 _dpsd = null;
        /// <summary>
        /// Takes any object; if it is not a DistanceProtectionSettingData_630, _dpsd stays null and
        /// every property read throws NullReferenceException.
        /// </summary>
        public DistanceProtectionSettingData_630_GFC(object dpsd) 
        {
            if (dpsd is DistanceProtectionSettingData_630) 
            {
                _dpsd = (DistanceProtectionSettingData_630)dpsd;
            }
        }
        /// <summary>
        /// The list is rebuilt on each read, so changing it does not change the stored value.
        /// </summary>
        public List<string> AngleLoadAreaGFC { get => _dpsd.GenerateSG(_dpsd.AngleLoadAreaGFCValue); }
        public List<string> LoadDsrModeGFC { get => _dpsd.GenerateSG(_dpsd.LoadDsrModeGFCValue); }
        public Dictionary<PCMInterfaces.Tools.GPST.OnOffEnum, int> LoadDsrModeGFCSelector 
        { 
            get => _dpsd.LoadDsrModeGFCSelectorValue; 
        }
        public List<string> ResistivePPRchGFC { get => _dpsd.GenerateSG(_dpsd.ResistivePPRchGFCValue);}
        public List<string> RisGndRchGFC { get => _dpsd.GenerateSG(_dpsd.RisGndRchGFCValue); }
        public List<string> RisReachLoadGFC { get => _dpsd.GenerateSG(_dpsd.RisReachLoadGFCValue); }
        public List<string> XGndFwdReachGFC { get => _dpsd.GenerateSG(_dpsd.XGndFwdReachGFCValue); }
        public List<string> XGndRvReachGFC { get => _dpsd.GenerateSG(_dpsd.XGndRvReachGFCValue); }
        public List<string> XPPFwdReachGFC { get => _dpsd.GenerateSG(_dpsd.XPPFwdReachGFCValue); }
        public List<string> XPPRvReachGFC { get => _dpsd.GenerateSG(_dpsd.XPPRvReachGFCValue); }
        public List<string> ZChrModPhSelGFC { get => _dpsd.GenerateSG(_dpsd.ZChrModPhSelGFCValue); }
        public Dictionary<PCMInterfaces.Tools.GPST.ImpedanceChrModeSelGFCEnum, int> ZChrModPhSelGFCSelector 
        {
            get => _dpsd.ZChrModPhSelGFCSelectorValue;
        }
    }
}
