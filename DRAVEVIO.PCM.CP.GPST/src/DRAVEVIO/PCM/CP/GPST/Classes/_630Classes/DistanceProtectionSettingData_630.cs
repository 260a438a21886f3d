/*
 * Keeps one object's distance protection settings as plain settable properties and exposes them
 * through read-only interface properties. Most single values are expanded into one name per
 * setting group by GenerateSG, which uses NumberOfSettingsGroups as it stands at the moment of
 * each read. The GFC and Zone getters build new wrapper objects that keep a reference to this
 * instance and read its values only when their own properties are read, so values set later are
 * still seen through them. Each zone wrapper indexes the per-zone lists by its zone number, so
 * those lists need one entry per zone before any zone property is read.
 */
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.GPST.Classes._630Classes
{
    class DistanceProtectionSettingData_630 : PCMInterfaces.Tools.GPST.IDistanceProtectionSettingData_630, PCMInterfaces.Tools.GPST.IDistanceProtectionSettingData
    {
        /// <summary>
        /// A new wrapper is built on each read, so two reads give different objects that read the
        /// same stored data.
        /// </summary>
        public PCMInterfaces.Tools.GPST.IDistanceProtectionSettingData_630_GFC GFC { get 
            {
                return new DistanceProtectionSettingData_630_GFC(this);
            } }
    
        /// <summary>
        /// Returns the stored string as it is, without expanding it per setting group as
        /// PhaseSelModeGFC does.
        /// </summary>
        public string ImpedanceChrGndZn { get => ImpedanceChrGndZnValue; }
        /// <summary>
        /// The stored dictionary is returned by reference, so a caller that changes it changes what
        /// this instance holds.
        /// </summary>
        public Dictionary<PCMInterfaces.Tools.GPST.ImpedanceZoneShapeEnum, int> ImpedanceChrGndZnSelector 
        { 
            get => ImpedanceChrGndZnSelectorModes;
        }
        public string ImpedanceChrPPZn { get => ImpedanceChrPPZnValue; }
        public Dictionary<PCMInterfaces.Tools.GPST.ImpedanceZoneShapeEnum , int> ImpedanceChrPPZnSelector
        {
            get => ImpedanceChrPPZnSelectorModes;
        }
        public string ImpedanceModeZn { get => ImpedancemodeZnValue; }
        public Dictionary<PCMInterfaces.Tools.GPST.ImpedanceModeEnum , int> ImpedanceModeZnSelector
        {
            get => ImpedanceModeZnSelectorModes;
        }
        public string MaxPhaseAngleZone { get => MaxPhaseAngleZoneValue; }
        public string MinPhaseAngleZone { get => MinPhaseAngleZoneValue; }
        /// <summary>
        /// Expanded on each read, for example value "P" with three setting groups gives "P_SG_1",
        /// "P_SG_2", "P_SG_3".
        /// </summary>
        public List<string> PhaseSelModeGFC { get => GenerateSG(PhaseSelModeGFCValue); }
        public Dictionary<PCMInterfaces.Tools.GPST.PhaseSelectionModeGFCEnum , int> PhaseSelModeGFCSelector 
        {
            get => PhaseSelModeGFCSelectorModes;
        }
        public List<PCMInterfaces.Tools.GPST.IDistanceProtectionSettingData_630_Zone> Zone 
        {
            get 
            {
                List<PCMInterfaces.Tools.GPST.IDistanceProtectionSettingData_630_Zone> zoneSetting = new List<PCMInterfaces.Tools.GPST.IDistanceProtectionSettingData_630_Zone>();
                // GPSTSettings_630.ZoneSetting is five, so zone indexes 0 to 4 are built, in that
                // order.
                for (int i = 0; i < (int)GPSTSettings_630.ZoneSetting; i++) 
                {
                    DistanceProtectionSettingData_630_Zone zoneData = new DistanceProtectionSettingData_630_Zone(this);
                    // The index is zero-based and is set after construction, so it selects the
                    // entry at that position in each per-zone list.
                    zoneData.selectedZone = i;
                    zoneSetting.Add(zoneData);
                }
                return zoneSetting;
            }
        }
       /// <summary>
       /// Counts from 1 up to NumberOfSettingsGroups, so a count of zero or less gives an empty
       /// list; a null parameter is joined as an empty string, so it gives "_SG_1" and so on.
       /// </summary>
       public List<string> GenerateSG(string parameter) 
       {
            List<string> sg = new List<string>();
            // The count is read fresh on each call, so changing NumberOfSettingsGroups changes the
            // next generated list.
            _numberOfSettingGroups = NumberOfSettingsGroups;
            for (int i = 1; i <= _numberOfSettingGroups; i++) 
            {
                sg.Add(parameter + "_SG_" + i.ToString());
            }
            return sg;
        }
        /// <summary>
        /// Starts at -1 and holds the count used by the most recent GenerateSG call.
        /// </summary>
        private int _numberOfSettingGroups = -1;
        public string ImpedanceChrGndZnValue { get; set; }
        public string ImpedanceChrPPZnValue { get; set; }
        public string ImpedancemodeZnValue { get; set; }
        public string MaxPhaseAngleZoneValue { get; set; }
        public string MinPhaseAngleZoneValue { get; set; }
        public string PhaseSelModeGFCValue { get; set; }
        public Dictionary<PCMInterfaces.Tools.GPST.ImpedanceZoneShapeEnum, int> ImpedanceChrGndZnSelectorModes { get; set; }
        public Dictionary<PCMInterfaces.Tools.GPST.ImpedanceZoneShapeEnum, int> ImpedanceChrPPZnSelectorModes { get; set; }

        public Dictionary<PCMInterfaces.Tools.GPST.ImpedanceModeEnum, int> ImpedanceModeZnSelectorModes { get; set; }
        public Dictionary<PCMInterfaces.Tools.GPST.PhaseSelectionModeGFCEnum, int> PhaseSelModeGFCSelectorModes { get; set; }

        /// <summary>
        /// Per-zone lists are indexed by zone number; a list with fewer than five entries throws
        /// ArgumentOutOfRangeException when a higher zone is read, and a null list throws
        /// NullReferenceException.
        /// </summary>
        public List<string> DirectionalModeZnValue { get; set; }
        public Dictionary<PCMInterfaces.Tools.GPST.DirectionalModeEnum1, int> DirectionalModeZnSelectorValue { get; set; }
        public List<string> FactorK0AngleZnValue { get; set; }
        public List<string> FactorK0ZoneValue { get; set; }
        public List<string> MaxRisGndRchZnValue { get; set; }
        public List<string> MaxRisPPRchZnValue { get; set; }
        public List<string> MinRisGndRchZnValue { get; set; }
        public List<string> MinRisPPRchZnValue { get; set; }
        public List<string> OpModGndLoopsZnValue { get; set; }
        public Dictionary<PCMInterfaces.Tools.GPST.EnabledEnum, int> OpModGndLoopsZnSelectorValue { get; set; }
        public List<string> OpModPPLoopsZnValue { get; set; }
        public Dictionary<PCMInterfaces.Tools.GPST.EnabledEnum, int> OpModPPLoopsZnSelectorValue { get; set; }
        public List<string> R0ZoneValue { get; set; }
        public List<string> R1ZoneValue { get; set; }
        public List<string> TiltAngleZoneValue { get; set; }
        public List<string> X0ZoneValue { get; set; }
        public List<string> X1ReverseZoneValue { get; set; }
        public List<string> X1ZoneValue { get; set; }
        public List<string> Z1AngleZoneValue { get; set; }
        public List<string> Z1ReverseZoneValue { get; set; }
        public List<string> Z1ZoneValue { get; set; }
        /// <summary>
        /// GFC values are single strings that the GFC wrapper expands per setting group.
        /// </summary>
        public string AngleLoadAreaGFCValue { get; set; }
        public string LoadDsrModeGFCValue { get; set; }
        public Dictionary<PCMInterfaces.Tools.GPST.OnOffEnum, int> LoadDsrModeGFCSelectorValue { get; set; }
        public string ResistivePPRchGFCValue { get; set; }
        public string RisGndRchGFCValue { get; set; }
        public string RisReachLoadGFCValue { get; set; }
        public string XGndFwdReachGFCValue { get; set; }
        public string XGndRvReachGFCValue { get; set; }
        public string XPPFwdReachGFCValue { get; set; }
        public string XPPRvReachGFCValue { get; set; }
        public string ZChrModPhSelGFCValue { get; set; }
        public Dictionary<PCMInterfaces.Tools.GPST.ImpedanceChrModeSelGFCEnum, int> ZChrModPhSelGFCSelectorValue { get; set; }
        /// <summary>
        /// Sets how many names GenerateSG returns; leaving it at zero makes every expanded property
        /// an empty list.
        /// </summary>
        public int NumberOfSettingsGroups { get; set; }
        public string ObjOID { get; set; }

 
    }
}
