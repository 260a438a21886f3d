/*
 * Exposes the settings of one zone of a DistanceProtectionSettingData_630 instance. Each list
 * property takes the entry at selectedZone from the owner's matching per-zone list and expands it
 * per setting group through the owner's GenerateSG. Selector properties return the owner's
 * dictionaries, which are the same for every zone. The owner's Zone getter builds these objects
 * and sets selectedZone right after construction.
 */
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.GPST.Classes._630Classes
{
    class DistanceProtectionSettingData_630_Zone : PCMInterfaces.Tools.GPST.IDistanceProtectionSettingData_630_Zone
    {
        /// <summary>
        /// Zero-based index into the owner's per-zone lists; it is left at 0 unless the creator
        /// sets it.
        /// </summary>
        public int selectedZone;
        DistanceProtectionSettingData_630 disProtSetData630;
        /// <summary>
        /// Stores the reference without a null check, so a null owner makes every property read
        /// throw.
        /// </summary>
        public DistanceProtectionSettingData_630_Zone(DistanceProtectionSettingData_630 dpsd) 
        {
            disProtSetData630 = dpsd;
        }
        /// <summary>
        /// Indexes first, then expands, for example DirectionalModeZnValue[2] = "D" with two
        /// setting groups gives "D_SG_1" and "D_SG_2".
        /// </summary>
        public List<string> DirectionalModeZn { get => disProtSetData630.GenerateSG(disProtSetData630.DirectionalModeZnValue[selectedZone]); }
        /// <summary>
        /// The same dictionary is returned for every zone, so changing it through one zone changes
        /// it for all.
        /// </summary>
        public Dictionary<PCMInterfaces.Tools.GPST.DirectionalModeEnum1, int> DirectionalModeZnSelector 
        { 
            get => disProtSetData630.DirectionalModeZnSelectorValue; 
        }
        public List<string> FactorK0AngleZn { get => disProtSetData630.GenerateSG(disProtSetData630.FactorK0AngleZnValue[selectedZone]); }
        public List<string> FactorK0Zone { get => disProtSetData630.GenerateSG(disProtSetData630.FactorK0ZoneValue[selectedZone]); }
        public List<string> MaxRisGndRchZn { get => disProtSetData630.GenerateSG(disProtSetData630.MaxRisGndRchZnValue[selectedZone]); }
        public List<string> MaxRisPPRchZn { get => disProtSetData630.GenerateSG(disProtSetData630.MaxRisPPRchZnValue[selectedZone]); }
        public List<string> MinRisGndRchZn { get => disProtSetData630.GenerateSG(disProtSetData630.MinRisGndRchZnValue[selectedZone]); }
        public List<string> MinRisPPRchZn { get => disProtSetData630.GenerateSG(disProtSetData630.MinRisPPRchZnValue[selectedZone]); }
        public List<string> OpModGndLoopsZn { get => disProtSetData630.GenerateSG(disProtSetData630.OpModGndLoopsZnValue[selectedZone]); }
        public Dictionary<PCMInterfaces.Tools.GPST.EnabledEnum, int> OpModGndLoopsZnSelector
        {
            get => disProtSetData630.OpModGndLoopsZnSelectorValue;
        }
        public List<string> OpModPPLoopsZn { get => disProtSetData630.GenerateSG(disProtSetData630.OpModPPLoopsZnValue[selectedZone]); }
        public Dictionary<PCMInterfaces.Tools.GPST.EnabledEnum, int> OpModPPLoopsZnSelector
        {
            get => disProtSetData630.OpModPPLoopsZnSelectorValue;
        }
        public List<string> R0Zone { get => disProtSetData630.GenerateSG(disProtSetData630.R0ZoneValue[selectedZone]); }
        public List<string> R1Zone { get => disProtSetData630.GenerateSG(disProtSetData630.R1ZoneValue[selectedZone]); }
        public List<string> TiltAngleZone { get => disProtSetData630.GenerateSG(disProtSetData630.TiltAngleZoneValue[selectedZone]); }
        public List<string> X0Zone { get => disProtSetData630.GenerateSG(disProtSetData630.X0ZoneValue[selectedZone]); }
        public List<string> X1ReverseZone { get => disProtSetData630.GenerateSG(disProtSetData630.X1ReverseZoneValue[selectedZone]); }
        public List<string> X1Zone { get => disProtSetData630.GenerateSG(disProtSetData630.X1ZoneValue[selectedZone]); }
        public List<string> Z1AngleZone { get => disProtSetData630.GenerateSG(disProtSetData630.Z1AngleZoneValue[selectedZone]); }
        public List<string> Z1ReverseZone { get => disProtSetData630.GenerateSG(disProtSetData630.Z1ReverseZoneValue[selectedZone]); }
        public List<string> Z1Zone { get => disProtSetData630.GenerateSG(disProtSetData630.Z1ZoneValue[selectedZone]); }
    }
}
