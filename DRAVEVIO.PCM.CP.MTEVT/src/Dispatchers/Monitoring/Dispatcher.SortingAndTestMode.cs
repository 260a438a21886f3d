/*
 * Orders function blocks by execution-propagation structure paths, compares an IED's
 * configuration-change time with the PCM's, reads the IED's test-mode status through a debug
 * session, and resolves the object and attribute OIDs needed to force a signal. IsDeviceInTestMode
 * polls the status table with _newClientKeyForTestMode; when no status row exists, it sets
 * _isNewClientKeyRequiredForTestMode and calls UpdateTestModeValuesInMonitoringTable, which
 * fetches a fresh key, writes the request and commits it, and the poll then reads again with that
 * key. Both methods share the _isEndSessionNeeded flag, so the finally block of IsDeviceInTestMode
 * sees whatever value the update method last set. GetForceAttributeOIDAndAttributeOID calls
 * GetAPPID to get the first part of the OID it builds.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.CPDataAccess;
using DRAVEVIO.PCM.CP.MTEVT.Classes;
using DRAVEVIO.PCM.CP.TypeData.Classes;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;

namespace DRAVEVIO.PCM.CP.MTEVT.Dispatchers.Monitoring
{
    /// <summary>
    /// MIS Dispatcher -This class is the core class to Monitoring, Configuration and Force Testing Tool. From configuring the device,network retreiving the monitoring values
    /// and to support forcing signals , all the functionalities are mentioned in this class which will be accessed by application.
    /// Lot of Modifications done to Support Force and Test In  PROD2.1 release in Release Branch.
    /// This class is core to WebServerAccess CP also
    /// </summary>
    public partial class Dispatcher : IPCMSignalMonitoringDispatcher_v20
    {
        #region "For finding unknown FBs"
        /// <summary>
        ///  created to support Execution propagation for function blocks
        /// </summary>
        /// <param name="fbTypeSupported">FB list </param>
        /// <returns>True or false</returns>
        private bool SortFunctionBlockType(ref ArrayList fbTypeSupported)
        {
            // added to support execution propagation timeline in function blocks and hardware modules
            FunctionBlock fblock = null;
            try
            {
                // Maps a parent order to an inner Hashtable of child order to an ArrayList of FBs;
                // unparsed FBs go under the string key "NoFBSortOrder" in this same table.
                Hashtable instanceNoAndFBList = new Hashtable();
                foreach (IFunctionBlock item in fbTypeSupported)
                {
                    // If the lookup returns null, the cast passes it through and reading
                    // StructurePath throws, which the catch turns into a false result with the
                    // list left as it was.
                    fblock = (FunctionBlock)_dataObject.LookUpFunctionBlockTypeFromTypeData(((ICDSTypeDescriptor)item.GetTypeDescriptor()).Name);
                    if (fblock.StructurePath != null)
                    {
                        //check structure path is already have execution propgation path set
                        string[] structurePaths = fblock.StructurePath.Split(new[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
                        // if not present in the structures add it to the list in end of the FB list
                        if (structurePaths.Length == 1)
                        {
                            // Rebuilds the only path segment without spaces before splitting on
                            // the braces.
                            string structure = string.Empty;
                            foreach (char ch in structurePaths[structurePaths.Length - 1])
                            {
                                if (!(ch == ' '))
                                {
                                    structure = structure + ch;
                                }
                            }
                            // For a segment such as "Name{2}{5}" the split gives ["Name","2","5"],
                            // so parentOrder is 2 and childOrder is 5; any other shape falls
                            // through to the unsorted bucket.
                            string[] splitString = structure.Split(new[] { "{", "}" }, StringSplitOptions.RemoveEmptyEntries);
                            int parentOrder;
                            int childOrder;
                            if (splitString.Length == 3 && int.TryParse(splitString[1], out parentOrder) && int.TryParse(splitString[2], out childOrder))
                            {
                                // FBs that share the same parent and child order collect in one
                                // ArrayList rather than replacing each other.
                                if (instanceNoAndFBList.ContainsKey(parentOrder))
                                {
                                    Hashtable FbNoAndFBList = (Hashtable)instanceNoAndFBList[parentOrder];
                                    if (!FbNoAndFBList.ContainsKey(childOrder))
                                    {
                                        ArrayList fbArray = new ArrayList();
                                        fbArray.Add(item);
                                        FbNoAndFBList.Add(childOrder, fbArray);
                                    }
                                    else
                                    {
                                        ArrayList fbArray = (ArrayList)FbNoAndFBList[childOrder];
                                        fbArray.Add(item);
                                    }
                                    continue;
                                }

                                // First FB seen for this parentOrder creates both the inner table
                                // and its first list.
                                Hashtable fnList = new Hashtable();
                                ArrayList arr = new ArrayList();
                                arr.Add(item);
                                fnList.Add(childOrder, arr);
                                instanceNoAndFBList.Add(parentOrder, fnList);
                                continue;
                            }
                        }
                        else if (structurePaths.Length > 1)
                        {
                            // With several segments the first one carries the parent order, for
                            // example "Top{3}" giving parentOrder 3.
                            string structure = structurePaths[0].Replace(" ", "");
                            string[] splitString = structure.Split(new[] { "{", "}" }, StringSplitOptions.RemoveEmptyEntries);
                            int parentOrder;
                            if (splitString.Length == 2 && int.TryParse(splitString[1], out parentOrder))
                            {
                                // The last segment carries two numbers that are folded into one
                                // child key.
                                structure = structurePaths[structurePaths.Length - 1].Replace(" ", "");
                                splitString = structure.Split(new[] { "{", "}" }, StringSplitOptions.RemoveEmptyEntries);
                                int ownerOrderNo;
                                int ownerPropagationOrder;
                                int childOrder;
                                if (splitString.Length == 3 && int.TryParse(splitString[1], out ownerOrderNo) && int.TryParse(splitString[2], out ownerPropagationOrder))
                                {
                                    // For a last segment "Sub{4}{2}" the key is 4 * 10 + 2 = 42,
                                    // so owner order ranks ahead of propagation order within one
                                    // parent.
                                    childOrder = ownerOrderNo * 10 + ownerPropagationOrder;
                                    if (instanceNoAndFBList.ContainsKey(parentOrder))
                                    {
                                        Hashtable FbNoAndFBList = (Hashtable)instanceNoAndFBList[parentOrder];
                                        if (!FbNoAndFBList.ContainsKey(childOrder))
                                        {
                                            ArrayList fbArray = new ArrayList();
                                            fbArray.Add(item);
                                            FbNoAndFBList.Add(childOrder, fbArray);
                                        }
                                        else
                                        {
                                            ArrayList fbArray = (ArrayList)FbNoAndFBList[childOrder];
                                            fbArray.Add(item);
                                        }
                                        continue;
                                    }

                                    Hashtable fnList = new Hashtable();
                                    ArrayList arr = new ArrayList();
                                    arr.Add(item);
                                    fnList.Add(childOrder, arr);
                                    instanceNoAndFBList.Add(parentOrder, fnList);
                                    continue;
                                }
                            }

                        }
                    }

                    // added for FBs which are not in any structures
                    if (instanceNoAndFBList.Contains("NoFBSortOrder"))
                    {
                        // Reached for FBs with no StructurePath and for any path that does not
                        // parse as above, because each successful grouping ends in continue.
                        ArrayList fbArray = (ArrayList)instanceNoAndFBList["NoFBSortOrder"];
                        fbArray.Add(item);
                    }
                    else
                    {
                        ArrayList arr = new ArrayList();
                        arr.Add(item);
                        instanceNoAndFBList.Add("NoFBSortOrder", arr);
                    }
                }

                // The list is emptied only after all grouping succeeded, then refilled in parent
                // order, then child order, then the unsorted bucket.
                fbTypeSupported.Clear();
                // SortkeyOfHashtable returns only int keys, so the "NoFBSortOrder" string key is
                // left out here and appended separately below.
                ArrayList parentOrders = SortkeyOfHashtable(instanceNoAndFBList); 
                foreach (int parentOder in parentOrders)
                {
                    Hashtable fbLists = (Hashtable)instanceNoAndFBList[parentOder];
                    ArrayList childOrders = SortkeyOfHashtable(fbLists);
                    foreach (int childOrder in childOrders)
                    {
                        ArrayList fbList = (ArrayList)fbLists[childOrder];
                        // Lists with several FBs for one key are ordered by instance number; a
                        // single-item list stays as it is whichever comparer is used.
                        if (fbList.Count > 1)
                        {
                            fbList.Sort(new InstanceNoComparer());
                        }
                        else
                        {
                            fbList.Sort(new FunctionBlockComparer());
                        }
                        fbTypeSupported.AddRange(fbList);
                    }
                }

                // FBs without a usable structure order always go to the end, ordered by name.
                if (instanceNoAndFBList.ContainsKey("NoFBSortOrder"))
                {
                    ArrayList fbList = (ArrayList)instanceNoAndFBList["NoFBSortOrder"];
                    fbList.Sort(new FunctionBlockComparer());
                    fbTypeSupported.AddRange(fbList);
                }

            }
            catch (Exception ex)
            {
                // Returns false on any exception; an exception after the Clear leaves the list
                // holding only what was added so far.
                Log.Write(ex, SeverityLevel.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sorts hashtable keys into arraylist
        /// </summary>
        /// <param name="table">hashtable</param>
        /// <returns>arraylist</returns>
        private static ArrayList SortkeyOfHashtable(Hashtable table)
        {
            // Builds an ascending list of the int keys by insertion sort; keys of any other type
            // are skipped, and an empty table gives an empty list.
            ArrayList keys = new ArrayList();

            foreach (var key in table.Keys)
            {
                if (key is int)
                {
                    bool newkeyAdded = false;
                    // Places the key before the first larger key already in the list; Hashtable
                    // keys are unique, so equal keys never meet.
                    for (int i = 0; i < keys.Count; i++)
                    {
                        if ((int)keys[i] > (int)key)
                        {
                            InsertToLocation((int)key, i, keys);
                            newkeyAdded = true;
                            break;
                        }
                    }
                    if (!newkeyAdded)
                    {
                        // No larger key was found, so this key is the largest so far and goes at
                        // the end.
                        keys.Add(key);
                    }
                }
            }
            return keys;
        }

        /// <summary>
        ///sorts array list to given location
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="pos">position to insert</param>
        /// <param name="list">arraylist</param>
        private static void InsertToLocation(int value, int pos, ArrayList list)
        {
            // Shifts the items from pos onwards one place right, growing the list by one. Example:
            // [2,7] with value 5 at pos 1 adds a copy of 7 to give [2,7,7], then writes 5 to give
            // [2,5,7]; pos must be less than Count.
            for (int i = list.Count; i > pos; i--)
            {
                if (i == list.Count)
                {
                    list.Add(list[i - 1]);
                }
                else
                {
                    list[i] = list[i - 1];
                }
            }
            // Writes the new value into the slot freed by the shift.
            list[pos] = value;
        }

        /// <summary>
        /// FB Type comparer for sorting fb based on fb name
        /// </summary>
        internal class FunctionBlockComparer : IComparer
        {
            public int Compare(Object x, Object y)
            {
                // added to support execution propagation timeline
                IFunctionBlock FBOne = x as IFunctionBlock;
                IFunctionBlock FBTwo = y as IFunctionBlock;
                // Uses a culture-sensitive string.Compare on Name; if either item is not an
                // IFunctionBlock or has a null Name, the two are treated as equal.
                if (null != FBOne && null != FBOne.Name && null != FBTwo && null != FBTwo.Name)
                    return string.Compare(FBOne.Name, FBTwo.Name);
                else
                    return 0;
            }
        }

        /// <summary>
        ///Sort FB list by  instance Number
        /// </summary>
        internal class InstanceNoComparer : IComparer
        {
            int IComparer.Compare(Object x, Object y)
            {
                IFunctionBlock fbOne = x as IFunctionBlock;
                IFunctionBlock fbTwo = y as IFunctionBlock;
                // Instance numbers are compared as text, so ordering follows characters: for
                // example 12 sorts before 3. A null item makes this line throw.
                return string.Compare(fbOne.InstanceNumber.ToString(), fbTwo.InstanceNumber.ToString());
            }
        }
        #endregion

        #region OC not available and MIS get corrupt
        // In this scenario  we are getting configurtion change time as '01/01/0001 00:00:00' since OC is not set, or MTEVT Memdb is not refreshed in that case configration change time will be '01/01/0001 00:00:00'

        /// <summary>
        /// Method to Check Configuration Change Time from PCM
        /// </summary>
        /// <param name="nso">nso</param>
        /// <param name="currentIED">IED</param>
        /// <returns>True or false</returns>
        private bool IsIEDConfigurationChanged(IPCMNavigatorStructureObject nso, IIED currentIED)
        {
            bool ischanged = false;
            string currentConnPackLocation = string.Empty;
            string paramName = string.Empty;
            try
            {
                {//get the information from CDS 
                    // The PCM side's time comes from the IED object; the device side's time is
                    // read through a parameter whose name is taken from the connection package at
                    // the application-configuration location.
                    DateTime PCMconfiguration_changeTime = currentIED.LastModification;
                    currentConnPackLocation = _sharedMethods.GetLocation(nso, CPFileType.ApplicationConfiguration);
                    paramName = _monitoringFacade.GetConnPackParamName(currentConnPackLocation, "AppConfig.ModificationTimeParam");
                    DateTime IEDconfiguration_changeTime = _monitoringFacade.ReadConfigurationChangedTime(paramName);
                    // Both times are formatted with the invariant culture, where "/" is the date
                    // separator, so a default DateTime gives "01//01//0001 00:00:00". Only whole
                    // seconds take part, so times that differ below one second count as unchanged.
                    if (!PCMconfiguration_changeTime.ToString("MM//dd//yyyy HH:mm:ss", CultureInfo.InvariantCulture).Equals(IEDconfiguration_changeTime.ToString("MM//dd//yyyy HH:mm:ss", CultureInfo.InvariantCulture), StringComparison.InvariantCultureIgnoreCase))
                    {
                        ischanged = true;
                    }
                    Log.Write("Last modification time from PCM: " + PCMconfiguration_changeTime.ToString("MM//dd//yyyy HH:mm:ss", CultureInfo.InvariantCulture), SeverityLevel.Debug, _iedCaption);
                    Log.Write("Last modification time from IED: " + IEDconfiguration_changeTime.ToString("MM//dd//yyyy HH:mm:ss", CultureInfo.InvariantCulture), SeverityLevel.Debug, _iedCaption);
                }
            }
            catch (Exception ex)
            {
                // Failures are not rethrown; the message goes to a PCMToolMessage and the method
                // returns the current value of ischanged, which is false when the read itself
                // failed.
                new PCMToolMessage(ex.Message, Category.Failure, "", _iedCaption);
            }
            return ischanged;
        }
        #endregion

        #region "Test mode of the IED"
        /// <summary>
        /// To set IED in test or not
        /// </summary>
        /// <param name="isFacadeBeginSessionNeeded">test IED or not</param>
        /// <returns>True or false</returns>
        private bool IsDeviceInTestMode(string paramName, bool isFacadeBeginSessionNeeded)
        {
            string objOid = string.Empty;
            string attrOid = string.Empty;
            bool isTestMode = false;
            string recordSet = string.Empty;
            DataSet iedTestModeStatus = new DataSet();
            bool isCommited = false;
            bool success = false;
            int retryCount = 0;
            bool loopForTestMode = true;

            try
            {
                _isEndSessionNeeded = true;
                // The status attribute string must hold at least six dot-separated parts; for
                // "a.b.c.d.e.f" objOid is "a.b.c" and attrOid is "d.e.f". Fewer parts throw
                // IndexOutOfRangeException, which reaches the catch below.
                recordSet = _sharedMethods.GetIEDStatusAttribute(_iedDescFile, paramName);
                objOid = recordSet.Split('.')[0] + '.' + recordSet.Split('.')[1] + '.' + recordSet.Split('.')[2];
                attrOid = recordSet.Split('.')[3] + '.' + recordSet.Split('.')[4] + '.' + recordSet.Split('.')[5];

                //For EDT, we need to use the already opened table to avoid Table sharing issue used in Maintenance entry of EDT
                if (_dataObject.IsIEDCommandSupported)
                {
                    // On the command-supported path the session normally belongs to _dataObject,
                    // so this method must not end it unless it opens a new facade session itself.
                    _isEndSessionNeeded = false;
                    //For EDT, we need to call BeginDebugSession again to make the isCommandSupported=false for facade
                    if (isFacadeBeginSessionNeeded)
                    {
                        success = _commonDebugFacade.BeginDebugSession(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                        _isEndSessionNeeded = true;
                    }
                    else
                    {
                        // Reuses the connection _dataObject already holds, or opens one through
                        // _dataObject and hands it to the facade.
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
                }
                else
                {
                    // Otherwise the facade opens its own session, and _isEndSessionNeeded stays
                    // true so it is closed later.
                    success = _commonDebugFacade.BeginDebugSession(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                }

                if (success)
                {
                    // Repeats until a row yields a test-mode value or the retry limit throws.
                    do
                    {
                        iedTestModeStatus = ((CPDADebugFacade)_commonDebugFacade).GetIEDTestModeStatus(_newClientKeyForTestMode);

                        // An empty status table for the current client key means no request is
                        // pending, so a new key is obtained and a request is written.
                        if (iedTestModeStatus.Tables[0].Select().Length == 0)
                        {
                            if (_isEndSessionNeeded)
                            {
                                _commonDebugFacade.EndDebugSession();
                            }
                            // Forces UpdateTestModeValuesInMonitoringTable to fetch a new client
                            // key; the second status query below then uses that new key.
                            _isNewClientKeyRequiredForTestMode = true;
                            isCommited = UpdateTestModeValuesInMonitoringTable(objOid, attrOid);
                            if (isCommited)
                            {
                                // Waits 2 s after the commit to give the IED time to answer before
                                // the status is read again.
                                Thread.Sleep(2000);
                                //For EDT, Memdb connection is already close in Update (SendCommand) function, so open the connection to get the status.
                                if (!_dataObject.IsIEDCommandSupported)
                                {
                                    // On the non-command path the update method has closed the
                                    // facade session, so one is opened again for the follow-up
                                    // query.
                                    _isEndSessionNeeded = true;
                                    _commonDebugFacade.BeginDebugSession(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                                }
                                iedTestModeStatus = ((CPDADebugFacade)_commonDebugFacade).GetIEDTestModeStatus(_newClientKeyForTestMode);
                                if (_isEndSessionNeeded)
                                {
                                    _commonDebugFacade.EndDebugSession();
                                }
                            }
                        }
                        else
                        {
                            // Rows were found, so no update is needed and the session is closed
                            // unless _dataObject owns it.
                            if (!_dataObject.IsIEDCommandSupported)
                            {
                                _isEndSessionNeeded = true;
                            }
                            if (_isEndSessionNeeded)
                            {
                                _commonDebugFacade.EndDebugSession();
                            }
                        }

                        foreach (DataRow dr in iedTestModeStatus.Tables[0].Rows)
                        {
                            // Rows whose Object column is "0" are ignored.
                            if (!dr["Object"].ToString().Equals("0"))
                            {
                                // A Result of "0" counts as a successful read; any other value is
                                // treated as a failed read and retried.
                                if (dr["Result"].ToString().Equals("0"))
                                {
                                    if (!string.IsNullOrEmpty(dr["Data"].ToString()))
                                    {
                                        // Data is parsed as an integer and then read as a boolean,
                                        // so "0" gives false and any other number gives true;
                                        // non-numeric data throws FormatException.
                                        isTestMode = Convert.ToBoolean(int.Parse(dr["Data"].ToString()));
                                        loopForTestMode = false;
                                        break;
                                    }
                                    // No break follows here. If no row gives data and no row
                                    // fails, the loop polls again after a 2 s wait and shares the
                                    // retry limit used for failing rows.
                                    Log.Write("Data value is empty since IED is not updated TestMode status value", SeverityLevel.Warning, _iedCaption);
                                    Thread.Sleep(2000);
                                    // retryCount is shared across all rows and passes; with checks
                                    // at 0, 1 and 2 followed by increments, the fourth failing row
                                    // throws after about 8 s of waiting in total.
                                    if (retryCount >= 3)
                                    {
                                        loopForTestMode = false;
                                        new PCMToolMessage(_langSupport.GetMessages("900912", _cultureName), Category.Failure, "", _iedCaption);
                                        throw new Exception(_langSupport.GetMessages("900912", _cultureName));
                                    }
                                    retryCount++;
                                }
                                else
                                {
                                    // Waits before logging and counting the failed read, so each
                                    // failure costs 2 s even on the throwing attempt.
                                    Thread.Sleep(2000);
                                    Log.Write("Unable to get TestMode Value From IED: " + retryCount.ToString(), SeverityLevel.Warning, _iedCaption);
                                    if (retryCount >= 3)
                                    {
                                        loopForTestMode = false;
                                        new PCMToolMessage(_langSupport.GetMessages("900912", _cultureName), Category.Failure, "", _iedCaption);
                                        throw new Exception(_langSupport.GetMessages("900912", _cultureName));
                                    }
                                    retryCount++;
                                }
                            }
                        }
                    }
                    while (loopForTestMode);
                }
                else
                {
                    // If no session could be opened, the device is reported as not in test mode
                    // rather than raising an error.
                    Log.Write("IED Cannot be Connected, ODBC Error", SeverityLevel.Critical, _iedCaption);
                    new PCMToolMessage(_langSupport.GetMessages("100051", _cultureName), Category.Information, "", _iedCaption);
                    isTestMode = false;
                }
                return isTestMode;
            }
            catch (Exception)
            {
                // On any error the command-supported path ends all _dataObject sessions and clears
                // session management for _nso; the facade session is ended in every case and the
                // exception is rethrown.
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(_nso);
                }
                _commonDebugFacade.EndDebugSession();
                throw;
            }
            finally
            {
                // Runs on success and on error, and uses _isEndSessionNeeded as last set, which
                // may be the value UpdateTestModeValuesInMonitoringTable left.
                if (_isEndSessionNeeded)
                {
                    _commonDebugFacade.EndDebugSession();
                }
            }
        }

        /// <summary>
        /// To update client key for Test/Force IED
        /// </summary>
        /// <param name="objOid">Function block Obj OID</param>
        /// <param name="attrOid">Function block Attr OID</param>
        /// <returns>True or false</returns>
        private bool UpdateTestModeValuesInMonitoringTable(string objOid, string attrOid)
        {
            // Returns the commit result, or false on an exception; callers get no other signal
            // about whether the write happened.
            bool returnValue = false;
            bool success = false;
            int counter = 1;
            bool isTransactionStarted = false;
            try
            {
                // Set before any branch so that the finally block ends the facade session unless
                // the command-supported path clears it.
                _isEndSessionNeeded = true;
                if (_isNewClientKeyRequiredForTestMode)
                {
                    //For EDT, we need to use the already opened table to avoid Table sharing issue used in Maintenance entry of EDT
                    if (_dataObject.IsIEDCommandSupported)
                    {
                        // With IED commands supported, the connection from _dataObject is reused
                        // or opened, and the facade session is not ended here.
                        _isEndSessionNeeded = false;
                        if (null != _dataObject.Connection)
                        {
                            ((CPDADebugFacade)_commonDebugFacade).Connection = _dataObject.Connection;
                            _commonDebugFacade.BeginDebugTransaction();
                            success = true;
                        }
                        else
                        {
                            success = _dataObject.BeginDebugSession(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                            ((CPDADebugFacade)_commonDebugFacade).Connection = _dataObject.Connection;
                            _commonDebugFacade.BeginDebugTransaction();
                        }
                    }
                    else
                    {
                        success = _commonDebugFacade.BeginDebugSession(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                        _commonDebugFacade.BeginDebugTransaction();
                    }


                    if (success)
                    {
                        // Cleared first so that if GetNewClientKey throws, the key left behind is
                        // 0 rather than the previous one.
                        _newClientKeyForTestMode = 0;
                        isTransactionStarted = true;
                        // The new key is stored in the shared field that IsDeviceInTestMode passes
                        // to GetIEDTestModeStatus.
                        _newClientKeyForTestMode = _commonDebugFacade.GetNewClientKey();
                        _isNewClientKeyRequiredForTestMode = false;
                    }
                    else
                    {
                        Log.Write("IED Cannot be Connected, ODBC Error", SeverityLevel.Critical);
                        new PCMToolMessage(_langSupport.GetMessages("100051", _cultureName), Category.Information, "");
                    }
                }

                // The update is written only once a valid key exists; if opening the session
                // failed, the flag stays set and only the commit below runs.
                if (!_isNewClientKeyRequiredForTestMode)
                {
                    if (!isTransactionStarted)
                    {
                        _commonDebugFacade.BeginDebugTransaction();
                        isTransactionStarted = true;
                    }
                    ((CPDADebugFacade)_commonDebugFacade).UpdateIEDTestModeValues(_newClientKeyForTestMode, objOid, attrOid, counter);
                }
                // The transaction opened above is committed here, and its result is the method's
                // result.
                returnValue = _commonDebugFacade.CommitDebugTransaction();
                return returnValue;

            }
            catch (Exception ex)
            {
                // Errors are logged and shown, the transaction is rolled back, and false is
                // returned instead of rethrowing.
                Log.Write(ex, SeverityLevel.Warning);
                new PCMToolMessage(ex.Message, Category.Failure, "");
                _commonDebugFacade.RollBackDebugTransaction();
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(_nso);
                }
                returnValue = false;
                return returnValue;
            }
            finally
            {
                // Whatever happened above, the command-supported path never ends the facade
                // session here.
                if (_dataObject.IsIEDCommandSupported)
                {
                    _isEndSessionNeeded = false;
                }
                // The facade session is ended only if the facade still holds a connection and the
                // flag asks for it.
                if (null != ((CPDADebugFacade)_commonDebugFacade).Connection)
                {
                    if (_isEndSessionNeeded)
                    {
                        _commonDebugFacade.EndDebugSession();
                    }
                }
            }
        }
        #endregion

        #region "Added for forcing signals"

        /// <summary>
        /// 
        /// This is for signal forcing method.
        /// This method parses all the attributes of a Function block and finds the specific query object oid and query attribute oid for signals to be forced
        /// 
        /// </summary>
        /// <param name="signal">signal to decide protocol address</param>
        private void GetForceAttributeOIDAndAttributeOID(DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces.Signal signal, ref string oid, ref string forceAttrOid, ref string attrOid)
        {
            try
            {
                string funcOID = string.Empty;
                Guid fnTypeGuid;
                string fbInstance = string.Empty;
                string appID = string.Empty;
                string devicePrefix = string.Empty;
                bool isHwModule = false;
                double hwCycletime = 0;
                string fbGuid = string.Empty;
                FunctionBlock fnBlock = null;
                // Any culture other than the invariant culture, whose name is empty, is reset
                // before the lookups below.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                // If forcing is not possible, the three ref values are left unchanged.
                if (signal.IsForcingPossible)
                {

                    // The signal's parent's parent is the module; hardware modules are searched
                    // through their associated FB types, ordinary FBs through their own signal
                    // types.
                    if (((CPMTSignal)signal).IsHwModule)
                    {
                        HardwareModule hwModule = null;
                        int isBreak = 0;
                        // The matching signal type is found by comparing its TypeObjectId with the
                        // signal's TypeGuid, and the first match wins.
                        hwModule = (HardwareModule)_dataObject.LookUpHardwareBlockTypeFromTypeData(((CPMTModule)signal.Parent.Parent).TypeName);
                        foreach (IFunctionBlockType module in hwModule.AssociatedFunctionBlocks)
                        {
                            FunctionBlock functionBlockTypeForHW = (FunctionBlock)module;
                            foreach (ISignalType sig in functionBlockTypeForHW.SignalTypeDescriptors)
                            {
                                DRAVEVIO.PCM.CP.TypeData.Classes.Signal tempSignalOfHW = (DRAVEVIO.PCM.CP.TypeData.Classes.Signal)sig;
                                fnTypeGuid = tempSignalOfHW.TypeObjectId;
                                if (fnTypeGuid.Equals(((CPMTSignal)signal).TypeGuid))
                                {
                                    {
                                        isHwModule = true;
                                        funcOID = functionBlockTypeForHW.FuncOID;
                                        attrOid = tempSignalOfHW.SignalObjOid;
                                        forceAttrOid = tempSignalOfHW.ForceAttribOID;
                                        fbGuid = functionBlockTypeForHW.TypeObjectId.ToString();
                                        isBreak = 1;
                                    }
                                    break;
                                }
                            }
                            // isBreak carries the inner loop's match out so that the outer loop
                            // over FB types also stops.
                            if (isBreak == 1)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // For an ordinary FB, FuncOID is taken from the type even when no signal
                        // type matches.
                        fnBlock = (FunctionBlock)_dataObject.LookUpFunctionBlockTypeFromTypeData(((CPMTModule)signal.Parent.Parent).TypeName);
                        funcOID = fnBlock.FuncOID;
                        foreach (ISignalType sig in fnBlock.SignalTypeDescriptors)
                        {
                            DRAVEVIO.PCM.CP.TypeData.Classes.Signal tempSignal = (DRAVEVIO.PCM.CP.TypeData.Classes.Signal)sig;
                            fnTypeGuid = tempSignal.TypeObjectId;
                            if (fnTypeGuid.Equals(((CPMTSignal)signal).TypeGuid))
                            {
                                attrOid = tempSignal.SignalObjOid;
                                forceAttrOid = tempSignal.ForceAttribOID;
                                fbGuid = fnBlock.TypeObjectId.ToString();
                                break;
                            }
                        }
                    }

                    // The module's type name and instance number form the key "TypeName:Instance"
                    // for the cycle-time table.
                    devicePrefix = ((CPMTModule)signal.Parent.Parent).TypeName;
                    fbInstance = ((CPMTModule)signal.Parent.Parent).InstanceNumber;

                    // A module missing from _FBAndHWList keeps a cycle time of 0, which is then
                    // used for the APPID lookup.
                    if (_FBAndHWList.ContainsKey((devicePrefix + ":" + fbInstance)))
                    {
                        {
                            hwCycletime = Convert.ToDouble(_FBAndHWList[devicePrefix + ":" + fbInstance].ToString());
                        }
                    }

                    // fbGuid must have been set by a match above; Guid.Parse throws
                    // FormatException on the empty default, and Convert.ToInt32 throws on a
                    // non-numeric instance number.
                    appID = GetAPPID(hwCycletime, Convert.ToInt32(fbInstance), Guid.Parse(fbGuid), isHwModule);
                    // The IED instance-number table, keyed by "APPID.TypeName.Instance", can
                    // replace the instance number from the module with the one from the IED
                    // description file.
                    if (_dataObject.GetIEDInstanceNumber.Contains(appID + "." + devicePrefix + "." + fbInstance))
                    {
                        //Modified for support subobjects in Protection & control IED , to get correct instance number from IED description file
                        fbInstance = _dataObject.GetIEDInstanceNumber[appID + "." + devicePrefix + "." + fbInstance].ToString();
                    }
                    // With APPID "A", FuncOID "F" and instance "2", oid becomes "A.F.2".
                    oid = appID + "." + funcOID + "." + fbInstance;
                }

            }
            catch (Exception)
            {
                // Exceptions reach the caller unchanged, and any ref values assigned before the
                // failure keep those values.
                throw;
            }
            finally
            { }
        }

        /// <summary>
        /// Reads SG-TC-APPID.DAT file ,searches APPID (for the input cycle time in the SG-TC-APPID.DAT 
        /// file) and return it to the calling function.
        /// </summary>
        /// <param name="cycleTime">Cycle time</param>
        /// <returns>APPID of FB</returns>
        private string GetAPPID(double cycleTime, int instanceNo, Guid fnTypeGuid, bool isHwModule)
        {
            string appID = string.Empty;
            bool isMatchFound = false;
            CreationRule rule = null;
            FunctionBlock fnBlock = null;
            // The cycle-time lookup in _dataObject is tried first, and its result is returned as
            // soon as it succeeds.
            if (_dataObject.LookUpAppId(cycleTime, ref appID))
            {
                return appID;
            }
            else if (isHwModule)
            {
                // Hardware modules get no creation-rule fallback; the result is whatever the
                // failed lookup left in appID.
                return appID;
            }
            else
            {
                // For FBs, the type's creation rules are searched for one with exactly the same
                // cycle time whose PID instance list contains instanceNo.
                fnBlock = (FunctionBlock)_dataObject.LookUpFunctionBlockTypeFromTypeData(fnTypeGuid);
                foreach (IFBCreationRule item in fnBlock.GetCreationRules())
                {
                    // The test uses exact double equality, so a cycle time of 0 from a missing
                    // table entry only matches a rule whose CycleTimeMs is 0.
                    if (item.CycleTimeMs == cycleTime)
                        foreach (PIDFnInstance PID in item.GetPIDInstanceList())
                        {
                            if (PID.InstanceNumber == instanceNo)
                            {
                                rule = (CreationRule)item;
                                appID = rule.APPID;
                                isMatchFound = true;
                                break;
                            }
                        }
                    // Stops at the first rule with a matching instance, so earlier rules take
                    // precedence.
                    if (isMatchFound)
                    {
                        break;
                    }
                }
                // With no match, the value left by the failed lookup is returned.
                return appID;
            }
        }

        #endregion
    }
}
