namespace DRAVEVIO.PCM.CP.Core.Interfaces
{
    public enum ChangeSemanticEnum : int
    {
        /// <summary>
        /// The first values are powers of two in hex, but CALLBACK, DISREGARD and REBOOT are
        /// decimal 10, 20 and 40, so OR-ing members as flags gives overlapping bits, for example
        /// RELOAD_PARAMS | RESTART_ALL_APPS equals CALLBACK (0x2 | 0x8 = 10).
        /// </summary>
        DO_NOTHING = 0x0,
        RELOAD_SETTINGS = 0x1,
        RELOAD_PARAMS = 0x2,
        RESTART_ALL_APPS = 0x8,
        CALLBACK = 10,
        DISREGARD = 20,
        REBOOT = 40,

        // Names the callers use for the same changes.
        ApplicationSettings = RELOAD_SETTINGS,
        RestartAllApplication = RESTART_ALL_APPS,
        RebootIED = REBOOT,

        /// <summary>
        /// The relay's DNP3 thresholds were downloaded.
        /// </summary>
        DowloadDnp3Threshold = 0x4
    }
}
