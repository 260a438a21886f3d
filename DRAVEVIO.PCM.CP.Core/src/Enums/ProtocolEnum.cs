namespace DRAVEVIO.PCM.CP.Core.Enums
{
    /// <summary>
    /// This enum is used to determine the communication protocol in use
    /// </summary>
    public enum ProtocolEnum
    {
        /// <summary>
        /// Starts at 1; a default value of 0 names no protocol. The other names of a protocol are
        /// aliases; SPA, ODBC and AutoSQLGenODBC stand where Mono's ToString picks them for their value,
        /// since callers compare ProtocolEnum.VDIDProtocol.ToString() with the class name ODBC.
        /// </summary>
        Unknown = 0,
        SPAprotocol = SPA,
        SPA = 1,
        PCMCP_SERIAL_PROTOCOL = SPA,
        IEC61850 = 2,
        LON = 3,
        FTP = 4,
        FTPCommunication = FTP,
        SecureFTP = FTP,
        AutomationSQLODBC = ODBC,
        ODBC_DA = ODBC,
        ODBC_CONF = ODBC,
        SqlNonNativeContinous = ODBC,
        ADNProtocol = ODBC,
        ODBC = 5,
        PCMCPTransParent = ODBC,
        VDIDProtocol = ODBC,
        PCMCPParallelTrans = ODBC,
        AutoSQLGen = AutoSQLGenODBC,
        SQLAUTOGEN = AutoSQLGenODBC,
        AUTOSQLGEN = AutoSQLGenODBC,
        AutoSQLGenODBC_DA = AutoSQLGenODBC,
        AutoSQLGenODBC = 6,
        ODBC_AutoSqlGen = AutoSQLGenODBC,
        SQLPathfinderprotocol = AutoSQLGenODBC,
        ODBCDAL = AutoSQLGenODBC,
        PCMCP_PROTOCOL_ODBC = AutoSQLGenODBC,
        PCMCP_PROTOCOL_AUTO_SQL_GEN = AutoSQLGenODBC,
        SqlNative = AutoSQLGenODBC,
        NativeFTP = 7,
    }
}
