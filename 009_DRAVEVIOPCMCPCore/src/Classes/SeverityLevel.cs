namespace DRAVEVIO.PCM.CP.Core.Classes
{
    /// <summary>
    /// Serverity level for CPException
    /// </summary>
    public enum SeverityLevel
    {
        /// <summary>
        /// Numbered from 1, so default(SeverityLevel), which is 0, matches no named level.
        /// </summary>
        Error = 1,
        Warning = 2,
        Info = 3,
    }
}
