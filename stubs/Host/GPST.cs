// Stand-in for the host's graphical protection-setting tool (GPST) interfaces and enums that the package's
// distance-protection setting holders (GPST) implement and name. Only the members used: the package uses the
// enums as dictionary keys and names no enum value, so they declare none; the interfaces declare only what
// the host's part (HostExample's gpst verb) calls through them: the number of setting groups, and one raw
// setting name list with the names per setting group the package expands from it.
using System.Collections.Generic;

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.GPST
{
    public partial interface IDistanceProtectionSettingData
    {
        int NumberOfSettingsGroups { get; set; }
    }

    public partial interface IDistanceProtectionSettingData_650
    {
        List<string> ZMOPDIS_LineAngValue { get; set; }
        List<string> ZMOPDIS_LineAng { get; }
    }

    public partial interface IDistanceProtectionSettingData_650_B { }
    public partial interface IDistanceProtectionSettingData_650_Zone { }
    public partial interface IDistanceProtectionSettingData_650_B_Zone { }
    public partial interface IDistanceProtectionSettingData_650_PhaseSelection { }
    public partial interface IDistanceProtectionSettingData_650_DirectionalImpedance { }
    public partial interface IDistanceProtectionSettingData_650_PowerSwingDetection { }
    public partial interface IDistanceProtectionSettingData_630 { }
    public partial interface IDistanceProtectionSettingData_630_GFC { }
    public partial interface IDistanceProtectionSettingData_630_Zone { }

    public enum OnOffEnum { }
    public enum EnabledEnum { }
    public enum DirectionalModeEnum1 { }
    public enum DirectionalModeEnum2 { }
    public enum DirectionalModeEnum3 { }
    public enum ZoneOpMode650 { }
    public enum CharZnEnum { }
    public enum MhoCharEnum { }
    public enum ImpedanceZoneShapeEnum { }
    public enum ImpedanceModeEnum { }
    public enum PhaseSelectionModeGFCEnum { }
    public enum ImpedanceChrModeSelGFCEnum { }
}
