/*
 * Reads function-block details and single connectivity-pack values from XML files through one
 * shared XPath navigator reader. Each method opens the given file, selects a node path into a
 * DataSet and closes the connection. On any error it logs a message at Error severity and
 * rethrows. The lookup methods return the first matching row's value and throw when nothing
 * matches.
 */
using System;
using System.Data;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.DataAccess;
using DRAVEVIO.PCM.CP.Core.Classes;

namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    /// <summary>
    /// Handler for all the PST type data access from connectivity pack.
    /// </summary>
    public class CPPSTTypeDataFacade : ICPParameterTypeDataFacade
    {
        #region variables
        /// <summary>
        /// Shared by all methods; each call reopens it on its own file, so calls do not depend on
        /// one another's file.
        /// </summary>
        IDataAccess _dataAccess;
        #endregion 

        /// <summary>
        /// Constructor for initializing the objects.
        /// </summary>
        public CPPSTTypeDataFacade()
        {
            DataAccessFactory factory = new DataAccessFactory();
            _dataAccess = factory.GetDataAccessObject(DataAccessEnum.XPathNavigatorDataAccess);
        }

        #region ICPParameterTypeDataFacade Members

        /// <summary>
        /// Reads the function block details from the file.
        /// </summary>
        /// <param name="fileName">Name of the xml file.</param>
        /// <returns>The function block details.</returns>
        public DataSet GetFBParameters(string fileName)
        {
            DataSet ds = new DataSet();
            try
            {
                _dataAccess.OpenConnection(fileName);
                // Selects every FBDetail node in the file, at any depth.
                ds = _dataAccess.ExecuteSelect("//FBDetail");
                _dataAccess.CloseConnection();
            }
            catch (Exception ex)
            {
                Log.Write("Failed in Getting FBDetail from: " + fileName, SeverityLevel.Error);
                throw ex;
            }
            return ds;
        }

        /// <summary>
        /// Returns the Value of the first ConnPack Element whose Name equals paramValue; an unknown
        /// name throws, is logged with both names and rethrown.
        /// </summary>
        public string GetConnPackParamName(string fileName, string paramValue)
        {
            DataSet ds = new DataSet();
            string element = string.Empty;
            try
            {
                _dataAccess.OpenConnection(fileName);
                ds = _dataAccess.ExecuteSelect("//ConnPack");
                element = ds.Tables["Element"].Select("Name='" + paramValue + "'")[0]["Value"].ToString();
                _dataAccess.CloseConnection();

            }
            catch (Exception ex)
            {
                Log.Write("Failed in Getting ConnPack parameter: " + paramValue + " from: " + fileName, SeverityLevel.Error);
                throw ex;
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
            return element;
        }

        /// <summary>
        /// Finds the first FBName row under //ACT//FBList whose FuncOID equals funcOIDValue and
        /// returns its attributeName column as text; a missing row or an unknown column name
        /// throws.
        /// </summary>
        public string GetFunctionBlockAttribute(string fileName, string attributeName, string funcOIDValue)
        {
            DataSet ds = new DataSet();
            string attributeValue = string.Empty;
            try
            {
                _dataAccess.OpenConnection(fileName);
                ds = _dataAccess.ExecuteSelect("//ACT//FBList");
                attributeValue = ds.Tables["FBName"].Select("FuncOID='" + funcOIDValue + "'")[0][attributeName].ToString();
                _dataAccess.CloseConnection();
            }
            catch (Exception ex)
            {
                Log.Write("Failed in Getting Function Block attribute: " + attributeName + " for FuncOID: " + funcOIDValue + " from: " + fileName, SeverityLevel.Error);
                throw ex;
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
            return attributeValue;
        }
        /// <summary>
        /// The cast matches the XPathNavigatorDataAccess created in the constructor. The log
        /// message names GPSTSettings whatever subTag is.
        /// </summary>
        public DataSet ReadFile(string fileName, string subTag)
        {
            DataSet ds = new DataSet();
            try
            {
                ((DRAVEVIO.PCM.CP.DataAccess.XPathNavigatorDataAccess)_dataAccess).OpenConnection(fileName);
                ds = _dataAccess.ExecuteSelect("//" + subTag);
                _dataAccess.CloseConnection();
            }
            catch (Exception ex)
            {
                Log.Write("Failed in Getting GPSTSettings from: " + fileName, SeverityLevel.Error);
                throw ex;
            }
            return ds;
        }
        #endregion
    }
}
