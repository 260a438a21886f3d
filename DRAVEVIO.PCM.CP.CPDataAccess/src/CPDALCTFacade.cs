/*
 * Reads and writes rows of the ObjParams table (customer site fields and IED identification
 * values) through one ODBC communication object that a factory creates in the constructor. The
 * overload of BeginSession that takes a DSN version and credentials builds the connect string and
 * opens the session. The transaction methods and the query methods then reuse that same object,
 * which the Connection property can replace. Most methods either return true or rethrow the
 * exception unchanged. The two transaction methods also return false, without throwing, when the
 * communication object is null.
 */
using DRAVEVIO.PCM.CP.Communication;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.DataAccess;
using System;
using System.Data;

namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    /// <summary>
    /// This class will provide interface methods for accessing IED resource locked parameters
    /// </summary>
    public class CPDALCTFacade
    {
        /// <summary>
        /// Data access object to access XML files
        /// </summary>
        private IDataAccess dataAccess = null;
        /// <summary>
        /// Communication object for ODBC connection
        /// </summary>
        private ICPCommunication cpCommunication = null;
        /// <summary>
        /// Set by BeginSession before the session is opened, so it keeps the newly built string
        /// even if opening the session then throws; empty until the first BeginSession call.
        /// </summary>
        private string connectString = string.Empty;
        CPDataAccessHelper cpDAHelper = null;
        /// <summary>
        /// Constructor for implements the members of <c>CPDALCTFacade</c>
        /// </summary>
        public CPDALCTFacade()
        {
            // No session is opened here; every later query goes through this ODBC_DA object until
            // Connection assigns another.
            ICPCommunicationFactory communicationFactory = new CPCommunicationFactory();
            cpCommunication = communicationFactory.GetPCMCPCommunication(ProtocolEnum.ODBC_DA);
            DataAccessFactory dataAccessFactory = new DataAccessFactory();
            dataAccess = dataAccessFactory.GetDataAccessObject(DataAccessEnum.XML);
            cpDAHelper = new CPDataAccessHelper();

        }

        /// <summary>
        /// This method is obsolete and always throws
        /// </summary>
        /// <param name="NSO">NSO string</param>
        /// <returns>true | false</returns>
        public bool BeginSession(object NSO)
        {
            // Throws on every call, so callers must use the overload that takes DSN version, IP
            // and credentials.
            throw new Exception("obsolete methid call ");
        }
        public bool BeginSession(string dsnVersion,string ip, string uid, string pwd, bool isIEDCommandSupported)
        {
            bool result = false;
            try
            {
                // The database name is fixed to "vardata"; only version, IP, credentials and the
                // IED-command flag vary between calls.
                connectString = cpDAHelper.BuildDSNConnectString(dsnVersion,ip, "vardata", uid, pwd,isIEDCommandSupported);
                cpCommunication.BeginSession(connectString);
                result = true;
            }
            catch (Exception)
            {
                result = false;
                // The bare rethrow keeps the original stack trace, so this method in practice
                // returns true or throws; the false assignment never reaches the caller.
                throw;
            }
            return result;
        }
        /// <summary>
        /// This method ends session
        /// </summary>
        /// <returns>true | false</returns>
        public bool EndSession()
        {
            bool result = false;
            try
            {
                cpCommunication.EndSession();
                result = true;

            }
            catch (Exception)
            {
                result = false;
                throw;
            }
            return result;
        }
        public bool BeginTransaction()
        {
            bool result = false;
            try
            {
                // A null communication object (possible after Connection is set to null) yields
                // false instead of a NullReferenceException.
                if (null != cpCommunication)
                {
                    cpCommunication.BeginTransaction();
                    result = true;
                }
            }
            catch (Exception)
            {
                result = false;
                throw;
            }

            return result;
        }
        public bool CommitTransaction()
        {
            bool result = false;
            try
            {
                if (null != cpCommunication)
                {
                    // Commits whatever updates ran since BeginTransaction on the same
                    // communication object.
                    cpCommunication.CommitTransaction();
                    result = true;
                }
            }
            catch (Exception)
            {
                result = false;
                throw;
            }

            return result;
        }
        public DataSet GetIEDVersionFromObjParams()
        {
            DataSet ds = new DataSet();
            // All three values come back in one DataSet with only the ParamValue column and no
            // ORDER BY, so row order does not identify which OID a row belongs to; exceptions
            // propagate without wrapping.
            ds = cpCommunication.ExecuteSelect("select ParamValue from ObjParams Where ObjAttrOid in ( 'Sys.ProdInfo.1.PARAM.3.Value','Sys.TermId.1.PARAM.1.Value','Sys.TermId.1.PARAM.9.Value' )");
            return ds;
        }
        public bool UpdateSiteInfo(string customerName,string street,string houseNumber,string zipCode,string city,string state,string country)
        {
            bool result = false;
            try
            {
                // Seven separate UPDATEs, Param.0 to Param.6, in the same order GetSiteInfo reads
                // them. If one throws, the earlier ones have already been issued. Whether those
                // stay depends on the transaction begun through BeginTransaction.
                cpCommunication.ExecuteQuery("UPDATE ObjParams SET ParamValue='" + EscapeSqlValue(customerName) + "' WHERE ObjAttrOid='Sys.CustomerInfo.1.Param.0.Value'");
                cpCommunication.ExecuteQuery("UPDATE ObjParams SET ParamValue='" + EscapeSqlValue(street) + "' WHERE ObjAttrOid='Sys.CustomerInfo.1.Param.1.Value'");
                cpCommunication.ExecuteQuery("UPDATE ObjParams SET ParamValue='" + EscapeSqlValue(houseNumber) + "' WHERE ObjAttrOid='Sys.CustomerInfo.1.Param.2.Value'");
                cpCommunication.ExecuteQuery("UPDATE ObjParams SET ParamValue='" + EscapeSqlValue(zipCode) + "' WHERE ObjAttrOid='Sys.CustomerInfo.1.Param.3.Value'");
                cpCommunication.ExecuteQuery("UPDATE ObjParams SET ParamValue='" + EscapeSqlValue(city) + "' WHERE ObjAttrOid='Sys.CustomerInfo.1.Param.4.Value'");
                cpCommunication.ExecuteQuery("UPDATE ObjParams SET ParamValue='" + EscapeSqlValue(state) + "' WHERE ObjAttrOid='Sys.CustomerInfo.1.Param.5.Value'");
                cpCommunication.ExecuteQuery("UPDATE ObjParams SET ParamValue='" + EscapeSqlValue(country) + "' WHERE ObjAttrOid='Sys.CustomerInfo.1.Param.6.Value'");
                result = true;
            }
            catch (Exception)
            {
                result = false;
                throw;
            }
            return result;
        }
        public bool GetSiteInfo(out string customerName, out string street, out string houseNumber, out string zipCode, out string city, out string state, out string country)
        {
            bool result = false;
            DataSet ds = new DataSet();
            try
            {
                try
                {
                    // Each field needs its own SELECT and its own DataSet; Rows[0] throws
                    // IndexOutOfRangeException when the OID has no row, and that exception
                    // propagates through the rethrow below.
                    ds = cpCommunication.ExecuteSelect("Select ParamValue from ObjParams where ObjAttrOid ='Sys.CustomerInfo.1.Param.0.Value'");
                    customerName = ds.Tables[0].Rows[0][0].ToString();
                    ds = cpCommunication.ExecuteSelect("Select ParamValue from ObjParams where ObjAttrOid ='Sys.CustomerInfo.1.Param.1.Value'");
                    street = ds.Tables[0].Rows[0][0].ToString();
                    ds = cpCommunication.ExecuteSelect("Select ParamValue from ObjParams where ObjAttrOid ='Sys.CustomerInfo.1.Param.2.Value'");
                    houseNumber = ds.Tables[0].Rows[0][0].ToString();
                    ds = cpCommunication.ExecuteSelect("Select ParamValue from ObjParams where ObjAttrOid ='Sys.CustomerInfo.1.Param.3.Value'");
                    zipCode = ds.Tables[0].Rows[0][0].ToString();
                    ds = cpCommunication.ExecuteSelect("Select ParamValue from ObjParams where ObjAttrOid ='Sys.CustomerInfo.1.Param.4.Value'");
                    city = ds.Tables[0].Rows[0][0].ToString();
                    ds = cpCommunication.ExecuteSelect("Select ParamValue from ObjParams where ObjAttrOid ='Sys.CustomerInfo.1.Param.5.Value'");
                    state = ds.Tables[0].Rows[0][0].ToString();
                    ds = cpCommunication.ExecuteSelect("Select ParamValue from ObjParams where ObjAttrOid ='Sys.CustomerInfo.1.Param.6.Value'");
                    country = ds.Tables[0].Rows[0][0].ToString();
                    result = true;
                    
                }
                catch (Exception)
                {
                    result = false;
                    throw;
                }
            }
            finally
            {
                // At this point ds holds the DataSet from the last select that completed; the null
                // check also covers the case where ExecuteSelect returned null and the next line
                // threw.
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
            return result;
        }
        public bool GetIEDInfo(out string iedType,out string hwRevision, out string swVersion, out string swRevision, out string swBuildDate, out string serialNumber, out string productionDate, out string orderNumber )
        {
            bool result = false;
            DataSet ds = new DataSet();
            try
            {
                try
                {
                    // Mixes three OID families: Sys.TermId (type and software version, the same
                    // two OIDs GetIEDVersionFromObjParams reads), Sys.ProdInfo (hardware revision,
                    // serial, production date, order number) and SYS.IEDVersions (software
                    // revision and build date).
                    ds = cpCommunication.ExecuteSelect("Select ParamValue from ObjParams where ObjAttrOid ='Sys.TermId.1.PARAM.9.Value'");
                    iedType = ds.Tables[0].Rows[0][0].ToString();
                    ds = cpCommunication.ExecuteSelect("Select ParamValue from ObjParams where ObjAttrOid ='Sys.ProdInfo.1.Param.5.Value'");
                    hwRevision = ds.Tables[0].Rows[0][0].ToString();
                    ds = cpCommunication.ExecuteSelect("Select ParamValue from ObjParams where ObjAttrOid ='Sys.TermId.1.PARAM.1.Value'");
                    swVersion = ds.Tables[0].Rows[0][0].ToString();
                    ds = cpCommunication.ExecuteSelect("Select ParamValue from ObjParams where ObjAttrOid ='SYS.IEDVersions.1.SW.3.1'");
                    swRevision = ds.Tables[0].Rows[0][0].ToString();
                    ds = cpCommunication.ExecuteSelect("Select ParamValue from ObjParams where ObjAttrOid ='SYS.IEDVersions.1.SW.3.2'");
                    swBuildDate = ds.Tables[0].Rows[0][0].ToString();
                    ds = cpCommunication.ExecuteSelect("Select ParamValue from ObjParams where ObjAttrOid ='Sys.ProdInfo.1.Param.0.Value'");
                    serialNumber = ds.Tables[0].Rows[0][0].ToString();
                    ds = cpCommunication.ExecuteSelect("Select ParamValue from ObjParams where ObjAttrOid ='Sys.ProdInfo.1.Param.2.Value'");
                    productionDate = ds.Tables[0].Rows[0][0].ToString();
                    ds = cpCommunication.ExecuteSelect("Select ParamValue from ObjParams where ObjAttrOid ='Sys.ProdInfo.1.Param.1.Value'");
                    orderNumber = ds.Tables[0].Rows[0][0].ToString();
                    result = true;

                }
                catch (Exception)
                {
                    result = false;
                    throw;
                }
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Replacing the object here redirects every later query and transaction call; with null,
        /// the transaction methods return false while the other methods throw
        /// NullReferenceException.
        /// </summary>
        public ICPCommunication Connection
        {
            get { return cpCommunication; }
            set { cpCommunication = value; }
        }

        private static string EscapeSqlValue(string value)
        {
            // Doubles each single quote so the value stays inside its SQL literal, e.g. "St.
            // John's" becomes "St. John''s"; a null passes through, and concatenating null yields
            // '', so UpdateSiteInfo then writes an empty ParamValue.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
