/*
 * Starts and ends an IED compare session for a navigator structure object (nso) and keeps the
 * project's filter properties in line with what the IED reports. StartIEDCompareTransaction runs
 * these steps in order: it reads and validates the IP from the object's data setup, binds the
 * common read/write and app-config facades to a database connection, and checks the IED version.
 * If the IED's licence flags differ from the project's, it backs up the "FilterInfo" and
 * "FilterInfoWithFlagNames" properties, overwrites them with a superset built from the order
 * options, and reloads the configuration data server's type data. FinishIEDCompareTransaction
 * cancels the transaction, ends the session where needed, restores the backed-up properties and
 * removes the hardware modules recorded for the compare. Both calls share state through instance
 * fields (the backups, the data helper, the end-session flag), so a Finish reads what the
 * preceding Start on the same instance left behind.
 */
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Core;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.Tools.IEDCompareInterfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;

namespace DRAVEVIO.PCM.CP.IEDCompare.Dispatcher
{
    /// <summary>
    /// Holds per-compare state between the start and finish calls, so one instance is expected to
    /// serve a matching pair of calls for the same navigator object.
    /// </summary>
    internal class Dispatcher : IPCMIEDCompareDispatcher
    {
        #region Variables
        /*Defect 12137*/
        CultureInfo _setCulture;
        #region Tool classes variables.

        /// <summary>
        /// Common read/write facade created once in the constructor. Start sets its Connection, and
        /// it is later used for the version check and for reading function block type ids from the
        /// project file.
        /// </summary>
        ICPDACommonRWFacade _cpdaCommonRWObject = null;

        /// <summary>
        /// Helper shared by both transaction methods for building the data helper, checking IED
        /// interfaces and version, locating project files, stamping interaction times and clearing
        /// session management.
        /// </summary>
        CommonHelper _sharedMethods = new CommonHelper();

        /// <summary>
        /// Rebuilt from the nso at the start of every Start and Finish call (Start only when
        /// SessionStarted is true), so it never carries connection state from one call to the next
        /// by itself.
        /// </summary>
        DataHelper _dataHelperObject = null;

        /// <summary>
        /// IP taken from the "IP" property of the data setup object; it must pass IsvalidIp before
        /// any session is opened, and it is then passed to the begin-session calls.
        /// </summary>
        string _ipAddress = string.Empty;

        /// <summary>
        /// Culture name used to pick the language of the exception messages raised in
        /// StartIEDCompareTransaction.
        /// </summary>
        string _cultureName = string.Empty;

        NativeLangSupport _langSupport = null;

        /// <summary>
        /// Copy of the "FilterInfo" property taken only when a licence mismatch is found. It is
        /// written back on failure in Start and in Finish's finally block, and cleared to null in
        /// Finish.
        /// </summary>
        Dictionary<string, List<string>> _swFilterInfoBackup = null;

        /// <summary>
        /// Copy of the "FilterInfoWithFlagNames" property, taken and restored together with the
        /// FilterInfo backup; restoring it also triggers a type data reload of the configuration
        /// data server.
        /// </summary>
        Dictionary<string, List<string>> _swFilterInfoWithFlagNameBackup = null;

        /// <summary>
        /// Config wizard facade that supplies the order options dataset from which the superset
        /// filter maps are built.
        /// </summary>
        ICPConfigWizardFacade _cpConfigWizardFacade = null;

        /// <summary>
        /// App-config facade that is given the same connection as the common read/write facade. It
        /// supplies the IED's display configuration, software flag settings, order option XML nodes
        /// and installed hardware names.
        /// </summary>
        ICPAppConfigFacade _appConfigFacade = null;

        #endregion

        /// <summary>
        /// True unless Start took the IED-command-supported path. Finish also clears it for
        /// command-supported helpers, and only when it remains true does Finish call EndSession on
        /// the common read/write facade.
        /// </summary>
        bool _isEndSessionNeeded = true;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.Initialize the Dispatcher values.
        /// </summary>
        public Dispatcher()
        {
            // Looks up the configured class and assembly details for the subsystem facade; the
            // factory call below reads five entries from it in fixed order, so the array must hold
            // at least five items.
            string[] classInformation = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            SubSystemFacade factory = new SubSystemFacade();
            // All three facades below come from this one factory, so the read/write and app-config
            // facades belong to the same subsystem and can share a connection.
            ICPSubsystemFacadeFactory subsystemFacade = factory.SelectSubSystemFacadeFactory(classInformation[0],
                classInformation[1], classInformation[2], classInformation[3], classInformation[4]);

            _cpdaCommonRWObject = subsystemFacade.GetCommonRWFacade();
            _cpConfigWizardFacade = subsystemFacade.GetConfigWizardFacade();
            _appConfigFacade = subsystemFacade.GetAppConfigFacade();
            // Language support used both for reading the current culture from the nso and for
            // fetching localized messages by identifier.
            _langSupport = new NativeLangSupport();
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Start the IED Compare Transaction with Common Read service. It will get the 
        /// information from IED, like version, Data Space 
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject</param>
        /// <returns></returns>
        public virtual bool? StartIEDCompareTransaction(IPCMNavigatorStructureObject nso, bool? SessionStarted)
        {
            // Stays false unless the IED version check passes. The method returns false without
            // touching the IED when SessionStarted is null or false, when the IP is invalid or
            // when the version check fails; other failures throw.
            bool result = false;
            bool sessionStatus = false;
            try
            {
                // The invariant culture has an empty name, so when the thread already runs it
                // there is nothing to swap; otherwise ResetCulture saves the current culture and
                // switches to invariant for the rest of the call.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                // Read before any exception can be raised below, so the localized messages thrown
                // in this method use this culture.
                _cultureName = _langSupport.GetCurrentCulture(nso);

                // Reset on every start, so a previous start's command-supported state does not
                // leak into this one; only the command-supported branch below clears it again.
                _isEndSessionNeeded = true;
                // A null SessionStarted is treated like false, so the whole compare start is
                // skipped and the method falls through to return false.
                if (SessionStarted != null && (bool)SessionStarted)
                {
                    // Creates the started flag with the value "false" when it is missing. After
                    // this the property exists in either case, so the HasProperty check that
                    // follows always passes in this branch.
                    if (!nso.Dso.HasProperty("IsIEDCompareStarted"))
                    {
                        PropertySpec isIEDCompareStartedPropSpec = new PropertySpec("IsIEDCompareStarted", typeof(string));
                        nso.Dso.CreatePropertySpec(isIEDCompareStartedPropSpec);
                        //initial value
                        nso.Dso.SetPropertyValue("IsIEDCompareStarted", "false");

                    }

                    // The data helper is built before the IP is read, because the interface check
                    // and the choice of connection below depend on it.
                    _dataHelperObject = _sharedMethods.InitializeDataHelper(nso);

                    // Get the flag from Data Setup of configuration,to know whether IED compare is 
                    // started or not.For other service like Dataspace, this flag should set to true;        
                    if (nso.Dso.HasProperty("IsIEDCompareStarted"))
                    {
                        // The IP is read as text from the data setup property and validated before
                        // any connection attempt.
                        _ipAddress = nso.Dso.GetPropertyValue("IP").ToString();


                        // check if the IP is valid one or not. 
                        if (IsvalidIp(_ipAddress))
                        {
                            //Call to start session
                            if (_sharedMethods.CheckIEDInterfaces(nso, _dataHelperObject))
                            {
                                // Hands the dispatcher's own facade to the data helper, so session
                                // calls made through the helper (including the BeginSession call
                                // in the else branch) act on the same object whose Connection is
                                // used for the version check.
                                _dataHelperObject.CPDACommonRWObject = _cpdaCommonRWObject;
                                // For IEDs that support IED commands the connection is chosen in
                                // priority order: an existing authority connection, then an
                                // already open vardata database connection, and otherwise a new
                                // vardata session.
                                if (_dataHelperObject.IsIEDCommandSupported)
                                {
                                    // Session teardown for this path goes through
                                    // EndSessionForAllDB on failure, so Finish must not call
                                    // EndSession on the facade directly.
                                    _isEndSessionNeeded = false;
                                    // An authority connection is reused as is; no transaction is
                                    // begun on it here.
                                    if (_dataHelperObject.CPDAAuthorityConnection != null)
                                    {
                                        _cpdaCommonRWObject.Connection = _dataHelperObject.CPDAAuthorityConnection.Connection;
                                        _appConfigFacade.Connection = _dataHelperObject.CPDAAuthorityConnection.Connection;
                                        sessionStatus = true;
                                    }
                                    else if (_dataHelperObject.VardataDBConnection != null)
                                    {
                                        // An open vardata connection is shared by both facades,
                                        // and each facade begins its own transaction on it.
                                        _cpdaCommonRWObject.Connection = _dataHelperObject.VardataDBConnection;
                                        _appConfigFacade.Connection = _dataHelperObject.VardataDBConnection;
                                        _cpdaCommonRWObject.BeginTransaction();
                                        _appConfigFacade.BeginTransaction();
                                        sessionStatus = true;
                                    }
                                    else
                                    {
                                        // Opens a new vardata session with the DSN memdb version,
                                        // IP and credentials held by the data helper.
                                        // sessionStatus takes its result, but the facades are
                                        // bound and their transactions begun before that result is
                                        // acted on at the check below.
                                        sessionStatus = _dataHelperObject.BeginSessionForVardataDB(
                                            _dataHelperObject.DSNMemdbVersion,
                                            _ipAddress,
                                            _dataHelperObject.Uid,
                                            _dataHelperObject.Pwd,
                                            _dataHelperObject.IsIEDCommandSupported, true);

                                        _cpdaCommonRWObject.Connection = _dataHelperObject.VardataDBConnection;
                                        _appConfigFacade.Connection = _dataHelperObject.VardataDBConnection;
                                        _cpdaCommonRWObject.BeginTransaction();
                                        _appConfigFacade.BeginTransaction();                                        

                                    }
                                }
                                else
                                {
                                    // Without IED command support an authority connection is still
                                    // preferred; otherwise a session is opened directly on the
                                    // common read/write facade.
                                    if (_dataHelperObject.CPDAAuthorityConnection != null)
                                    {
                                        _cpdaCommonRWObject.Connection = _dataHelperObject.CPDAAuthorityConnection.Connection;
                                        _appConfigFacade.Connection = _dataHelperObject.CPDAAuthorityConnection.Connection;
                                        sessionStatus = true;
                                    }
                                    else
                                    {
                                        // The helper's facade is the dispatcher's own facade,
                                        // assigned just above, so this session sets
                                        // _cpdaCommonRWObject.Connection; the app-config facade
                                        // then copies that connection before it begins its own
                                        // transaction.
                                        sessionStatus = _dataHelperObject.CPDACommonRWObject.BeginSession(
                                            _dataHelperObject.DSNMemdbVersion,
                                            _ipAddress,
                                            _dataHelperObject.Uid,
                                            _dataHelperObject.Pwd,
                                            _dataHelperObject.IsIEDCommandSupported);

                                        _dataHelperObject.CPDACommonRWObject.BeginTransaction();
                                        _appConfigFacade.Connection = _dataHelperObject.CPDACommonRWObject.Connection;
                                        _appConfigFacade.BeginTransaction();
                                    }


                                }

                                // Only a live session proceeds to the version check; a failed
                                // session is logged against the object's caption and reported
                                // through a localized exception.
                                if (sessionStatus)
                                {
                                    // Checks the IED version over the read/write connection. When
                                    // the check returns false, result stays false and no exception
                                    // is thrown, so the caller sees a clean false.
                                    if (_sharedMethods.CheckIEDVersion(nso, _cpdaCommonRWObject.Connection, _dataHelperObject, false))
                                    {
                                        // The started flag turns "true" only after the session is
                                        // open and the version check passes.
                                        nso.Dso.SetPropertyValue("IsIEDCompareStarted", "true");
                                        result = true;
                                        // A licence mismatch (or an empty or missing flag map)
                                        // replaces the filter properties with a superset built
                                        // from the order options.
                                        if (IsIEDandPCMLicenseMismatching(nso))
                                        {
                                            // These backups are instance fields. They are cleared
                                            // after being restored in FinishIEDCompareTransaction.
                                            _swFilterInfoBackup = nso.Dso.GetPropertyValue("FilterInfo") as Dictionary<string, List<string>>;

                                            // Taken at the same point as the FilterInfo backup so
                                            // that both can be restored as a consistent pair.
                                            _swFilterInfoWithFlagNameBackup = nso.Dso.GetPropertyValue("FilterInfoWithFlagNames") as Dictionary<string, List<string>>;

                                            // The properties are overwritten only when both
                                            // superset maps are non-empty; only then does the
                                            // configuration data server reload its type data so it
                                            // works against the new filters.
                                            if (CreateSupersetFilterInformation(nso))
                                            {
                                                /*Defect 5135: Compare application response time high*/
                                                InitializeCDS(true, nso);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Logged with the object's caption before the localized
                                    // exception is raised, which the general catch below then
                                    // handles.
                                    Log.Write("Failed to connect to IED", SeverityLevel.Error, nso.Caption);
                                    throw new Exception(
                                        _langSupport.GetMessages("100014", _cultureName));
                                }
                            }
                            else
                            {
                                // The IED interface check failed, so no connection is attempted
                                // and a localized exception is raised instead.
                                throw new Exception(
                                    _langSupport.GetMessages("800587", _cultureName));
                            }
                        }
                    }
                }
            }
            catch (HandshakeFailureException ex)
            {
                // Puts back the filter properties saved earlier in this call, so the project is
                // not left with the superset filters after a failed start; empty or null backups
                // are skipped.
                if (_swFilterInfoBackup != null && _swFilterInfoBackup.Count > 0)
                {
                    nso.Dso.SetPropertyValue("FilterInfo", _swFilterInfoBackup);
                }

                if (_swFilterInfoWithFlagNameBackup != null && _swFilterInfoWithFlagNameBackup.Count > 0)
                {
                    // Type data is reloaded only after the flag-name filter has been restored,
                    // mirroring the reload done after the superset was written.
                    nso.Dso.SetPropertyValue("FilterInfoWithFlagNames", _swFilterInfoWithFlagNameBackup);
                    /*Defect 5135: Compare application response time high*/
                    InitializeCDS(true, nso);
                }

                /*Defect 13020 log the error in system log file also.*/
                Log.Write(ex.Message, SeverityLevel.Info, nso.Caption);

                // For command-supported IEDs every database session is ended and session
                // management is cleared on the nso before the exception is passed on to the
                // caller.
                if (_dataHelperObject.IsIEDCommandSupported)
                {
                    _dataHelperObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                // The handshake failure is logged at Info severity with its message only, then
                // rethrown to the caller.
                throw ex;
            }
            catch (Exception ex)
            {
                // Same restore and cleanup as the handshake case, but the full exception is logged
                // at Error severity.
                if (_swFilterInfoBackup != null && _swFilterInfoBackup.Count > 0)
                {
                    nso.Dso.SetPropertyValue("FilterInfo", _swFilterInfoBackup);
                }

                if (_swFilterInfoWithFlagNameBackup != null && _swFilterInfoWithFlagNameBackup.Count > 0)
                {
                    nso.Dso.SetPropertyValue("FilterInfoWithFlagNames", _swFilterInfoWithFlagNameBackup);
                    /*Defect 5135: Compare application response time high*/
                    InitializeCDS(true, nso);
                }

                /*Defect 13020 log the error in system log file also.*/
                Log.Write(ex, SeverityLevel.Error, nso.Caption);

                if (_dataHelperObject.IsIEDCommandSupported)
                {
                    _dataHelperObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                throw ex;
            }
            finally
            {
                /*Defect 12137*/
                if (_setCulture != null)
                {
                    // Runs on success and on failure, so the thread returns to the culture it had
                    // before the call.
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
            // Reached with false when SessionStarted was not true, the IP was invalid or the
            // version check failed, and with true once the version check passed.
            return result;
        }

        /// <summary>
        /// End the transaction with disabling the signals and destroy the
        /// server connection.
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject</param>
        /// <returns></returns>
        public virtual bool? FinishIEDCompareTransaction(IPCMNavigatorStructureObject nso, bool? SessionEnded)
        {
            // Becomes true only when SessionEnded is true and the session is closed without an
            // exception.
            bool result = false;

            try
            {
                // A null or false SessionEnded skips the session teardown, but the finally block
                // still deletes the started flag, restores the backups and removes the recorded
                // hardware modules.
                if (SessionEnded != null && (bool)SessionEnded)
                {


                    // Initialize the dataHelper object.
                    _dataHelperObject = _sharedMethods.InitializeDataHelper(nso);

                    // Marked "false" before the teardown; the finally block then removes the
                    // property entirely.
                    if (nso.Dso.HasProperty("IsIEDCompareStarted"))
                    {
                        nso.Dso.SetPropertyValue("IsIEDCompareStarted", "false");
                    }

                    // The data helper was just rebuilt from the nso, so its read/write facade may
                    // be null; in that case there is no transaction to cancel and no session to
                    // end.
                    if (_dataHelperObject.CPDACommonRWObject != null)
                    {
                        // close the transaction.
                        _dataHelperObject.CPDACommonRWObject.CancelTransaction();

                        // Overrides the value left by Start, so command-supported sessions are
                        // never ended directly here, whatever Start saw.
                        if (_dataHelperObject.IsIEDCommandSupported)
                        {
                            _isEndSessionNeeded = false;
                        }

                        // The session is ended and the helper's reference dropped, so the helper
                        // no longer points at a closed facade.
                        if (_isEndSessionNeeded)
                        {
                            _dataHelperObject.CPDACommonRWObject.EndSession();
                            _dataHelperObject.CPDACommonRWObject = null;
                        }
                        
                    }
                    /* update the object property PCMTimestampInIEDDB, IsPCMInIED*/
                    _sharedMethods.UpdateIEDInteractionTimeStamp(nso, _dataHelperObject.IsIEDCommandSupported, _dataHelperObject.DefaultUid, "900911");
                    // Set after the interaction timestamp is written, so an exception in that step
                    // leaves the result false.
                    result = true;
                }


            }
            catch (Exception ex)
            {
                // On failure, command-supported sessions are ended across all databases and
                // session management is cleared before the exception is rethrown.
                if (_dataHelperObject.IsIEDCommandSupported)
                {
                    _dataHelperObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                throw ex;
            }
            /*Defect 5135: Compare application response time high*/
            finally
            {

                // Runs whatever the outcome, so the started flag never outlives a finish call.
                if (nso.Dso.HasProperty("IsIEDCompareStarted"))
                {
                    nso.Dso.DeletePropertySpec("IsIEDCompareStarted");
                }

                // Restores the project's FilterInfo that Start replaced with the superset; an
                // empty or null backup means nothing was replaced.
                if(_swFilterInfoBackup != null && _swFilterInfoBackup.Count > 0)
                {
                    nso.Dso.SetPropertyValue("FilterInfo", _swFilterInfoBackup);
                }

                if (_swFilterInfoWithFlagNameBackup != null && _swFilterInfoWithFlagNameBackup.Count > 0)
                {
                    nso.Dso.SetPropertyValue("FilterInfoWithFlagNames", _swFilterInfoWithFlagNameBackup);
                    // Reloads type data so the configuration data server works against the
                    // restored filters again.
                    InitializeCDS(true, nso);
                }
                // Both backups are cleared here, so a later Start that finds no mismatch cannot
                // restore stale filters.
                _swFilterInfoBackup = null;
                _swFilterInfoWithFlagNameBackup = null;
                // Gets the configuration data server, which is needed to reach the housing each
                // recorded hardware module was added to.
                IPCMConfigurationDataServer cds = nso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;

                // Each key of the recorded hardware module table is a hardware module and its
                // value is the Guid of an application. The module is removed from the housing of
                // that application's IED under the root IED object.
                if (_dataHelperObject.HWModulesforIEDCompare != null)
                {
                    foreach (Object hwModule in _dataHelperObject.HWModulesforIEDCompare.Keys)
                    {
                        cds.GetRootIEDObject(nso)
                            .GetApplication(((Guid)_dataHelperObject.HWModulesforIEDCompare[hwModule])).IED.Housing
                            .RemoveHardwareModule((IHardwareModule)hwModule);
                    }

                }

                // The table is cleared after the loop, because changing a collection while its
                // keys are being enumerated would throw.
                if (_dataHelperObject.HWModulesforIEDCompare != null && _dataHelperObject.HWModulesforIEDCompare.Count > 0)
                {
                    _dataHelperObject.HWModulesforIEDCompare.Clear();
                }
            }
            return result;
        }

        /// <summary>
        /// Two-stage check. The pattern requires four runs of one to three digits, so "10.0.0"
        /// fails it and returns false without parsing. A string that passes the pattern is then
        /// handed to IPAddress.Parse, and any exception it throws turns into false.
        /// </summary>
        public bool IsvalidIp(string ip)
        {
            Regex validIpRegex = new Regex(@"^\d{1,3}.\d{1,3}.\d{1,3}.\d{1,3}$");
            if (validIpRegex.IsMatch(ip))
            {
                try
                {
                    IPAddress dotAddress = IPAddress.Parse(ip);
                }
                catch
                {
                    return false;
                }
                return true;
            }
            else
                return false;
        }

        #endregion
        #region Private methods

        /*Defect 3828: To compare FB with different software for multiple software variants*/
        /// <summary>
        /// Method to compare the IED flags and PCM flags
        /// </summary>
        /// <param name="nso"></param>
        /// <returns>true: mismatching
        /// false: not mismatching</returns>        
        private bool IsIEDandPCMLicenseMismatching(IPCMNavigatorStructureObject nso)
        {
            // Returns true when the IED's licensed function blocks differ from the project's
            // flag-keyed filter. The IED's entries are collected from its software flags and
            // installed hardware options under keys shaped "flag*AppID*typeId", then compared with
            // the stored "FilterInfoWithFlagNames" property.
            bool result = false;
            /*Defect 5135: Compare application response time high*/

            string projFilePath = _sharedMethods.GetLocation(nso, CPFileType.SS);          
            // The project's filter keyed as "flag*AppID*typeId" with instance numbers; the
            // IED-side map built below uses the same key shape so the two can be compared key by
            // key.
            Dictionary<string, List<string>> filterInfoWithFlagIDs = nso.Dso.GetPropertyValue("FilterInfoWithFlagNames") as Dictionary<string, List<string>>;
            // Function block type name to type id, read from the project file. It is fetched
            // outside the try block, so its failures reach the caller rather than turning into
            // false.
            Dictionary<string, string> IEDFBTypes = _cpdaCommonRWObject.GetFBTypeIds(projFilePath);
            try
            {
                // With no stored flag filter there is nothing to compare against, so the method
                // reports a mismatch and the caller builds the superset.
                if (filterInfoWithFlagIDs == null || filterInfoWithFlagIDs.Count == 0)
                {
                    result = true;
                    return result;
                }

                string pcmDisplayConfiguration = string.Empty;
                // The IED's display configuration is compared first; a difference here ends the
                // method with a mismatch before the software and hardware flags are read.
                string IEDDisplayConfiguration = _appConfigFacade.GetDispalyConfiguration(projFilePath);

                if (filterInfoWithFlagIDs.ContainsKey("$"))
                {
                    // The "$" entry holds the project's display configuration as the first item of
                    // its list.
                    pcmDisplayConfiguration = filterInfoWithFlagIDs["$"][0];
                    if (IEDDisplayConfiguration != pcmDisplayConfiguration)
                    {
                        result = true;
                        return result;
                    }
                }
                else
                {
                    // Without a "$" entry pcmDisplayConfiguration is still empty, so only an IED
                    // display configuration other than "0" counts as a mismatch.
                    if (IEDDisplayConfiguration != "0" || !string.IsNullOrEmpty(pcmDisplayConfiguration))
                    {
                        result = true;
                        return result;
                    }
                }

                // The IED's software flag settings keyed by flag name; a value of "0" means the
                // flag is not active.
                Dictionary<string, string> software = _appConfigFacade.GetSwFlagsConfiguration();
                //software flags full name and flag id
                System.Data.DataSet flagNamesDataSet = _appConfigFacade.GetXMLNodes(projFilePath,"OrderOptions//SW");

                // Set of software flag names defined in the order options, used to skip IED flags
                // that the order options do not describe.
                Hashtable IEDFlagNamesAvailable = new Hashtable();

                foreach(System.Data.DataRow flagRow in flagNamesDataSet.Tables["Flag"].Rows)
                {
                    // Hashtable.Add throws on a repeated name, and the catch at the end of the
                    // method then turns that into false.
                    IEDFlagNamesAvailable.Add(flagRow["Name"].ToString(),"1");
                }

                // IED-side map with the same key shape as the project's. For example, flag
                // "Sys.FLAGS.A", AppID "1", type id "20" and instance numbers "1,2" give the key
                // "Sys.FLAGS.A*1*20" with the list ["1","2"].
                Dictionary<string, List<string>> filterInfoWithFunBlockInstances = new Dictionary<string, List<string>>();

                /*IED has less no of flags than PCM might have*/                
                foreach (KeyValuePair<string, string> flg in software)
                {
                    // Only flags whose name contains "Sys.FLAGS", that are defined in the order
                    // options and whose value is not "0" contribute entries.
                    if (flg.Key.ToString().Contains("Sys.FLAGS") && IEDFlagNamesAvailable.Contains(flg.Key.ToString()) && flg.Value.ToString() != "0")
                    {
                        // The first Flag row with this name supplies the Flag_Id, and all function
                        // block rows linked to that id are then gathered.
                        string flagId = flagNamesDataSet.Tables["Flag"].Select("Name='" + flg.Key.ToString() + "'")[0]["Flag_Id"].ToString();
                        System.Data.DataRow[] filteredFunBlockRows = flagNamesDataSet.Tables["FBName"].Select("Flag_Id='" + flagId + "'");
                        foreach (System.Data.DataRow funBlockRow in filteredFunBlockRows)
                        {
                            // Function blocks without a known type id cannot form a key, so they
                            // are logged as warnings and left out of the comparison.
                            if (IEDFBTypes.ContainsKey(funBlockRow["Name"].ToString()))
                            {
                                if (filterInfoWithFunBlockInstances.ContainsKey(flg.Key.ToString() + "*" + funBlockRow["AppID"].ToString() + "*" + IEDFBTypes[funBlockRow["Name"].ToString()]))
                                {
                                    // Outer spaces are trimmed and empty parts dropped, so "
                                    // 1,2,,3 " gives ["1","2","3"]. Only numbers not already in
                                    // the existing list are appended, which keeps the list free of
                                    // duplicates.
                                    string[] instNumbers = funBlockRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    foreach (string temp in instNumbers)
                                    {
                                        if (!filterInfoWithFunBlockInstances[flg.Key.ToString()+ "*" +funBlockRow["AppID"].ToString() + "*" + IEDFBTypes[funBlockRow["Name"].ToString()]].Contains(temp))
                                        {
                                            filterInfoWithFunBlockInstances[flg.Key.ToString() + "*" + funBlockRow["AppID"].ToString() + "*" + IEDFBTypes[funBlockRow["Name"].ToString()]].Add(temp);
                                        }
                                    }
                                }
                                else
                                {
                                    // The first occurrence of a key takes the instance numbers in
                                    // their split order.
                                    List<string> instNumbers = new List<string>();
                                    instNumbers.AddRange(funBlockRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                    filterInfoWithFunBlockInstances.Add(flg.Key.ToString() + "*" + funBlockRow["AppID"].ToString() + "*" + IEDFBTypes[funBlockRow["Name"].ToString()], instNumbers);
                                }
                            }
                            else
                            {
                                // Same warning as elsewhere: the block is skipped because the IED
                                // description lacks its type id.
                                Log.Write("Function Block " + funBlockRow["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Warning);
                            }
                        }
                    }
                }
                //HW names available in IED
                System.Data.DataRow[] IEDHWNamesAvailable = _appConfigFacade.GetInstalledHWNames();
                //HW name dataset
                System.Data.DataSet HWNameDataSet = _appConfigFacade.GetXMLNodes(projFilePath, "OrderOptions//HW");

                // Each installed parameter is matched by name to an FSEL row. Among the HWName
                // rows of that FSEL, only those whose Value equals the installed ParamValue
                // contribute function blocks.
                foreach (System.Data.DataRow parameter in IEDHWNamesAvailable)
                {
                    string HWParameterIDFromIED = string.Empty;
                    if (HWNameDataSet.Tables["FSEL"].Select("Name='" + parameter["ObjAttrOid"] + "'").Length != 0)
                    {
                        // The first FSEL row with this name supplies the FSEL_Id.
                        HWParameterIDFromIED = HWNameDataSet.Tables["FSEL"].Select("Name='" + parameter["ObjAttrOid"] + "'")[0]["FSEL_Id"].ToString();
                        System.Data.DataRow[] filteredHWNamesFromIED = HWNameDataSet.Tables["HWName"].Select("FSEL_Id='" + HWParameterIDFromIED + "'");

                        foreach (System.Data.DataRow HWNameRow in filteredHWNamesFromIED)
                        {
                            if (HWNameRow["Value"].ToString() == parameter["ParamValue"].ToString())
                            {
                                string HWNameIDFromIED = string.Empty;
                                // Re-selects the HWName row by name and FSEL_Id and takes the
                                // first match's HWName_Id, so among rows sharing a name under one
                                // FSEL the first one's id decides the linked function blocks.
                                if (HWNameDataSet.Tables["HWName"].Select("Name='" + HWNameRow["Name"] + "' and FSEL_Id='" + HWParameterIDFromIED + "'").Length != 0)
                                {
                                    HWNameIDFromIED = HWNameDataSet.Tables["HWName"].Select("Name='" + HWNameRow["Name"] + "' and FSEL_Id='" + HWParameterIDFromIED + "'")[0]["HWName_Id"].ToString();
                                    System.Data.DataRow[] funcBlockRows = HWNameDataSet.Tables["FBName"].Select("HWName_Id='" + HWNameIDFromIED + "'");
                                    if (funcBlockRows.Length > 0)
                                    {
                                        foreach (System.Data.DataRow funBlockRow in funcBlockRows)
                                        {
                                            if (IEDFBTypes.ContainsKey(funBlockRow["Name"].ToString()))
                                            {
                                                // For hardware the parameter name takes the flag
                                                // position in the key, giving
                                                // "ObjAttrOid*AppID*typeId".
                                                if (filterInfoWithFunBlockInstances.ContainsKey(parameter["ObjAttrOid"].ToString() + "*" + funBlockRow["AppID"].ToString() + "*" + IEDFBTypes[funBlockRow["Name"].ToString()]))
                                                {
                                                    string[] instNumbers = funBlockRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                                    foreach (string temp in instNumbers)
                                                    {
                                                        if (!filterInfoWithFunBlockInstances[parameter["ObjAttrOid"].ToString() + "*" + funBlockRow["AppID"].ToString() + "*" + IEDFBTypes[funBlockRow["Name"].ToString()]].Contains(temp))
                                                        {
                                                            filterInfoWithFunBlockInstances[parameter["ObjAttrOid"].ToString() + "*" + funBlockRow["AppID"].ToString() + "*" +IEDFBTypes[funBlockRow["Name"].ToString()]].Add(temp);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // A new key starts with the instance numbers in
                                                    // their split order, exactly as for software flags.
                                                    List<string> instNumbers = new List<string>();
                                                    instNumbers.AddRange(funBlockRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                                    filterInfoWithFunBlockInstances.Add(parameter["ObjAttrOid"].ToString() + "*" + funBlockRow["AppID"].ToString() + "*" + IEDFBTypes[funBlockRow["Name"].ToString()], instNumbers);
                                                }
                                            }
                                            else
                                            {
                                                Log.Write("Function Block " + funBlockRow["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Warning);
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }

                // A key present on both sides is dropped when both lists, joined with commas, are
                // equal. The order matters: ["1","2"] and ["2","1"] differ, so that key stays and
                // counts as a mismatch.
                foreach (string IEDFlag in filterInfoWithFlagIDs.Keys)
                {
                    if (filterInfoWithFunBlockInstances.ContainsKey(IEDFlag))
                    {
                        if (string.Join(",", filterInfoWithFunBlockInstances[IEDFlag]) == string.Join(",", filterInfoWithFlagIDs[IEDFlag]))
                        {
                            filterInfoWithFunBlockInstances.Remove(IEDFlag);
                        }
                    }
                }
                //filterInfoWithFunBlockInstances=Software Flags in IED
                if (filterInfoWithFunBlockInstances.Count != 0)
                {
                    // Any remaining key is an IED entry that is missing or different in the
                    // project; keys found only in the project do not count toward a mismatch.
                    Log.Write("Software License information in the PCM and IED differs, Please update License information using the License Update Tool and Perform Common Read", SeverityLevel.Error, nso.Caption);
                    result = true;
                }

                /*Defect 3828: To compare FB with different software for multiple software variants*/

            }
            catch (Exception ex)
            {
                // Any failure inside the try block counts as no mismatch, so the caller keeps the
                // existing filters and builds no superset.
                return false;
            }
            finally
            {

            }

            // Reached with true only when IED entries remained after the comparison.
            return result;
        }

        /*Defect 5135: Compare application response time high*/
        /// <summary>
        /// To create the Filter Information for all the parameters and all the
        /// Entries. This method will tightly couple with timestamp property.
        /// </summary>
        /// <param name="nso">Structural Navigator Object</param>
        /// <returns>true-if success, else false</returns>
        private bool CreateSupersetFilterInformation(IPCMNavigatorStructureObject nso)
        {

            // Builds two maps from the order options and writes them to the object: FilterInfo
            // keyed "AppID*typeId" and FilterInfoWithFlagNames keyed "flagName*AppID*typeId". Both
            // are filled from three sources: hardware selections, software flags and display
            // flags.
            bool result = false;
            string timeStamp = string.Empty;
            string IEDTimeStamp = string.Empty;
            string projFilePath = string.Empty;
            Dictionary<string, List<string>> FBNamesWithInstancesFullMap = null;
            Dictionary<string, List<string>> flagNamesWithInstancesFullMap = null;
            System.Data.DataSet orderOptions = null;
            System.Data.DataRow[] rowHW = null;
            System.Data.DataRow[] rowHWName = null;
            System.Data.DataRow[] rowFBName = null;
            System.Data.DataRow[] rowFlagsSW = null;
            System.Data.DataRow[] rowDisplayFlag = null;
            System.Data.DataRow[] rowDisplayName = null;
            System.Data.DataRow[] rowPromptName = null;
            System.Data.DataRow[] rowPromptFlag = null;
            try
            {
                // Same project file location that the mismatch check reads its function block type
                // ids from.
                projFilePath = _sharedMethods.GetLocation(nso, CPFileType.SS);
                FBNamesWithInstancesFullMap = new Dictionary<string, List<string>>();
                /*Defect 3828: To compare FB with different software for multiple software variants*/
                flagNamesWithInstancesFullMap = new Dictionary<string, List<string>>();
                // Type ids resolve each function block name into the key; names missing here are
                // logged and left out of both maps.
                Dictionary<string, string> fbTypeNamesWithIDs = _cpdaCommonRWObject.GetFBTypeIds(projFilePath);
                /*Defect 3828: To compare FB with different software for multiple software variants*/

                /*We need to handle OrderOption's XML also.
                 * Hardware flag names
                 * Software flag names with Function Blocks with Instances
                 * Display/Prompt configuration with variable flags.*/
                /************Start Defect 2287**********/
                orderOptions = _cpConfigWizardFacade.GetOrderOptions(projFilePath);
                orderOptions.Tables["Flag"].Columns.Add("Value");

                // Only the first HW row is used, so the HW table must hold at least one row; its
                // FSEL rows are walked to HWName rows and then to FBName rows through their ids.
                rowHW = orderOptions.Tables["FSEL"].Select("HW_Id='" + orderOptions.Tables["HW"].Rows[0]["HW_Id"].ToString() + "'");
                if (rowHW != null && rowHW.Length != 0)
                {
                    foreach (System.Data.DataRow rHW in rowHW)
                    {
                        if (orderOptions.Tables["HWName"].Select("FSEL_Id='" + rHW["FSEL_Id"].ToString() + "'").Length != 0)
                        {
                            rowHWName = orderOptions.Tables["HWName"].Select("FSEL_Id='" + rHW["FSEL_Id"].ToString() + "'");
                            if (rowHWName != null && rowHWName.Length != 0)
                            {
                                foreach (System.Data.DataRow rHWN in rowHWName)
                                {
                                    if (orderOptions.Tables["FBName"].Select("HWName_Id='" + rHWN["HWName_Id"].ToString() + "'").Length != 0)
                                    {
                                        rowFBName = orderOptions.Tables["FBName"].Select("HWName_Id='" + rHWN["HWName_Id"].ToString() + "'");
                                        if (rowFBName != null && rowFBName.Length != 0)
                                        {
                                            foreach (System.Data.DataRow rBN in rowFBName)
                                            {
                                                // A function block with a known type id is added to
                                                // both maps: once under "AppID*typeId" and once
                                                // under the flag name prefixed to that key.
                                                if (fbTypeNamesWithIDs.ContainsKey(rBN["Name"].ToString()))
                                                {
                                                    // The same function block reached again through
                                                    // another path merges its instance numbers into the
                                                    // existing list without duplicates.
                                                    if (FBNamesWithInstancesFullMap.ContainsKey(rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()]))
                                                    {
                                                        string[] instNumbers = rBN["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                                        foreach (string temp in instNumbers)
                                                        {
                                                            if (!FBNamesWithInstancesFullMap[rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()]].Contains(temp))
                                                            {
                                                                FBNamesWithInstancesFullMap[rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()]].Add(temp);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        List<string> instNumbers = new List<string>();
                                                        instNumbers.AddRange(rBN["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                                        FBNamesWithInstancesFullMap.Add(rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()], instNumbers);
                                                    }
                                                    /*Defect 3828: To compare FB with different software for multiple software variants*/
                                                    if (flagNamesWithInstancesFullMap.ContainsKey(rHW["Name"].ToString() + "*" + rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()]))
                                                    {
                                                        // In the flag map the FSEL row's Name is the flag
                                                        // part, so the same function block under two
                                                        // hardware selections is kept under two separate
                                                        // keys.
                                                        string[] instNumbers = rBN["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                                        foreach (string temp in instNumbers)
                                                        {
                                                            if (!flagNamesWithInstancesFullMap[rHW["Name"].ToString() + "*" + rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()]].Contains(temp))
                                                            {
                                                                flagNamesWithInstancesFullMap[rHW["Name"].ToString() + "*" + rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()]].Add(temp);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        List<string> instNumbers = new List<string>();
                                                        instNumbers.AddRange(rBN["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                                        flagNamesWithInstancesFullMap.Add(rHW["Name"].ToString() + "*" + rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()], instNumbers);
                                                    }
                                                    /*Defect 3828: To compare FB with different software for multiple software variants*/
                                                }
                                                else
                                                {
                                                    // Blocks whose type id is unknown are logged and
                                                    // excluded from both maps.
                                                    Log.Write("Function Block " + rBN["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Warning);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Only the first SW row is used, read through its "SW_ID" column; every Flag row
                // carrying that SW_Id contributes its function blocks.
                rowFlagsSW = orderOptions.Tables["Flag"].Select("SW_Id='" + orderOptions.Tables["SW"].Rows[0]["SW_ID"].ToString() + "'");
                if (rowFlagsSW != null && rowFlagsSW.Length != 0)
                {
                    foreach (System.Data.DataRow flgSW in rowFlagsSW)
                    {

                        // Function blocks are linked to a software flag through Flag_Id.
                        rowFBName = orderOptions.Tables["FBName"].Select("Flag_Id='" + flgSW["Flag_Id"].ToString() + "'");
                        if (rowFBName != null && rowFBName.Length != 0)
                        {
                            foreach (System.Data.DataRow rBN in rowFBName)
                            {
                                if (fbTypeNamesWithIDs.ContainsKey(rBN["Name"].ToString()))
                                {
                                    if (FBNamesWithInstancesFullMap.ContainsKey(rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()]))
                                    {
                                        string[] instNumbers = rBN["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        foreach (string temp in instNumbers)
                                        {
                                            if (!FBNamesWithInstancesFullMap[rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()]].Contains(temp))
                                            {
                                                FBNamesWithInstancesFullMap[rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()]].Add(temp);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        List<string> instNumbers = new List<string>();
                                        instNumbers.AddRange(rBN["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                        FBNamesWithInstancesFullMap.Add(rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()], instNumbers);
                                    }
                                    /*Defect 3828: To compare FB with different software for multiple software variants*/
                                    if (flagNamesWithInstancesFullMap.ContainsKey(flgSW["Name"].ToString() + "*" + rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()]))
                                    {
                                        // For software flags the Flag row's Name is the flag part
                                        // of the key.
                                        string[] instNumbers = rBN["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        foreach (string temp in instNumbers)
                                        {
                                            if (!flagNamesWithInstancesFullMap[flgSW["Name"].ToString() + "*" + rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()]].Contains(temp))
                                            {
                                                flagNamesWithInstancesFullMap[flgSW["Name"].ToString() + "*" + rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()]].Add(temp);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        List<string> instNumbers = new List<string>();
                                        instNumbers.AddRange(rBN["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                        flagNamesWithInstancesFullMap.Add(flgSW["Name"].ToString() + "*" + rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()], instNumbers);
                                    }
                                    /*Defect 3828: To compare FB with different software for multiple software variants*/
                                }
                                else
                                {
                                    // Unknown type id: logged and skipped, as in the hardware
                                    // section.
                                    Log.Write("Function Block " + rBN["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Warning);
                                }
                            }
                        }
                    }
                }

                // Only the first Display row is used; each of its Flag rows leads to DisplayName
                // rows, and through their DisplayName_Id to function blocks.
                rowDisplayFlag = orderOptions.Tables["Flag"].Select("Display_Id='" + orderOptions.Tables["Display"].Rows[0]["Display_Id"].ToString() + "'");
                if (rowDisplayFlag != null && rowDisplayFlag.Length != 0)
                {
                    foreach (System.Data.DataRow rDF in rowDisplayFlag)
                    {
                        rowDisplayName = orderOptions.Tables["DisplayName"].Select("Flag_Id='" + rDF["Flag_Id"].ToString() + "'");
                        if (rowDisplayName != null && rowDisplayName.Length != 0)
                        {
                            foreach (System.Data.DataRow rDN in rowDisplayName)
                            {
                                // Function blocks are linked to a display name through
                                // DisplayName_Id.
                                rowFBName = orderOptions.Tables["FBName"].Select("DisplayName_Id='" + rDN["DisplayName_Id"].ToString() + "'");
                                if (rowFBName != null && rowFBName.Length != 0)
                                {
                                    foreach (System.Data.DataRow rBN in rowFBName)
                                    {

                                        if (fbTypeNamesWithIDs.ContainsKey(rBN["Name"].ToString()))
                                        {
                                            if (FBNamesWithInstancesFullMap.ContainsKey(rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()]))
                                            {
                                                string[] instNumbers = rBN["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                                foreach (string temp in instNumbers)
                                                {
                                                    if (!FBNamesWithInstancesFullMap[rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()]].Contains(temp))
                                                    {
                                                        FBNamesWithInstancesFullMap[rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()]].Add(temp);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                List<string> instNumbers = new List<string>();
                                                instNumbers.AddRange(rBN["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                                FBNamesWithInstancesFullMap.Add(rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()], instNumbers);
                                            }
                                            /*Defect 3828: To compare FB with different software for multiple software variants*/
                                            if (flagNamesWithInstancesFullMap.ContainsKey(rDF["Name"].ToString() + "*" + rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()]))
                                            {
                                                // For display flags the Flag row's Name is the flag
                                                // part of the key, merged the same way as for the
                                                // other sources.
                                                string[] instNumbers = rBN["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                                foreach (string temp in instNumbers)
                                                {
                                                    if (!flagNamesWithInstancesFullMap[rDF["Name"].ToString() + "*" + rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()]].Contains(temp))
                                                    {
                                                        flagNamesWithInstancesFullMap[rDF["Name"].ToString() + "*" + rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()]].Add(temp);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                List<string> instNumbers = new List<string>();
                                                instNumbers.AddRange(rBN["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                                flagNamesWithInstancesFullMap.Add(rDF["Name"].ToString() + "*" + rBN["AppID"].ToString() + "*" + fbTypeNamesWithIDs[rBN["Name"].ToString()], instNumbers);
                                            }
                                            /*Defect 3828: To compare FB with different software for multiple software variants*/
                                        }
                                        else
                                        {
                                            // Unknown type id: logged and skipped, as in the other
                                            // two sections.
                                            Log.Write("Function Block " + rBN["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Warning);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                /***********End Defect 2287***************/

                if (FBNamesWithInstancesFullMap != null && FBNamesWithInstancesFullMap.Count > 0
                    && flagNamesWithInstancesFullMap != null && flagNamesWithInstancesFullMap.Count > 0)
                {
                    // Both properties are replaced only when both maps have entries; otherwise
                    // they keep their current values and false tells the caller not to reload type
                    // data.
                    nso.Dso.SetPropertyValue("FilterInfo", FBNamesWithInstancesFullMap);
                    //filter information with flag names.
                    nso.Dso.SetPropertyValue("FilterInfoWithFlagNames", flagNamesWithInstancesFullMap);
                    result = true;
                }

                return result;
            }
            catch (Exception ex)
            {
                // The exception is rethrown to Start, whose catch blocks restore the backed-up
                // filters.
                throw ex;
            }
            finally
            {
                if(orderOptions != null)
                {
                    // The order options dataset is disposed on success and on failure once the
                    // maps have been built.
                    orderOptions.Dispose();
                    orderOptions = null;
                }
            }
        }

        /*Defect 5135: Compare application response time high*/
        /// <summary>
        /// Call the Configuration Data Server InitializeFilter method, with new object reference
        /// to handle threading situation.
        /// </summary>
        /// <param name="isReloadTypeData">Configuration Data Server Reload Type Data information</param>
        /// <param name="nso">Structural Navigator Object</param>
        /// <returns>true -if success, else false</returns>
        private bool InitializeCDS(bool isReloadTypeData, IPCMNavigatorStructureObject nso)
        {
            // Gets the configuration data server through its v2 interface, which provides the type
            // data reload and the type system lookup.
            IPCMConfigurationDataServer_v2 configurationDataServerObjectv2 = nso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer_v2; 

            if (isReloadTypeData)
            {
                // Every call in this file passes true, so type data is reloaded each time filters
                // are replaced or restored.
                configurationDataServerObjectv2.ReLoadTypeData(nso);
            }

            ICDSTypeSystem typeSystem = configurationDataServerObjectv2.GetCDSTypeSystem(nso);
            if (typeSystem != null)
            {
                // Adds the resync handler each time a type system is available, so every
                // successful call adds one more subscription to the event.
                configurationDataServerObjectv2.CDSResyncControlsEvent += new CDSResyncControlsEventHandler(ResyncControlMethod);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Handler subscribed to the configuration data server's resync event by InitializeCDS; its
        /// body is empty.
        /// </summary>
        void ResyncControlMethod(IPCMTool tool, Guid rootObjectId)
        {
        }

        /*Defect 12137*/
        /// <summary>
        /// Reset the localization for IP to be passed through command line. 
        /// Required for transmitting IP with delimiter '.'
        /// </summary>
        private void ResetCulture()
        {
            // Saves the current culture by name so the finally block in Start can restore it, then
            // switches the thread to the invariant culture, whose number format uses '.' as the
            // separator.
            _setCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(string.Empty);
        }
        #endregion
    }
}
