/*
 * Reads and writes a device's technical key through a subsystem facade, which is chosen once at
 * construction from configured class and assembly details. Both operations take the same path:
 * switch to the invariant formatting culture, look up the IP and export-file location, and build a
 * data helper. They then validate the IP and interface versions, attach the facade to a database
 * connection, and confirm the device name and version against the file before touching the key.
 * The read rolls back its transaction after reading. The write uploads the updated file over FTP,
 * updates the key and commits. On any exception the transaction is rolled back, sessions are
 * closed and the exception is rethrown, and each finally block restores the saved culture.
 */
using DRAVEVIO.PCM.CP.Core;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Core.Helper;
using System;
using System.Globalization;
using System.Threading;
using DRAVEVIO.PCM.Communication.ICommunicationManager;

namespace DRAVEVIO.PCM.CP.TechnicalKey.Classes
{
    /// <summary>
    /// A single facade instance serves every call on one object, so a Connection set by one call
    /// stays on it until a later call replaces it.
    /// </summary>
    public class TechKeyAccess
    {

        /// <summary>
        /// For storing current culture
        /// </summary>
        private CultureInfo _setCulture;

        /// <summary>
        /// Assigned only in the constructor; every read and write goes through it.
        /// </summary>
        private ICPTechKeyAccessFacade _techKeyAccessFacade = null;

        private CommonHelper _sharedMethods = new CommonHelper();

        /// <summary>
        /// Refreshed from the object at the start of each read or write, and passed to the
        /// name/version check for its messages.
        /// </summary>
        private string _cultureName = string.Empty;

        private NativeLangSupport _langSupport = new NativeLangSupport();
        /// <summary>
        /// Replaced by InitializeDataHelper in each call and kept afterwards. The catch blocks read
        /// it for cleanup, and derived classes such as ProxyDispatcher assign it too.
        /// </summary>
        protected DataHelper _dataObject = null;

        public TechKeyAccess()
        {
            // Entries 0 to 4 are passed in order to the factory selector, so the configured
            // details must hold at least five strings.
            string[] Subsystemfacadeclassdetails = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            ICPSubsystemFacadeFactory cpSubsystemFacadeFactory = new Core.Loader.SubSystemFacade().SelectSubSystemFacadeFactory(Subsystemfacadeclassdetails[0],
                                                                                                                                Subsystemfacadeclassdetails[1],
                                                                                                                                Subsystemfacadeclassdetails[2],
                                                                                                                                Subsystemfacadeclassdetails[3],
                                                                                                                                Subsystemfacadeclassdetails[4]);
            // The facade is fetched only here, so picking up a different configuration needs a new
            // TechKeyAccess.
            _techKeyAccessFacade = cpSubsystemFacadeFactory.GetCPTechKeyAccessFacade();
        }

        /// <summary>
        /// Returns the key read from the device. Every failed check throws instead of returning, so
        /// a normal return always carries the read value.
        /// </summary>
        public virtual string GetTechKeyFromIED(IPCMNavigatorStructureObject nso)
        {
            string techKey = string.Empty;
            string iedFileLocation = string.Empty;
            string iPAddress = string.Empty;
            bool needDBConnectionClosing = true;
            try
            {
                // An empty name means the invariant culture is already active. Otherwise
                // ResetCulture saves the culture and switches to invariant; for example, a thread
                // running as de-DE reads in invariant and is set back to de-DE in finally.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    this.ResetCulture();
                }
                _cultureName = _langSupport.GetCurrentCulture(nso);
                // This string is only used after IsvalidIp accepts it below.
                iPAddress = nso.Dso.GetPropertyValue("IP").ToString();
                iedFileLocation = _sharedMethods.GetLocation(nso, CPFileType.ExportFile);
                _dataObject = _sharedMethods.InitializeDataHelper(nso);
                // The nested checks fail in order: IP format, then interface version, then
                // name/version, each with its own ApplicationException in the matching else
                // branch.
                if (_dataObject.IsvalidIp(iPAddress))
                {
                    if (_sharedMethods.CheckIEDInterfaces(nso, _dataObject))
                    {
                        // For command-capable devices the DB connection must outlive this call, so
                        // needDBConnectionClosing is cleared and EndSession is skipped after a
                        // successful read.
                        if (_dataObject.IsIEDCommandSupported)
                        {
                            //Modified for IEC61850_Command connection count issue
                            needDBConnectionClosing = false;
                            // A connection already opened by an authority check takes priority,
                            // and no new transaction is begun on it here.
                            if (_dataObject.CPDAAuthorityConnection != null)
                            {
                                // Added for C Extension(Authentication),
                                // to reuse same db connection again.
                                this._techKeyAccessFacade.Connection = _dataObject.CPDAAuthorityConnection.Connection;
                            }
                            else
                            {
                                if (_dataObject.VardataDBConnection != null)
                                {
                                    // Added for reusing db connection which is open
                                    // and not closed in earlier ECF fiasco operations.
                                    this._techKeyAccessFacade.Connection = _dataObject.VardataDBConnection;
                                    // Earlier GOOSE fiasco, ReadAsString may not be invoked so there may be transaction is active,
                                    // so rollback is performed to clear the current transaction.
                                    this._techKeyAccessFacade.Connection.CancelTransaction();
                                    // Begin a stateful transaction.
                                    this._techKeyAccessFacade.BeginTransaction();
                                }
                                else
                                {
                                    // With no connection yet, a new Vardata DB session is opened
                                    // and stored on the helper, so a later call finds it in the
                                    // reuse branch above.
                                    _dataObject.BeginSessionForVardataDB(_dataObject.DSNMemdbVersion, iPAddress,  
                                        _dataObject.Uid, _dataObject.Pwd, 
                                        _dataObject.IsIEDCommandSupported, true);
                                    this._techKeyAccessFacade.Connection = _dataObject.VardataDBConnection;
                                    // The same cancel-then-begin order as the reuse branch, so
                                    // both branches leave the facade inside a freshly begun
                                    // transaction.
                                    this._techKeyAccessFacade.Connection.CancelTransaction();
                                    this._techKeyAccessFacade.BeginTransaction();
                                }
                            }
                        }
                        else
                        {
                            if (_dataObject.CPDAAuthorityConnection != null)
                            {
                                // Added for C Extension(Authentication),
                                // to reuse same db connection again.
                                this._techKeyAccessFacade.Connection = _dataObject.CPDAAuthorityConnection.Connection;
                            }
                            // Begin a session with IED.
                            else
                            {
                                // A false result from BeginSession becomes an exception, which the
                                // general catch turns into rollback, EndSession and a rethrow.
                                if (!this._techKeyAccessFacade.BeginSession(_dataObject.DSNMemdbVersion, iPAddress, 
                                    _dataObject.Uid, _dataObject.Pwd, 
                                    _dataObject.IsIEDCommandSupported))
                                {
                                    throw new Exception("Failed to connect to IED");
                                }
                                // Begin a stateful transaction.
                                this._techKeyAccessFacade.BeginTransaction();
                            }
                        }//End: if _isIEDCommandSupported
                        // Check whether IED Name,Version,Revision from PCM & ComProxy matches.
                        if (this._techKeyAccessFacade.CheckIEDNameVerRev((DRAVEVIO.PCM.CP.Core.Interfaces.INativeLangSupport)_langSupport, _cultureName, iedFileLocation,
                            new string[] { _dataObject.IEDNameAndVersion[0], _dataObject.IEDNameAndVersion[1] }))
                        {
                            // Read TechkeyValue From IED
                            techKey = this._techKeyAccessFacade.GetTechKeyValueFromIED(iedFileLocation);
                            // Rollback active transaction.
                            this._techKeyAccessFacade.RollBackTransaction();
                            // Close session with IED
                            //Modified for IEC61850_Command connection count issue
                            if (needDBConnectionClosing)
                            {
                                // Reached only for devices without command support, because
                                // needDBConnectionClosing was cleared for the others.
                                this._techKeyAccessFacade.EndSession();
                                Log.Write("Session ended in GetTechKey Method", SeverityLevel.Debug);
                            }
                            // Update TimeStamp in Bind File and Sub File Structures.
                            _sharedMethods.UpdateIEDInteractionTimeStamp(nso, _dataObject.IsIEDCommandSupported,
                                _dataObject.DefaultUid, "900895");
                        }
                        //Modified for exception handling for Name,version and Revision mismatch.
                        else
                        {
                            // Thrown inside the try, so the catch below still rolls back and ends
                            // the session before passing it on.
                            throw new System.ApplicationException("Mismatch in IED Type\\Version\\Revision.");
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
            catch (HandshakeFailureException exp)
            {
                // A handshake failure is logged at debug level with the object's caption, then
                // gets the same cleanup as any other exception.
                Log.Write(exp.Message, SeverityLevel.Debug, nso.Caption);
                // Rollback active transaction.
                this._techKeyAccessFacade.RollBackTransaction();
                // Call end session
                this._techKeyAccessFacade.EndSession();
                // Only command-capable devices keep DB connections open across calls, so only they
                // close every DB session and clear the multiuser state on failure.
                if (_dataObject.IsIEDCommandSupported)
                {
                    //  Close all database connections
                    _dataObject.EndSessionForAllDB();
                    if (_sharedMethods != null)
                    {
                        // Clear multiuser DB
                        _sharedMethods.ClearSessionManagement(nso);
                    }
                }
                // A bare throw keeps the original exception and its stack trace for the caller.
                throw;
            }
            catch (Exception)
            {
                // Rollback active transaction.
                this._techKeyAccessFacade.RollBackTransaction();
                // Call end session
                this._techKeyAccessFacade.EndSession();
                if (_dataObject.IsIEDCommandSupported)
                {
                    //  Close all database connections
                    _dataObject.EndSessionForAllDB();
                    if (_sharedMethods != null)
                    {
                        // Clear multiuser DB
                        _sharedMethods.ClearSessionManagement(nso);
                    }
                }
                throw;
            }
            finally
            {
                // Restores the culture saved by ResetCulture. If nothing has been saved on this
                // object, the thread's culture is left unchanged.
                if (this._setCulture != null)
                    Thread.CurrentThread.CurrentCulture = this._setCulture;
            }
            return techKey;
        }

        /// <summary>
        /// Writes the key to the device and returns the result of the DB update. A false result is
        /// committed and returned without an exception, while any failed check throws.
        /// </summary>
        public virtual bool SetTechKeyInIED(IPCMNavigatorStructureObject nso, string techKey)
        {
            bool status = false;
            string iedFileLocation = string.Empty;
            string iPAddress = string.Empty;
            // Declared outside the try, so the finally block can pass it to DeleteTempFolder. It
            // is still empty if the failure comes before GetTempFolder.
            string tempFolder = string.Empty;
            // Same meaning as in the read: it is cleared for command-capable devices so their
            // shared DB session is not ended.
            bool needDBConnectionClosing = true;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    this.ResetCulture();
                }
                _cultureName = _langSupport.GetCurrentCulture(nso);
                iPAddress = nso.Dso.GetPropertyValue("IP").ToString();
                iedFileLocation = _sharedMethods.GetLocation(nso, CPFileType.ExportFile);
                _dataObject = _sharedMethods.InitializeDataHelper(nso);
                // Check for valid IP-Address
                if (_dataObject.IsvalidIp(iPAddress))
                {
                    if (_sharedMethods.CheckIEDInterfaces(nso, _dataObject))
                    {
                        if (_dataObject.IsIEDCommandSupported)
                        {
                            //Modified for IEC61850_Command connection count issue
                            needDBConnectionClosing = false;
                            if (_dataObject.CPDAAuthorityConnection != null)
                            {
                                // Added for C Extension(Authentication),
                                // to reuse same db connection again.
                                this._techKeyAccessFacade.Connection = _dataObject.CPDAAuthorityConnection.Connection;
                            }
                            else
                            {
                                // Check whether VardataDBConnection is already exist (Ied signal configuration  applicable)
                                if (_dataObject.VardataDBConnection != null)
                                {
                                    // Added for reusing db connection which is open
                                    // and not closed in earlier ECF fiasco operations.
                                    this._techKeyAccessFacade.Connection = _dataObject.VardataDBConnection;
                                    // Begin a stateful transaction.
                                    this._techKeyAccessFacade.BeginTransaction();
                                }
                                else
                                {
                                    // Added new db connection.
                                    _dataObject.BeginSessionForVardataDB(_dataObject.DSNMemdbVersion, iPAddress, 
                                        _dataObject.Uid, _dataObject.Pwd, 
                                        _dataObject.IsIEDCommandSupported, true);
                                    // Unlike the read, the write does not cancel a pending
                                    // transaction on a reused or new Vardata connection before
                                    // beginning its own.
                                    this._techKeyAccessFacade.Connection = _dataObject.VardataDBConnection;
                                    // Begin a stateful transaction.
                                    this._techKeyAccessFacade.BeginTransaction();
                                }
                            }
                        }
                        else
                        {
                            if (_dataObject.CPDAAuthorityConnection != null)
                            {
                                // Added for C Extension(Authentication),
                                // to reuse same db connection again.
                                this._techKeyAccessFacade.Connection = _dataObject.CPDAAuthorityConnection.Connection;
                            }
                            // Getting Vardata DB Connection.
                            else
                            {
                                // On failure this throws into the catch, which also calls
                                // EndFTPSession even though no FTP session was opened yet.
                                if (!this._techKeyAccessFacade.BeginSession(_dataObject.DSNMemdbVersion, iPAddress,
                                    _dataObject.Uid, _dataObject.Pwd,
                                    _dataObject.IsIEDCommandSupported))
                                {
                                    throw new Exception("Failed to connect to IED");
                                }
                                // Begin a stateful transaction.
                                this._techKeyAccessFacade.BeginTransaction();
                            }
                        }//End: if _isIEDCommandSupported
                        // Check whether IED Name,Version,Revision from PCM & ComProxy matches.
                        if (this._techKeyAccessFacade.CheckIEDNameVerRev((DRAVEVIO.PCM.CP.Core.Interfaces.INativeLangSupport)_langSupport, 
                            _cultureName, 
                            iedFileLocation, 
                            new string[] { _dataObject.IEDNameAndVersion[0], _dataObject.IEDNameAndVersion[1] }))
                        {
                            // Update IED file in IED using FTP
                            tempFolder = _sharedMethods.GetTempFolder();
                            // For example, a device without command support uploads with
                            // Username_Password, and one with command support uses Summation.
                            SecurityMode securityMode = SecurityMode.Username_Password;
                            if (_dataObject.IsIEDCommandSupported)
                            {
                                // If it is supported then set the Summation option for securityMode.
                                securityMode = SecurityMode.Summation;
                            } 
                            // The file is uploaded before the DB update. If the upload throws, the
                            // update and commit are skipped and the catch rolls back.
                            this._techKeyAccessFacade.UpdateIEC61850FileInIEDUsingNewFTP(iedFileLocation,
                                tempFolder, techKey, nso, iPAddress,
                                _dataObject.FTPPort, _dataObject.Uid,
                                _dataObject.Pwd, securityMode);
                            // Update in DB
                            status = this._techKeyAccessFacade.UpdateTechKeyValueInIED(iedFileLocation, techKey);
                            // Commit transaction
                            this._techKeyAccessFacade.CommitTransaction();
                            // Close session
                            //Modified for IEC61850_Command connection count issue
                            if (needDBConnectionClosing)
                            {
                                // As in the read, the session is ended only for devices without
                                // command support.
                                this._techKeyAccessFacade.EndSession();
                                Log.Write("Session ended in SetTechKey Method", SeverityLevel.Debug);
                            }
                            
                            // Close FTP connection.
                            this._techKeyAccessFacade.EndFTPSession();
                            // The interaction timestamp is written only when
                            // UpdateTechKeyValueInIED reported success. A false status has already
                            // been committed at this point.
                            if (status)
                            {
                                // Update TimeStamp in Bind File and Sub File Structures.
                                _sharedMethods.UpdateIEDInteractionTimeStamp(nso, _dataObject.IsIEDCommandSupported, 
                                    _dataObject.DefaultUid, "900896");
                            }
                        }
                        else
                        {
                            // Thrown inside the try, so cleanup, including EndFTPSession, runs in
                            // the catch before it is passed on.
                            throw new System.ApplicationException("Mismatch in IED Type\\Version\\Revision.");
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
            catch (HandshakeFailureException exp)
            {
                // Same cleanup as the general catch, plus closing the FTP session that the read
                // path never opens.
                Log.Write(exp.Message, SeverityLevel.Debug, nso.Caption);
                // Rollback active transaction.
                this._techKeyAccessFacade.RollBackTransaction();
                // Call end session
                this._techKeyAccessFacade.EndSession();
                if (_dataObject.IsIEDCommandSupported)
                {
                    //  Close all database connections
                    _dataObject.EndSessionForAllDB();
                    if (_sharedMethods != null)
                    {
                        // Clear multiuser DB
                        _sharedMethods.ClearSessionManagement(nso);
                    }
                }
                // Close FTP connection.
                this._techKeyAccessFacade.EndFTPSession();
                throw;
            }
            catch (Exception)
            {
                // Rollback active transaction.
                this._techKeyAccessFacade.RollBackTransaction();
                // Call end session
                this._techKeyAccessFacade.EndSession(); if (_dataObject.IsIEDCommandSupported)
                {
                    //  Close all database connections
                    _dataObject.EndSessionForAllDB();
                    if (_sharedMethods != null)
                    {
                        // Clear multiuser DB
                        _sharedMethods.ClearSessionManagement(nso);
                    }
                }
                // Close FTP connection.
                this._techKeyAccessFacade.EndFTPSession();
                // Rethrown only after the FTP session is closed, so a failed write leaves no FTP
                // session open on the facade.
                throw;
            }
            finally
            {

                if (this._setCulture != null)
                    Thread.CurrentThread.CurrentCulture = this._setCulture;
                // The temp folder is deleted on every exit path, success or failure.
                _sharedMethods.DeleteTempFolder(tempFolder);
            }
            return status;
        }

        #region Methods

        /// <summary>
        /// Functin to reset to empty culture.
        /// </summary>
        private void ResetCulture()
        {
            // The current culture is saved by name before the switch, so finally restores a
            // culture of the same name.
            this._setCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            // new CultureInfo(string.Empty) is the invariant culture, so numbers and dates are
            // formatted independently of the user's regional settings until the restore.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(string.Empty);
        }
        #endregion Methods
    }
}
