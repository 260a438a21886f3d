/*
 * Reads the application configuration stored on a connected IED and rebuilds it inside an empty
 * PCM application as tasks, POUs, function-block instances and signal connections.
 * ReadApplicationFromIED first checks cancellation, the housing, the IP address and the interface
 * version. It then picks a connection: the shared CommonRW connection, an authority connection, a
 * variable-data database session, or a newly begun session. Each connection row not yet known as a
 * basic connection is walked twice, once for the input side and once for the output side; the
 * block for each side is created or found, and the two signals are connected. Later steps add
 * fixed and unconnected instances, visibility, user-defined names, worksheets, the modification
 * time and CFB data, while typed exceptions are mapped to cleanup plus a rethrow.
 */
namespace DRAVEVIO.PCM.CP.VALBERIX.Dispatchers
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using DRAVEVIO.PCM.CP.CommonResources;
    using DRAVEVIO.PCM.CP.Core;
    using DRAVEVIO.PCM.CP.Core.Classes;
    using DRAVEVIO.PCM.CP.Core.SubSystemFacades;
    using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
    using DRAVEVIO.PCM.CP.TypeData;
    using DRAVEVIO.PCM.CP.TypeData.AbstractClasses;
    using DRAVEVIO.PCM.CP.TypeData.Classes;
    using DRAVEVIO.PCM.CP.Common.FTPClient;
    using DRAVEVIO.PCM.CP.Utilities.Helper;
    using DRAVEVIO.PCM.PCMInterfaces;
    using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
    using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
    using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
    using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
    using DRAVEVIO.PCM.Tools.ACTInterfaces;
    using DRAVEVIO.PCM.Utility.Exceptions;
    using DRAVEVIO.PCM.Utility.Logging;

    /// <summary>
    /// This class handles reading of the application configuration
    /// </summary>
    public partial class ConfigurationDispatcher : IPCMConfigurationDispatcher_v2
    {
        /// <summary>
        /// Reads the Application from IED and 
        /// Creates the application structure in PCM
        /// </summary>
        /// <param name="nso">Navigable Structure Object</param>
        /// <param name="emptyApp">empty application instance</param>
        /// <returns>true or false based on success or failure</returns>
        public virtual bool ReadApplicationFromIED(IPCMNavigatorStructureObject nso, IApplication emptyApp)
        {
            // Becomes true only at the very end of the successful read path. A failed version
            // check returns false without throwing, and so does an offline IED in CommonRW mode,
            // because that handler does not rethrow.
            bool isReadSuccess = false;

            DataRow[] connectionDataTable = null;

            // Cycle time of the current block's class from LookUpCycleTime. It selects the task,
            // the POU name in pouInfo and the matching segment in the compatible-instance lookup.
            double t = 0;
            string fName = string.Empty;
            bool isInitialReadFromDataBase = false;

            // for fbs used by different tasks
            List<string> fbsAlreadyReadFromDB = new List<string>();

            // toInst starts as the Pos from the connection row and may be remapped by the
            // compatible-instance lookup, while fromInst keeps the Pos as read; instKey and the
            // block creation use toInst.
            int toInst = 0;
            ITask emptyTask = null;
            Direction pinInOrOut = Direction.IN;
            int fromInst = 0;
            // headSignal holds the result of the current pass and is copied into tailSignal on the
            // IN pass or into returnedSignal on the OUT pass. These locals live outside the
            // connection loop and are cleared only after a connection is made, so when one side
            // stays null the other side keeps its value into the next connection row.
            object headSignal = null;
            object tailSignal = null;
            object returnedSignal = null;
            string funcOid = string.Empty;
            string[] fOids = null;
            string[] posArray = null;
            string psoid = string.Empty;
            string bcID = string.Empty;
            string bcFromTabID = string.Empty;
            string fLink = string.Empty;
            int lineID = 0;
            string conLineID = string.Empty;
            string fromClass = string.Empty;
            int visOrder = 0;
            string instKey = string.Empty;
            string fType = string.Empty;
            bool isAuthorityConnectionUsed = false;
            DataTable setLookUpDataTable;
            DataRow[] foundFuncsRows;
            string[] compatibleFTypes;
            string[] compatibleFuncInst;
            FunctionBlock functionBlockObject;
            string sourcePin = string.Empty;

            // Passed to GetActualFbName on every lookup that returns several oids, so its entries
            // carry over from one connection row to the next.
            Dictionary<string, bool> newpoufound = new Dictionary<string, bool>();

            this.iedCaption = nso.Caption;
            // Maps a task cycle time to a POU name found on the root IED object, skipping the
            // fixed POU name literal. Later it supplies bcID for blocks whose POUId is not "1".
            Dictionary<double, string> pouInfo = new Dictionary<double, string>();

            try
            {
                // Set before any session work. The IED-command branch clears it. The success path
                // and the TechKeyMismatchException handler call EndSession only while it is true,
                // but the version, communication, handshake and general handlers call EndSession
                // without checking it.
                this.isEndSessionNeeded = true;

                // ResetCulture runs only when the thread has a named culture. The finally block
                // puts back this.setCulture whenever that field is not null.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    this.ResetCulture();
                }

                // A cancellation requested before the read starts raises an exception with
                // localized message 100014. The general catch below handles it: in CommonRW mode
                // it marks the operation cancelled and rethrows, and otherwise it throws a
                // ConnPackException.
                if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
                {
                    Log.Write("Failed to connect to IED", SeverityLevel.Warning, this.iedCaption);
                    PCMToolMessage pcmMsg = new PCMToolMessage(
                        this.langSupport.GetMessages("100483", this.cultureName), Category.Info, string.Empty, this.iedCaption);
                    string message = this.langSupport.GetMessages("100014", this.cultureName);
                    throw new Exception(message);
                }

                // The FTP client created here is disconnected and cleared in the finally block,
                // whether the read succeeds, returns false or throws.
                this.newFTP = new FTPClient(nso);
                this.cds = nso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;
                this.cultureName = this.langSupport.GetCurrentCulture(nso);

                // The loop reads cds.GetRootIEDObject(nso) again on every check and access. For
                // each task it adds at most one POU: the first one whose name differs from the
                // fixed literal, and only when that cycle time is not yet a key. Example: a 3 ms
                // task with POUs [literal, "P1", "P2"] followed by another 3 ms task with "P9"
                // gives pouInfo[3] = "P1".
                for (int appIndex = 0; appIndex < this.cds.GetRootIEDObject(nso).Applications.Length; appIndex++)
                {
                    IApplication application = this.cds.GetRootIEDObject(nso).Applications[appIndex];
                    foreach (ITask task in application.Tasks)
                    {
                        foreach (IProgramOrganizationalUnit pou in task.POUs)
                        {
                            if (pouInfo.ContainsKey(task.CycleTimeMs) == false && ((ICDSObject)pou).Name != "21aa82fc-e737-4e55-9221-b3abbd8f3659")
                            {
                                pouInfo.Add(task.CycleTimeMs, ((ICDSObject)pou).Name);
                                break;
                            }    
                        }
                    }
                }

                // The read needs a housing on the IED of the empty application. Without one it
                // throws with localized message 100009 before any session is opened.
                if (emptyApp.IED.Housing == null)
                {
                    Log.Write("Create housing using Configuration Wizard, before reading configuration from IED", SeverityLevel.Error, this.iedCaption);
                    throw new Exception(this.langSupport.GetMessages("100009", this.cultureName));
                }

                // The data helper supplies the lookup table, instance lists, basic connections and
                // capability flags used by every later step, including the IP check just below, so
                // it is initialized first.
                this.dataHelperObject = this.sharedMethods.InitializeDataHelper(nso);
                this.basicConnections = (BasicConnection[])this.dataHelperObject.BasicConnections;

                Log.Write("Setting the IPAddress", SeverityLevel.Info, this.iedCaption);
                this.ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                // An invalid address throws with message 100016 and a failed interface check
                // throws with message 800587. Both reach the general catch, which outside CommonRW
                // mode replaces the text with message 100517 in a ConnPackException.
                if (dataHelperObject.IsvalidIp(this.ipAddress))
                {
                    if (this.sharedMethods.CheckIEDInterfaces(nso, dataHelperObject))
                    {
                        Log.Write("Connecting to IED...", SeverityLevel.Info, this.iedCaption);
                        bool session = false;

                        // In CommonRW or IED-compare mode the existing CommonRW connection is
                        // reused. No session is begun, and the session and cancellation check
                        // further down is skipped.
                        if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) || (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                        {
                            this.appConfigFacade.Connection = this.dataHelperObject.CPDACommonRWObject.Connection;
                        }
                        else
                        {
                            // For IED-command devices isEndSessionNeeded is cleared, so the
                            // success cleanup does not call EndSession. It still calls
                            // CancelTransaction, unless an authority connection is used.
                            if (dataHelperObject.IsIEDCommandSupported)
                            {
                                isEndSessionNeeded = false;
                                // An existing authority connection takes priority in both
                                // branches. It counts as an open session and sets
                                // isAuthorityConnectionUsed, which later suppresses
                                // CancelTransaction and EndSession on success and on a failed
                                // version check.
                                if (this.dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    this.appConfigFacade.Connection = this.dataHelperObject.CPDAAuthorityConnection.Connection;
                                    session = true;
                                    isAuthorityConnectionUsed = true;
                                }
                                else
                                {
                                    // An open variable-data connection is reused and gets a new
                                    // transaction. Otherwise BeginSessionForVardataDB opens one
                                    // and its return value decides session, and the transaction is
                                    // begun on the resulting connection.
                                    if (this.dataHelperObject.VardataDBConnection != null)
                                    {
                                        this.appConfigFacade.Connection = this.dataHelperObject.VardataDBConnection;
                                        this.appConfigFacade.BeginTransaction();
                                        session = true;
                                    }
                                    else
                                    {
                                        session = this.dataHelperObject.BeginSessionForVardataDB(this.dataHelperObject.DSNMemdbVersion, this.ipAddress, this.dataHelperObject.Uid, this.dataHelperObject.Pwd, this.dataHelperObject.IsIEDCommandSupported, true);
                                        this.appConfigFacade.Connection = this.dataHelperObject.VardataDBConnection;
                                        this.appConfigFacade.BeginTransaction();
                                    }
                                }
                            }
                            else
                            {
                                // Without IED-command support the facade opens its own session
                                // through BeginSession, unless an authority connection already
                                // exists.
                                if (this.dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    this.appConfigFacade.Connection = this.dataHelperObject.CPDAAuthorityConnection.Connection;
                                    session = true;
                                    isAuthorityConnectionUsed = true;
                                }
                                else
                                {
                                    session = this.appConfigFacade.BeginSession(this.dataHelperObject.DSNMemdbVersion, this.ipAddress, this.dataHelperObject.Uid, this.dataHelperObject.Pwd, this.dataHelperObject.IsIEDCommandSupported);
                                }
                            }

                            // A failed session, or a cancellation requested while connecting,
                            // throws with message 100014. This check runs only outside CommonRW
                            // and compare mode.
                            if (session == false || Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")) == true)
                            {
                                Log.Write("Failed to connect to IED", SeverityLevel.Error, this.iedCaption);
                                string message = this.langSupport.GetMessages("100014", this.cultureName);
                                throw new Exception(message);
                            }
                        }

                        Log.Write("Checking the IEDVersion...", SeverityLevel.Info, this.iedCaption);

                        // When the version check returns false, nothing is read. Outside CommonRW
                        // and compare mode, and without an authority connection, the else-if
                        // branch below only cancels the transaction and ends the session. The
                        // method then returns false without an exception.
                        if (this.sharedMethods.CheckIEDVersion(nso, this.appConfigFacade.Connection, this.dataHelperObject, false))
                        {
                            try
                            {
                                this.validateSoftwareLicenseInfo(nso);
                            }
                            catch (Exception ex)
                            {
                                throw ex;
                            }

                            // In IED-compare mode temporary hardware modules are created before
                            // the read. On failure in CommonRW mode, the general catch removes the
                            // modules listed in dataHelperObject.HWModulesforIEDCompare.
                            if (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted")))
                            {
                                this.CreateDummyHardwareModuleforIEDCompare(nso, emptyApp);
                            }

                            Log.Write("Application configuration read started...", SeverityLevel.Info, this.iedCaption);

                            // To check if worksheet is present on IED
                            if (this.GetWorksheetCount() == 0)
                            {
                                // If no worksheet is present on IED, create a worksheet with name ("MainApp")
                                if (emptyApp.Worksheets.Length > 1)
                                {
                                    // The index moves backward while items are removed, so every
                                    // worksheet is removed whatever Worksheets returns after each call.
                                    for (int workSheetCount = emptyApp.Worksheets.Length - 1; workSheetCount >= 0; workSheetCount--)
                                    {
                                        emptyApp.RemoveWorksheet(emptyApp.Worksheets[workSheetCount]);
                                    }
                                }
                                else
                                {
                                    // A single worksheet is removed directly through index 0.
                                    emptyApp.RemoveWorksheet(emptyApp.Worksheets[0]);
                                }
                                // MainApp is created after the removal. Near the end, when the IED
                                // still reports no worksheets, Worksheets[0] is marked as default,
                                // which relies on this worksheet.
                                emptyApp.CreateWorksheet("MainApp");
                            }

                            // Get Connections from IED
                            connectionDataTable = this.appConfigFacade.GetConnections();

                            // Get Invisible Signals
                            this.visibleInfo = this.appConfigFacade.GetVisibleInfo();
                            // POU rows are fetched once. Their table is then queried for each
                            // signal by ObjOid and TypeIndex to get the POUId. An empty array
                            // skips that query and leaves bcFromTabID empty.
                            DataRow[] rows = this.appConfigFacade.GetPOUInfo();

                            // Look up the 'LookUp' Data
                            setLookUpDataTable = dataHelperObject.SetLookUpDataTable;

                            // Traversing All the Connections
                            foreach (DataRow connectionRow in connectionDataTable)
                            {
                                psoid = connectionRow["ObjOid"].ToString();
                                lineID = Convert.ToInt32(connectionRow["LineId"]);
                                // Example: ObjOid "M.F.3" with LineId 7 gives the key "M.F.3.7".
                                conLineID = psoid + "." + lineID;

                                // A row whose key BasicConnectionExist reports as existing is
                                // skipped entirely: neither a block nor a connection is created
                                // for it.
                                if (this.BasicConnectionExist(conLineID) == false)
                                {
                                    // Loop runs twice to get Head signal and Tail Signal
                                    for (int sCount = 0; sCount < 2; sCount++)
                                    {
                                        bool isHeadSignal;
                                        if (sCount == 0)
                                        {
                                            // Pass 0 handles the input side. Column 0 holds class,
                                            // name and Pos separated by dots, column 1 holds the
                                            // visible order, and the pin looked up is
                                            // "IN.<visOrder>.Source". Example: column 0 "C.F.4"
                                            // and column 1 "2" give fromInst 4 and sourcePin
                                            // "IN.2.Source".
                                            posArray = connectionRow[0].ToString().Split('.');
                                            fromClass = posArray[0];                    // ModClass
                                            fName = posArray[1];                        // ModInst
                                            fromInst = Convert.ToInt32(posArray[2]);    // Pos

                                            toInst = Convert.ToInt32(posArray[2]);      // Pos
                                            visOrder = Convert.ToInt32(connectionRow[1].ToString());
                                            pinInOrOut = Direction.IN;
                                            fType = string.Empty;
                                            sourcePin = "IN." + visOrder + ".Source";

                                            // The compatible-instance search runs only when
                                            // GetPCMInstanceNumber contains the class.name.Pos
                                            // key. Otherwise toInst stays the Pos and fType stays
                                            // empty.
                                            if (dataHelperObject.GetPCMInstanceNumber.Contains(fromClass + "." + fName + "." + toInst))
                                            {
                                                #region "New Logic to Find 'funcOid' "
                                                // If we have 2 instances of FB having same Pos, its cycleTime and SignalName(For souce) then will select the wrong instance for the CommonRW read
                                                t = dataHelperObject.LookUpCycleTime(fromClass);/// Lookup
                                                // Each matching lookup row names a function-block
                                                // type in column 0 and holds paired cycle-time and
                                                // instance lists in columns 2 and 3. Rows whose type
                                                // is not found in the type data are passed over.
                                                foundFuncsRows = setLookUpDataTable.Select("funcOid='" + fName + "'");

                                                foreach (DataRow foundFuncsRow in foundFuncsRows)
                                                {
                                                    // Columns 2 and 3 hold '+'-separated segments of the
                                                    // form "cycle:inst,inst", and segments at the same
                                                    // index belong together. The i loop below stops one
                                                    // segment before the last.
                                                    compatibleFTypes = foundFuncsRow[2].ToString().Split('+');
                                                    compatibleFuncInst = foundFuncsRow[3].ToString().Split('+');
                                                    functionBlockObject = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(foundFuncsRow[0].ToString());
                                                    if (functionBlockObject != null)
                                                    {
                                                        foreach (CDSTypeDescriptor cdsTypeObject in functionBlockObject.SignalTypeDescriptors)
                                                        {
                                                            Signal sig = (Signal)cdsTypeObject;
                                                            if (sig.Direction == pinInOrOut)
                                                            {
                                                                if (sig.SignalObjOid.Equals(sourcePin.ToString(), StringComparison.InvariantCultureIgnoreCase))
                                                                {
                                                                    // Example: column 2 "3:1,2+8:5+", column 3
                                                                    // "3:5,6+8:7+", t 3 and fromInst 6. Segment 0
                                                                    // matches the cycle time, and at j 1 column 3 holds
                                                                    // 6, so fType becomes the block type name and toInst
                                                                    // becomes 2, the entry at j 1 in column 2. The break
                                                                    // leaves only the j loop, so a later segment with
                                                                    // the same cycle time could set these values again.
                                                                    for (int i = 0; i < compatibleFTypes.Length - 1; i++)
                                                                    {
                                                                        if (t.Equals(Convert.ToDouble(compatibleFTypes[i].Split(':')[0].ToString())))/// cyletime
                                                                        {
                                                                            for (int j = 0; j < compatibleFTypes[i].Split(':')[1].ToString().Split(',').Length; j++)
                                                                            {
                                                                                if (Convert.ToInt32(compatibleFuncInst[i].Split(':')[1].Split(',')[j].ToString()) == fromInst)
                                                                                {
                                                                                    fType = ((CDSTypeDescriptor)functionBlockObject).Name;
                                                                                    toInst = Convert.ToInt32(compatibleFTypes[i].Split(':')[1].Split(',')[j].ToString());
                                                                                    break;
                                                                                }
                                                                            }
                                                                        }
                                                                    }

                                                                    // Only the first signal whose direction and oid
                                                                    // match the pin is examined. After it, the
                                                                    // descriptor loop ends whether or not an instance
                                                                    // was found.
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }

                                                    // A found type ends the search over the lookup rows.
                                                    // Otherwise the next row with the same funcOid is
                                                    // tried.
                                                    if (fType != string.Empty)
                                                    {
                                                        break;
                                                    }
                                                }
                                                #endregion
                                            }
                                        }
                                        else
                                        {
                                            // Pass 1 handles the output side from column 2, which
                                            // must have at least six dot-separated parts. Parts 0
                                            // to 2 are used as in pass 0, part 4 is the visible
                                            // order, and parts 3 to 5 form the pin. Example:
                                            // "C.F.2.p.1.q" gives fromInst 2, visOrder 1 and
                                            // sourcePin "p.1.q".
                                            posArray = connectionRow[2].ToString().Split('.');
                                            fromClass = posArray[0];                    // ModClass
                                            fName = posArray[1];                        // ModInst
                                            fromInst = Convert.ToInt32(posArray[2]);    // Pos

                                            toInst = Convert.ToInt32(posArray[2]);      // Pos
                                            visOrder = Convert.ToInt32(posArray[4]);
                                            pinInOrOut = Direction.OUT;
                                            fType = string.Empty;
                                            sourcePin = posArray[3] + "." + posArray[4] + "." + posArray[5];

                                            // This is the same compatible-instance search as in
                                            // pass 0, with the OUT direction and the pin taken
                                            // from the row.
                                            if (dataHelperObject.GetPCMInstanceNumber.Contains(fromClass + "." + fName + "." + toInst))
                                            {
                                                #region "New Logic to Find 'funcOid' "
                                                t = dataHelperObject.LookUpCycleTime(fromClass);/// Lookup
                                                foundFuncsRows = setLookUpDataTable.Select("funcOid='" + fName + "'");

                                                foreach (DataRow foundFuncsRow in foundFuncsRows)
                                                {
                                                    compatibleFTypes = foundFuncsRow[2].ToString().Split('+');
                                                    compatibleFuncInst = foundFuncsRow[3].ToString().Split('+');

                                                    functionBlockObject = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(foundFuncsRow[0].ToString());
                                                    if (functionBlockObject != null)
                                                    {
                                                        foreach (CDSTypeDescriptor cdsTypeObject in functionBlockObject.SignalTypeDescriptors)
                                                        {
                                                            Signal sig = (Signal)cdsTypeObject;
                                                            if (sig.Direction == pinInOrOut)
                                                            {
                                                                if (sig.SignalObjOid.Equals(sourcePin.ToString(), StringComparison.InvariantCultureIgnoreCase))
                                                                {
                                                                    for (int i = 0; i < compatibleFTypes.Length - 1; i++)
                                                                    {
                                                                        if (t.Equals(Convert.ToDouble(compatibleFTypes[i].Split(':')[0].ToString())))
                                                                        {
                                                                            for (int j = 0; j < compatibleFTypes[i].Split(':')[1].ToString().Split(',').Length; j++)
                                                                            {
                                                                                if (Convert.ToInt32(compatibleFuncInst[i].Split(':')[1].Split(',')[j].ToString()) == fromInst)
                                                                                {
                                                                                    fType = ((CDSTypeDescriptor)functionBlockObject).Name;
                                                                                    toInst = Convert.ToInt32(compatibleFTypes[i].Split(':')[1].Split(',')[j].ToString());

                                                                                    break;
                                                                                }
                                                                            }
                                                                        }
                                                                    }

                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }

                                                    if (fType != string.Empty)
                                                    {
                                                        break;
                                                    }
                                                }
                                                #endregion
                                            }
                                        }

                                        // The cycle time is looked up again here, so it is set
                                        // even when the instance key was missing and the search
                                        // above did not run.
                                        t = dataHelperObject.LookUpCycleTime(fromClass);

                                        // The flag starts true and is cleared only when emptyApp
                                        // already has a task with exactly this cycle time; the
                                        // double comparison is exact. While it stays true, a new
                                        // task is created below.
                                        isInitialReadFromDataBase = true;
                                        // Check for the instance
                                        foreach (ITask applicationTask in emptyApp.Tasks)
                                        {
                                            if (applicationTask.CycleTimeMs == t)
                                            {
                                                emptyTask = applicationTask;
                                                isInitialReadFromDataBase = false;
                                                break;
                                            }
                                        }

                                        // GetActualFbName may set isHeadSignal through its ref
                                        // parameter. On the single-oid path the flag becomes true
                                        // only for hardware modules.
                                        isHeadSignal = false;

                                        // When several oids match the name, cycle time and
                                        // instance, GetActualFbName chooses one using the pin, the
                                        // direction and newpoufound. An empty result fails at
                                        // fOids[0] and ends in the general catch.
                                        fOids = dataHelperObject.LookUpFunName(fName, t, fromInst);

                                        if (fOids.Length > 1)
                                        {
                                            funcOid = GetActualFbName(sourcePin, fOids, pinInOrOut, emptyApp, ref isHeadSignal, fromInst, newpoufound);
                                        }
                                        else
                                        {
                                            // A single oid must name a function block or a
                                            // hardware module. Anything else stops the whole read
                                            // with message 900755.
                                            funcOid = fOids[0];

                                            FunctionBlock fb = (FunctionBlock)this.dataHelperObject.LookUpFunctionBlockTypeFromTypeData(funcOid);
                                            if (fb == null)
                                            {
                                                HardwareModule hw = (HardwareModule)this.dataHelperObject.LookUpHardwareBlockTypeFromTypeData(funcOid);

                                                if (hw != null)
                                                {
                                                    isHeadSignal = true;
                                                }
                                                else
                                                {
                                                    Log.Write("Function Block/Hardware Module Not supported.", SeverityLevel.Error, this.iedCaption);
                                                    string message = this.langSupport.GetMessages("900755", this.cultureName);
                                                    throw new Exception(message);
                                                }
                                            }
                                        }

                                        // For hardware modules, or when GetActualFbName sets the
                                        // flag, the remapped instance is dropped and toInst goes
                                        // back to the Pos from the row.
                                        if (isHeadSignal)
                                        {
                                            toInst = fromInst;
                                        }

                                        // instKey is built from the class, the chosen oid and the
                                        // final instance. It identifies a created block in
                                        // fbsAlreadyReadFromDB, so the other pass and later rows
                                        // reuse that block instead of creating it again.
                                        instKey = fromClass + "." + funcOid + "." + toInst;
                                        fLink = fromClass + "." + fName + "." + toInst;

                                        bcID = ""; // For Not Used PouName & its IsVisible/IsForcable.
                                        bcFromTabID = ""; // Used for POU Name (Main POU).
                                        
                                        /*Choose the correct component name for the Main POU from the new array named POU from database.
                                        * The POU array is having the POUID based on which we trying to differenciate the Main and Not Used POUs. */
                                        string type = this.GetTypeFromFB(funcOid, nso);
                                        // The POU row is found by the row's class.name.Pos
                                        // together with the type index from GetTypeFromFB. When
                                        // the type is null or no row matches, bcFromTabID stays
                                        // empty.
                                        if (type != null)
                                        {
                                            if (rows.Length != 0)
                                            {
                                                DataRow[] drow = rows[0].Table.Select("ObjOid='" + fromClass + "." + fName + "." + fromInst + "'" + " And TypeIndex = " + type);
                                                if (drow.Length != 0)
                                                {
                                                    bcFromTabID = drow[0]["POUId"].ToString();                                                    
                                                }
                                            }
                                        }
                                        // POUId "1" selects the fixed POU name literal. Any other
                                        // value, including empty, uses the POU name recorded for
                                        // this cycle time in pouInfo, or "Default" when none was
                                        // recorded. Example: t 8 with pouInfo {3: "P1"} gives
                                        // "Default".
                                        if (bcFromTabID == "1")
                                        {
                                            bcID = "21aa82fc-e737-4e55-9221-b3abbd8f3659";
                                        }
                                        else
                                        {
                                            if (pouInfo.ContainsKey(t))
                                            {
                                                bcID = pouInfo[t];
                                            }
                                            else
                                            {
                                                bcID = "Default";
                                            }
                                        }

                                        // This is the first block for a cycle time that emptyApp
                                        // does not have yet. A task named after the cycle time is
                                        // created, isPouCreate is set and the block is created in
                                        // it. Later rows with the same cycle time find this task
                                        // and take the else branch.
                                        if (isInitialReadFromDataBase)
                                        {
                                            isPouCreate = true;
                                            // If task not exist, create a task with that cycletime
                                            emptyTask = emptyApp.CreateTask(t.ToString());
                                            emptyTask.CycleTimeMs = t;

                                            headSignal = this.CreateBlock(funcOid, t, toInst, pinInOrOut, sourcePin, emptyApp, emptyTask, nso, bcID, fName, fromInst, fromClass);

                                            if (headSignal != null)
                                            {
                                                // Only a non-null result is recorded, so a block
                                                // whose creation returned null is attempted again
                                                // when the same instance key appears later.
                                                fbsAlreadyReadFromDB.Add(instKey);
                                            }
                                        }
                                        else
                                        {
                                            // Checking the FBs already read from DB
                                            if (fbsAlreadyReadFromDB.Contains(instKey))
                                            {
                                                // For a block that already exists,
                                                // GetSignalOrChannel only returns its signal or
                                                // channel for this pin.
                                                headSignal = this.GetSignalOrChannel(funcOid, t, toInst, pinInOrOut, sourcePin, emptyApp, nso, fName);
                                            }
                                            else
                                            {
                                                // isPouCreate is cleared when the task already holds
                                                // a POU named bcID. When none matches, the field
                                                // keeps whatever value it had before.
                                                if (emptyTask.POUs.Length != 0)
                                                {
                                                    foreach (IProgramOrganizationalUnit pCPou in emptyTask.POUs)
                                                    {
                                                        // Check the POU exists
                                                        if (((ICDSObject)pCPou).Name == bcID)
                                                        {
                                                            isPouCreate = false;
                                                            break;
                                                        }
                                                    }
                                                }

                                                headSignal = this.CreateBlock(funcOid, t, toInst, pinInOrOut, sourcePin, emptyApp, emptyTask, nso, bcID, fName, fromInst, fromClass);
                                                if (headSignal != null)
                                                {
                                                    fbsAlreadyReadFromDB.Add(instKey);
                                                }
                                            }
                                        }

                                        // The IN pass fills tailSignal and the OUT pass fills
                                        // returnedSignal. headSignal is then cleared so the next
                                        // pass starts empty.
                                        if (pinInOrOut == Direction.IN)
                                        {
                                            tailSignal = headSignal;
                                        }
                                        else
                                        {
                                            returnedSignal = headSignal;
                                        }

                                        headSignal = null;
                                    }

                                    // The output signal is connected to the input signal only when
                                    // both passes returned one. Both are then cleared for the next
                                    // row.
                                    if (returnedSignal != null && tailSignal != null)
                                    {////Will connect the 2 signals and the signal dynPropValue TechObject
                                        ((IConnectableObject)returnedSignal).Connect((IConnectableObject)tailSignal);
                                        tailSignal = null;
                                        returnedSignal = null;
                                    }
                                }
                            }

                            // Create Fixed FB Instances.Fixed instances those are not present in all apps..
                            this.CreateFixedInstances(nso, emptyApp, fbsAlreadyReadFromDB, pouInfo);

                            // Creating Not Used POU FBs/Signasl/Traces
                            this.CreateNotConnectedBlock(rows, emptyApp, nso, fbsAlreadyReadFromDB, pouInfo);

                            // Set IsVisible Value
                            this.SetVisibility(emptyApp, nso);

                            // Read the User Defined Name's from IED and compare/Set with CFG tool
                            this.ReadUserDefinedNamesFromTargetIED(nso, this.cds, emptyApp);
                            // When the worksheet count from the database is (greater than) > 0 means app has worksheet info 
                            // then extract worksheet info info should be extracted from the IED
                            if (this.GetWorksheetCount() > 0)
                            {
                                // Worksheet info is read only when the IED reports worksheets.
                                // Otherwise Worksheets[0], the MainApp worksheet created earlier
                                // for this case, becomes the default.
                                bool isWorkSheetReadSuccess = this.ReadWorkSheetInfo(emptyApp, nso);
                            }
                            else
                            {
                                // If no worksheet info is present on IED, set IsDefault to true for default worksheet
                                emptyApp.Worksheets[0].IsDefault = true;
                            }

                            // The modification time is found in three steps: the CP file location,
                            // the parameter for it from GetModficationTimeParam, and
                            // ReadConfigurationChangedTime. The result becomes
                            // IED.LastModification.
                            string uploadFilePath = this.sharedMethods.GetLocation(nso, CPFileType.CPFile);
                            string valueParam = this.appConfigFacade.GetModficationTimeParam(uploadFilePath);
                            DateTime dateTime = this.appConfigFacade.ReadConfigurationChangedTime(valueParam);
                            emptyApp.IED.LastModification = dateTime;

                            Log.Write("Setting data modified time in PCM: " + emptyApp.IED.LastModification.ToString(), SeverityLevel.Info, this.iedCaption);

                            // CFB instance data is read through the temp folder only for
                            // CFB-capable IEDs.
                            if (this.dataHelperObject.IsCFBCapableIED == true)
                            {
                                this.tempFolder = this.sharedMethods.GetTempFolder(nso);
                                this.ReadCFBInstanceDataFromIED(nso, this.tempFolder, emptyApp);
                            }
                            // Outside CommonRW and compare mode the success message is shown.
                            // Without an authority connection the transaction is cancelled, and
                            // the session is ended when isEndSessionNeeded is still true. In
                            // CommonRW or compare mode the connection is left as it was.
                            if (!(Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) == true) && (!(nso.Dso.HasProperty("IsIEDCompareStarted")) || !Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                            {
                                new PCMToolMessage(this.langSupport.GetMessages("100015", this.cultureName), Category.Success, string.Empty, this.iedCaption);
                                if (!isAuthorityConnectionUsed)
                                {
                                    #region To end transation and session(added to fix the Session time out exception)
                                    this.appConfigFacade.CancelTransaction();
                                    if (this.isEndSessionNeeded)
                                    {
                                        this.appConfigFacade.EndSession();
                                    }
                                    #endregion
                                }
                            }

                            Log.Write("Application configuration read successfully", SeverityLevel.Info, this.iedCaption);
                           

                            // This is reached only after every step above has completed without
                            // throwing.
                            isReadSuccess = true;
                        }
                        else if (!(Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) == true) && (!(nso.Dso.HasProperty("IsIEDCompareStarted")) || !Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))) && !isAuthorityConnectionUsed)
                        {
                            // This is the same cleanup as on success, but with no message, so the
                            // method returns false.
                            this.appConfigFacade.CancelTransaction();
                            if (this.isEndSessionNeeded)
                            {
                                this.appConfigFacade.EndSession();
                            }
                        }
                    }
                    else
                    {
                        Log.Write("Mismatch in interface version towards IED", SeverityLevel.Error, this.iedCaption);
                        string message = this.langSupport.GetMessages("800587", this.cultureName);
                        throw new Exception(message);
                    }
                }
                else
                {
                    Log.Write("Not a valid IP Address", SeverityLevel.Error, this.iedCaption);
                    string message = this.langSupport.GetMessages("100016", this.cultureName);
                    throw new Exception(message);
                }
            }
            catch (TechKeyMismatchException ex)
            {
                Log.Write(ex, SeverityLevel.Error, this.iedCaption);
                // In CommonRW mode each handler marks the operation cancelled, turns CommonRW off
                // and shows message 100485 when IsCancelOperation exists, then rethrows. Outside
                // that mode the handlers clean up the session and throw a ConnPackException.
                if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    if (nso.Dso.HasProperty("IsCancelOperation"))
                    {
                        nso.Dso.SetPropertyValue("IsCancelOperation", true);
                        nso.Dso.SetPropertyValue("IsCommonRWEnabled", false);
                        PCMToolMessage pcmMsg = new PCMToolMessage(this.langSupport.GetMessages("100485", this.cultureName), Category.Error, string.Empty, this.iedCaption);
                    }
                    throw new Exception(ex.Message);
                }
                else
                {
                    #region To end transation and session(added to fix the Session time out exception)
                    this.appConfigFacade.CancelTransaction();
                    if (this.isEndSessionNeeded)
                    {
                        this.appConfigFacade.EndSession();
                    }
                    #endregion
                    // This handler and the success path are the only places where EndSession is
                    // guarded by isEndSessionNeeded.
                    throw new ConnPackException(ex.Message);
                }
            }
            catch (IEDVersionMismatchException ex)
            {
                Log.Write(ex, SeverityLevel.Error, this.iedCaption);
                if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    if (nso.Dso.HasProperty("IsCancelOperation"))
                    {
                        nso.Dso.SetPropertyValue("IsCancelOperation", true);
                        nso.Dso.SetPropertyValue("IsCommonRWEnabled", false);
                        PCMToolMessage pcmMsg = new PCMToolMessage(this.langSupport.GetMessages("100485", this.cultureName), Category.Error, string.Empty, this.iedCaption);
                    }
                    throw new Exception(ex.Message);
                }
                else
                {
                    // The version, communication, handshake and general handlers cancel the
                    // transaction and end the session without checking isEndSessionNeeded.
                    // IED-command devices also end all database sessions and clear the session
                    // management for nso.
                    this.appConfigFacade.CancelTransaction();
                    this.appConfigFacade.EndSession();
                    if (dataHelperObject.IsIEDCommandSupported)
                    {
                        dataHelperObject.EndSessionForAllDB();
                        this.sharedMethods.ClearSessionManagement(nso);
                    }
                   
                    throw new ConnPackException(ex.Message);
                }
            }
            catch (IedOfflineException ex)
            {
                Log.Write(ex, SeverityLevel.Error, this.iedCaption);
                // In CommonRW mode an offline IED is not rethrown: after the operation is marked
                // cancelled, the method returns false.
                if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    if (nso.Dso.HasProperty("IsCancelOperation"))
                    {
                        nso.Dso.SetPropertyValue("IsCancelOperation", true);
                        nso.Dso.SetPropertyValue("IsCommonRWEnabled", false);
                        PCMToolMessage pcmMsg = new PCMToolMessage(this.langSupport.GetMessages("100485", this.cultureName), Category.Error, string.Empty, this.iedCaption);
                    }
                }
                else
                {
                    if (dataHelperObject.IsIEDCommandSupported)
                    {
                        dataHelperObject.EndSessionForAllDB();
                        this.sharedMethods.ClearSessionManagement(nso);
                    }
                    // Outside CommonRW mode the offline handler ends the database sessions but
                    // does not cancel the transaction or call EndSession.
                    throw new ConnPackException(ex.Message);
                    
                }
            }
            catch (CommunicationFailureException ex)
            {
                Log.Write(ex, SeverityLevel.Error, this.iedCaption);
                if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    if (nso.Dso.HasProperty("IsCancelOperation"))
                    {
                        nso.Dso.SetPropertyValue("IsCancelOperation", true);
                        nso.Dso.SetPropertyValue("IsCommonRWEnabled", false);
                        PCMToolMessage pcmMsg = new PCMToolMessage(this.langSupport.GetMessages("100485", this.cultureName), Category.Error, string.Empty, this.iedCaption);
                    }
                    throw new Exception(ex.Message);
                }
                else
                {
                    this.appConfigFacade.CancelTransaction();
                    this.appConfigFacade.EndSession();
                    if (dataHelperObject.IsIEDCommandSupported)
                    {
                        dataHelperObject.EndSessionForAllDB();
                        this.sharedMethods.ClearSessionManagement(nso);
                    }
                    throw new ConnPackException(ex.Message);
                }
            }
            catch (HandshakeFailureException ex)
            {
                // The handshake handler writes no log entry. In CommonRW mode it shows the
                // exception message and rethrows the original exception.
                if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    if (nso.Dso.HasProperty("IsCancelOperation"))
                    {
                        nso.Dso.SetPropertyValue("IsCancelOperation", true);
                        nso.Dso.SetPropertyValue("IsCommonRWEnabled", false);
                        PCMToolMessage pcmMsg = new PCMToolMessage(this.langSupport.GetMessages("100485", this.cultureName), Category.Error, string.Empty, this.iedCaption);
                    }
                    PCMToolMessage msg = new PCMToolMessage(ex.Message, Category.Error);
                    throw;
                }
                else
                {
                    this.appConfigFacade.CancelTransaction();
                    this.appConfigFacade.EndSession();
                    if (dataHelperObject.IsIEDCommandSupported)
                    {
                        dataHelperObject.EndSessionForAllDB();
                        this.sharedMethods.ClearSessionManagement(nso);
                    }
                    throw new ConnPackException(ex.Message);
                }
            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error, this.iedCaption);
                if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    if (nso.Dso.HasProperty("IsCancelOperation"))
                    {
                        nso.Dso.SetPropertyValue("IsCancelOperation", true);
                        nso.Dso.SetPropertyValue("IsCommonRWEnabled", false);
                        PCMToolMessage pcmMsg = new PCMToolMessage(this.langSupport.GetMessages("100485", this.cultureName), Category.Error, string.Empty, this.iedCaption);
                    }
                    // In CommonRW mode a failed read removes each hardware module in
                    // HWModulesforIEDCompare from the housing of the application whose Guid it
                    // maps to.
                    if (dataHelperObject != null && dataHelperObject.HWModulesforIEDCompare != null)
                    {
                        foreach (IHardwareModule hw in dataHelperObject.HWModulesforIEDCompare.Keys)
                        {
                            this.cds.GetRootIEDObject(nso).GetApplication((Guid)dataHelperObject.HWModulesforIEDCompare[hw]).IED.Housing.RemoveHardwareModule(hw);
                        }
                    }
                    PCMToolMessage msg = new PCMToolMessage(ex.Message, Category.Error, string.Empty, this.iedCaption);
                    // The original exception is kept, including those thrown above for
                    // cancellation, housing, IP address or interface checks.
                    throw;
                }
                else
                {
                    this.appConfigFacade.CancelTransaction();
                    this.appConfigFacade.EndSession();
                    if (dataHelperObject != null && dataHelperObject.IsIEDCommandSupported)
                    {
                        dataHelperObject.EndSessionForAllDB();
                        this.sharedMethods.ClearSessionManagement(nso);
                    }
                    // Outside CommonRW mode the original message is replaced by localized message
                    // 100517. The null check on dataHelperObject covers failures that happen
                    // before InitializeDataHelper.
                    throw new ConnPackException(this.langSupport.GetMessages("100517", this.cultureName));
                }
            }
            finally
            {
                // This runs on every exit, including the non-throwing false returns, so the
                // culture and the FTP connection are always restored or released.
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }

                if (this.newFTP != null)
                {
                    this.newFTP.Disconnect();
                    this.newFTP = null;
                }
                isAuthorityConnectionUsed = false;
            }

            return isReadSuccess;
        }
    }
}
