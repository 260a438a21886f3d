/*
 * Maps a DataAccessEnum value to a new instance of the matching IDataAccess implementation, so
 * callers choose XML, XPath, ODBC, parameter or SLD reading by enum value alone.
 */
using System.Data.Odbc;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Interfaces;

namespace DRAVEVIO.PCM.CP.DataAccess
{
    public class DataAccessFactory : IDataAccessFactory
    {

        /// <summary>
        /// Each call builds a fresh object, and nothing is cached or shared between callers.
        /// </summary>
        public  IDataAccess GetDataAccessObject(DataAccessEnum DAEnum)
        {
            switch (DAEnum)
            {
                case DRAVEVIO.PCM.CP.Core.Enums.DataAccessEnum.XMLTexrReader:
                    return new XMLTextReaderDataAccess();
                case DRAVEVIO.PCM.CP.Core.Enums.DataAccessEnum.XPathNavigator: ;
                    return new XPathNavigatorDataAccess();
                case DRAVEVIO.PCM.CP.Core.Enums.DataAccessEnum.ODBC: ;
                    return new ODBCDataAccess();
                case DRAVEVIO.PCM.CP.Core.Enums.DataAccessEnum.ParamReader: ;
                    return new ParameterReaderDataAccess();
                case DRAVEVIO.PCM.CP.Core.Enums.DataAccessEnum.SLDReader: ;
                    return new SLDReaderDataAccess();
            }
            // Any value not matched above falls back to the parameter reader instead of failing.
            return new ParameterReaderDataAccess();
        }

    }
}
