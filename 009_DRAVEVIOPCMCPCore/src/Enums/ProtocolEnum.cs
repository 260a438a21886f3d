namespace DRAVEVIO.PCM.CP.Core.Enums
{
    /// <summary>
    /// This enum is used to determine the communication protocol in use
    /// </summary>
    public enum ProtocolEnum
    {
        /// <summary>
        /// Starts at 1; a default value of 0 names no protocol.
        /// </summary>
        SPA = 1,
        IEC61850 = 2,
        LON = 3,
        FTP = 4,
        ODBC = 5,
        AutoSQLGenODBC = 6,
    }
}
