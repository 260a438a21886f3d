/*
 * Connects to a device at the IP address stored on a navigator object, checks its interfaces and
 * version against the stored data, and reads its configuration identifier. The constructor gets
 * its facade from a subsystem factory chosen by the assembly details registered under
 * "SubSystemFacade". GetConfigIdentifierFromIED either reuses the connection held by the data
 * helper or opens its own session and transaction. After the read, the transaction is rolled back
 * and any session this class opened is ended. The thread culture is switched to the invariant
 * culture for the call and restored in finally.
 */
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces;
using System;
using System.Globalization;
using System.Threading;

namespace DRAVEVIO.PCM.CP.IEDConfigIdentifier.Classes
{
    public class ConfIdentifier
    {
        /// <summary>
        /// Culture saved by ResetCulture and put back in finally; it stays null until a call runs
        /// under a named culture.
        /// </summary>
        private CultureInfo _setCulture;
        private ICPConfigIdentifierFacade _configIdentifierFacade = null;
        private CommonHelper _sharedMethods = new CommonHelper();
        /// <summary>
        /// True when this class must end the session itself; it is set false only when an existing
        /// connection is reused and the data helper reports IED command support.
        /// </summary>
        private bool _defaultUsers = true;
        protected DataHelper _dataObject = null;

        public ConfIdentifier()
        {
            // The factory call reads entries 0 to 4, so the lookup must return at least five
            // entries.
            string[] assemblyDetails = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            ICPSubsystemFacadeFactory subsystemFactory = new SubSystemFacade().SelectSubSystemFacadeFactory(assemblyDetails[0], assemblyDetails[1], assemblyDetails[2], assemblyDetails[3], assemblyDetails[4]);
            _configIdentifierFacade = subsystemFactory.GetCPConfigIdentifierFacade();
        }
        #region Methods

        public virtual string GetConfigIdentifierFromIED(IPCMNavigatorStructureObject nso)
        {
            string configurationIdentifier = string.Empty;
            string deviceFile = string.Empty;
            string ipAddress = string.Empty;
            try
            {
                // Reset on every call because the field outlives a single call.
                _defaultUsers = true;
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                    ResetCulture();
                ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                deviceFile = _sharedMethods.GetLocation(nso, CPFileType.technical);
                _dataObject = _sharedMethods.InitializeDataHelper(nso);
                // Checks run in order (IP format, interface version, then type and version), and
                // each failure throws an ApplicationException with its own message.
                if (_dataObject.IsvalidIp(ipAddress))
                    if (_sharedMethods.CheckIEDInterfaces(nso, _dataObject))
                    {
                        if (_dataObject.CPDAAuthorityConnection != null)
                        {
                            // Reuses the helper's open connection, so no session or transaction is
                            // begun here.
                            _configIdentifierFacade.Connection = _dataObject.CPDAAuthorityConnection.Connection;
                            if (_dataObject.IsIEDCommandSupported)
                                _defaultUsers = false;
                        }
                        else
                        {
                            _defaultUsers = true;
                            // A false return from BeginSession is turned into an exception, so the
                            // catch block cleans up.
                            if (!_configIdentifierFacade.BeginSession(_dataObject.DSNMemdbVersion, ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported))
                                throw new Exception("Failed to connect to IED");
                            _configIdentifierFacade.BeginTransaction();
                        }
                        // The version check uses whichever connection the facade now holds,
                        // whether reused or newly opened.
                        if (_sharedMethods.CheckIEDVersion(nso, _configIdentifierFacade.Connection, _dataObject, false))
                        {
                            configurationIdentifier = _configIdentifierFacade.FetchConfigIdentifierFromIED(deviceFile);
                            // The read changes nothing, so the transaction is discarded rather
                            // than committed.
                            _configIdentifierFacade.RollBackTransaction();
                            if (_defaultUsers)
                                _configIdentifierFacade.EndSession();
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
                else
                {
                    throw new System.ApplicationException("IP Address is not in correct format.");
                }
            }
            catch (Exception ex)
            {
                // On any failure, rolls back, ends the facade session and every database session
                // of the helper, then rethrows to the caller.
                _configIdentifierFacade.RollBackTransaction();
                _configIdentifierFacade.EndSession();
                _dataObject.EndSessionForAllDB();
                throw ex;
            }
            finally
            {
                if (_setCulture != null)
                    Thread.CurrentThread.CurrentCulture = _setCulture;
            }

            return configurationIdentifier;
        }

        /// <summary>
        /// Saves the current culture by name and switches to the invariant culture (empty name);
        /// for example "de-DE" is saved here and restored in finally.
        /// </summary>
        private void ResetCulture()
        {
            _setCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(string.Empty);
        }

        #endregion
    }
}
