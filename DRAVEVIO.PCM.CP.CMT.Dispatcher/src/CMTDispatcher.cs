/*
 * Moves protocol point-list configurations between the configuration model and a connected IED
 * through a CMT facade that the constructor obtains once. Only the DNP branch reads or writes
 * anything. GetInitialCMTObjects builds the master list and, after an initial configuration pass,
 * rebinds stored signals to masters that were renamed. The read and write entry points each pick a
 * connection or open a session, check the IED version and modification time, run the DNP reader or
 * the write loop, and then roll back or commit. OID strings built by GetFullOID and split by
 * GetSignalIDFromOID link model signals and channels to IED rows in both directions. Instance
 * fields carry culture, caption, data helper, session flag and point-list numbering from each
 * public call into its helpers, so calls on one instance share that state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces;
using DRAVEVIO.PCM.PropertyDescriptors;

namespace DRAVEVIO.PCM.CP.CMT.Dispatcher
{
    /// <summary>
    /// Main Dispatcher module to write the protocol configurations to IED
    /// or Read a already existing protocol configurations from the IED or First 
    /// time read CMT Configurations
    /// </summary>
    public class CMTDispatcher : ICMTDispatcher
    {
        #region Variable Declarations

        /// <summary>
        /// CMT Facade 
        /// </summary>
        private CP.Core.SubSystemFacades.Interfaces.ICPCMTFacade _cmtFacade = null;

        /// <summary>
        /// Hashtable to store the point list
        /// </summary>
        private Hashtable _pointListSignals = null;
        /// <summary>
        /// Set during a read when the first IED row is met whose OID matches no signal or channel
        /// in the model. It keeps the two user messages about such rows to one pair per
        /// ReadProtocolConfigurationFromIed call. That method clears the flag at its start, so
        /// every new read can report these rows again.
        /// </summary>
        private bool _isDelPointPresent = false;

        /// <summary>
        /// Slot Number used in writing the PointList Configurations to IED
        /// </summary>
        private int _pointListKey = 0;

        /// <summary>
        /// Current IED Caption
        /// </summary>
        private string _iedCaption = string.Empty;

        /// <summary>
        /// Build Version
        /// </summary>
        private string _buildVersion = string.Empty;

        /// <summary>
        /// IED Configuration Version
        /// </summary>
        private string _iedConfigurationVersion = string.Empty;

        /// <summary>
        /// Common Helper class object
        /// </summary>
        private CP.Utilities.Helper.CommonHelper _sharedMethods = null;

        /// <summary>
        /// Culture Name
        /// </summary>
        private string _cultureName = string.Empty;

        /// <summary>
        /// To get messages from Native Language Support
        /// </summary>
        private CP.CommonResources.NativeLangSupport _langSupport = null;

        /// <summary>
        /// Data Helper Class to get Data from CPPCMBase
        /// </summary>
        protected CP.Utilities.Helper.DataHelper _dataObject = null;

        /// <summary>
        /// Flag to identify whether the session has to be ended after the operation
        /// </summary>
        private bool _isEndSessionNeeded = true;

        /// <summary>
        /// Saved Culture Info during begin of function and after calling endSession;
        /// </summary>
        private System.Globalization.CultureInfo _setCulture;
        #endregion


        /// <summary>
        /// Raised only through CallTranmissionEvent, which passes an overall and a step percentage.
        /// Both public read and write report progress here. Their finally blocks always send
        /// 100/100 DataTransmissionComplete, so subscribers get the completion event after a
        /// failure as well as after success.
        /// </summary>
        public event DataTransmissionStatusEventHandler DataTransmissionEvent;





        /// <summary>
        /// Dispatcher default Constructor
        /// </summary>
        public CMTDispatcher()
        {
            // Five strings describe the subsystem facade factory. They are passed by position as
            // the five arguments of SelectSubSystemFacadeFactory, so the returned array must hold
            // at least five entries or an index exception ends construction.
            string[] assemblyInfo = CP.Core.Helper.CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            CP.Core.Interfaces.ICPSubsystemFacadeFactory facadeFactory;
            facadeFactory = new CP.Core.Loader.SubSystemFacade().SelectSubSystemFacadeFactory(assemblyInfo[0], assemblyInfo[1],
                                                                               assemblyInfo[2], assemblyInfo[3],
                                                                               assemblyInfo[4]);
            // The CMT facade is the only path to the IED that this class uses: connection,
            // transactions, sessions, point-list reads, writes and deletes all go through it. It
            // is created once per dispatcher and reused across operations, with its Connection
            // reassigned at the start of each read or write.
            _cmtFacade = facadeFactory.GetCMTFacade();

            // Localized messages and the shared helper are created once here. The data helper is
            // not created here; each public operation rebuilds it from the selected object before
            // using it.
            _langSupport = new CP.CommonResources.NativeLangSupport();
            _sharedMethods = new CP.Utilities.Helper.CommonHelper();
        }



        #region Get_Read_Write

        /// <summary>
        /// To Create an object Hierarchy for the CMT System initially
        /// </summary>
        /// <param name="nso">Selected Object</param>
        /// <returns>Initial object list</returns>
        public CMTObjects GetInitialCMTObjects(IPCMNavigatorStructureObject nso)
        {
            // Result of the normal path. It holds only masters built from the supported-protocol
            // details and has no signals attached.
            var cmtObjects = new CMTObjects();
            CMTSignalObject cmtSignalObject = null;
            // Maps each stored master's current name, taken from the application configuration, to
            // the name it was stored under. Tool values can then be copied across a rename.
            // Example: stored master index 1 is named A and the configuration now names index 1 B,
            // which gives the entry B -> A. A repeated key makes Add throw, and the catch below
            // turns that into the wrapped exception.
            Dictionary<string, string> dict = new Dictionary<string, string>();
            List<Guid> list = new List<Guid>();
            try
            {

                // When the thread has a named culture, ResetCulture saves it and switches the
                // thread to the invariant culture for the rest of the call. The finally block puts
                // the saved culture back afterwards.
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                _cultureName = _langSupport.GetCurrentCulture(nso);
                _iedCaption = nso.Caption;
                // The data helper is rebuilt for this object. It supplies the supported-protocol
                // master details used by both the rebinding path and the normal path below.
                _dataObject = _sharedMethods.InitializeDataHelper(nso);
                // Rebinding runs only when the object carries an IsICMPerformed property whose
                // text converts to true. The property is deleted before the stored objects are
                // loaded, so the rebinding is tried once per setting of the flag, even if a later
                // step throws.
                if (nso.Dso.HasProperty("IsICMPerformed") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsICMPerformed").ToString()))
                {
                    nso.Dso.DeletePropertySpec("IsICMPerformed");
                    // The stored configuration is read from the object's DNP property table.
                    // LoadCMTObjects returns null when that table does not exist, and the method
                    // then falls through to the normal master list.
                    var configuredObjects = LoadCMTObjects(nso, CMTProtocolEnum.DNP);
                    if (configuredObjects != null)
                    {
                        var masterObjects = new CMTObjects();
                        var mastrCollection = new CMTMasterObjectCollection();
                        // New master objects are built from the current type data, not copied from
                        // the stored configuration. The recreated signals below are therefore
                        // attached to masters that match the present protocol definition.
                        IList<CP.TypeData.Classes.CMTMaster> masterList = ((CP.TypeData.Classes.CMTSupportedProtocols)_dataObject.CMTSupportedProtoCols).MasterDetails;

                        //To read master details from CPD file. As these should best be update from the Latest CPD file
                        foreach (CP.TypeData.Classes.CMTMaster cpMaster in masterList)
                        {
                            var cmtMaster = new CMTMasterObject(Convert.ToInt32(cpMaster.Index), cpMaster.Name);
                            mastrCollection.Add(cmtMaster);
                        }
                        masterObjects.CMTMasterObjectCollection = mastrCollection;
                        bool isMasterChanged = false;
                        foreach (CMTMasterObject oldMasterInformation in configuredObjects.CMTMasterObjectCollection)
                        {
                            // GetMasterName returns an empty string when it finds no name for the
                            // index. In that case, or when the name is unchanged ignoring case,
                            // the stored name maps to itself.
                            string masterName = GetMasterName(oldMasterInformation.Index, nso);
                            if (masterName != string.Empty && !(masterName.Equals(oldMasterInformation.Name, StringComparison.InvariantCultureIgnoreCase)))
                            {
                                dict.Add(masterName, oldMasterInformation.Name);
                                isMasterChanged = true;
                            }
                            else
                            {
                                dict.Add(oldMasterInformation.Name, oldMasterInformation.Name);
                            }
                        }
                        // If no master name differs, the stored configuration is dropped and the
                        // method builds and returns the plain master list with no signals.
                        if (isMasterChanged)
                        {
                            var count = configuredObjects.CMTSignalObjectCollection.Count;
                            for (int i = 0; i < count; i++)
                            {
                                var signal = configuredObjects.CMTSignalObjectCollection[i];
                                // Each stored signal is recreated against the new masters, copying
                                // its ID, caption, description, PCM object type and signal status.
                                // Its tool values and master links are then copied master by
                                // master in the loop below.
                                cmtSignalObject = new CMTSignalObject(signal.ObjectID, signal.Caption, signal.Description, masterObjects);
                                cmtSignalObject.BaseSignal.PcmObjectTypeForThis = (signal as CMTSignalObject).BaseSignal.PcmObjectTypeForThis;
                                cmtSignalObject.SignalStatus = (signal as CMTSignalObject).SignalStatus;
                                foreach (ICMTMasterObject master in cmtSignalObject.MasterObjects)
                                {
                                    string oldMasterName;
                                    // The lookup key is the current master name, and the stored
                                    // values are fetched under the old name it maps to. A renamed
                                    // master therefore keeps the settings it had. Masters that are
                                    // not in the map get no initial values.
                                    if (dict.TryGetValue(master.Name, out oldMasterName))
                                    {
                                        cmtSignalObject.SetInitialValues(master.Name, ((CMTSignalObject)signal).GetToolValues(oldMasterName));
                                    }

                                    // The link is tested by master index on the stored signal, so
                                    // the new signal is attached to whichever new master has the
                                    // same index, whatever its name now is.
                                    if (signal.IsMasterConnected(master.Index))
                                    {
                                        cmtSignalObject.AddToMaster(master);
                                    }
                                }
                            }
                            // The rebuilt objects overwrite the stored configuration in the same
                            // DSO property table before they are returned, so the next load sees
                            // the current master names.
                            StoreCMTObjects(nso, CMTProtocolEnum.DNP, masterObjects);
                            return masterObjects;
                        }
                    }

                }
                //Get Masters defined for the protocol.

                var masterObjectCollection = new CMTMasterObjectCollection();
                // Normal path: one master object per supported-protocol master entry, with Index
                // converted by Convert.ToInt32, which throws on text that is not a number.
                IList<CP.TypeData.Classes.CMTMaster> masterCollection = ((CP.TypeData.Classes.CMTSupportedProtocols)_dataObject.CMTSupportedProtoCols).MasterDetails;
                foreach (CP.TypeData.Classes.CMTMaster cmtMaster in masterCollection)
                {
                    var cmtObject = new CMTMasterObject(Convert.ToInt32(cmtMaster.Index), cmtMaster.Name);
                    masterObjectCollection.Add(cmtObject);
                }

                cmtObjects.CMTMasterObjectCollection = masterObjectCollection;

            }
            catch (Exception excep)
            {
                // Any failure, including one from the rebinding path, is logged and rethrown as a
                // plain Exception whose message has a localized suffix. The original exception is
                // not attached as an inner exception.
                Log.Write(excep.Message + " Getting Masters Failed!", SeverityLevel.Low, _iedCaption);
                throw new Exception(excep.Message + _langSupport.GetMessages("100099", _cultureName));
            }
            finally
            {
                // Restores the culture held in the _setCulture field. The field keeps its value
                // between calls, so a culture saved by an earlier call is restored here even when
                // this call skipped ResetCulture.
                if (_setCulture != null)
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
            return cmtObjects;
        }

        /// <summary>
        /// Read the IED Configurations
        /// </summary>
        /// <param name="nso">Selected Object</param>
        /// <param name="protocol">Caption of the Protocol</param>
        /// <returns>Initial object list</returns>
        public virtual CMTObjects ReadProtocolConfigurationFromIed(IPCMNavigatorStructureObject nso,
                                                                   CMTProtocolEnum protocol,
                                                                   CMTObjects cmtObjects)
        {
            try
            {
                // Cleared so that the messages about IED rows without a matching model object can
                // appear again during this read.
                _isDelPointPresent = false;
                // With null input the read starts from the initial master list. That call restores
                // the thread culture in its own finally block, which is why the culture check and
                // reset come after it and not before.
                if (cmtObjects == null)
                {
                    cmtObjects = GetInitialCMTObjects(nso);
                }
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                _cultureName = _langSupport.GetCurrentCulture(nso);
                _iedCaption = nso.Caption;
                // By default this method ends the facade session once it is done. The branch for
                // IEDs that support commands clears the flag, so the success path there skips
                // EndSession.
                _isEndSessionNeeded = true;
                // A cancel flag that is already set on the object aborts the read before any
                // connection is chosen or opened.
                if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
                {
                    Log.Write("Transaction was rolled back so reading CMT Points from IED Cancelled", SeverityLevel.Low, _iedCaption);
                    throw new ApplicationException(_langSupport.GetMessages("900684", _cultureName));
                }
                _dataObject = _sharedMethods.InitializeDataHelper(nso);
                // An invalid IP address skips all IED work without an error. The method then
                // reports completion and returns the objects unchanged.
                string ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                // The arguments are the overall and step completion percentages passed to
                // DataTransmissionEvent subscribers.
                CallTranmissionEvent(10, 10, DataTransmissionStatus.DataTransmissionInProgress);
                if (_dataObject.IsvalidIp(ipAddress))
                {
                    // When the interface check fails, an IEDVersionConflictException is thrown.
                    // The catch blocks below handle it, rolling back and ending the session
                    // outside common read/write mode.
                    if (_sharedMethods.CheckIEDInterfaces(nso, _dataObject))
                    {
                        // Connection choice, in order. With IsCommonRWEnabled, the shared common
                        // read/write connection is used. Otherwise, an IED that supports commands
                        // uses the authority connection, then an open vardata DB connection, then
                        // a new vardata session; one that does not uses the authority connection
                        // or a new facade session. Only the vardata and new-session paths begin a
                        // transaction here.
                        if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                        {
                            _cmtFacade.Connection = _dataObject.CPDACommonRWObject.Connection;
                        }
                        else
                        {
                            if (_dataObject.IsIEDCommandSupported)
                            {
                                // On this path the session is opened through the data helper's
                                // BeginSessionForVardataDB instead of the facade, and the flag
                                // makes the success path skip the facade's EndSession.
                                _isEndSessionNeeded = false;
                                if (_dataObject.CPDAAuthorityConnection != null)
                                {
                                    _cmtFacade.Connection = _dataObject.CPDAAuthorityConnection.Connection;
                                }
                                else
                                {
                                    if (_dataObject.VardataDBConnection != null)
                                    {

                                        Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                                        _cmtFacade.Connection = _dataObject.VardataDBConnection;
                                        _cmtFacade.BeginTransaction();
                                        Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                                    }
                                    else
                                    {
                                        // The cancel flag is checked again just before connecting.
                                        // A cancellation and a failed session start both throw
                                        // CommunicationExeption with the same localized message.
                                        if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")) ||
                                            !_dataObject.BeginSessionForVardataDB(_dataObject.DSNMemdbVersion,
                                                ipAddress,
                                                _dataObject.Uid, _dataObject.Pwd,
                                                _dataObject.IsIEDCommandSupported, true))
                                        {
                                            Log.Write("Failed to connect to IED", SeverityLevel.Low, _iedCaption);
                                            throw new CommunicationExeption(_langSupport.GetMessages("100014", _cultureName));
                                        }
                                        Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                                        _cmtFacade.Connection = _dataObject.VardataDBConnection;
                                        _cmtFacade.BeginTransaction();
                                        Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                                    }

                                }

                            }
                            else
                            {
                                if (_dataObject.CPDAAuthorityConnection != null)
                                {
                                    _cmtFacade.Connection = _dataObject.CPDAAuthorityConnection.Connection;
                                }
                                else
                                {
                                    // Same rule for IEDs without command support: cancellation or
                                    // a failed facade BeginSession throws before any transaction
                                    // is begun.
                                    if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")) ||
                                        !_cmtFacade.BeginSession(_dataObject.DSNMemdbVersion, ipAddress,
                                            _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported))
                                    {
                                        Log.Write("Failed to connect to IED", SeverityLevel.Low, _iedCaption);
                                        throw new CommunicationExeption(_langSupport.GetMessages("100014", _cultureName));
                                    }
                                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                                    _cmtFacade.BeginTransaction();
                                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                                }
                            }

                        }
                        // The version check runs on whichever connection was chosen. When it
                        // returns false nothing is read: outside common mode the transaction is
                        // rolled back and the session may be ended, and the caller gets the input
                        // objects back.
                        if (_sharedMethods.CheckIEDVersion(nso,
                                                           _cmtFacade.Connection, _dataObject, false))
                        {
                            // The configuration data server resolves model objects by GUID and is
                            // passed to the DNP reader to map IED OIDs back to signals.
                            var cds = nso.Kernel.GetServiceTool("ConfigurationDataServer") as
                                          IPCMConfigurationDataServer;
                            CallTranmissionEvent(40, 10, DataTransmissionStatus.DataReceivingInProgress);
                            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                            {
                                // Outside common read/write mode, a read is refused when the IED's
                                // recorded modification time differs from the model's at
                                // whole-second precision.
                                if (IsIEDConfigurationChanged(nso, cds.GetRootIEDObject(nso)))
                                {
                                    throw new ConfigurationTimeStampMismatchException(_langSupport.GetMessages("900685", _cultureName));
                                }
                            }


                            // Only DNP reads anything. IEC and any other protocol fall through,
                            // leaving the objects as they were while the transaction is still
                            // closed below.
                            switch (protocol)
                            {

                                case CMTProtocolEnum.DNP:
                                    ReadDNPPointListFromIED(nso, cds, protocol, cmtObjects);
                                    break;
                                case CMTProtocolEnum.IEC:
                                    break;
                                default:
                                    break;
                            }

                            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                            {
                                // A successful read never commits: outside common mode the
                                // transaction is rolled back, and the facade session is ended only
                                // when the flag is still set.
                                _cmtFacade.RollBackTransaction();
                                Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                                if (_isEndSessionNeeded)
                                {
                                    _cmtFacade.EndSession();
                                }
                                Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);

                            }

                        }
                        else if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                        {
                            _cmtFacade.RollBackTransaction();
                            Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                            if (_isEndSessionNeeded)
                            {
                                _cmtFacade.EndSession();
                            }
                            Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                        }
                    }
                    else
                    {
                        throw new IEDVersionConflictException(_langSupport.GetMessages("800587", _cultureName));
                    }
                }

            }
            catch (CP.Core.Classes.TechKeyMismatchException tvEx)
            {
                // Outside common read/write mode, every catch rolls back and writes the facade's
                // debug message. This tech-key handler ends the facade session only when
                // _isEndSessionNeeded is set and leaves the data helper's sessions alone. The
                // later handlers end the facade session unconditionally and also close all DB
                // sessions for command-supporting IEDs.
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    _cmtFacade.RollBackTransaction();
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                    if (_isEndSessionNeeded)
                    {
                        _cmtFacade.EndSession();
                    }
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);

                }
                Log.Write(tvEx, SeverityLevel.Low, _iedCaption);

                // Each PCMToolMessage is constructed and then discarded; its constructor is the
                // only use made of it. Two messages, an error and a fatal one, are raised for a
                // tech-key mismatch.
                new Utility.Exceptions.PCMToolMessage(tvEx.Message + _langSupport.GetMessages("100102", _cultureName),
                                                      Utility.Logging.Category.Error, "",_iedCaption);
                new Utility.Exceptions.PCMToolMessage(_langSupport.GetMessages("900594", _cultureName),
                                     Utility.Logging.Category.Fatal, "",_iedCaption);
                // A tech-key mismatch reaches the caller as IEDVersionConflictException, carrying
                // only the original message.
                throw new IEDVersionConflictException(tvEx.Message);
            }
            catch (CP.Core.Classes.IEDVersionMismatchException vEx)
            {
                // A version mismatch always ends the facade session. For IEDs that support
                // commands it also ends every data-helper DB session and clears session management
                // on the object. The exception reaches the caller as IEDVersionConflictException.
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    _cmtFacade.RollBackTransaction();
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                    _cmtFacade.EndSession();
                    if (_dataObject.IsIEDCommandSupported)
                    {
                        _dataObject.EndSessionForAllDB();
                        _sharedMethods.ClearSessionManagement(nso);
                    }
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);

                }
                Log.Write(vEx, SeverityLevel.Low, _iedCaption);

                new Utility.Exceptions.PCMToolMessage(vEx.Message, Utility.Logging.Category.Error, "",_iedCaption);
                new Utility.Exceptions.PCMToolMessage(_langSupport.GetMessages("800584", _cultureName)
                    + _langSupport.GetMessages("100102", _cultureName), Utility.Logging.Category.Error, "", _iedCaption);
                throw new IEDVersionConflictException(vEx.Message);
            }
            catch (CP.Core.Classes.IedOfflineException iedOffline)
            {
                // Same cleanup for an offline IED. The exception itself is not logged here; only
                // its message is reported and rethrown as IEDOfflineException.
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    _cmtFacade.RollBackTransaction();
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                    _cmtFacade.EndSession();
                    if (_dataObject.IsIEDCommandSupported)
                    {
                        _dataObject.EndSessionForAllDB();
                        _sharedMethods.ClearSessionManagement(nso);
                    }
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                }


                new Utility.Exceptions.PCMToolMessage(iedOffline.Message + _langSupport.GetMessages("100102", _cultureName),
                                                      Utility.Logging.Category.Fatal, "",_iedCaption);
                throw new IEDOfflineException(iedOffline.Message);
            }
            catch (CP.Core.Classes.CommunicationFailureException comExcep)
            {
                // A communication failure gets the same cleanup and is rethrown as
                // CommunicationExeption, carrying the original message.
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    _cmtFacade.RollBackTransaction();
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                    _cmtFacade.EndSession();
                    if (_dataObject.IsIEDCommandSupported)
                    {
                        _dataObject.EndSessionForAllDB();
                        _sharedMethods.ClearSessionManagement(nso);
                    }
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);

                }
                new Utility.Exceptions.PCMToolMessage(comExcep.Message + _langSupport.GetMessages("100102", _cultureName),
                                                      Utility.Logging.Category.Fatal, "",_iedCaption);
                throw new CommunicationExeption(comExcep.Message);
            }
            catch (CP.Core.Classes.HandshakeFailureException handEx)
            {
                // A handshake failure is cleaned up, logged at debug level under the object's
                // caption, reported, and rethrown unchanged with its original type and stack.
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    _cmtFacade.RollBackTransaction();
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                    _cmtFacade.EndSession();
                    if (_dataObject.IsIEDCommandSupported)
                    {
                        _dataObject.EndSessionForAllDB();
                        _sharedMethods.ClearSessionManagement(nso);
                    }
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);

                }
                Log.Write(handEx.Message, SeverityLevel.Debug, nso.Caption);
                new Utility.Exceptions.PCMToolMessage(handEx.Message + _langSupport.GetMessages("100102", _cultureName),
                                                      Utility.Logging.Category.Error);

                throw;
            }
            catch (Exception except)
            {
                // Any other failure, including the cancel, interface-check and timestamp
                // exceptions thrown above, is cleaned up, logged, reported and rethrown unchanged.
                // This is the only handler that tests the data helper for null, since it also
                // covers failures raised before the helper is rebuilt.
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    _cmtFacade.RollBackTransaction();
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                    _cmtFacade.EndSession();
                    if (_dataObject != null && _dataObject.IsIEDCommandSupported)
                    {
                        _dataObject.EndSessionForAllDB();
                        _sharedMethods.ClearSessionManagement(nso);
                    }
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);

                }

                Log.Write(except.Message + " Reading Protocol Configuration From IED Failed!", SeverityLevel.Low, _iedCaption);
                new Utility.Exceptions.PCMToolMessage(except.Message + _langSupport.GetMessages("100102", _cultureName),
                                                      Utility.Logging.Category.Error, "",_iedCaption);
                throw;
            }
            finally
            {
                // Completion is reported from finally, so listeners get 100/100
                // DataTransmissionComplete after both success and failure. The thread culture is
                // then restored.
                CallTranmissionEvent(100, 100, DataTransmissionStatus.DataTransmissionComplete);
                if (_setCulture != null)
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }

            return cmtObjects;
        }


        /// <summary>
        /// Write the IED Configurations
        /// </summary>
        /// <param name="nso">Selected Object</param>
        /// <param name="protocol">Caption of the Protocol</param>
        /// <param name="objects">Initial object list</param>
        public virtual void WriteProtocolConfigurationToIed(IPCMNavigatorStructureObject nso,
                                                            CMTProtocolEnum protocol, CMTObjects objects)
        {
            try
            {
                // The culture handling matches the read: a named culture is saved and replaced by
                // the invariant culture until the finally block restores it.
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                _cultureName = _langSupport.GetCurrentCulture(nso);
                _iedCaption = nso.Caption;
                // The flag starts set for every write and is cleared only on the
                // command-supporting connection path below.
                _isEndSessionNeeded = true;
                // A cancel flag that is already set aborts before progress is reported or the data
                // helper is rebuilt.
                if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
                {
                    Log.Write("Transaction was rolled back, so writing CMT Points to IED Cancelled", SeverityLevel.Low, _iedCaption);
                    throw new ApplicationException(_langSupport.GetMessages("900686", _cultureName));
                }
                CallTranmissionEvent(5, 10, DataTransmissionStatus.DataTransmissionInProgress);
                _dataObject = _sharedMethods.InitializeDataHelper(nso);
                string ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                // An invalid IP address skips all IED work. Nothing is written, and only the
                // completion event from the finally block is raised.
                if (_dataObject.IsvalidIp(ipAddress))
                {
                    if (_sharedMethods.CheckIEDInterfaces(nso, _dataObject))
                    {
                        // Connection selection follows the same order as the read, including the
                        // two cancel checks before a new session is opened.
                        if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                        {
                            _cmtFacade.Connection = _dataObject.CPDACommonRWObject.Connection;
                        }
                        else
                        {
                            if (_dataObject.IsIEDCommandSupported)
                            {
                                _isEndSessionNeeded = false;
                                if (_dataObject.CPDAAuthorityConnection != null)
                                {
                                    _cmtFacade.Connection = _dataObject.CPDAAuthorityConnection.Connection;
                                }
                                else
                                {
                                    if (_dataObject.VardataDBConnection != null)
                                    {
                                        Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                                        _cmtFacade.Connection = _dataObject.VardataDBConnection;
                                        _cmtFacade.BeginTransaction();
                                        Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                                    }
                                    else
                                    {
                                        if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")) ||
                                         !_dataObject.BeginSessionForVardataDB(_dataObject.DSNMemdbVersion, ipAddress,
                                             _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported, true))
                                        {
                                            Log.Write("Failed to connect to IED", SeverityLevel.Low, _iedCaption);
                                            throw new CommunicationExeption(_langSupport.GetMessages("100014", _cultureName));
                                        }
                                        Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                                        _cmtFacade.Connection = _dataObject.VardataDBConnection;
                                        _cmtFacade.BeginTransaction();
                                        Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                                    }
                                }
                            }
                            else
                            {
                                if (_dataObject.CPDAAuthorityConnection != null)
                                {
                                    _cmtFacade.Connection = _dataObject.CPDAAuthorityConnection.Connection;
                                }
                                else
                                {
                                    if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")) ||
                                        !_cmtFacade.BeginSession(_dataObject.DSNMemdbVersion,
                                                                 ipAddress,
                                                                 _dataObject.Uid, _dataObject.Pwd,
                                                                 _dataObject.IsIEDCommandSupported))
                                    {
                                        Log.Write("Failed to connect to IED", SeverityLevel.Low, _iedCaption);
                                        throw new CommunicationExeption(_langSupport.GetMessages("100014", _cultureName));
                                    }
                                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                                    _cmtFacade.BeginTransaction();
                                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                                }
                            }
                        }
                        // When the version check fails, nothing is written. Outside common mode
                        // the transaction is rolled back and the session ended when the flag
                        // allows it.
                        if (_sharedMethods.CheckIEDVersion(nso,
                                                           _cmtFacade.Connection, _dataObject, false))
                        {
                            CallTranmissionEvent(10, 80, DataTransmissionStatus.DataTransmissionInProgress);
                            var cds = nso.Kernel.GetServiceTool("ConfigurationDataServer") as
                                          IPCMConfigurationDataServer;
                            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                            {
                                // Outside common mode, a write is refused when the IED was
                                // modified after the model's recorded modification time, compared
                                // to the second.
                                if (IsIEDConfigurationChanged(nso, cds.GetRootIEDObject(nso)))
                                {
                                    throw new ConfigurationTimeStampMismatchException(_langSupport.GetMessages("900687", _cultureName));
                                }
                            }
                            // Snapshots of the IED's current signal and master point lists. As the
                            // write reuses keys, the matching rows are removed from these copies,
                            // and whatever is left afterwards is deleted from the IED. When the
                            // IED returns no rows, the tables stay empty with no columns.
                            var iedPointListTable = new DataTable();
                            var iedMasterTable = new DataTable();
                            // GetSignalPointList is called twice here. Copy duplicates the whole
                            // DataTable behind the first returned row, including its structure and
                            // every row it holds, and the copy is independent of the facade's
                            // table.
                            if (_cmtFacade.GetSignalPointList().Length != 0)
                            {
                                iedPointListTable = _cmtFacade.GetSignalPointList()[0].Table.Copy();
                                Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                            }
                            if (_cmtFacade.GetMasterPointList().Length != 0)
                            {
                                iedMasterTable = _cmtFacade.GetMasterPointList()[0].Table.Copy();
                                Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                            }
                            CallTranmissionEvent(50, 60, DataTransmissionStatus.DataSendingInProgress);
                            // Shared across all masters in this write. _pointListSignals maps a
                            // signal's ObjectID string to its point-list key, and _pointListKey is
                            // the next free key, starting at 0. A signal attached to several
                            // masters therefore keeps one key and gets a single signal row.
                            _pointListSignals = new Hashtable();
                            _pointListKey = 0;
                            var masterCollection = objects.CMTMasterObjectCollection;
                            foreach (CMTMasterObject master in masterCollection)
                            {
                                // Each master gets its own list keyed by point-list key.
                                // WriteMasterPointList then writes that master's rows in ascending
                                // key order, whatever the order of the signals.
                                var sortedMasterPointList = new SortedList();
                                var signalCollection = CMTSignalObjectCollection.FromArray((master.Signals));
                                for (int inc = 0; inc < signalCollection.Count; inc++)
                                {
                                    var signal = (CMTSignalObject)signalCollection[inc];
                                    // Signals marked Deleted get no key and no rows. Each one is
                                    // reported as an information message naming the signal and the
                                    // master.
                                    if (signal.SignalStatus != SignalStatus.Deleted)
                                    {
                                        AddProtocolPointList(nso, cds, protocol, master, signal,
                                                             sortedMasterPointList, iedPointListTable);
                                        // A complex signal also writes its child signal. When both
                                        // are new, the child takes the key right after the parent.
                                        // Example: the parent gets key 4 and the child key 5.
                                        if (signal.IsComplexType)
                                        {
                                            var childSignalObject = (CMTSignalObject)signal.ChildCMTSignalObject;
                                            AddProtocolPointList(nso, cds, protocol, master, childSignalObject,
                                                                 sortedMasterPointList, iedPointListTable);
                                        }
                                    }
                                    else
                                    {
                                        new Utility.Exceptions.PCMToolMessage(_langSupport.GetMessages("900690",
                                            _cultureName) + signal.Caption + _langSupport.GetMessages("900691",
                                                _cultureName) + master.Name + _langSupport.GetMessages("900692",
                                                    _cultureName), Utility.Logging.Category.Information, "",_iedCaption);
                                    }
                                }
                                // This master's rows are written before the next master is
                                // processed, and the matching rows are removed from the master
                                // snapshot.
                                WriteMasterPointList(master.Index, sortedMasterPointList,
                                                     iedMasterTable);
                            }
                            // Runs after every master, so only IED rows whose keys were never
                            // rewritten in this pass are deleted. Its boolean result is not used
                            // here.
                            DeleteExtraRowsFromIED(iedPointListTable, iedMasterTable);
                            CallTranmissionEvent(80, 90, DataTransmissionStatus.DataSendingInProgress);
                            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                            {
                                // Changes are committed only outside common read/write mode,
                                // followed by an optional session end and an interaction timestamp
                                // update. In common mode nothing is committed or ended by this
                                // method.
                                _cmtFacade.CommitTransaction();
                                Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                                if (_isEndSessionNeeded)
                                {
                                    _cmtFacade.EndSession();
                                }
                                Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                                _sharedMethods.UpdateIEDInteractionTimeStamp(nso, _dataObject.IsIEDCommandSupported,
                                                                             _dataObject.DefaultUid, "900905");
                            }
                        }
                        else if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                        {
                            // A failed version check outside common mode rolls back without
                            // writing, ending the session only when the flag allows it.
                            _cmtFacade.RollBackTransaction();
                            Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                            if (_isEndSessionNeeded)
                            {
                                _cmtFacade.EndSession();
                            }
                            Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                        }
                    }
                    else
                    {
                        throw new IEDVersionConflictException(_langSupport.GetMessages("800587", _cultureName));
                    }
                }
            }
            catch (CP.Core.Classes.TechKeyMismatchException tvEx)
            {
                // Write-side tech-key handler: it rolls back, ends the facade session only when
                // the flag allows it, reports with the write-specific suffix 100103, and rethrows
                // as IEDVersionConflictException.
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    _cmtFacade.RollBackTransaction();
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                    if (_isEndSessionNeeded)
                    {
                        _cmtFacade.EndSession();
                    }
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);

                }
                Log.Write(tvEx, SeverityLevel.Low, _iedCaption);


                new Utility.Exceptions.PCMToolMessage(tvEx.Message + _langSupport.GetMessages("100103", _cultureName),
                                                      Utility.Logging.Category.Error, "",_iedCaption);
                new Utility.Exceptions.PCMToolMessage(_langSupport.GetMessages("900594", _cultureName),
                                      Utility.Logging.Category.Fatal, "",_iedCaption);
                throw new IEDVersionConflictException(tvEx.Message);
            }

            catch (CP.Core.Classes.IEDVersionMismatchException vEx)
            {
                // A version mismatch during the write always ends the facade session and, for
                // command-supporting IEDs, all DB sessions before it is rethrown as
                // IEDVersionConflictException.
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    _cmtFacade.RollBackTransaction();
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                    _cmtFacade.EndSession();
                    if (_dataObject.IsIEDCommandSupported)
                    {
                        _dataObject.EndSessionForAllDB();
                        _sharedMethods.ClearSessionManagement(nso);
                    }
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                }

                Log.Write(vEx, SeverityLevel.Low, _iedCaption);

                new Utility.Exceptions.PCMToolMessage(vEx.Message, Utility.Logging.Category.Error, "",_iedCaption);
                new Utility.Exceptions.PCMToolMessage(_langSupport.GetMessages("800584", _cultureName)
                    + _langSupport.GetMessages("100103", _cultureName), Utility.Logging.Category.Error, "", _iedCaption);
                throw new IEDVersionConflictException(vEx.Message);
            }
            catch (CP.Core.Classes.IedOfflineException iedOffline)
            {
                // An offline IED during the write is cleaned up, reported as fatal and rethrown as
                // IEDOfflineException with the original message.
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    _cmtFacade.RollBackTransaction();
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                    _cmtFacade.EndSession();
                    if (_dataObject.IsIEDCommandSupported)
                    {
                        _dataObject.EndSessionForAllDB();
                        _sharedMethods.ClearSessionManagement(nso);
                    }
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                }

                new Utility.Exceptions.PCMToolMessage(iedOffline.Message + _langSupport.GetMessages("100103", _cultureName),
                                                      Utility.Logging.Category.Fatal, "",_iedCaption);
                throw new IEDOfflineException(iedOffline.Message);
            }
            catch (CP.Core.Classes.CommunicationFailureException comExcep)
            {
                // A communication failure during the write is cleaned up, reported as fatal and
                // rethrown as CommunicationExeption.
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    _cmtFacade.RollBackTransaction();
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                    _cmtFacade.EndSession();
                    if (_dataObject.IsIEDCommandSupported)
                    {
                        _dataObject.EndSessionForAllDB();
                        _sharedMethods.ClearSessionManagement(nso);
                    }
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);

                }
                new Utility.Exceptions.PCMToolMessage(comExcep.Message + _langSupport.GetMessages("100103", _cultureName),
                                                      Utility.Logging.Category.Fatal, "",_iedCaption);
                throw new CommunicationExeption(comExcep.Message);
            }
            catch (CP.Core.Classes.MultiTransFailureException mTransFail)
            {
                // Handled only on the write side: a multi-transaction failure is cleaned up,
                // reported twice, and rethrown as IEDNotConfiguredException whose message adds a
                // localized line after a newline.
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    _cmtFacade.RollBackTransaction();
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                    _cmtFacade.EndSession();
                    if (_dataObject.IsIEDCommandSupported)
                    {
                        _dataObject.EndSessionForAllDB();
                        _sharedMethods.ClearSessionManagement(nso);
                    }
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);

                }
                new Utility.Exceptions.PCMToolMessage(mTransFail.Message, Utility.Logging.Category.Error, "",_iedCaption);
                new Utility.Exceptions.PCMToolMessage(_langSupport.GetMessages("900565", _cultureName)
                    + _langSupport.GetMessages("100103", _cultureName), Utility.Logging.Category.Error, "", _iedCaption);
                throw new IEDNotConfiguredException(mTransFail.Message +
                                                    "\n" + _langSupport.GetMessages("900565", _cultureName));
            }
            catch (CP.Core.Classes.HandshakeFailureException handEx)
            {
                // A handshake failure during the write is cleaned up, logged at debug level,
                // reported and rethrown unchanged.
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    _cmtFacade.RollBackTransaction();
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                    _cmtFacade.EndSession();
                    if (_dataObject.IsIEDCommandSupported)
                    {
                        _dataObject.EndSessionForAllDB();
                        _sharedMethods.ClearSessionManagement(nso);
                    }
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);

                }
                Log.Write(handEx.Message, SeverityLevel.Debug, nso.Caption);
                new Utility.Exceptions.PCMToolMessage(handEx.Message, Utility.Logging.Category.Error, "",_iedCaption);
                throw;
            }
            catch (Exception except)
            {
                // Any other write failure is cleaned up, logged with the full exception text,
                // reported and rethrown unchanged. As in the read, only this handler tests the
                // data helper for null.
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    _cmtFacade.RollBackTransaction();
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                    _cmtFacade.EndSession();
                    if (_dataObject != null && _dataObject.IsIEDCommandSupported)
                    {
                        _dataObject.EndSessionForAllDB();
                        _sharedMethods.ClearSessionManagement(nso);
                    }
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);

                }

                Log.Write(except + " Writing Protocol Configuration To IED Failed!", SeverityLevel.Low, _iedCaption);
                new Utility.Exceptions.PCMToolMessage(except.Message + _langSupport.GetMessages("100103", _cultureName),
                                                      Utility.Logging.Category.Error, "",_iedCaption);
                throw;
            }
            finally
            {
                // Completion and culture restoration run after both success and failure, exactly
                // as in the read.
                CallTranmissionEvent(100, 100, DataTransmissionStatus.DataTransmissionComplete);
                if (_setCulture != null)
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
        }




        /// <summary>
        /// To Read DNP point list  information from IED.
        /// </summary>
        /// <param name="nso">Parent NSO of IED Object </param>
        /// <param name="cds">Config Data Server</param>
        /// <param name="protocolEnum">protocol Type</param>
        /// <param name="cmtReadObjects">Objects to be filled with the values read from the IED</param>
        private void ReadDNPPointListFromIED(IPCMNavigatorStructureObject nso,
                                             IPCMConfigurationDataServer cds,
                                             CMTProtocolEnum protocolEnum, CMTObjects cmtReadObjects)
        {
            try
            {
                DataRow[] dnpSignalRows = null;
                SortedList sortedObjTypeProperties = null;

                // Indexes the IED signal rows by SignalKey; when keys repeat, the first row wins.
                // Each entry keeps the point type and the OID string used to find the model
                // signal.
                var iedPointListData = new Hashtable();
                dnpSignalRows = _cmtFacade.GetSignalPointList();
                // A null result from the facade skips the whole read, including the timestamp
                // update at the end.
                if (dnpSignalRows != null)
                {
                    foreach (DataRow dnpSignalRow in dnpSignalRows)
                    {
                        var pointData = new PointListTable
                        {
                            PointKey = Convert.ToInt32(dnpSignalRow["SignalKey"]),
                            PointType = Convert.ToInt32(dnpSignalRow["PointType"]),
                            ObjAttribOID = dnpSignalRow["ObjAttrOid"].ToString()
                        };
                        if (!iedPointListData.ContainsKey(pointData.PointKey))
                            iedPointListData.Add(pointData.PointKey, pointData);
                    }
                    foreach (CMTMasterObject master in cmtReadObjects.CMTMasterObjectCollection)
                    {
                        var cmtSignalObjects = CMTSignalObjectCollection.FromArray((master.Signals));
                        var readSignalIds = new List<Guid>();
                        // Counts this master's IED rows that led to a signal, as the master's
                        // point count. Rows skipped for a missing model object are not counted.
                        // The count is compared with the master's signal count after all rows are
                        // processed.
                        int localMasterPointListKey = 0;
                        var masterPointRows = _cmtFacade.GetMasterPointList(master.Index);

                        foreach (DataRow masterPointRow in masterPointRows)
                        {
                            int localPointListKey = 0;
                            var masterPoints = new Hashtable();
                            // Every column except MasterId and OidToHandleRowId becomes a property
                            // name with its value as text. PointListKey is taken out instead, to
                            // link the row to its signal row.
                            foreach (DataColumn column in masterPointRow.Table.Columns)
                            {
                                if (column.Caption == "MasterId" || column.Caption == "OidToHandleRowId")
                                    continue;
                                if (column.Caption == "PointListKey")
                                {
                                    localPointListKey = Convert.ToInt32(masterPointRow[column.Caption]);
                                    continue;
                                }
                                if (!masterPoints.ContainsKey(column.Caption))
                                    masterPoints.Add(column.Caption, masterPointRow[column].ToString());
                            }
                            var iedPointData = new PointListTable();
                            var iedSignalId = Guid.Empty;
                            // An unknown key leaves the signal ID empty and the point data at its
                            // defaults: type 0 and a null OID.
                            if (iedPointListData.ContainsKey(localPointListKey))
                            {
                                iedPointData = (PointListTable)iedPointListData[localPointListKey];
                                iedSignalId = GetSignalIDFromOID(nso, cds, iedPointData.ObjAttribOID);
                            }
                            // The row belongs to a signal already on this master. It is recorded
                            // as read, and its properties are overwritten with the IED values.
                            if (cmtSignalObjects.Contains(iedSignalId))
                            {
                                readSignalIds.Add(iedSignalId);
                                var cmtSignalObject = (CMTSignalObject)cmtSignalObjects[iedSignalId];
                                foreach (string key in masterPoints.Keys)
                                {
                                    try
                                    {
                                        // The IED column PointIndex is stored as the property
                                        // Index, and every other column under its own name. A
                                        // failure on one property is swallowed, so an unknown
                                        // column does not stop the rest of the row.
                                        if (key == "PointIndex")
                                        {
                                            cmtSignalObject.SetPropertyValue(master, "Index",
                                                                             masterPoints[key],
                                                                             PropertyValueSource.FromIED);
                                        }
                                        else
                                        {
                                            cmtSignalObject.SetPropertyValue(master, key,
                                                                             masterPoints[key],
                                                                             PropertyValueSource.FromIED);
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                            else
                            {
                                // The object type descriptions are loaded lazily, at most once per
                                // read, and only when an IED row is not already on the master.
                                if (sortedObjTypeProperties == null)
                                {
                                    sortedObjTypeProperties = GetObjectTypeValues(nso, protocolEnum);
                                }
                                var strObjectType = string.Empty;
                                if (sortedObjTypeProperties.ContainsKey(iedPointData.PointType.ToString()))
                                {
                                    strObjectType =
                                        sortedObjTypeProperties.GetByIndex(
                                            sortedObjTypeProperties.IndexOfKey(iedPointData.PointType.ToString()))
                                                               .ToString();
                                }

                                CMTSignalObject cmtSignalObject;
                                // A signal that the model knows but this master lacks is marked
                                // AddedFromIED and attached. When the model has no signal for the
                                // OID, the row is logged and skipped.
                                if (cmtReadObjects.CMTSignalObjectCollection.Contains(iedSignalId))
                                {
                                    cmtSignalObject = cmtReadObjects.CMTSignalObjectCollection[iedSignalId] as CMTSignalObject;
                                    cmtSignalObject.SignalStatus = SignalStatus.AddedFromIED;
                                }
                                else
                                {
                                    Log.Write("Corresponding Signal\\Channel for OID (" + iedPointData.ObjAttribOID + ") is not available in CDS", SeverityLevel.Debug, this._iedCaption);
                                    if (!this._isDelPointPresent)
                                    {
                                        this._isDelPointPresent = true;
                                        new Utility.Exceptions.PCMToolMessage(_langSupport.GetMessages("900688", this._cultureName), Utility.Logging.Category.Information, "", this._iedCaption);
                                        new Utility.Exceptions.PCMToolMessage(_langSupport.GetMessages("900689", this._cultureName), Utility.Logging.Category.Fatal, "", this._iedCaption);
                                    }
                                    continue;
                                }

                                // The signal is attached before its properties are set. It is not
                                // in this master's starting snapshot, so the removal step below
                                // leaves it attached.
                                master.TryAddSignal(cmtSignalObject);
                                foreach (string key in masterPoints.Keys)
                                {
                                    try
                                    {
                                        if (key == "PointIndex")
                                        {
                                            cmtSignalObject.SetPropertyValue(master, "Index", masterPoints[key],
                                                                             PropertyValueSource.FromIED);
                                        }
                                        else
                                        {
                                            cmtSignalObject.SetPropertyValue(master, key, masterPoints[key],
                                                                             PropertyValueSource.FromIED);
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                            localMasterPointListKey++;
                        }
                        // When the counted rows differ from the master's current signal count,
                        // every signal from the starting snapshot that no IED row matched is
                        // detached. Example: the master had A, B and C, and the IED rows match A
                        // and a new D. The count is 2 against 4 signals, so B and C are removed.
                        if (master.Signals.Length != localMasterPointListKey)
                        {
                            foreach (CMTSignalObject cmtSignalObject in cmtSignalObjects)
                            {
                                if (!readSignalIds.Contains(cmtSignalObject.ObjectID))
                                {
                                    master.RemoveSignal(cmtSignalObject);
                                }
                            }
                        }
                    }
                    Log.Write("Reading the Pointlist Configuration from IED is successful.", SeverityLevel.Debug, _iedCaption);
                    // Outside common mode a successful read records the IED interaction timestamp
                    // with message code 900904.
                    if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                    {
                        _sharedMethods.UpdateIEDInteractionTimeStamp(nso, _dataObject.IsIEDCommandSupported,
                                                                     _dataObject.DefaultUid, "900904");
                    }

                }
            }
            catch (Exception excep)
            {
                // Any failure is logged and rethrown as ApplicationException carrying only the
                // message.
                Log.Write(excep, SeverityLevel.Low, _iedCaption);
                throw new ApplicationException(excep.Message);
            }
        }

        /// <summary>
        /// To Add Protocol Information in the table to be presented to the PCM 
        /// </summary>
        /// <param name="signalObject">Signal Object</param>
        /// <param name="masterObject">Master Object</param>
        /// <param name="nso">NSO of IED Object</param>
        /// <param name="cds">CDS Data Server</param>
        /// <param name="enumProto">PProtocol</param>
        /// <param name="sortedMasterPointList">Point list of the master, sorted by point list key</param>
        /// <param name="iedPointListTable">Table of point list information read from IED</param>
        private void AddProtocolPointList(IPCMNavigatorStructureObject nso,
                                          IPCMConfigurationDataServer cds,
                                          CMTProtocolEnum enumProto, CMTMasterObject masterObject, CMTSignalObject signalObject, SortedList sortedMasterPointList, DataTable iedPointListTable)
        {
            // Parameters are gathered first because they are stored in the master list whether or
            // not the signal already has a key.
            var protocolParams = GetObjectTypeProperties(signalObject, masterObject);
            // A signal already numbered for another master reuses its key. No second signal row is
            // written; only this master's list gets an entry.
            if (_pointListSignals.ContainsKey(signalObject.ObjectID.ToString()))
            {
                int pointIndex = Convert.ToInt32(_pointListSignals[signalObject.ObjectID.ToString()]);
                if (!sortedMasterPointList.ContainsKey(pointIndex))
                {
                    sortedMasterPointList.Add(pointIndex, protocolParams);
                }
            }
            else
            {
                switch (enumProto)
                {
                    case CMTProtocolEnum.DNP:
                        // If the signal's protocol properties have no "Object" entry, the point is
                        // written with point type 0.
                        var pointType = 0;
                        // Convert.ToInt32 also accepts numeric text, so an Object value of "2"
                        // gives point type 2.
                        if (protocolParams.ContainsKey("Object"))
                        {
                            pointType = Convert.ToInt32(protocolParams["Object"]);
                        }
                        // An empty OID is only logged. The signal row is still written with that
                        // empty OID.
                        var objAttrOid = GetFullOID(nso, cds, signalObject.ObjectID);
                        if (string.IsNullOrEmpty(objAttrOid))
                        {
                            Log.Write("Unable to create ObjAttrOid for " + signalObject.Caption, SeverityLevel.Debug, this._iedCaption);
                        }
                        _cmtFacade.AddSignalPointList(_pointListKey, pointType, objAttrOid);
                        Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                        // The snapshot row with the same SignalKey is removed so that
                        // DeleteExtraRowsFromIED keeps it. The filter compares SignalKey with the
                        // key as quoted text. Errors during this lookup are swallowed.
                        if (iedPointListTable.Rows.Count != 0)
                        {
                            try
                            {
                                DataRow[] pointRows = null;
                                pointRows = iedPointListTable.Select("SignalKey='" + _pointListKey + "'");
                                if (pointRows.Length != 0)
                                {
                                    iedPointListTable.Rows[iedPointListTable.Rows.IndexOf(pointRows[0])].Delete();
                                    iedPointListTable.AcceptChanges();
                                }
                            }
                            catch (Exception)
                            {

                            }
                        }
                        break;
                    case CMTProtocolEnum.IEC:
                        break;
                    default:
                        break;
                }
                // The key is recorded and incremented even for IEC or other protocols, which write
                // no signal row but still get a master-list entry.
                if (!sortedMasterPointList.ContainsKey(_pointListKey))
                {
                    sortedMasterPointList.Add(_pointListKey, protocolParams);
                }
                _pointListSignals.Add(signalObject.ObjectID.ToString(), _pointListKey);
                _pointListKey++;
            }
        }

        /// <summary>
        /// To write protocol information to table to be sorted to file
        /// </summary>
        /// <param name="masterIndex">IED Master Index</param>
        /// <param name="masterPointList">Protocol Information</param>
        /// <param name="iedMasterListTable">Table of Master information read from IED</param>
        private void WriteMasterPointList(int masterIndex,
                                          SortedList masterPointList, DataTable iedMasterListTable)
        {
            // SortedList gives the keys in ascending order. Each point's parameter table is
            // written as one master row, and the snapshot row with the same MasterId and
            // PointListKey is removed so it survives the final deletion. Unlike the signal-row
            // lookup, a failure here is logged and rethrown.
            foreach (int key in masterPointList.Keys)
            {
                var localPointCfgList = (Hashtable)masterPointList[key];
                _cmtFacade.AddMasterPointList(masterIndex, key, localPointCfgList);
                Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                if (iedMasterListTable.Rows.Count != 0)
                {
                    try
                    {
                        DataRow[] masterRows = iedMasterListTable.Select("MasterId='" + masterIndex + "' AND PointListKey='" +
                                                    key + "'");
                        if (masterRows.Length != 0)
                        {
                            iedMasterListTable.Rows[iedMasterListTable.Rows.IndexOf(masterRows[0])].Delete();
                            iedMasterListTable.AcceptChanges();
                        }
                    }
                    catch (Exception excep)
                    {
                        Log.Write(excep, SeverityLevel.Low, _iedCaption);
                        throw new ApplicationException(excep.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the name/value table of protocol properties exported by the signal's object type
        /// for one master. The property names come from the last export name's list. A property is
        /// included only if the signal has it as an ObjectTypePropertyDescriptor, and a null tool
        /// value is stored as 0. Object types that are not ISclExports give an empty table.
        /// </summary>
        private Hashtable GetObjectTypeProperties(CMTSignalObject signalObject,
                                                  CMTMasterObject masterObject)
        {
            var objectType = signalObject.CMTObjectType;
            ObjectTypeFactory.ISclExports exports = null;
            string[] exportNames = null;
            string[] exportedPropertyName = null;
            var protocolProps = new Hashtable();
            if (objectType is ObjectTypeFactory.ISclExports)
            {
                exports = objectType as ObjectTypeFactory.ISclExports;
                exportNames = exports.GetExportNames();
                if (exportNames.Length != 0)
                {
                    foreach (string exportName in exportNames)
                    {
                        exportedPropertyName = exports.GetExportedPropertyNames(exportName);
                    }
                }
                foreach (string property in exportedPropertyName)
                {
                    object value = null;
                    var protocolProperties = signalObject.GetProtocolProperties();

                    // For inherited signals, some properties defined in the CSD file may not be available;
                    // Therefore checking whether property exists or not
                    var propDescriptor = protocolProperties[property];
                    if (propDescriptor != null)
                    {
                        var propertyDescriptor = propDescriptor as ObjectTypePropertyDescriptor;
                        if (null == propertyDescriptor)
                        {
                            // only include ObjectType properties
                            continue;
                        }

                        value = signalObject.GetPropertyValue(masterObject, property, PropertyValueSource.FromTool);

                        if (null == value)
                        {
                            value = 0;
                        }
                        protocolProps.Add(property, value);
                    }
                }
            }
            return protocolProps;
        }

        /// <summary>
        /// To remove extra protocol information from the IED which does not exist in 
        /// IED Configuration
        /// </summary>
        /// <param name="iedPointListTable">Table of point list information read from IED</param>
        /// <param name="iedMasterListTable">Table of Master information read from IED</param>
        /// <returns>Flag to indicate successful write operation</returns>
        private bool DeleteExtraRowsFromIED(DataTable iedPointListTable,
                                                   DataTable iedMasterListTable)
        {
            // Deletes every leftover signal row, then every leftover master row, stopping a stage
            // at the first facade call that returns false. Master rows are deleted only if all
            // signal deletions succeeded or there were none. An empty master table sets the result
            // to true even after a signal deletion failed.
            bool result = false;
            try
            {
                foreach (DataRow pointRow in iedPointListTable.Rows)
                {
                    result = _cmtFacade.DeleteSignalPointList(new[] { pointRow["SignalKey"] });
                    Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                    if (!result)
                    {
                        break;
                    }
                }
                if (iedPointListTable.Rows.Count == 0)
                {
                    result = true;
                }
                if (result)
                {
                    foreach (DataRow masterRow in iedMasterListTable.Rows)
                    {
                        result = _cmtFacade.DeleteMasterPointList(new[] { masterRow["MasterId"], masterRow["PointListKey"] });
                        Log.Write(_cmtFacade.DebugMessage, SeverityLevel.Debug, _iedCaption);
                        if (!result)
                        {
                            break;
                        }
                    }
                }
                if (iedMasterListTable.Rows.Count == 0)
                {
                    result = true;
                }
            }
            catch (Exception excep)
            {
                Log.Write(excep, SeverityLevel.Low, _iedCaption);
                throw new ApplicationException(excep.Message);
            }
            return result;
        }

        /// <summary>
        /// To Get APPID from CDS for a Given Signal GUID
        /// </summary>
        /// <param name="nso">NSO of the IED</param>
        /// <param name="cds">CDS Data Server</param>
        /// <param name="signalGuid">Signal GUID</param>
        /// <returns>APP ID for the signal</returns>
        private string GetFullOID(IPCMNavigatorStructureObject nso, IPCMConfigurationDataServer cds,
                                  Guid signalGuid)
        {
            // Builds "APPID.functionOID.instance.signalOID" for a signal, or
            // "APPID.cardOID.slot.channelOID" for a channel. GetSignalIDFromOID splits this same
            // shape on dots. The result is empty when the GUID is neither a signal nor a channel.
            string fullOID = string.Empty;
            string instancesNumber = string.Empty;
            var signal = cds.LookupCDSObject(nso, signalGuid) as ISignal;
            try
            {
                if (signal != null)
                {
                    ISignalType signalType = signal.GetTypeDescriptor();
                    IFunctionBlock fBlkType = signal.FBlock;
                    CP.TypeData.Classes.FunctionBlock fBlockType =
                        (CP.TypeData.Classes.FunctionBlock)_dataObject.LookUpFunctionBlockTypeFromTypeData
                            (fBlkType.GetTypeDescriptor().TypeObjectId);
                    var signalOID = string.Empty;
                    // Among the function block type's signals with the same direction, a
                    // CMTAttrOID on the matching type takes precedence over SignalObjOid. If no
                    // descriptor matches, the signal part of the OID stays empty.
                    foreach (var signals in fBlockType.GetSignalTypeDescriptors(signalType.Direction))
                    {
                        var sig = (CP.TypeData.Classes.Signal)signals;
                        if (sig.TypeObjectId.Equals(signalType.TypeObjectId))
                        {
                            if (!string.IsNullOrEmpty(sig.CMTAttrOID))
                            {
                                signalOID = sig.CMTAttrOID;
                            }
                            else
                            {
                                signalOID = sig.SignalObjOid;
                            }
                            break;
                        }
                    }
                    // The APPID comes from the function block task's cycle time and its instance
                    // number, passed as a function block and not as a hardware module.
                    var strApp = GetAPPID(fBlkType.POU.Task.CycleTimeMs, fBlkType.InstanceNumber, fBlkType.GetTypeDescriptor().TypeObjectId, false);
                    // The IED instance-number map can replace the model's instance number. The
                    // lookup key is APPID, type name and instance joined by dots: for APPID A,
                    // type F and instance 2 the key is A.F.2.
                    if (_dataObject.GetIEDInstanceNumber.Contains(strApp + "." + fBlkType.GetTypeDescriptor().Name +
                                "." + fBlkType.InstanceNumber))
                    {
                        instancesNumber = _dataObject.GetIEDInstanceNumber[strApp + "." + fBlkType.GetTypeDescriptor().Name +
                                "." + fBlkType.InstanceNumber].ToString();
                    }
                    else
                    {
                        instancesNumber = fBlkType.InstanceNumber.ToString();
                    }
                    var strFullAddress = new System.Text.StringBuilder(strApp);
                    strFullAddress.Append(".").Append(fBlockType.FuncOID).Append(".")
                    .Append(instancesNumber).Append(".").Append(signalOID);
                    fullOID = strFullAddress.ToString();
                }
                else
                {
                    // Channels use the same precedence, CMTAttrOID before AttribOID, and the card
                    // OID comes from the matching channel type's associated function OID.
                    var channel = cds.LookupCDSObject(nso, signalGuid) as IChannel;
                    if (channel != null)
                    {
                        IChannelType chType = channel.GetTypeDescriptor();
                        IHardwareModule hwModule = channel.HWModule;
                        CP.TypeData.Classes.HardwareModule hwModuleType =
                            (CP.TypeData.Classes.HardwareModule)_dataObject.LookUpHardwareBlockTypeFromTypeData
                                (hwModule.GetTypeDescriptor().TypeObjectId);
                        string channelOID = string.Empty;
                        string cardOID = string.Empty;
                        foreach (var channels in hwModuleType.ChannelTypeDescriptors)
                        {
                            var sig = (CP.TypeData.Classes.Channel)channels;
                            if (chType.TypeObjectId.Equals(sig.TypeObjectId))
                            {
                                if (!string.IsNullOrEmpty(sig.CMTAttrOID))
                                {
                                    channelOID = sig.CMTAttrOID;
                                }
                                else
                                {
                                    channelOID = sig.AttribOID;
                                }
                                cardOID = sig.AssociatedFuncOID;
                                break;
                            }
                        }
                        // A hardware module's APPID comes only from the cycle-time lookup, and the
                        // module's slot identifier serves as its instance in the OID.
                        double cycleTime = GetCycleTimeFromHwModule(hwModule, hwModuleType);
                        var strApp = GetAPPID(cycleTime, hwModule.SlotIdentifier, hwModule.GetTypeDescriptor().TypeObjectId, true);
                        var strFullAddress = new System.Text.StringBuilder(strApp);
                        strFullAddress.Append(".").Append(cardOID).Append(".")
                        .Append(hwModule.SlotIdentifier).Append(".").Append(channelOID);
                        fullOID = strFullAddress.ToString();
                    }
                    else
                    {
                        Log.Write("CDS does not have any Signal/Channel Object having TypeID = " + signalGuid.ToString(), SeverityLevel.Debug, _iedCaption);
                    }
                }
            }
            catch (Exception excep)
            {
                Log.Write(excep, SeverityLevel.Low, _iedCaption);
                // Any failure is logged and rethrown as SignalNotFoundException for the requested
                // GUID.
                throw new SignalNotFoundException(signalGuid);
            }
            return fullOID;
        }

        /// <summary>
        /// Get Signal ID From a Given OID String
        /// </summary>
        /// <param name="cds">CDS Data Server</param>
        /// <param name="signalOID">Signal OID</param>
        /// <param name="nso">NSO of IED Object</param>
        /// <returns>Signal GUID</returns>
        private Guid GetSignalIDFromOID(IPCMNavigatorStructureObject nso,
                                        IPCMConfigurationDataServer cds, string signalOID)
        {
            int instanceNo = 0;
            CP.TypeData.Classes.FunctionBlock fBlockTypeInfo = null;
            var signalId = Guid.Empty;
            var fnTypes = new List<string>();
            try
            {
                // Reverses GetFullOID. Part 0 is the APPID, part 1 the function or card OID, part
                // 2 the instance or slot, and parts 3 onward, rejoined with dots, the signal or
                // channel OID. Example: A.F.2.x.y gives APPID A, OID F, instance 2 and signal OID
                // x.y. Fewer than three parts throw and are rethrown as ApplicationException.
                string[] strSignalOIDParts = signalOID.Split('.');
                double cycleTime = _dataObject.LookUpCycleTime(strSignalOIDParts[0].ToString());
                // Candidate type names come from the function OID, the cycle time found for the
                // APPID, and the instance number. They are tried in order until a signal or
                // channel is found.
                string[] fnNames = _dataObject.LookUpFunName(strSignalOIDParts[1].ToString(), cycleTime,(Convert.ToInt32(strSignalOIDParts[2].ToString())));

                foreach (string name in fnNames)
                {
                    fnTypes.Add(name);
                }


                foreach (string fnType in fnTypes)
                {
                    // Each candidate is tried first as a function block type. When that lookup
                    // returns null, it is tried as a hardware module type.
                    fBlockTypeInfo = (CP.TypeData.Classes.FunctionBlock)_dataObject.LookUpFunctionBlockTypeFromTypeData(fnType);

                    if (fBlockTypeInfo != null)
                    {
                        // When the PCM instance map holds the first three OID parts, the third
                        // dot-separated part of the mapped value replaces the instance number
                        // taken from the OID.
                        if (_dataObject.GetPCMInstanceNumber.Contains(strSignalOIDParts[0].ToString() + "."
                            + strSignalOIDParts[1].ToString() + "." + strSignalOIDParts[2].ToString()))
                            instanceNo =
                                Convert.ToInt32(
                                    _dataObject.GetPCMInstanceNumber[strSignalOIDParts[0].ToString() + "."
                                        + strSignalOIDParts[1].ToString() + "." + strSignalOIDParts[2].ToString()].
                                        ToString().Split('.')[2]);
                        else
                            instanceNo = Convert.ToInt32(strSignalOIDParts[2].ToString());
                        Guid typeGuid = fBlockTypeInfo.TypeObjectId;
                        ISignalType[] signalTypeInfo = fBlockTypeInfo.SignalTypeDescriptors;
                        string strSignalOID = string.Empty;
                        for (int i = 3; i < strSignalOIDParts.Length; i++)
                            strSignalOID = strSignalOID + strSignalOIDParts[i].ToString() + ".";
                        strSignalOID = strSignalOID.TrimEnd('.');

                        CP.TypeData.Classes.Signal toSearchForSignalType = null;
                        foreach (ISignalType signal in signalTypeInfo)
                        {
                            var convSigType = (CP.TypeData.Classes.Signal)signal;

                            // Two passes: first descriptors whose CMTAttrOID equals the signal
                            // OID, then descriptors without a CMTAttrOID whose SignalObjOid equals
                            // it, both ignoring case.
                            if (!string.IsNullOrEmpty(convSigType.CMTAttrOID))
                            {
                                if (convSigType.CMTAttrOID.Equals(strSignalOID, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    toSearchForSignalType = convSigType;
                                    break;
                                }
                            }
                        }
                        if (toSearchForSignalType == null)
                        {
                            foreach (ISignalType signal in signalTypeInfo)
                            {
                                var convSigType = (CP.TypeData.Classes.Signal)signal;
                                if (string.IsNullOrEmpty(convSigType.CMTAttrOID))
                                {
                                    if (convSigType.SignalObjOid.Equals(strSignalOID, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        toSearchForSignalType = convSigType;
                                        break;
                                    }
                                }
                            }
                        }

                        if (toSearchForSignalType != null)
                        {
                            // Searches the model's function blocks of this type for the matching
                            // instance number and takes the signal of the found type and
                            // direction. The first match ends every loop.
                            IFunctionBlock[] fBlcokTypes = cds.LookupFunctionBlocksOfType(nso,
                                                                                          fBlockTypeInfo);
                            if (fBlcokTypes != null)
                            {
                                foreach (IFunctionBlock fBlockType in fBlcokTypes)
                                {
                                    if (fBlockType.InstanceNumber == instanceNo)
                                    {
                                        foreach (
                                            ISignal signal in
                                                fBlockType.GetSignals(toSearchForSignalType.Direction))
                                        {
                                            if (toSearchForSignalType.TypeObjectId ==
                                                signal.GetTypeDescriptor().TypeObjectId)
                                            {
                                                signalId = signal.ObjectId;
                                                break;
                                            }
                                        }
                                        if (signalId != Guid.Empty)
                                        {
                                            break;
                                        }
                                    }
                                }
                                if (signalId != Guid.Empty)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // On the hardware path the third part is always the slot number, and a
                        // channel type must also match the card OID from part 1.
                        instanceNo = Convert.ToInt32(strSignalOIDParts[2].ToString());
                        CP.TypeData.Classes.HardwareModule hwModuleTypeInfo =
                            (CP.TypeData.Classes.HardwareModule)_dataObject.LookUpHardwareBlockTypeFromTypeData(fnType);
                        Guid typeGuid = hwModuleTypeInfo.TypeObjectId;
                        string strSignalOID = string.Empty;
                        for (int i = 3; i < strSignalOIDParts.Length; i++)
                            strSignalOID = strSignalOID + strSignalOIDParts[i].ToString() + ".";
                        strSignalOID = strSignalOID.TrimEnd('.');
                        CP.TypeData.Classes.Channel toSearchForChannelType = null;
                        foreach (IChannelType channel in hwModuleTypeInfo.ChannelTypeDescriptors)
                        {
                            var convChType = (CP.TypeData.Classes.Channel)channel;
                            if (!string.IsNullOrEmpty(convChType.CMTAttrOID))
                            {
                                if (convChType.CMTAttrOID.Equals(strSignalOID, StringComparison.InvariantCultureIgnoreCase)
                                    && convChType.AssociatedFuncOID.Equals(strSignalOIDParts[1], StringComparison.InvariantCultureIgnoreCase))
                                {
                                    toSearchForChannelType = convChType;
                                    break;
                                }
                            }
                        }
                        if (toSearchForChannelType == null)
                        {
                            foreach (IChannelType channel in hwModuleTypeInfo.ChannelTypeDescriptors)
                            {
                                var convChType = (CP.TypeData.Classes.Channel)channel;
                                if (string.IsNullOrEmpty(convChType.CMTAttrOID))
                                {
                                    if (convChType.AttribOID.Equals(strSignalOID, StringComparison.InvariantCultureIgnoreCase) &&
                                                convChType.AssociatedFuncOID.Equals(strSignalOIDParts[1], StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        toSearchForChannelType = convChType;
                                        break;
                                    }
                                }
                            }
                        }
                        if (toSearchForChannelType != null)
                        {
                            // The card is found by type name, ignoring case, and by slot
                            // identifier in the root IED's housing. A missing housing leaves the
                            // ID empty.
                            IHousing housing = cds.GetRootIEDObject(nso).Housing;
                            if (housing != null)
                            {
                                foreach (var card in housing.HardwareModules)
                                {
                                    if (card.GetTypeDescriptor().Name.Equals(hwModuleTypeInfo.Name, StringComparison.InvariantCultureIgnoreCase)
                                        && card.SlotIdentifier == instanceNo)
                                    {
                                        foreach (
                                            IChannel channel in card.GetChannels(toSearchForChannelType.Direction))
                                        {
                                            if (toSearchForChannelType.TypeObjectId ==
                                                channel.GetTypeDescriptor().TypeObjectId)
                                            {
                                                signalId = channel.ObjectId;
                                                break;
                                            }
                                        }
                                        if (signalId != Guid.Empty)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            if (signalId != Guid.Empty)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception excep)
            {
                Log.Write(excep, SeverityLevel.Low, _iedCaption);
                throw new ApplicationException(excep.Message);
            }
            // Guid.Empty means no model signal or channel matched. The read then treats the row as
            // having no model object.
            return signalId;
        }

        /// <summary>
        /// To Read the Protocol Attribute Descriptions from CSD
        /// </summary>
        /// <param name="nso">IED NSO</param>
        /// <returns>Protocol Attribute Descriptions</returns>
        private SortedList GetObjectTypeValues(IPCMNavigatorStructureObject nso,
                                               CMTProtocolEnum protocolEnum)
        {
            var cpcmt = new CP.TypeData.Brokers.CMT.CPCMTTypeBroker();

            var objectDescription = new SortedList();
            try
            {
                // Takes the Object property of the first protocol mapping object type and maps
                // each enumerated value, as text, to its description. IED point types are looked
                // up by their text form. A repeated value makes SortedList.Add throw, which is
                // rethrown as ApplicationException.
                var objectType =
                    cpcmt.GetProtocolMappingObjectTypes(protocolEnum,
                                                        nso)
                         [0].GetProperties(null)["Object"] as ObjectTypePropertyDescriptor;
                if (objectType != null)
                {
                    PropertyDescriptors.EnumeratedValueList enumValList = objectType.EnumeratedValues;
                    foreach (var enumVal in enumValList)
                    {
                        objectDescription.Add(enumVal.Value.ToString(), enumVal.Description.ToString());
                    }
                }
            }
            catch (Exception excep)
            {
                Log.Write(excep, SeverityLevel.Low, _iedCaption);
                throw new ApplicationException(excep.Message);
            }
            return objectDescription;
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Raises the data transmission event with the given progress
        /// </summary>
        /// <param name="mainCompletion">Overall completion</param>
        /// <param name="progressCompletion">Completion of the current step</param>
        /// <param name="transStatus">Transmission status</param>
        private void CallTranmissionEvent(int mainCompletion, int progressCompletion, DataTransmissionStatus transStatus)
        {
            // With no subscribers nothing is raised. Handlers run synchronously on the calling
            // thread, inside the read or write.
            if (DataTransmissionEvent != null)
            {
                var args = new DataTransmissionStatusEventArgs(mainCompletion, progressCompletion, transStatus);
                DataTransmissionEvent(args);
            }
        }

        /// <summary>
        /// Function to get APPID for function/hardware module instance 
        /// </summary>
        /// <param name="cycleTime">Function Block Cycle Time</param>
        /// <param name="instanceNo">Function block instance number</param>
        /// <param name="fnTypeGuid">Type GUID of the Function type</param>
        /// <param name="isHwModule">Flag whether it is HW Module or not</param>
        /// <returns>APP ID</returns>
        private string GetAPPID(double cycleTime, int instanceNo, Guid fnTypeGuid, bool isHwModule)
        {
            string strAPPID = string.Empty;
            var isAppIDFound = false;
            CP.TypeData.Classes.CreationRule creationRule = null;
            CP.TypeData.Classes.FunctionBlock fBlockType = null;
            try
            {
                // The cycle-time table lookup is tried first. Hardware modules use only that
                // lookup and get an empty string when it fails. Function blocks fall back to the
                // first creation rule whose cycle time equals exactly and whose PID instance list
                // contains the instance number; with no such rule the result is empty.
                if (_dataObject.LookUpAppId(cycleTime, ref strAPPID))
                {
                    return strAPPID;
                }

                if (isHwModule)
                {
                    return strAPPID;
                }

                fBlockType =
                    (CP.TypeData.Classes.FunctionBlock)_dataObject.LookUpFunctionBlockTypeFromTypeData(fnTypeGuid);
                foreach (var creationRules in fBlockType.GetCreationRules())
                {
                    if (creationRules.CycleTimeMs.Equals(cycleTime))
                    {
                        foreach (var fInstance in creationRules.GetPIDInstanceList())
                        {
                            if (fInstance.InstanceNumber == instanceNo)
                            {
                                creationRule = (CP.TypeData.Classes.CreationRule)creationRules;
                                strAPPID = creationRule.APPID;
                                isAppIDFound = true;
                                break;
                            }
                        }
                    }
                    if (isAppIDFound)
                    {
                        break;
                    }
                }
            }
            catch (Exception excep)
            {
                Log.Write(excep, SeverityLevel.Low, _iedCaption);
                throw new ApplicationException(excep.Message);
            }
            return strAPPID;
        }

        /// <summary>
        /// Get Hardware module cycle time from CP D file
        /// </summary>
        /// <param name="hwModule">Hardware module instance</param>
        /// <param name="cpHardwareModule">Hardware module type</param>
        /// <returns>Cycle time of the hardware module</returns>
        private double GetCycleTimeFromHwModule(IHardwareModule hwModule, CP.TypeData.Classes.HardwareModule cpHardwareModule)
        {
            double? cycleTime = null;
            IFBCreationRule[] creationRules = null;
            creationRules = cpHardwareModule.GetCreationRules();
            if (creationRules.Length == 1)
                cycleTime = creationRules[0].CycleTimeMs;
            else
            {
                foreach (IFBCreationRule creationRule in creationRules)
                {
                    foreach (var creators in creationRule.GetPIDInstanceList())
                    {
                        if (creators.InstanceNumber == hwModule.SlotIdentifier)
                        {
                            cycleTime = creationRule.CycleTimeMs;
                            break;
                        }
                    }
                }
            }
            return Convert.ToDouble(cycleTime);
        }

        /// <summary>
        /// To Check if IED Versions are same before and after writing IED Changes
        /// </summary>
        /// <param name="nso">IED NSO</param>
        /// <param name="currentIED">IED object from CDS</param>
        /// <returns>True if the configuration in the IED was modified</returns>
        private bool IsIEDConfigurationChanged(IPCMNavigatorStructureObject nso,
         IIED currentIED)
        {
            bool isModified = false;
            string loc = string.Empty;
            string sNode = string.Empty;

            try
            {
                DateTime readLastMod;
                // The IED's time is read through the facade from the parameter named in the
                // application configuration. Both times are formatted with the invariant culture
                // to whole seconds, so differences below one second do not count as a change. Both
                // values are logged at debug level.
                var pcmLastMod = currentIED.LastModification;

                loc = _sharedMethods.GetLocation(nso, CP.Utilities.Helper.CPFileType.AppConfig);   //Open the Configuration.xml file            
                sNode = _cmtFacade.GetParamValue(loc, "AppConfig.ModificationTimeParam"); //To get the node which contains param value                
                readLastMod = _cmtFacade.ReadConfigurationChangedTime(sNode);

                if (!pcmLastMod.ToString("MM//dd//yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture).Equals(readLastMod.ToString("MM//dd//yyyy HH:mm:ss",
                                                          System.Globalization.CultureInfo.InvariantCulture),
                                                   StringComparison.InvariantCultureIgnoreCase))
                {
                    isModified = true;
                }
                Log.Write("Last modification time from PCM: " + pcmLastMod.ToString("MM//dd//yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), SeverityLevel.Debug, this._iedCaption);
                Log.Write("Last modification time from IED: " + readLastMod.ToString("MM//dd//yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), SeverityLevel.Debug, this._iedCaption);
            }
            catch (Exception)
            {
                throw;
            }
            return isModified;
        }

        /// <summary>
        /// To Reset the Culture
        /// </summary>
        private void ResetCulture()
        {
            // The current culture is saved as a new CultureInfo in _setCulture. The thread is then
            // set to the invariant culture (empty name), so parsing and formatting during the
            // operation do not follow the user's regional settings.
            _setCulture = new System.Globalization.CultureInfo(System.Threading.Thread.CurrentThread.CurrentCulture.Name);
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo
                                                                   (string.Empty);
        }

        /// <summary>
        /// To Load CMT Objects from SSM file
        /// </summary>
        /// <param name="nso">nso</param>   
        /// <param name="protocol">protocol</param> 
        private CMTObjects LoadCMTObjects(IPCMNavigatorStructureObject nso, CMTProtocolEnum protocol)
        {
            string propertyName = "CMTObjects";
            // The table name is CMTConfiguration_ followed by the enum name, for example
            // CMTConfiguration_DNP, and the objects are stored under the property CMTObjects. A
            // missing table returns null.
            string configuration = "CMTConfiguration" + "_" + Enum.GetName(protocol.GetType(), protocol);

            if (nso.Dso.HasPropertyTable(configuration))
            {
                var props = nso.Dso.GetPropertyTable(configuration);
                return (CMTObjects)nso.Dso.GetPropertyValue(propertyName, configuration);
            }
            return null;
        }

        /// <summary>
        /// To Store CMT Objects in SSM file
        /// </summary>
        /// <param name="nso">nso</param>   
        /// <param name="protocol">protocol</param>
        /// <param name="objects">Object which holds the info</param>   
        private void StoreCMTObjects(IPCMNavigatorStructureObject nso, CMTProtocolEnum protocol, CMTObjects objects)
        {
            string propertyName = "CMTObjects";
            string configuration = "CMTConfiguration" + "_" + Enum.GetName(protocol.GetType(), protocol);
            // Uses the same table and property names as LoadCMTObjects, so the next load returns
            // the objects stored here.
            nso.Dso.SetPropertyValue(propertyName, configuration, objects);
        }

        /// <summary>
        /// Method to get the master name
        /// </summary>
        /// <param name="index">Master index</param>
        /// <param name="nso">IED NSO</param>
        /// <returns>Name of the master, or an empty string if not found</returns>
        private string GetMasterName(int index, IPCMNavigatorStructureObject nso)
        {
            string strPath = _sharedMethods.GetLocation(nso, CP.Utilities.Helper.CPFileType.AppConfig);
            DataSet rootCMTNode = new DataSet();
            // Reads the CMT node of the application configuration as a DataSet. It returns the
            // Name of the first Master row whose Inst text equals the index, or an empty string
            // when no row matches.
            rootCMTNode = _cmtFacade.ReadXMLFileNode(strPath, "//CMT");
            if (rootCMTNode.Tables["Protocol"] != null)
            {
                if (rootCMTNode.Tables.Contains("Masters"))
                {
                    foreach (DataRow rowCMTMaster in rootCMTNode.Tables["Master"].Rows)
                    {
                        if (rowCMTMaster["Inst"].ToString() == index.ToString())
                        {
                            return rowCMTMaster["Name"].ToString();
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// One IED signal row: its key, point type and OID. A default value holds 0, 0 and null,
        /// which the read uses when a key has no signal row.
        /// </summary>
        private struct PointListTable
        {
            public int PointKey;
            public int PointType;
            public string ObjAttribOID;
        }

        #endregion


    }
}
