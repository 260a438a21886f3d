/// <summary>
/// Setting counts; the 630 Zone getter reads ZoneSetting, which is five.
/// </summary>
public enum GPSTSettings_630
{
    ZoneSetting = 5,
    GeneralSetting = 1,
    GFCSetting = 1,
}
