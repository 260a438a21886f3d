/*
 * Reads and writes a configuration identifier on an IED through a config-identifier facade that
 * the constructor obtains from a subsystem facade factory. Both public methods run the same
 * sequence: switch the thread to the invariant culture, read the device IP and DAT location from
 * the navigator object, and build a data helper. They then validate the IP, the interfaces and the
 * version, and call the facade inside a transaction that is rolled back after a read and committed
 * after a write. The session is either borrowed from an existing authority connection or opened
 * here, and _defaultUsers records whether this class must end it. ProxyDispatcher derives from
 * this class and runs authority checks before calling these methods.
 */
using System;
using System.Globalization;

using CPCI = DRAVEVIO.PCM.CP.IEDConfigurationIdentifier;
using PCMI = DRAVEVIO.PCM.PCMInterfaces;
using CPSM = DRAVEVIO.PCM.CP.Utilities.Helper;
using CPSR = DRAVEVIO.PCM.CP.CommonResources;
using CPLDR = DRAVEVIO.PCM.CP.Core.Loader;
using SF = DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using CPCF = DRAVEVIO.PCM.CP.Core.Interfaces;
using CPHLP =DRAVEVIO.PCM.CP.Core.Helper;

namespace DRAVEVIO.PCM.CP.IEDConfigurationIdentifier.Classes
{
    /// <summary>
    /// Read the IED configruation identifier
    /// </summary>
    public class ConfigurationIdentifier   
    {

        #region PRIVATE FIELDS

        /// <summary>
        /// Culture that was current before ResetCulture switched to the invariant one; it stays set
        /// after the first reset and is reapplied in each method's finally block.
        /// </summary>
        private CultureInfo _setCulture;

        /// <summary>
        /// Created once in the constructor and reused by every read and write on this instance; its
        /// Connection is assigned on each call before the version check.
        /// </summary>
        private SF.ICPConfigIdentifierFacade _configIdentifierFacade = null;
        private CPSM.CommonHelper _sharedMethods = new CPSM.CommonHelper();
        /// <summary>
        /// True when this instance owns the IED session and must roll it back and end it itself;
        /// each call resets it to true, and it is cleared only when a borrowed authority connection
        /// is used and the IED supports commands.
        /// </summary>
        private bool _defaultUsers = true;

        /// <summary>
        /// Rebuilt from the navigator object on every call; it is protected so ProxyDispatcher can
        /// set it before the base call, and the base method assigns it again.
        /// </summary>
        protected CPSM.DataHelper _dataObject = null;
        #endregion
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor for ConfigurationIdentifier class
        /// </summary>
        public ConfigurationIdentifier()
        {
            
            // Indexes 0 through 4 of the returned array are passed in order to the factory
            // selector, so a shorter array throws IndexOutOfRangeException here.
            string[] classInformation = CPHLP.CoreHelper.GetClassAndAssemblyDetails($"SubSystemFacade");

            CPCF.ICPSubsystemFacadeFactory facadeFactory = new CPLDR.SubSystemFacade().SelectSubSystemFacadeFactory(classInformation[0], classInformation[1], classInformation[2], classInformation[3],classInformation[4]);
            this._configIdentifierFacade = facadeFactory.GetCPConfigIdentifierFacade();
        }
      
        #endregion
        #region FUNCTIONS & METHODS

        /// <summary>
        /// This function used to 
        /// call Config service reader interface to read template idetifier.
        /// </summary>
        /// <param name="nso">PCM Selection object</param>
        /// <returns>configRev</returns>
        public virtual string GetConfigIdentifierFromIED(PCMI.IPCMNavigatorStructureObject nso)
        {
            string configIdentifier = string.Empty;
            string ipAddress = string.Empty;
            string location = string.Empty;
            try
            {

                // An owned session is assumed until a borrowed connection proves otherwise, so an
                // exception before the connection step still leads to rollback and EndSession in
                // the catch block.
                this._defaultUsers = true;

                // An empty culture name is the invariant culture, so nothing is saved or switched
                // in that case.
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    this.ResetCulture();
                }

                // The IP comes from the device object's "IP" property as text and is validated
                // below, before any connection is made.
                ipAddress = (((nso.Dso.GetPropertyValue("IP"))).ToString());

                // This location is what FetchConfigIdentifierFromIED receives further down.
                location = this._sharedMethods.GetLocation(nso, CPSM.CPFileType.DAT); 

                this._dataObject = this._sharedMethods.InitializeDataHelper(nso);
                
               
                // Three checks run in order: IP format, IED interface version, then, after
                // connecting, IED type and version; each failure throws an ApplicationException
                // with its own message.
                if (this._dataObject.IsvalidIp(ipAddress))
                {
                     if (this._sharedMethods.CheckIEDInterfaces(nso, this._dataObject))
                     {
                         // An existing authority connection from the data helper is reused;
                         // otherwise a session is opened with the stored credentials and a
                         // transaction is started.
                         if (this._dataObject.CPDAAuthorityConnection != null)
                         {
                             this._configIdentifierFacade.Connection = this._dataObject.CPDAAuthorityConnection.Connection;
                             if (this._dataObject.IsIEDCommandSupported)
                             {
                                 // Only a borrowed connection on a command-capable IED leaves
                                 // session cleanup to its owner; a borrowed connection without
                                 // command support is still ended by this class.
                                 this._defaultUsers = false;
                             }
                         }
                         else
                         {
                             // A false result from BeginSession aborts before any transaction
                             // exists.
                             if (!this._configIdentifierFacade.BeginSession(this._dataObject.DSNMemdbVersion, ipAddress, this._dataObject.Uid, this._dataObject.Pwd, this._dataObject.IsIEDCommandSupported))
                             {
                                 throw new System.Exception("Failed to connect to IED");
                             }
                             this._configIdentifierFacade.BeginTransaction();
                         }
                         
                         
                         // This must run after the connection step because it receives the
                         // facade's Connection.
                         if (this._sharedMethods.CheckIEDVersion(nso, this._configIdentifierFacade.Connection, this._dataObject, false))
                         {
                             configIdentifier = this._configIdentifierFacade.FetchConfigIdentifierFromIED(location);
                             // A read changes nothing on the device, so the transaction is rolled
                             // back rather than committed.
                             this._configIdentifierFacade.RollBackTransaction();
                             // The session is ended only when this instance owns it.
                             if (this._defaultUsers)
                             {
                                 this._configIdentifierFacade.EndSession();
                             }
                         }
                         else
                         {
                             throw new System.ApplicationException("Mismatch in IED Type\\Version\\Revision\\TechnicalKey");
                         }
                     }
                     else
                     {
                         throw new System.ApplicationException("Mismatch in IED Interface version.");
                     }
                }
                else
                {
                    throw new System.ApplicationException("IP Address is not in correct format.");
                }
               
            }

            #region EXCEPTION CATCH CLAUSE

            catch (System.Exception ex)
            {

                // This mirrors the success path: only an owned session is rolled back and ended.
                if (this._defaultUsers)
                {
                    this._configIdentifierFacade.RollBackTransaction();
                    this._configIdentifierFacade.EndSession();
                }
                 // This runs for every failure, borrowed connection or not, to close the data
                 // helper's database sessions.
                 this._dataObject.EndSessionForAllDB();

                throw ex;

            }
            #endregion
            finally
            {
                // Stays null until ResetCulture has run at least once on this instance.
                if (this._setCulture != null)
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = this._setCulture;
                }
            }

            return configIdentifier;
        }
       
        /// <summary>
        /// This function used to 
        /// call Config service writer interface to write template idetifier.
        /// </summary>
        /// <param name="nso">PCM Selection object</param>
        /// <returns>SetConfigIdentifierFromIED</returns>
        public virtual bool SetConfigIdentifierFromIED(PCMI.IPCMNavigatorStructureObject nso, string configIdentifier)
        {
            bool status = false;
            string location = string.Empty;
            string ipAddress = string.Empty;
            try
            {
                //default user for tools.
                this._defaultUsers = true;
                
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    this.ResetCulture();
                }

                ipAddress = (((nso.Dso.GetPropertyValue("IP"))).ToString());
                
                location = this._sharedMethods.GetLocation(nso, CPSM.CPFileType.DAT);
                this._dataObject = this._sharedMethods.InitializeDataHelper(nso);
                
                
                if (this._dataObject.IsvalidIp(ipAddress))
                {
                     if (this._sharedMethods.CheckIEDInterfaces(nso, this._dataObject))
                     {
                         //Connection exists then assign sessionId from existing connection.
                         if (this._dataObject.CPDAAuthorityConnection != null)
                         {
                             this._configIdentifierFacade.Connection = this._dataObject.CPDAAuthorityConnection.Connection;
                             if (this._dataObject.IsIEDCommandSupported)
                             {
                                 this._defaultUsers = false;
                             }
                         }
                         else
                         {
                             //Begin session for IED.
                             if (!this._configIdentifierFacade.BeginSession(this._dataObject.DSNMemdbVersion, ipAddress, this._dataObject.Uid, this._dataObject.Pwd, this._dataObject.IsIEDCommandSupported))
                             {
                                 throw new System.Exception("Failed to connect to IED");
                             }
                             this._configIdentifierFacade.BeginTransaction();
                         }
                        // Check the IED version with PCM version
                        
                         if (this._sharedMethods.CheckIEDVersion(nso, this._configIdentifierFacade.Connection, this._dataObject, false))
                         {
                             // The facade result becomes the return value, and the transaction is
                             // committed whatever that result is.
                             status = this._configIdentifierFacade.UpdateConfigIdentifierInIED(location, configIdentifier);
                             this._configIdentifierFacade.CommitTransaction();
                             // Same ownership rule as the read path: only an owned session is
                             // ended.
                             if (this._defaultUsers)
                             {
                                 this._configIdentifierFacade.EndSession();
                             }
                         }
                         else
                         {
                             throw new System.ApplicationException("Mismatch in IED Type\\Version\\Revision\\TechnicalKey");
                         }
                     }
                     else
                     {
                         throw new System.ApplicationException("Mismatch in IED Interface version.");
                     }
                }
                else
                {
                    throw new System.ApplicationException("IP Address is not in correct format.");
                }
               
            }

            #region EXCEPTION CATCH CLAUSE

            catch (System.Exception ex)
            {

                // Same cleanup as the read path: rollback and EndSession only for an owned
                // session, then the data helper's sessions.
                if (this._defaultUsers)
                {
                    this._configIdentifierFacade.RollBackTransaction();
                    this._configIdentifierFacade.EndSession();
                }
                 this._dataObject.EndSessionForAllDB();

                throw ex;

            }
            #endregion
            finally
            {
                if (this._setCulture != null)
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = this._setCulture;
                }
            }
            return status;
        }
       
        
        /// <summary>
        /// Reset the Culture info and store the existing culture
        /// </summary>
        private void ResetCulture()
        {
            // Stores a culture built from the current name; for example "de-DE" is saved here and
            // put back in finally while the device calls run under the invariant culture.
            this._setCulture = new System.Globalization.CultureInfo(System.Threading.Thread.CurrentThread.CurrentCulture.Name);
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(string.Empty);
        }
        #endregion

    }
}
