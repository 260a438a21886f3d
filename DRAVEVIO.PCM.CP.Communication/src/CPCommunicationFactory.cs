/*
 * Maps a protocol value to a newly built communication object behind ICPCommunication, keeping no
 * state between calls, so every call returns an independent object with its own session fields.
 */
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Communication.ProtocolTypes;

namespace DRAVEVIO.PCM.CP.Communication
{
    public class CPCommunicationFactory : ICPCommunicationFactory
    {
        public CPCommunicationFactory() { }

        /// <summary>
        /// IEC61850, FTP, NativeFTP, SPA and AutoSQLGen map to their own classes; every other protocol
        /// value falls back to ODBC.
        /// </summary>
        public virtual ICPCommunication GetPCMCPCommunication(ProtocolEnum ProtocolType)
        {
            // Each branch constructs a fresh instance, so two callers asking for the same protocol
            // never share a session or transaction.
            if (ProtocolType == ProtocolEnum.IEC61850)
            {
                return new IEC61850();
            }
            else if (ProtocolType == ProtocolEnum.FTP)
            {
                return new FTP();
            }
            else if (ProtocolType == ProtocolEnum.NativeFTP)
            {
                return new NativeFTP();
            }
            else if (ProtocolType == ProtocolEnum.SPA)
            {
                return new SPA();
            }
            else if (ProtocolType == ProtocolEnum.AutoSQLGen)
            {
                // AutoSQLGen gets the ODBC variant whose row operations work on cached tables
                // inside one transaction; its FTP and job members throw.
                return new AutoSQLGenODBC();
            }
            else
                return new ODBC();
        }
    }
}
