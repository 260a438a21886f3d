/*
 * Builds monitoring pages from the IED's function blocks and hardware modules, registers their
 * signals in the debug table, opens the vardata connection, and forces or releases signals in test
 * mode. Page builders give every signal an object OID of APPID.FuncOID.instance, which
 * UpdateBlocksInDebugTable maps through the IED instance mapping before registering. Several
 * methods share _isEndSessionNeeded: they set it, clear it when the IED supports IED commands (the
 * data object then keeps the session), and end the session in finally only while it is still set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Threading;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.CPDataAccess;
using DRAVEVIO.PCM.CP.MTEVT.Classes;
using DRAVEVIO.PCM.CP.TypeData.EnumStructure;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using FunctionBlockType = DRAVEVIO.PCM.CP.TypeData.Classes.FunctionBlock;
using HardwareModuleType = DRAVEVIO.PCM.CP.TypeData.Classes.HardwareModule;
using SignalType = DRAVEVIO.PCM.CP.TypeData.Classes.Signal;
using TypeEnum = DRAVEVIO.PCM.CP.TypeData.Enums.TypeEnum;

namespace DRAVEVIO.PCM.CP.MTEVT.Dispatchers.Monitoring
{
    /// <summary>
    /// The part of the dispatcher that builds the monitoring pages from the IED model, registers
    /// their signals in the debug table, opens the connection and forces signals in test mode.
    /// </summary>
    public partial class Dispatcher : IPCMSignalMonitoringDispatcher_v20
    {
        #region Forcing

        /// <summary>
        /// Forces one signal: in test mode its value is written to the signal's attribute and its
        /// force attribute is set to 1 in the IEDCommand table of the vardata database.
        /// </summary>
        public bool ForceSignalValue(ref Signal signal)
        {
            // Stays false unless both attribute writes succeed and the commit runs. Every other
            // path returns false: no test mode, no session, a signal that cannot be forced, or a
            // failed write.
            bool retVal = false;
            bool isTestMode = false;
            string objectOID = string.Empty;
            string forceAttributeOID = string.Empty;
            string attributeOID = string.Empty;
            bool isSuccessful = false;
            bool isStarted = false;

            try
            {
                // The invariant culture has an empty name, so the culture is swapped and saved in
                // _setCulture only when the thread runs under another culture. The finally block
                // puts the saved culture back.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                isTestMode = IsDeviceInTestMode("TestMode", false);
                // Set so that finally ends a session the facade owns. BeginForcingTransaction and
                // finally clear it again for IEDs with IED commands, whose session stays open for
                // later calls.
                _isEndSessionNeeded = true;
                if (isTestMode)
                {
                    isStarted = BeginForcingTransaction();
                    if (isStarted)
                    {
                        // A signal that cannot be forced leaves isSuccessful false, so the
                        // transaction opened above is rolled back below.
                        if (signal.IsForcingPossible)
                        {
                            GetForceAttributeOIDAndAttributeOID(signal, ref objectOID, ref forceAttributeOID, ref attributeOID);
                            // The value is written first, formatted with the invariant culture.
                            // Because of the &&, the force flag "1" is written only when the value
                            // write succeeded, so a flag is never committed without its value.
                            isSuccessful = ((CPDADebugFacade)_commonDebugFacade).UpdateCommandsInIEDCommandTable(objectOID, attributeOID, Convert.ToString(signal.Value, CultureInfo.InvariantCulture))
                                && ((CPDADebugFacade)_commonDebugFacade).UpdateCommandsInIEDCommandTable(objectOID, forceAttributeOID, "1");
                        }
                        if (isSuccessful)
                        {
                            ((CPDADebugFacade)_commonDebugFacade).CommitTransactionForVardataDB();
                            // IsForced is set only after the commit; EndForcingTransaction later
                            // picks the signals to release by this flag.
                            signal.IsForced = true;
                            retVal = true;
                            Log.Write("Signal Values are forced successfully", SeverityLevel.Info, _iedCaption);
                            new PCMToolMessage(_langSupport.GetMessages("900839", _cultureName), Category.Information, _iedCaption, "");
                        }
                        else
                        {
                            ((CPDADebugFacade)_commonDebugFacade).RollBackTransactionForVardataDB();
                        }
                    }
                    else
                    {
                        Log.Write("IED Cannot be Connected, ODBC Error", SeverityLevel.Warning, _iedCaption);
                        new PCMToolMessage(_langSupport.GetMessages("100051", _cultureName), Category.Warning, "", _iedCaption);
                    }
                }
                else
                {
                    Log.Write("Forcing is not possible since IED is not in TestMode", SeverityLevel.Info, _iedCaption);
                    new PCMToolMessage(_langSupport.GetMessages("900838", _cultureName), Category.Information, _iedCaption, "");
                }
                return retVal;
            }
            catch (Exception)
            {
                ((CPDADebugFacade)_commonDebugFacade).RollBackTransactionForVardataDB();
                // On an exception the transaction is rolled back. For IEDs with IED commands,
                // every database session of the data object is also ended and the session
                // management of _nso is cleared. The exception is then rethrown.
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(_nso);
                }
                throw;
            }
            finally
            {
                // Whichever path was taken, the session of an IED with IED commands stays open;
                // only a session of the debug facade's own is ended here.
                if (_dataObject.IsIEDCommandSupported)
                {
                    _isEndSessionNeeded = false;
                }
                if (_isEndSessionNeeded)
                {
                    ((CPDADebugFacade)_commonDebugFacade).EndSessionForVardataDB();
                }
                // Puts back the culture saved by ResetCulture.
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
        }

        /// <summary>
        /// Opens the vardata session and its transaction for forcing or unforcing. An IED with IED
        /// commands reuses the shared vardata connection when one exists, otherwise opens it on the data
        /// object so later calls can share it (and the session is not ended afterwards); other IEDs get a
        /// session of the debug facade's own.
        /// </summary>
        private bool BeginForcingTransaction()
        {
            CPDADebugFacade debugFacade = (CPDADebugFacade)_commonDebugFacade;
            bool isStarted;
            if (_dataObject.IsIEDCommandSupported)
            {
                // The data object owns this session, so the caller's finally must not end it.
                _isEndSessionNeeded = false;
                // The || short-circuits: an existing ODBC connection is reused and no session is
                // begun. Otherwise the data object opens one, which later forcing calls then
                // reuse.
                isStarted = _dataObject.VardataDBConnectionODBC != null
                    || _dataObject.BeginSessionForVardataDB(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported, false);
                // The facade always works on the data object's connection here, so the transaction
                // below runs on that shared connection.
                debugFacade.VardataDBConnection = _dataObject.VardataDBConnectionODBC;
            }
            else
            {
                isStarted = debugFacade.BeginSessionForVardataDB(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
            }
            // Begun in both branches; the caller commits it or rolls it back.
            debugFacade.BeginTransactionForVardataDB();
            return isStarted;
        }

        /// <summary>
        /// Takes the signal by ref so that ForceSignalValue and UnForceSignalValue fit it directly.
        /// </summary>
        private delegate bool SignalAction(ref Signal signal);

        /// <summary>Runs the action on each of the given signals; true when there are signals and it succeeded for every one.</summary>
        private static bool ForEachSignal(Signal[] signals, SignalAction action)
        {
            // Starts false for a null or empty array, so having no signals counts as failure.
            bool retVal = signals != null && signals.Length > 0;
            for (int i = 0; signals != null && i < signals.Length; i++)
            {
                Signal signal = signals[i];
                // The action is called before the && so it still runs on the remaining signals
                // after one fails. For example, results true, false, true give false, and all
                // three signals are processed.
                retVal = action(ref signal) && retVal;
            }
            return retVal;
        }

        /// <summary>
        /// Forces each of the given signals; true when every one was forced.
        /// </summary>
        public bool ForceMultipleSignalValue(ref Signal[] signals)
        {
            // ForceSignalValue opens and ends its own transaction for each signal, so each signal
            // is committed or rolled back on its own.
            return ForEachSignal(signals, ForceSignalValue);
        }

        /// <summary>
        /// Releases each of the given forced signals; true when every one was released.
        /// </summary>
        public bool UnForceMultipleSignalValue(ref Signal[] signals)
        {
            return ForEachSignal(signals, UnForceSignalValue);
        }

        /// <summary>
        /// Ends the forcing session begun by BeginForcingTransaction: every signal still forced is
        /// released and the session is marked ended.
        /// </summary>
        public bool EndForcingTransaction(IPCMNavigatorStructureObject nso)
        {
            bool retVal = true;
            try
            {
                // Stored in the shared _nso, which the exception paths of this class pass to
                // ClearSessionManagement.
                _nso = nso;
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                // The culture name for messages is looked up from the node only when no earlier
                // call has set it.
                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                }
                // Only a forcing session with built modules has signals to release; the ones
                // released are those both forceable and marked forced.
                if (_isForcingSession && _ModuleList != null)
                {
                    foreach (Module module in _ModuleList)
                    {
                        foreach (Channel channel in module.Channels)
                        {
                            foreach (Signal forcedSignal in channel.Signals)
                            {
                                if (forcedSignal.IsForcingPossible && forcedSignal.IsForced)
                                {
                                    Signal signal = forcedSignal;
                                    // UnForceSignalValue runs before the && so every forced signal
                                    // is released even after a failure; the result is false if any
                                    // release failed.
                                    retVal = UnForceSignalValue(ref signal) && retVal;
                                }
                            }
                        }
                    }
                }
                // The session is marked ended even when a release failed or there was nothing to
                // release.
                _isForcingSession = false;
                Log.Write("Forcing Session ended", SeverityLevel.Info, _iedCaption);
                new PCMToolMessage(_langSupport.GetMessages("900841", _cultureName), Category.Information, _iedCaption, "");
            }
            finally
            {
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
            return retVal;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Saves the thread's culture by name in _setCulture and switches the thread to the
        /// invariant culture, whose name is empty. Callers put _setCulture back in finally.
        /// </summary>
        private void ResetCulture()
        {
            _setCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(string.Empty);
        }

        /// <summary>
        /// Opens the monitoring facade's connection to the IED's vardata database. With IED
        /// command support the data helper owns the session and it is not ended here.
        /// </summary>
        private bool OpenConenction(IPCMNavigatorStructureObject nso, string ipAddress)
        {
            bool connection = false;
            _ipAddress = ipAddress;
            // A session the facade opens itself is ended later. The IED-command branches clear
            // this flag because the data object keeps the session.
            _isEndSessionNeeded = true;
            // An existing authority connection is handed to the monitoring facade as it is; this
            // branch begins no transaction.
            if (_dataObject.CPDAAuthorityConnection != null)
            {
                if (_dataObject.IsIEDCommandSupported)
                {
                    _isEndSessionNeeded = false;
                }
                _monitoringFacade.Connection = _dataObject.CPDAAuthorityConnection.Connection;
                connection = true;
            }
            else if (_dataObject.IsIEDCommandSupported)
            {
                _isEndSessionNeeded = false;
                // An existing vardata connection of the data object is reused, and a transaction
                // is begun on it.
                if (_dataObject.VardataDBConnection != null)
                {
                    _monitoringFacade.Connection = _dataObject.VardataDBConnection;
                    _monitoringFacade.Connection.BeginTransaction();
                    connection = true;
                }
                else
                {
                    // Otherwise the data object opens the session, with last argument true here
                    // where BeginForcingTransaction passes false. The facade takes its connection,
                    // and a transaction is begun only when the session opened.
                    connection = _dataObject.BeginSessionForVardataDB(_dataObject.DSNMemdbVersion, ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported, true);
                    _monitoringFacade.Connection = _dataObject.VardataDBConnection;
                    if (connection)
                    {
                        _monitoringFacade.Connection.BeginTransaction();
                    }
                }
            }
            else
            {
                // Without IED commands, the facade opens a session of its own and owns it.
                connection = _monitoringFacade.BeginSession(_dataObject.DSNMemdbVersion, ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
            }
            return connection;
        }

        /// <summary>
        /// The placeholder page shown when nothing can be monitored; its one module is named by
        /// message 900790, which the other calls recognise.
        /// </summary>
        private Page[] CreateDefaultPage()
        {
            // The page and its single module both carry the localized text of message 900790.
            string name = _langSupport.GetMessages("900790", _cultureName);
            Page page = new Page(name);
            page.Modules.Add(new Module(name));
            if (_dataObject != null)
            {
                // Records on the data object that only the placeholder is shown.
                _dataObject.IsDefaultPage = true;
            }
            return new Page[] { page };
        }

        /// <summary>
        /// Registers every signal of the modules in the debug table (ObjAttrMonitor) under the
        /// client key, getting a new key first when one is required.
        /// </summary>
        private bool UpdateBlocksInDebugTable(Module[] modules)
        {
            bool returnValue = false;
            bool success = false;
            // Tags start at 1 and rise by one for each registered attribute. A signal with both an
            // AttrOid and a QtyOID therefore takes two consecutive tags, such as 1 and 2.
            int userTag = 1;
            // Holds keys of the form objOid~attrOid already registered in this call. A pair met
            // twice, for example two signals mapped to the same object and attribute, is
            // registered only once.
            HashSet<string> registered = new HashSet<string>();
            try
            {
                _isEndSessionNeeded = true;
                if (_dataObject.IsIEDCommandSupported)
                {
                    _isEndSessionNeeded = false;
                    // With IED commands, the data object's debug connection is reused when it
                    // exists. Otherwise the data object opens it, and the facade is pointed at the
                    // result.
                    if (null != _dataObject.Connection)
                    {
                        ((CPDADebugFacade)_commonDebugFacade).Connection = _dataObject.Connection;
                        success = true;
                    }
                    else
                    {
                        success = _dataObject.BeginDebugSession(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                        ((CPDADebugFacade)_commonDebugFacade).Connection = _dataObject.Connection;
                    }
                }
                else
                {
                    success = _commonDebugFacade.BeginDebugSession(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                }

                // Without a session, it logs and returns false before any transaction is begun.
                if (!success)
                {
                    Log.Write("IED Cannot be Connected, ODBC Error", SeverityLevel.Critical, _iedCaption);
                    new PCMToolMessage(_langSupport.GetMessages("100051", _cultureName), Category.Information, "", _iedCaption);
                    return returnValue;
                }

                _commonDebugFacade.BeginDebugTransaction();
                // A zero key counts as no key yet. A new key is fetched then, or when one is
                // flagged as required, and it is kept in the field for later calls.
                if (_isNewClientKeyRequired || _newClientKey == 0)
                {
                    _newClientKey = _commonDebugFacade.GetNewClientKey();
                    _isNewClientKeyRequired = false;
                }
                foreach (Module module in modules)
                {
                    foreach (Channel channel in module.Channels)
                    {
                        foreach (Signal signal in channel.Signals)
                        {
                            CPMTSignal cpSignal = signal as CPMTSignal;
                            // Only signals built by the page builders carry the OIDs used here;
                            // other signals are skipped.
                            if (cpSignal == null)
                            {
                                continue;
                            }
                            string objOid = GetMappedObjectOid(cpSignal, module);
                            // Both the value attribute and the quantity attribute are registered,
                            // each only when present.
                            foreach (string attrOid in new string[] { cpSignal.AttrOid, cpSignal.QtyOID })
                            {
                                if (!string.IsNullOrEmpty(attrOid) && registered.Add(objOid + "~" + attrOid))
                                {
                                    _commonDebugFacade.StartMonitoring(_newClientKey, objOid, attrOid, userTag++);
                                }
                            }
                        }
                    }
                }
                // The result is the outcome of the commit.
                returnValue = _commonDebugFacade.CommitDebugTransaction();
                return returnValue;
            }
            catch (Exception ex)
            {
                // Failures are reported and rolled back, not thrown. For IEDs with IED commands,
                // every session of the data object is also ended and the session management
                // cleared.
                Log.Write(ex, SeverityLevel.Warning);
                new PCMToolMessage(ex.Message, Category.Failure, "", _iedCaption);
                _commonDebugFacade.RollBackDebugTransaction();
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(_nso);
                }
                return false;
            }
            finally
            {
                // As in ForceSignalValue, only a debug session of the facade's own is ended here.
                if (_dataObject.IsIEDCommandSupported)
                {
                    _isEndSessionNeeded = false;
                }
                if (_isEndSessionNeeded)
                {
                    _commonDebugFacade.EndDebugSession();
                }
            }
        }

        /// <summary>
        /// The object OID a signal is kept under in the debug table: the instance number is taken
        /// from the IED description's instance mapping where it names one (as GetCurrentValueFromIED
        /// reads it back).
        /// </summary>
        private string GetMappedObjectOid(CPMTSignal signal, Module module)
        {
            // The OID needs at least three dot-separated parts, or the index below throws.
            string[] parts = signal.ObjOid.Split('.');
            // The lookup key swaps the middle part for the module's type name. For example, ObjOid
            // X.F.3 in a module of type T gives key X.T.3. If the mapping holds 5 for that key the
            // result is X.F.5; without an entry the OID is returned unchanged.
            string key = parts[0] + "." + ((CPMTModule)module).TypeName + "." + parts[2];
            if (_dataObject.GetIEDInstanceNumber.Contains(key))
            {
                return parts[0] + "." + parts[1] + "." + _dataObject.GetIEDInstanceNumber[key].ToString();
            }
            return signal.ObjOid;
        }

        /// <summary>
        /// Walks up from the given node to the IED node (the node of object type Root).
        /// </summary>
        private IPCMNavigatorStructureObject GetIedNso(IPCMNavigatorStructureObject nso)
        {
            IPCMNavigatorStructureObject iedNso = null;
            try
            {
                iedNso = nso;
                // Climbs one parent at a time until a node whose object type is Root.
                while (!iedNso.PCMObjectType.Type.Equals(DataStructureObjectType.Root))
                {
                    iedNso = iedNso.GetParent();
                }
            }
            catch (Exception)
            {
                // Any exception while climbing falls back to the node passed in.
                iedNso = nso;
            }
            return iedNso;
        }

        /// <summary>
        /// Looks the unit code read from the IED up in the display-unit conversions of the type data
        /// (EnumNode rows: Index = code, Value = unit shown, Multiple = factor to it, 1 when absent).
        /// </summary>
        private void MapDispalyUnits(string unitData, ref string unitName, DataSet displayUnits, ref string multiple)
        {
            // Both outputs are cleared first, so they stay empty when the table, the Index column
            // or a matching row is missing.
            unitName = string.Empty;
            multiple = string.Empty;
            if (displayUnits == null || !displayUnits.Tables.Contains("EnumNode") || !displayUnits.Tables["EnumNode"].Columns.Contains("Index"))
            {
                return;
            }
            foreach (DataRow row in displayUnits.Tables["EnumNode"].Rows)
            {
                // Codes are compared after trimming, so " 3" matches an Index of "3"; the first
                // matching row wins.
                if (row["Index"].ToString().Trim() == unitData.Trim())
                {
                    unitName = row["Value"].ToString();
                    // The factor is "1" when the Multiple column is absent or its value is empty.
                    multiple = row.Table.Columns.Contains("Multiple") && row["Multiple"].ToString() != string.Empty ? row["Multiple"].ToString() : "1";
                    break;
                }
            }
        }

        /// <summary>
        /// The name of a quantity type by its index in the quantity-unit mapping of the type data.
        /// </summary>
        private string GetQuantityTypeName(int quantityType)
        {
            // Gives an empty string when the quantity types are not held as a TypeEnum.
            TypeEnum quantityTypes = _dataObject.QuantityTypes as TypeEnum;
            return quantityTypes != null ? quantityTypes.GetTextValue(quantityType) : string.Empty;
        }

        #endregion

        #region Page builders

        /// <summary>
        /// Keeps the function blocks whose type the IED description lists as monitorable
        /// (MT//FBList) and whose type data is known.
        /// </summary>
        private IFunctionBlock[] FilterFunctionBlocks(IFunctionBlock[] functionBlocks)
        {
            List<IFunctionBlock> filtered = new List<IFunctionBlock>();
            // A block is kept only when its type name is in the description's function list and
            // the type data also knows the type. CreateFunctionPages casts that looked-up type.
            List<string> monitorable = GetMonitorableTypeNames(_monitoringFacade.GetFunctionList(_iedDescFile));
            foreach (IFunctionBlock functionBlock in functionBlocks)
            {
                string typeName = ((ICDSTypeDescriptor)functionBlock.GetTypeDescriptor()).Name;
                if (monitorable.Contains(typeName) && _dataObject.LookUpFunctionBlockTypeFromTypeData(typeName) != null)
                {
                    filtered.Add(functionBlock);
                }
            }
            return filtered.ToArray();
        }

        /// <summary>
        /// Keeps the hardware modules whose type the IED description lists as monitorable
        /// (MT//HWList) and whose type data is known.
        /// </summary>
        private IHardwareModule[] FilterHardwareModules(IHardwareModule[] hardwareModules)
        {
            List<IHardwareModule> filtered = new List<IHardwareModule>();
            List<string> monitorable = GetMonitorableTypeNames(_monitoringFacade.GetHardareList(_iedDescFile));
            // A null array is treated as empty.
            foreach (IHardwareModule hardwareModule in hardwareModules ?? new IHardwareModule[0])
            {
                string typeName = ((ICDSTypeDescriptor)hardwareModule.GetTypeDescriptor()).Name;
                if (monitorable.Contains(typeName) && _dataObject.LookUpHardwareBlockTypeFromTypeData(typeName) != null)
                {
                    filtered.Add(hardwareModule);
                }
            }
            return filtered.ToArray();
        }

        /// <summary>
        /// The Name column of every row of the list read from the IED description.
        /// </summary>
        private static List<string> GetMonitorableTypeNames(DataSet list)
        {
            // Rows of every table with a Name column are collected, duplicates included; callers
            // only test membership.
            List<string> names = new List<string>();
            foreach (DataTable table in list.Tables)
            {
                if (table.Columns.Contains("Name"))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        names.Add(row["Name"].ToString());
                    }
                }
            }
            return names;
        }

        /// <summary>
        /// One page of hardware modules: per module one channel for each of its associated
        /// function-block types, holding that type's signals.
        /// </summary>
        private Page[] CreateHardwarePages(IHardwareModule[] hardwareModules)
        {
            // No modules give no page at all, rather than an empty page.
            if (hardwareModules == null || hardwareModules.Length == 0)
            {
                return new Page[0];
            }
            Page page = new Page(_hardwareString);
            foreach (IHardwareModule hardwareModule in hardwareModules)
            {
                string typeName = ((ICDSTypeDescriptor)hardwareModule.GetTypeDescriptor()).Name;
                // The cast assumes the type data returns the hardware-module type class for this
                // name.
                HardwareModuleType hardwareType = (HardwareModuleType)_dataObject.LookUpHardwareBlockTypeFromTypeData(typeName);
                string instance = hardwareModule.SlotIdentifier.ToString();
                // The slot identifier serves as the instance when choosing among several creation
                // rules; see GetCycleTime.
                double cycleTime = GetCycleTime(hardwareType.GetCreationRules(), hardwareModule.SlotIdentifier);
                // Stores the cycle time under "type:instance", so module type T in slot 2 goes
                // under T:2. CreateFunctionPages writes to the same map, so a later entry with an
                // equal key replaces an earlier one.
                _FBAndHWList[typeName + ":" + instance] = cycleTime;
                CPMTModule module = new CPMTModule(typeName + " " + instance, typeName, instance);
                // Channel numbers count from 0 within each module, one for each associated
                // function-block type.
                int channelNr = 0;
                foreach (IFunctionBlockType associatedType in hardwareType.AssociatedFunctionBlocks)
                {
                    FunctionBlockType functionType = (FunctionBlockType)associatedType;
                    // The object OID is APPID.FuncOID.instance; the true argument asks GetAPPID
                    // for a hardware-module APPID.
                    string objOid = GetAPPID(cycleTime, hardwareModule.SlotIdentifier, functionType.TypeObjectId, true) + "." + functionType.FuncOID + "." + instance;
                    Channel channel = CreateChannel(module, channelNr++, ChannelType.HardwareChannel, functionType.Name, functionType.TypeObjectId);
                    AddSignals(channel, functionType.SignalTypeDescriptors, objOid, true, typeName);
                }
                page.Modules.Add(module);
            }
            return new Page[] { page };
        }

        /// <summary>
        /// One page of function blocks, named in the given style: per block a channel of its
        /// input signals and a channel of its output signals.
        /// </summary>
        private Page[] CreateFunctionPages(IFunctionBlock[] functionBlocks, FunctionNamingStyle functionNamingStyle, IPCMConfigurationDataServer cds)
        {
            // Stored before the empty check, so the style is kept even when no page is built.
            _style = functionNamingStyle;
            if (functionBlocks == null || functionBlocks.Length == 0)
            {
                return new Page[0];
            }
            Page page = new Page(_functionString);
            foreach (IFunctionBlock functionBlock in functionBlocks)
            {
                string typeName = ((ICDSTypeDescriptor)functionBlock.GetTypeDescriptor()).Name;
                FunctionBlockType functionType = (FunctionBlockType)_dataObject.LookUpFunctionBlockTypeFromTypeData(typeName);
                string instance = functionBlock.InstanceNumber.ToString();
                // Function blocks take their cycle time from their POU's task, while hardware
                // modules take it from creation rules.
                double cycleTime = functionBlock.POU.Task.CycleTimeMs;
                _FBAndHWList[typeName + ":" + instance] = cycleTime;
                string objOid = GetAPPID(cycleTime, functionBlock.InstanceNumber, functionType.TypeObjectId, false) + "." + functionType.FuncOID + "." + instance;

                string name = functionBlock.Name;
                // IEC or ANSI style uses that name plus the instance, so IEC name X for instance 2
                // gives "X 2". If the chosen style has no name, the block's own name is used.
                if (_style == FunctionNamingStyle.IEC && !string.IsNullOrEmpty(functionType.IECName))
                {
                    name = functionType.IECName + " " + instance;
                }
                else if (_style == FunctionNamingStyle.ANSI && !string.IsNullOrEmpty(functionType.ANSIName))
                {
                    name = functionType.ANSIName + " " + instance;
                }
                CPMTModule module = new CPMTModule(name, typeName, instance);
                List<ISignalType> inputs = new List<ISignalType>();
                List<ISignalType> outputs = new List<ISignalType>();
                foreach (ISignalType signalType in functionType.SignalTypeDescriptors)
                {
                    // Only Output goes to the outputs; every other direction goes to the inputs
                    // channel.
                    if (((SignalType)signalType).Direction == Direction.Output)
                    {
                        outputs.Add(signalType);
                    }
                    else
                    {
                        inputs.Add(signalType);
                    }
                }
                // The input channel is number 0 and the output channel number 1. A side with no
                // signals gets no channel, so a block with only outputs has just channel 1.
                if (inputs.Count > 0)
                {
                    AddSignals(CreateChannel(module, 0, ChannelType.FunctionChannel, "Inputs", functionType.TypeObjectId), inputs.ToArray(), objOid, false, typeName);
                }
                if (outputs.Count > 0)
                {
                    AddSignals(CreateChannel(module, 1, ChannelType.FunctionalOuputSignals, "Outputs", functionType.TypeObjectId), outputs.ToArray(), objOid, false, typeName);
                }
                page.Modules.Add(module);
            }
            return new Page[] { page };
        }

        /// <summary>
        /// A channel of the module; the first channel made becomes the current reference channel.
        /// </summary>
        private Channel CreateChannel(Module module, int channelNr, ChannelType type, string name, Guid typeId)
        {
            // Only a channel made while no reference channel is set becomes the reference;
            // channels made after it, on any module, do not.
            bool isReference = _currentReferenceChannel == null;
            CPChannel channel = new CPChannel(module, channelNr, type, isReference, name, typeId);
            if (isReference)
            {
                _currentReferenceChannel = channel;
            }
            return channel;
        }

        /// <summary>
        /// Adds one monitoring signal per signal type to the channel.
        /// </summary>
        private void AddSignals(Channel channel, ISignalType[] signalTypes, string objOid, bool isHwModule, string typeName)
        {
            foreach (ISignalType signalType in signalTypes)
            {
                SignalType signal = (SignalType)signalType;
                // The signal gets its channel through the constructor. A null quantity OID and a
                // null enum list are replaced by an empty string and an empty dictionary.
                CPMTSignal monitoringSignal = new CPMTSignal(signal.Name, channel, signal.DataType.ToString(), objOid, signal.SignalObjOid,
                    isHwModule, signal.TypeObjectId, typeName, signal.QuantityOID ?? string.Empty,
                    signal.FBEnumList ?? new Dictionary<string, FBEnumStruct>());
                // Forcing needs both a forceable signal type and a force attribute OID;
                // ForceSignalValue and EndForcingTransaction check this flag.
                monitoringSignal.IsForcingPossible = signal.IsForceable && !string.IsNullOrEmpty(signal.ForceAttribOID);
            }
        }

        /// <summary>
        /// The cycle time of a creation rule: the only rule, or the rule listing the instance.
        /// </summary>
        private static double GetCycleTime(IFBCreationRule[] creationRules, int instance)
        {
            // A single rule applies to every instance, whatever number is passed.
            if (creationRules.Length == 1)
            {
                return creationRules[0].CycleTimeMs;
            }
            // With several rules, the first rule listing the instance wins. For example, rules A
            // (instances 1 and 2) and B (instance 3) give B's cycle time for instance 3. An
            // unlisted instance or an empty rule array gives 0.
            foreach (IFBCreationRule creationRule in creationRules)
            {
                foreach (PIDFnInstance pidInstance in creationRule.GetPIDInstanceList())
                {
                    if (pidInstance.InstanceNumber == instance)
                    {
                        return creationRule.CycleTimeMs;
                    }
                }
            }
            return 0;
        }

        #endregion
    }
}
