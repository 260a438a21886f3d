/*
 * Writes one parameter over a communication object obtained for ProtocolEnum.SPAprotocol, opening
 * a session only for the duration of that write.
 */
using System;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.DataAccess;
using DRAVEVIO.PCM.CP.Communication;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Interfaces;

namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    public class CPChangeSemanticFacade : ICPChangeSemanticFacade
    {
        IDataAccess dataAccess;
        ICPCommunication communicationViaSPA = null;

        public CPChangeSemanticFacade()
        {
            DataAccessFactory dataAccessFactoryl = new DataAccessFactory();
            dataAccess = dataAccessFactoryl.GetDataAccessObject(DataAccessEnum.XMLReaderWriter);

            CPCommunicationFactory communicationFactoryl = new CPCommunicationFactory();
            communicationViaSPA = communicationFactoryl.GetPCMCPCommunication(ProtocolEnum.SPAprotocol);
        }

        /// <summary>
        /// The nso value opens the session and the param value is written, with the write's
        /// response returned as is; any failure is rethrown as a plain Exception carrying only the
        /// original message, so callers cannot catch by the original exception type.
        /// </summary>
        public object RestartIED(object nso, object param)
        {
            object response = null;

            try
            {
                // The session must be open before the write and is closed once the write
                // returns or throws.
                communicationViaSPA.BeginSession(nso);
                try
                {
                    response = communicationViaSPA.WriteParameter(param);
                }
                finally
                {
                    communicationViaSPA.EndSession();
                }
            }
            catch (Exception ex) { throw new Exception(ex.Message); }

            return response;
        }

    }
}
