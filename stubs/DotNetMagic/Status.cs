// Stand-in for Crownwood.DotNetMagic.Controls.Status, the state given to the wizard's buttons
// (EnableNext/Back/Finish/CancelButton, ShowNext/FinishButton). Every name the configuration wizard uses.
namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>
    /// State of a wizard button. On an Enable...Button property: Yes = shown and enabled, No = shown but
    /// disabled, Hide = not shown. On a Show...Button property: Yes = shown, No or Hide = not shown.
    /// </summary>
    public enum Status
    {
        Yes,
        No,
        Hide,
        Enabled = Yes,
        True = Yes,
        Show = Yes,
        Disabled = No
    }
}
