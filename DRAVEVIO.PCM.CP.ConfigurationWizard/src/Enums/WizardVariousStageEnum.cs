namespace DRAVEVIO.PCM.CP.ConfigurationWizard.Enums
{
    /// <summary>
    /// Stage of a wizard: the first pages, or the pages of a relay family (REx 630 / REx 650) in
    /// offline or online mode.
    /// </summary>
    public enum WizardVariousStageEnum
    {
        InitialStartStage,
        IED650OfflineModeStage,
        IED650OnlineModeStage,
        IED630OfflineModeStage,
        IED630OnlineModeStage
    }
}
