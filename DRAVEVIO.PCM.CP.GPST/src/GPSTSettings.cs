/// <summary>
/// Setting counts; PhaseSetting, DirectionalImpedenceSetting and PowerswingSetting share value one,
/// so they compare equal.
/// </summary>
public enum GPSTSettings
{
    ZoneSetting = 5,
    PhaseSetting = 1,
    DirectionalImpedenceSetting = 1,
    PowerswingSetting = 1,
}
