/*
 * Reads live signal values for an IED's monitored modules from a debug table, revalidates the
 * device connection on each monitoring timer tick, checks the IED version, and builds the
 * monitoring pages. CreateAllPages gathers function blocks and hardware modules from the
 * configuration data server, turns them into pages, registers every module in the debug table and
 * then fills the first values through GetCurrentValueFromIED. TimerTickForMT runs each cycle: it
 * reconnects and revalidates when the IED's IP or technical key changes, then refreshes
 * _valuesToBeMonitored and raises OnNewValuesAvailable. The methods share the fields _timerStart,
 * _isEndSessionNeeded, _ipAddress, _techKey, _isIEDValidation and _cultureName. Failure paths end
 * sessions and raise OnDeviceOffline, and the thread culture is restored from _setCulture in each
 * finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.DataAccess;
using DRAVEVIO.PCM.CP.MTEVT.Classes;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.EVTCapabilityInterface;
using DRAVEVIO.PCM.CP.CPDataAccess;
using DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM;
using DRAVEVIO.PCM.PCMInterfaces.Data;
using DRAVEVIO.PCM.CP.TypeData;
using DRAVEVIO.PCM.Tools.PCMEVTAuditLogEventsInterface;
using Module = DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces.Module;


namespace DRAVEVIO.PCM.CP.MTEVT.Dispatchers.Monitoring
{
    public partial class Dispatcher : IPCMSignalMonitoringDispatcher_v20, IPCMSignalMonitoringDispatcher_v15, IPCMSignalMonitoringDispatcher
    {
        /// <summary>
        /// Updates each CPMTSignal in the module, channel and signal tree in place, setting Value,
        /// Unit, IsForced, NumberOfDigitsAfterComma and CurrentSignalState. It returns true only
        /// when the whole loop completes. Any exception is caught here: it resets _timerStart,
        /// raises OnDeviceOffline and returns false, so callers never see the exception itself.
        /// </summary>
        private bool GetCurrentValueFromIED(ref Module[] valuesToBeMonitored)
        {
            DataSet ds;
            DataRow[] srcTable;
            bool returnValue = false;
            string val = string.Empty;
            string iedFileName = string.Empty;
            NativeLangSupport langSupport;
            string enumString = string.Empty;

            string mappedSignalKey;
            DataRow[] unitSignalRow = null;
            string unitSignalValue = string.Empty;
            string unitName = String.Empty;
            string multiple = String.Empty;
            bool isDbConnection = false;
            try
            {
                 // Starts as true, meaning this method owns the debug session and must end it. The
                 // IED command branches clear it, because there the connection belongs to
                 // _dataObject; the catch block ends those sessions through EndSessionForAllDB
                 // instead.
                 _isEndSessionNeeded = true;
                // ResetCulture runs whenever the thread culture is not the invariant one, whose
                // Name is empty. The finally block puts _setCulture back, so every Double.Parse
                // and Convert call below runs under whatever culture ResetCulture installs.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                // The culture name is looked up once and cached. Every _langSupport.GetMessages
                // call in this file uses it.
                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(_nso);
                }

                // Before the timer is marked as started, each call opens its own debug session.
                // Once _timerStart is true, later calls go straight to the else branch and reuse
                // the session that is already open.
                if (!_timerStart)
                {
                    // On the IED command path, an existing _dataObject.Connection is reused;
                    // otherwise _dataObject opens the debug session. Either way, the connection is
                    // handed to the debug facade. The cast requires _commonDebugFacade to be a
                    // CPDADebugFacade, otherwise an InvalidCastException lands in the catch block
                    // below and the device goes offline.
                    if (_dataObject.IsIEDCommandSupported)
                    {
                        _isEndSessionNeeded = false;
                        if (_dataObject.Connection != null)
                        {
                            ((CPDADebugFacade)_commonDebugFacade).Connection = _dataObject.Connection;
                            isDbConnection = true;
                        }
                        else
                        {
                            isDbConnection = _dataObject.BeginDebugSession(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid,
                                            _dataObject.Pwd, _dataObject.IsIEDCommandSupported);


                            ((CPDADebugFacade)_commonDebugFacade).Connection = _dataObject.Connection;
                        }
                    }
                    else
                    {
                        // Without IED command support, the debug facade opens and owns its own
                        // session.
                        isDbConnection = _commonDebugFacade.BeginDebugSession(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid,
                                         _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                    }
                    // Table 0 of the result holds one row per block attribute, with the columns
                    // Key, Result and Data, all read for the current _newClientKey.
                    ds = _commonDebugFacade.GetSignalValues(_newClientKey);
                    // An empty table means no blocks are registered for this client key yet. The
                    // owned session is ended, a new client key is requested, the blocks are
                    // registered, and after a pause the table is read again. That second read is
                    // not checked: if it is still empty, every Select below finds nothing and no
                    // signal is updated.
                    if (ds.Tables[0].Rows.Count <= 0)
                    {
                        if (_isEndSessionNeeded)
                        {
                            _commonDebugFacade.EndDebugSession();
                        }
                        _isNewClientKeyRequired = true;
                        //if the Debug Table does not contain the records,then Insert the blocks in the Debug Table..
                        UpdateBlocksInDebugTable(valuesToBeMonitored);
                        // Fixed 2000 ms pause between registering the blocks and reading them
                        // back. It blocks the calling thread for that time.
                        Thread.Sleep(2000);
                        if (!_dataObject.IsIEDCommandSupported)
                        {
                            _isEndSessionNeeded = true;
                            isDbConnection = _commonDebugFacade.BeginDebugSession(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid,
                                              _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                        }
                        ds = _commonDebugFacade.GetSignalValues(_newClientKey);

                    }
                    // When the monitoring timer is running, _timerStart is set so the session
                    // stays open for later ticks. Otherwise this was a one-off read, as in
                    // CreateAllPages, and an owned session is closed right away.
                    if (_timerForMT.Enabled)
                        _timerStart = true;
                    else
                        if (_isEndSessionNeeded)
                        {
                            _commonDebugFacade.EndDebugSession();
                        }
                }
                else
                {
                    // Timer already running: the open session is read directly, with the same
                    // register, pause and reread recovery as the first-call branch. Here the
                    // result of BeginDebugSession is discarded.
                    ds = _commonDebugFacade.GetSignalValues(_newClientKey);
                    if (ds.Tables[0].Rows.Count <= 0)
                    {
                        if (_dataObject.IsIEDCommandSupported)
                        {
                            _isEndSessionNeeded = false;

                        }

                        if (_isEndSessionNeeded)
                        {
                        _commonDebugFacade.EndDebugSession();
                        }
                        _isNewClientKeyRequired = true;
                        //if the Debug Table does not contain the records,then Insert the blocks in the Debug Table..
                        UpdateBlocksInDebugTable(valuesToBeMonitored);
                        Thread.Sleep(2000);
                        if (!_dataObject.IsIEDCommandSupported)
                        {
                            _isEndSessionNeeded = true;
                            _commonDebugFacade.BeginDebugSession(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid,
                                              _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                        }
                        ds = _commonDebugFacade.GetSignalValues(_newClientKey);
                    }
                }

                // Loads the IED's own resource file, which is used below to turn enum name ids
                // into display text.
                iedFileName = _sharedMethods.GetResourceFile(GetIedNso(_nso));
                langSupport = new NativeLangSupport(Path.GetFileNameWithoutExtension(iedFileName), Path.GetDirectoryName(iedFileName));
                foreach (Module moduleToBeMonitored in valuesToBeMonitored)
                {
                    foreach (Channel channelToBeMonitored in moduleToBeMonitored.Channels)
                    {
                        foreach (CPMTSignal signalToBeMonitored in channelToBeMonitored.Signals)
                        {
                            // Builds the debug-table key from ObjOid split on '.'. If
                            // GetIEDInstanceNumber has "part0.TypeName.part2", the third part is
                            // replaced by the mapped instance. Example: ObjOid "A.B.3", TypeName
                            // "T", lookup key "A.T.3" mapped to "5" gives "A.B.5". An ObjOid with
                            // fewer than three parts throws IndexOutOfRangeException, which aborts
                            // the whole read.
                            if (_dataObject.GetIEDInstanceNumber.Contains(signalToBeMonitored.ObjOid.Split('.')[0] + "." + ((CPMTModule)moduleToBeMonitored).TypeName + "." + signalToBeMonitored.ObjOid.Split('.')[2]))
                            {
                                string mappedInstanceNumber = _dataObject.GetIEDInstanceNumber[signalToBeMonitored.ObjOid.Split('.')[0] + "." + ((CPMTModule)moduleToBeMonitored).TypeName + "." + signalToBeMonitored.ObjOid.Split('.')[2]].ToString();
                                mappedSignalKey = (signalToBeMonitored.ObjOid.Split('.')[0] + "." + signalToBeMonitored.ObjOid.Split('.')[1]).ToString() + "." + mappedInstanceNumber;
                            }
                            else
                            {
                                // No mapping entry: the ObjOid is used as the key unchanged.
                                mappedSignalKey = signalToBeMonitored.ObjOid;
                            }
                            srcTable = null;
                            // Rows are keyed as "signalKey~attributeOid". DataTable.Select returns
                            // an empty array when nothing matches, so a signal with no row is
                            // silently skipped and keeps its previous value.
                            srcTable = ds.Tables[0].Select("Key='" + mappedSignalKey + "~" + signalToBeMonitored.AttrOid + "'");

                            if (srcTable != null)
                            {
                                if (srcTable.Length != 0)
                                {
                                    val = string.Empty;

                                    // A row counts as valid only when Result is "0" and a client
                                    // key has been assigned. Any other row is logged and reported,
                                    // and the signal is left untouched.
                                    if ((srcTable[0]["Result"].ToString() == "0") && (_newClientKey != 0))
                                    {
                                        val = srcTable[0]["Data"].ToString();
                                        int n;
                                        // An integer-looking value forces zero decimals. A
                                        // non-integer value keeps whatever decimal count the
                                        // signal already had.
                                        if (Int32.TryParse(val, out n))
                                        {
                                            signalToBeMonitored.NumberOfDigitsAfterComma = 0;
                                        }
                                        // A signal with a QtyOID has a second row, under the same
                                        // key, holding its unit code. MapDispalyUnits turns that
                                        // code into a unit name and a multiplier. Example: Data
                                        // "12.5" with multiplier "1000" stores 12500.0 together
                                        // with the mapped unit.
                                        if (signalToBeMonitored.QtyOID != string.Empty)
                                        {
                                            //If the signal has a DisplayUnit,then Get signalValue including DisplayUnit
                                            unitSignalRow = ds.Tables[0].Select("Key='" + mappedSignalKey + "~" + signalToBeMonitored.QtyOID + "'");
                                            if ((unitSignalRow.Length != 0) && (unitSignalRow[0]["Result"].ToString() == "0") && (_newClientKey != 0))
                                            {
                                                unitSignalValue = unitSignalRow[0]["Data"].ToString();
                                                MapDispalyUnits(unitSignalValue, ref unitName, _displayUnits, ref multiple);
                                                if (unitName != string.Empty || multiple != string.Empty)
                                                {
                                                    signalToBeMonitored.Unit = unitName;
                                                    signalToBeMonitored.Value = Double.Parse(val) * Double.Parse(multiple);
                                                }
                                                else if (unitName == string.Empty && multiple == string.Empty)
                                                {
                                                    try
                                                    {
                                                        MatchCollection matches = Regex.Matches(val, @"\w*:*\s*\d+-\d+-\d+\s*\d+:\d+:\d+", RegexOptions.None);
                                                        signalToBeMonitored.Value = matches[0].Value.ToString();
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        // No regex match makes matches[0] throw, which lands
                                                        // here. The one VEC literal is replaced by a fixed
                                                        // timestamp text, any other value is stored raw, and
                                                        // the exception is still logged as an error.
                                                        if (val.Equals("VEC:+000000000.000000000", StringComparison.InvariantCultureIgnoreCase))
                                                        {
                                                            signalToBeMonitored.Value = "1970-01-01 00:00:00";
                                                        }
                                                        else
                                                        {
                                                            signalToBeMonitored.Value = val;
                                                        }
                                                        Log.Write(ex, SeverityLevel.Error);

                                                    }
                                                }
                                                else
                                                {
                                                    signalToBeMonitored.Unit = GetQuantityTypeName(Convert.ToInt32(unitSignalValue));
                                                    signalToBeMonitored.Value = val;
                                                }

                                            }
                                            else
                                            {
                                                signalToBeMonitored.Value = Convert.ToDouble(val);
                                            }
                                        }
                                        else
                                        {
                                            // A signal without a quantity is checked against its
                                            // FBEnumList, which is keyed by the raw value string.
                                            // The loop reaches only the key equal to val, so it
                                            // acts as a direct lookup.
                                            if (signalToBeMonitored.FBEnumList.ContainsKey(val))
                                            {
                                                foreach (string keyOfFBenumList in signalToBeMonitored.FBEnumList.Keys)
                                                {
                                                    if (keyOfFBenumList.Equals(val))
                                                    {
                                                        // Text comes from the IED resource file by
                                                        // EnumNameId. The enum's Name is the fallback when
                                                        // that lookup yields nothing.
                                                        enumString = langSupport.GetResourceString(signalToBeMonitored.FBEnumList[val].EnumNameId);
                                                        //If IED UM misses info about enum value resource id then NativeLangSupport 
                                                        //will return empty string .
                                                        if (string.IsNullOrEmpty(enumString))
                                                        {
                                                            enumString = signalToBeMonitored.FBEnumList[val].Name;
                                                        }

                                                        // When the enum text equals either of two localized
                                                        // messages, the value is shown as one of two other
                                                        // localized messages for 1 and 0, or as an integer
                                                        // otherwise. A non-integer val throws here and fails
                                                        // the whole read.
                                                        if (enumString.ToString() == _langSupport.GetMessages("900644", _cultureName) || enumString.ToString() == _langSupport.GetMessages("900645", _cultureName))
                                                        {
                                                            if (Convert.ToInt32(val) == 1)

                                                                signalToBeMonitored.Value = _langSupport.GetMessages("900642", _cultureName);
                                                            else if (Convert.ToInt32(val) == 0)

                                                                signalToBeMonitored.Value = _langSupport.GetMessages("900643", _cultureName);

                                                            else
                                                                signalToBeMonitored.Value = Convert.ToInt32(val);
                                                        }

                                                        else
                                                        {
                                                            // Otherwise the enum text is stored. IsForced is
                                                            // true only for value "1" on a
                                                            // FunctionalOuputSignals channel and is reset to
                                                            // false in every other case.
                                                            if (val == "1" && channelToBeMonitored.Type == ChannelType.FunctionalOuputSignals)
                                                            {
                                                                signalToBeMonitored.Value = enumString;
                                                                signalToBeMonitored.IsForced = true;
                                                            }
                                                            else
                                                            {
                                                                signalToBeMonitored.Value = enumString;
                                                                signalToBeMonitored.IsForced = false;
                                                            }
                                                        }

                                                    }
                                                }
                                            }

                                            else if (channelToBeMonitored.Type == ChannelType.FunctionChannel
                                                || channelToBeMonitored.Type == ChannelType.FunctionalOuputSignals)
                                            {
                                                // Not an enum value, but on a function channel: 1
                                                // and 0 map to the same pair of localized messages
                                                // used above, and any other integer is stored as is.
                                                // Channels of other types fall through to a double.
                                                if (Convert.ToInt32(val) == 1)
                                                {
                                                    signalToBeMonitored.Value = _langSupport.GetMessages("900642", _cultureName);
                                                }
                                                else if (Convert.ToInt32(val) == 0)
                                                {
                                                    signalToBeMonitored.Value = _langSupport.GetMessages("900643", _cultureName);
                                                }
                                                else
                                                    signalToBeMonitored.Value = Convert.ToInt32(val);
                                            }
                                            else
                                            {
                                                signalToBeMonitored.Value = Convert.ToDouble(val);
                                            }

                                        }
                                        // The first predefined state whose Description equals the
                                        // value text, ignoring case, becomes CurrentSignalState.
                                        // If none matches, the state from an earlier read stays in
                                        // place.
                                        if (signalToBeMonitored.SignalPredefinedStates != null)
                                        {
                                            foreach (SignalState signalState in signalToBeMonitored.SignalPredefinedStates)
                                            {
                                                if (signalToBeMonitored.Value.ToString().Equals(
                                                    signalState.Description.ToString(), StringComparison.InvariantCultureIgnoreCase))
                                                {
                                                    signalToBeMonitored.CurrentSignalState = signalState;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Result was not "0" or the client key was 0. The failure
                                        // is logged and a PCMToolMessage is created with the
                                        // signal and its grandparent's name.
                                        Log.Write("Unable to get Signal Value From IED for Signal: " + signalToBeMonitored.Name + " of " + signalToBeMonitored.Parent.Parent.Name + ".", SeverityLevel.Error, _iedCaption);
                                        PCMToolMessage mForm = new PCMToolMessage(_langSupport.GetMessages("100089", _cultureName) + signalToBeMonitored.Name + " of " + signalToBeMonitored.Parent.Parent.Name + ".", Category.Error, "", _iedCaption);
                                    }
                                }
                            }

                        }
                    }
                }

                // Reached only when every signal has been visited without an exception.
                returnValue = true;
            }

            catch (Exception ex)
            {
                // Clearing _timerStart makes the next call redo session setup.
                // IsDeviceOfflineEventRaisedForMT is set before OnDeviceOffline fires, so handlers
                // already see the flag.
                _timerStart = false;
                if (OnDeviceOffline != null)
                {
                    _dataObject.IsDeviceOfflineEventRaisedForMT = true;
                    OnDeviceOffline();
                }
                // On the IED command path, every DB session is closed and the IED's session entry
                // is cleared.
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(_nso);
                }
                Log.Write(ex, SeverityLevel.Error);
                PCMToolMessage mForm = new PCMToolMessage(ex.Message, Category.Information, "", _iedCaption);
            }
            finally
            {
                // Runs on success and on failure, so the culture changed by ResetCulture is always
                // restored when _setCulture is set.
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Per-tick handler for the monitoring timer. It validates the IP, (re)opens and
        /// version-checks the connection when needed, refreshes the values and notifies
        /// subscribers. Tech-key and version mismatch exceptions are rethrown to the timer's
        /// caller; all other exceptions are handled here.
        /// </summary>
        private void TimerTickForMT(object sender, EventArgs e)
        {
            Log.Write("Timer Ticked", SeverityLevel.Debug);
            string iedIpAddress = string.Empty;
            string iedTechKey = string.Empty;
            bool isDbConnection = false;
            try
            {
                // Same culture and session-ownership setup as in GetCurrentValueFromIED.
                _isEndSessionNeeded = true;
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(_nso);
                }

                // Without an "IP" property, the tick only logs a warning and creates a message; no
                // exception is raised and no values are read.
                if (_nso.Dso.HasProperty("IP"))
                {
                    iedIpAddress = (_nso.Dso.GetPropertyValue("IP")).ToString();
                    iedTechKey = (_nso.Dso.GetPropertyValue("SCLTechnicalKey")).ToString();
                    // An invalid IP throws, and the general catch below then ends the sessions and
                    // raises OnDeviceOffline.
                    if (_dataObject.IsvalidIp(iedIpAddress))
                    {
                        //first timer tick
                        if (!_timerStart && _dataObject.CPDAAuthorityConnection == null)
                        {
                            // First tick with no authority connection: the connection is opened
                            // and the IED version checked. On a match, an owned session is ended
                            // and OnDeviceOnline is raised. A mismatch throws a plain Exception,
                            // which the general catch handles.
                            if (OpenConenction(_nso, iedIpAddress))
                            {
                                //checking the IED version In between DRAVEVIO Station Automation UMs and IED			
                                if (_sharedMethods.CheckIEDVersion(_nso, _monitoringFacade.Connection, _dataObject, false))
                                {
                                    if (_isEndSessionNeeded)
                                    {
                                        _monitoringFacade.EndSession();
                                    }
                                    if (OnDeviceOnline != null)
                                    {
                                        OnDeviceOnline();
                                    }
                                }
                                else
                                {
                                    Log.Write("Mismatch in IED product data and IED data module", SeverityLevel.Warning);
                                    throw new Exception(_langSupport.GetMessages("800584", _cultureName));
                                }
                            }
                            else
                            {
                                // The open failed: any owned session is ended and OnDeviceOffline
                                // is raised, but the tick still continues to the IP and tech-key
                                // check below.
                                if (_monitoringFacade.Connection != null)
                                {
                                    if (_isEndSessionNeeded)
                                    {
                                        _monitoringFacade.EndSession();
                                    }
                                }

                                if (OnDeviceOffline != null)
                                {
                                    _dataObject.IsDeviceOfflineEventRaisedForMT = true;
                                    OnDeviceOffline();
                                }
                            }
                        }
                        // _ipAddress and _techKey hold the last pair that passed validation. Any
                        // difference clears _isIEDValidation, so no values are read until a
                        // version check succeeds for the new pair.
                        if (iedIpAddress != _ipAddress || iedTechKey != _techKey)
                        {
                            _isIEDValidation = false;
                            _isEndSessionNeeded = true;
                            // Connection source, in order: the authority connection, then on the
                            // command path the vardata DB (reused or newly begun, each with a
                            // transaction opened), and otherwise a session begun by the monitoring
                            // facade.
                            if (_dataObject.CPDAAuthorityConnection != null)
                            {
                                _monitoringFacade.Connection = _dataObject.CPDAAuthorityConnection.Connection;
                                isDbConnection = true;
                            }
                            else
                            {
                                if (_dataObject.IsIEDCommandSupported)
                                {
                                    // On the command path the vardata DB session belongs to
                                    // _dataObject, so this handler does not end it itself.
                                    _isEndSessionNeeded = false;
                                    if (_dataObject.CPDAAuthorityConnection != null)
                                    {
                                        _monitoringFacade.Connection = _dataObject.CPDAAuthorityConnection.Connection;
                                        isDbConnection = true;
                                    }
                                    else
                                    {
                                        if (_dataObject.VardataDBConnection != null)
                                        {
                                            _monitoringFacade.Connection = _dataObject.VardataDBConnection;
                                            _monitoringFacade.Connection.BeginTransaction();
                                            isDbConnection = true;
                                        }
                                        else
                                        {
                                            isDbConnection = _dataObject.BeginSessionForVardataDB(_dataObject.DSNMemdbVersion, iedIpAddress, _dataObject.Uid,
                                              _dataObject.Pwd, _dataObject.IsIEDCommandSupported, true);
                                            _monitoringFacade.Connection = _dataObject.VardataDBConnection;
                                            _monitoringFacade.Connection.BeginTransaction();
                                        }
                                    }
                                }
                                else
                                {
                                    if (_dataObject.CPDAAuthorityConnection != null)
                                    {
                                        _monitoringFacade.Connection = _dataObject.CPDAAuthorityConnection.Connection;
                                        isDbConnection = true;
                                    }
                                    else
                                    {
                                        isDbConnection = _monitoringFacade.BeginSession(_dataObject.DSNMemdbVersion, iedIpAddress, _dataObject.Uid,
                                                   _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                                    }
                                }

                                // The new IP and tech key are stored only after the version check
                                // passes. If it fails, the pair still differs on the next tick and
                                // validation is tried again.
                                if (isDbConnection)
                                {
                                        if (_sharedMethods.CheckIEDVersion(_nso, 
                                            _monitoringFacade.Connection, _dataObject, false))
                                    {
                                        _isIEDValidation = true;
                                        _ipAddress = iedIpAddress;
                                        _techKey = iedTechKey;
                                    }

                                }
                                else
                                {
                                    // No session could be opened: an owned session is ended and
                                    // OnDeviceOffline is raised. _isIEDValidation stays false, so
                                    // this tick reads no values.
                                    if (_monitoringFacade.Connection != null)
                                    {
                                        if (_isEndSessionNeeded)
                                        {
                                            _monitoringFacade.EndSession();
                                        }
                                    }

                                    if (OnDeviceOffline != null)
                                    {
                                        _dataObject.IsDeviceOfflineEventRaisedForMT = true;
                                        OnDeviceOffline();
                                    }
                                }
                            }
                        }

                        if (_isIEDValidation)
                        {
                            // The same _valuesToBeMonitored array is refreshed in place and then
                            // passed to subscribers. The message and the interaction timestamp
                            // update run only when OnNewValuesAvailable has a subscriber.
                            if (GetCurrentValueFromIED(ref _valuesToBeMonitored))
                            {
                                if (OnNewValuesAvailable != null)
                                {
                                    OnNewValuesAvailable(new UpdatedValuesEventArgs(_valuesToBeMonitored));
                                    PCMToolMessage mForm = new PCMToolMessage(_langSupport.GetMessages("100154", _cultureName), Category.Error, "", _iedCaption);
                                    _sharedMethods.UpdateIEDInteractionTimeStamp(_nso, _dataObject.IsIEDCommandSupported
                                                                ,_dataObject.DefaultUid,"900882");

                                }
                            }
                        }
                    }
                    else
                    {
                        Log.Write("IED IP Address is not Valid", SeverityLevel.Error);
                        throw new Exception(_langSupport.GetMessages("100016", _cultureName));
                    }
                }
                else
                {
                    Log.Write("IP Address is not set.", SeverityLevel.Warning);
                    PCMToolMessage mForm = new PCMToolMessage(_langSupport.GetMessages("900529", _cultureName), Category.Warning, "", _iedCaption);
                }
            }
            catch (TechKeyMismatchException ex)
            {
                // Tech-key mismatch: the monitoring session is ended only when IED commands are
                // not supported, offline is raised, two messages are created, and the exception is
                // rethrown.
                if (!_dataObject.IsIEDCommandSupported)
                {
                    if (_monitoringFacade.Connection != null)
                    {
                        _monitoringFacade.EndSession();
                    }
                }
                if (OnDeviceOffline != null)
                {
                    _dataObject.IsDeviceOfflineEventRaisedForMT = true;
                    OnDeviceOffline();
                }
                Log.Write(ex, SeverityLevel.Error);
                PCMToolMessage mForm = new PCMToolMessage(ex.Message, Category.Information, "", _iedCaption);
                mForm = new PCMToolMessage(_langSupport.GetMessages("900594", _cultureName), Category.Error, "", _iedCaption);
                throw;
            }
            catch (IEDVersionMismatchException ex)
            {
                // Version mismatch: the monitoring session and, on the command path, all DB
                // sessions are closed and the IED's session entry is cleared. Offline is raised
                // and the exception is rethrown.
                if (_monitoringFacade.Connection != null)
                {
                    _monitoringFacade.EndSession();
                }
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(_nso);
                }
                if (OnDeviceOffline != null)
                {
                    _dataObject.IsDeviceOfflineEventRaisedForMT = true;
                    OnDeviceOffline();
                }
                Log.Write(ex, SeverityLevel.Error);
                PCMToolMessage mForm = new PCMToolMessage(ex.Message, Category.Information, "", _iedCaption);
                mForm = new PCMToolMessage(_langSupport.GetMessages("800584", _cultureName), Category.Information, "", _iedCaption);
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure gets the same cleanup, but the exception is not rethrown; it
                // is only logged and reported.
                if (_monitoringFacade.Connection != null)
                {
                    _monitoringFacade.EndSession();
                }
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(_nso);
                }
                if (OnDeviceOffline != null)
                {
                    _dataObject.IsDeviceOfflineEventRaisedForMT = true;
                    OnDeviceOffline();
                }
                Log.Write(ex, SeverityLevel.Error);
                PCMToolMessage mForm = new PCMToolMessage(ex.Message, Category.Debug, "", _iedCaption);
            }
            finally
            {
                // Restores the culture that ResetCulture changed, whatever path the tick took.
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
        }

        /// <summary>
        /// Records the IED's IP and caption from nso into _ipAddress and _iedCaption, opens a
        /// connection, and requires both CheckIEDInterfaces and the shared version check to pass.
        /// It returns false when no session begins or the version check returns false; an interface
        /// failure throws. Every exception is logged and rethrown, and the finally block always
        /// ends the monitoring facade session, even one that reused the authority connection.
        /// </summary>
        private bool CheckIEDVersion(IPCMNavigatorStructureObject nso)
        {
            bool returnValue = false;
            bool dbBeginSession = false;
            try
            {
                _ipAddress = (nso.Dso.GetPropertyValue("IP")).ToString();
                _iedCaption = nso.Caption;
                if (_dataObject.IsvalidIp(_ipAddress))
                {
                    // An authority connection, if present, is reused before any vardata session is
                    // considered.
                    if (_dataObject.CPDAAuthorityConnection != null)
                    {
                        _monitoringFacade.Connection = _dataObject.CPDAAuthorityConnection.Connection;
                        dbBeginSession = true;
                    }
                    else
                    {
                        // When LoginUserName is set, an existing vardata DB connection is reused.
                        // When it is empty, a new vardata session is always begun, even if a
                        // connection already exists.
                        if (!string.IsNullOrEmpty((nso.Dso.GetPropertyValue("LoginUserName")).ToString()))
                        {
                            // Get User Credential from Auth Tables
                            if (_dataObject.VardataDBConnection == null)
                            {
                                dbBeginSession = _dataObject.BeginSessionForVardataDB(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid,
                                        _dataObject.Pwd, _dataObject.IsIEDCommandSupported, true);
                                _monitoringFacade.Connection = _dataObject.VardataDBConnection;
                            }
                            else
                            {
                                _monitoringFacade.Connection = _dataObject.VardataDBConnection;
                                dbBeginSession = true;

                            }
                        }
                        else
                        {
                            dbBeginSession = _dataObject.BeginSessionForVardataDB(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid,
                                       _dataObject.Pwd, _dataObject.IsIEDCommandSupported, true);
                            _monitoringFacade.Connection = _dataObject.VardataDBConnection;
                        }
                    }
                    // When the session fails to begin, no check runs and the method returns false
                    // without throwing.
                    if (dbBeginSession)
                    {
                        //Check IEDInterfaces 
                        if (_sharedMethods.CheckIEDInterfaces(nso, _dataObject))
                        {
                            //checking the IED version In between DRAVEVIO Station Automation UMs and IED
                            if (_sharedMethods.CheckIEDVersion(nso, _monitoringFacade.Connection, _dataObject, false))
                            {
                                returnValue = true;
                            }
                        }
                        else
                        {
                            throw new Exception(_langSupport.GetMessages("800587", _cultureName));
                        }
                    }
                }
                else
                {
                    Log.Write("IED IP Address is not Valid", SeverityLevel.Error, _iedCaption);
                    throw new Exception(_langSupport.GetMessages("100016", _cultureName));
                }
            }
            catch (TechKeyMismatchException ex)
            {
                Log.Write(ex, SeverityLevel.Error, _iedCaption);
                PCMToolMessage mForm = new PCMToolMessage(_langSupport.GetMessages("900594", _cultureName), Category.Error, "", _iedCaption);
                throw;
            }
            catch (IEDVersionMismatchException ex)
            {
                Log.Write(ex, SeverityLevel.Error, _iedCaption);
                PCMToolMessage mForm = new PCMToolMessage(_langSupport.GetMessages("800584", _cultureName), Category.Information, "", _iedCaption);
                throw;
            }
            catch (HandshakeFailureException ex)
            {
                // Handshake failures are logged only at debug level before they are rethrown.
                Log.Write(ex.Message, SeverityLevel.Debug, _iedCaption);
                throw;
            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error, _iedCaption);
                throw;
            }
            finally
            {
                // Ends the monitoring facade session on every path, after success and after each
                // rethrown exception.
                _monitoringFacade.EndSession();
            }
            return returnValue;
        }

        /// <summary>
        /// Builds hardware pages first and function pages after them, stores every module of those
        /// pages in _ModuleList, registers them in the debug table and performs the first value
        /// read. It returns an empty array when registration fails. After an exception it returns
        /// whatever pageCollection held at that point.
        /// </summary>
        private Page[] CreateAllPages(IPCMNavigatorStructureObject nso, FunctionNamingStyle functionNamingStyle)
        {
            IIED iedInterface = null;
            Module[] valuesToBeUpdated = null;
            Page[] pageCollection = new Page[0];
            IPCMConfigurationDataServer cds = null;
            IHousing iedHousing = null;
            IApplication[] iedApplications = null;
            IFunctionBlock[] iedFnbs = null;
            IHardwareModule[] iedHwms = null;
            List<Module> allModules = new List<Module>();
            List<Page> pages = new List<Page>();
            List<IFunctionBlock> allFnbs = new List<IFunctionBlock>();
            ArrayList fnbandHwm = new ArrayList();
            try
            {
                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                }
                // A kernel service that is not an IPCMConfigurationDataServer makes cds null, and
                // the next call throws; the general catch handles that.
                cds = nso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;
                iedInterface = cds.GetRootIEDObject(nso);
                iedApplications = iedInterface.Applications;
                if (iedApplications != null)
                {
                    // Function blocks from every application are collected first, then filtered.
                    // When none remain, a warning is logged and a message created, but page
                    // building continues.
                    foreach (IApplication iedApp in iedApplications)
                    {
                        foreach (IFunctionBlock iedFnb in iedInterface.GetFunctions(iedApp))
                        {
                            allFnbs.Add(iedFnb);
                        }
                    }
                    iedFnbs = FilterFunctionBlocks(allFnbs.ToArray());
                    if (iedFnbs.Length < 1)
                    {
                        Log.Write("Functional Modules, which can be Monitored are not Present in the Current Configuration", SeverityLevel.Warning, _iedCaption);
                        PCMToolMessage mForm = new PCMToolMessage(_langSupport.GetMessages("100163", _cultureName), Category.Warning, "", _iedCaption);
                    }
                }
                // When Housing is null, iedHwms stays null and is still passed to
                // CreateHardwarePages.
                iedHousing = iedInterface.Housing;
                if (iedHousing != null)
                {
                    iedHwms = FilterHardwareModules(iedHousing.HardwareModules);
                    if (iedHwms.Length < 1)
                    {
                        Log.Write("Hardware Modules, which can be Monitored are not Present in the Current Configuration", SeverityLevel.Warning, _iedCaption);
                        PCMToolMessage mForm = new PCMToolMessage(_langSupport.GetMessages("100164", _cultureName), Category.Warning, "", _iedCaption);
                    }
                }
                foreach (Page hwmPages in CreateHardwarePages(iedHwms))
                {
                    pages.Add(hwmPages);
                }

                if (iedFnbs != null)
                    fnbandHwm.AddRange(iedFnbs);
                // A copy is taken because SortFunctionBlockType reorders the list through ref. On
                // false, the order collected before the call is restored.
                ArrayList currentfnb = new ArrayList();
                currentfnb.AddRange(fnbandHwm);


                if (SortFunctionBlockType(ref fnbandHwm) == false)
                    fnbandHwm = currentfnb;

                // Casting to IFunctionBlock[] requires every element to be a function block. The
                // list is filled only from iedFnbs.
                foreach (Page fnbPages in CreateFunctionPages((IFunctionBlock[])fnbandHwm.ToArray(typeof(IFunctionBlock)), functionNamingStyle, cds))
                {
                    pages.Add(fnbPages);
                }
                pageCollection = pages.ToArray();
                if (pageCollection.Length != 0)
                {
                    foreach (Page page in pageCollection)
                    {
                        foreach (Module module in page.Modules)
                        {
                            allModules.Add(module);
                        }
                    }
                    // Flattens the modules of all pages into one array, which both the debug-table
                    // registration and _ModuleList use.
                    valuesToBeUpdated = allModules.ToArray();
                    _ModuleList = valuesToBeUpdated;

                    if (valuesToBeUpdated.Length != 0)
                    {
                        // After a successful registration and a 2000 ms pause, the first read
                        // fills the module values. The timer is not started at this point, so that
                        // read closes its own session. Its result is ignored, so the pages are
                        // returned even when the read failed.
                        if (UpdateBlocksInDebugTable(valuesToBeUpdated))
                        {
                            Thread.Sleep(2000);
                            GetCurrentValueFromIED(ref valuesToBeUpdated);
                        }
                        else
                        {
                            // A failed registration discards the built pages, and an empty array
                            // is returned.
                            pageCollection = new Page[0];
                        }
                    }
                }
            }
            catch (System.IndexOutOfRangeException ex)
            {
                // Index errors and other exceptions are handled the same way: log, create a
                // message, and on the command path close every DB session and clear the IED's
                // session entry. Neither is rethrown.
                Log.Write(ex, SeverityLevel.Error, _iedCaption);
                PCMToolMessage mForm = new PCMToolMessage(ex.Message, Category.Outcome, "", _iedCaption);
                // If IED Command Supported then end all db session and clear iedsession from navigator.
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    // Clear the Ieds session from navigator
                    _sharedMethods.ClearSessionManagement(nso);
                }

            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error, _iedCaption);
                PCMToolMessage mForm = new PCMToolMessage(ex.Message, Category.Outcome, "", _iedCaption);
                // If IED Command Supported then end all db session and clear iedsession from navigator.
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    // Clear the Ieds session from navigator
                    _sharedMethods.ClearSessionManagement(nso);
                }
            }

            // Empty when nothing could be built or registration failed; otherwise the pages, with
            // values filled by the first read.
            return pageCollection;
        }
    }
}
