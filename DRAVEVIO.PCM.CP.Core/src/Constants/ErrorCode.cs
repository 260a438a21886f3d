namespace DRAVEVIO.PCM.CP.Core.Constants
{
    /// <summary>
    /// Negative error codes grouped by range: connection from -1000, user from -1050, ODBC host
    /// from -1060, plus smaller device codes.
    /// </summary>
    public static class ErrorCode
    {
        /// <summary>
        /// IED Connection error code. refer error code list
        /// </summary>
        public const int FAILED_CONNECT = -1000;           
        public const int FAILED_HANDSHAKE = -1001;
        public const int FAILED_CONNLOST = -1002;
        public const int FAILED_DATATRANSFER = -1003;

        /// <summary>
        /// User error code. refer error code list
        /// </summary>
        public const int FAILED_AUTHENTICATE = -1050;      
        public const int FAILED_ACCESS = -1051;

        /// <summary>
        /// ODBC host daemon error code. refer error code list
        /// </summary>
        public const int FAILED_OPENDB = -1060;            
        /// <summary>
        /// Breaks the one-step pattern and jumps to -1070; keep new codes clear of values already
        /// in use.
        /// </summary>
        public const int FAILED_OPENTABLE = -1070;

        // Device error codes
        public const int E_DUP_KEY = -7;
        public const int E_DENY = -11;

        //ODBC driver default database command error codes. Deprecated
        public const int E_CHANGELOCK_ACTIVE = -100;
        public const int E_MANY_TRANS = -101; 
        public const int E_SRV_BUSY = -102;
        public const int E_SRV_DEAD = -103;
        public const int E_CONNECTION_CLOSED = -104;
    }
}
