// Stand-in for the host's graphical protection-setting tool (GPST) interfaces and enums that the package's
// distance-protection setting holders (013) implement and name. Only the members the package uses: the
// package implements these interfaces and uses the enums as dictionary keys, but calls no member of them
// and names no enum value, so they declare none.
namespace DRAVEVIO.PCM.PCMInterfaces.Tools.GPST
{
    public partial interface IDistanceProtectionSettingData { }
    public partial interface IDistanceProtectionSettingData_650 { }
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
