/*
 * Writes a PCM application configuration into an IED and decides between a short update and a full
 * rewrite. WriteApplicationToIED fills shared fields (iedCaption, cultureName, cds,
 * dataHelperObject, basicConnections, ipAddress, filterObjAttrOid) that the helper methods below
 * read. It then picks a connection for appConfigFacade, checks the IED version and, through
 * validateSoftwareLicenseInfo, the software flags. Next it compares connections, unconnected
 * visible blocks (from GetNotConnectedBlock) and visibility against the IED. When common
 * read/write is off, this method owns the transaction, commits or cancels it, and then ends the
 * session. CreateNotConnectedBlock rebuilds function blocks into an application from IED POU rows,
 * finding or creating tasks by cycle time and POUs by name.
 */
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.CP.Core.Classes;
using System;
using System.Collections;
using System.Data;
using System.Threading;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades;
using System.Collections.Generic;
using System.Xml.XPath;
using DRAVEVIO.PCM.Utility.Exceptions;
using CPUtilities = DRAVEVIO.PCM.CP.Utilities;
using CPTypeData = DRAVEVIO.PCM.CP.TypeData.Classes;

namespace DRAVEVIO.PCM.CP.VALBERIX.Dispatchers
{
    public partial class ConfigurationDispatcher : IPCMConfigurationDispatcher_v2
    {
        #region WriteApplicationToIED Method
        /// <summary>
        /// Has three outcomes. On the skip path it returns true. On the full write path it returns
        /// the result of WriteConfigurationChangedTime. When the version check fails it returns
        /// false. Every exception is logged, marks the DSO as cancelled and is thrown on, so a
        /// failure never returns false.
        /// </summary>
        public virtual bool WriteApplicationToIED(IPCMNavigatorStructureObject nso,
                                      PCMInterfaces.CDSInterfaces.InstanceData.IApplication appl,
                                      PCMInterfaces.CDSInterfaces.InstanceData.IIED currentIED)
        {
            // Only the full write path assigns this; the skip path returns its own literal true.
            bool retVal = false;

            // Shared field cleared at the start of each call. On the full write path it is passed
            // to the facade's UpdateFilter only when it is no longer empty.
            filterObjAttrOid = string.Empty;
            // Path of the application configuration XML. It is the source of filter info, function
            // block type ids and the name of the modification time parameter.
            string location = sharedMethods.GetLocation(nso, CPUtilities.Helper.CPFileType.AppConfigXml);
            string lastModifiedInPCM = string.Empty;
            string lastModifiedInIED = string.Empty;
            string lastModifiedInIEDFile = string.Empty;
            // Shared field used as the log and message source by every step below, including the
            // catch handlers.
            iedCaption = nso.Caption;

            // Records whether a connection or session was obtained in the non-common branches. It
            // is checked together with the cancel flag once a connection has been chosen.
            bool iedSessionBegun = false;

            try
            {
                // The facade gets the flag-name filter map before any connection exists, so it is
                // in place for every read below.
                appConfigFacade.FilterInfoWithSwFlags = nso.Dso.GetPropertyValue("FilterInfoWithFlagNames") as Dictionary<string, List<string>>;
                // The invariant culture has an empty name, so ResetCulture runs only under a named
                // culture. The finally block restores setCulture whenever it is not null, on
                // success and on failure alike.
                if(System.Threading.Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    this.ResetCulture();
                }
                // Defaults to true. Only the IED-command-supported branch clears it, and in that
                // case neither the commit path nor the cancel path ends the session.
                isEndSessionNeeded = true;
                // A cancel raised before connecting aborts at once. The tool message and the
                // exception text come from the language support.
                if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
                {
                    Log.Write("Failed to connect to IED", SeverityLevel.Warning, iedCaption);
                    new PCMToolMessage(langSupport.GetMessages("100484", cultureName), Utility.Logging.Category.Info, "", iedCaption);
                    throw new Exception(langSupport.GetMessages("100014", cultureName));
                }
                
                // Every later message lookup in this call, including those in the catch handlers,
                // uses this culture.
                cultureName = langSupport.GetCurrentCulture(nso);

                // Shared service used later for user defined name comparison and writes, and by
                // CreateNotConnectedBlock for type lookups.
                cds = nso.Kernel.GetServiceTool("ConfigurationDataServer") as PCMInterfaces.CDSInterfaces.IPCMConfigurationDataServer;

                // A configuration cannot be written without a housing, so this fails before any
                // connection is attempted.
                if (appl.IED.Housing == null)
                {
                    Log.Write("Create housing, before writing configuration to IED", SeverityLevel.Error, iedCaption);
                    throw new Exception(langSupport.GetMessages("100017", cultureName));
                }

                Log.Write("Intializing DataHelper", SeverityLevel.Debug, iedCaption);
                // The data helper supplies the connections, credentials, type lookups and instance
                // number maps that every helper in this class relies on.
                dataHelperObject = sharedMethods.InitializeDataHelper(nso);
                basicConnections = (CPTypeData.BasicConnection[])dataHelperObject.BasicConnections;

                Log.Write("Setting the IPAddress", SeverityLevel.Debug, iedCaption);
                // The IP property is converted with ToString, so a missing property value makes
                // this line throw before the validity check.
                ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                if (dataHelperObject.IsvalidIp(ipAddress))
                {
                    Log.Write("Connecting to IED...", SeverityLevel.Debug, iedCaption);

                    // When the interface check fails, the else branch throws message 800587 and
                    // nothing is written.
                    if (sharedMethods.CheckIEDInterfaces(nso, dataHelperObject))
                    {
                        // With common read/write on, the facade borrows the connection of the
                        // common read/write object. No session or transaction is begun here, and
                        // the commit and cancel steps later are skipped under the same flag.
                        if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                        {
                             appConfigFacade.Connection = dataHelperObject.CPDACommonRWObject.Connection;
                        }
                        else
                        {
                            // For IEDs that support commands, connections are tried in this order:
                            // the authority connection, then an existing vardata DB connection
                            // with a fresh transaction, then a newly opened vardata session with a
                            // transaction.
                            if (dataHelperObject.IsIEDCommandSupported == true)
                            {
                                isEndSessionNeeded = false;
                                if (dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    appConfigFacade.Connection = dataHelperObject.CPDAAuthorityConnection.Connection;
                                    iedSessionBegun = true;
                                }
                                else
                                {
                                    if (dataHelperObject.VardataDBConnection != null)
                                {
                                        appConfigFacade.Connection = dataHelperObject.VardataDBConnection;
                                    appConfigFacade.BeginTransaction();
                                        iedSessionBegun = true;
                                }
                                else
                                {
                                        // The transaction is begun whether or not the session
                                        // opened. A failed session is caught by the check of
                                        // iedSessionBegun below.
                                        iedSessionBegun = dataHelperObject.BeginSessionForVardataDB(dataHelperObject.DSNMemdbVersion, ipAddress, dataHelperObject.Uid, dataHelperObject.Pwd, dataHelperObject.IsIEDCommandSupported, true);
                                        appConfigFacade.Connection = dataHelperObject.VardataDBConnection;
                                    appConfigFacade.BeginTransaction();

                                    }
                                }
                            }
                            else
                            {
                                // Without command support, the authority connection is used if
                                // present. Otherwise the facade opens its own session, and this
                                // branch begins no explicit transaction.
                                if (dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    appConfigFacade.Connection = dataHelperObject.CPDAAuthorityConnection.Connection;
                                    iedSessionBegun = true;
                                }
                                else
                                {
                                    //If Authority is Blocked to aceess, Common read Cancelled.
                                    iedSessionBegun = appConfigFacade.BeginSession(dataHelperObject.DSNMemdbVersion, ipAddress, dataHelperObject.Uid, dataHelperObject.Pwd, dataHelperObject.IsIEDCommandSupported);
                                }
                            }
                            
                            // The cancel flag is read again after connecting. Either a session
                            // that did not begin or a set flag aborts with message 100014.
                            if ((!iedSessionBegun) || Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
                            {
                                Log.Write("Failed to connect to IED", SeverityLevel.Error, iedCaption);
                                throw new Exception(langSupport.GetMessages("100014", cultureName));
                            }
                        }

                        // When the version check is false, nothing is written, retVal stays false and
                        // the transaction is cancelled.
                        if (sharedMethods.CheckIEDVersion(nso, appConfigFacade.Connection, dataHelperObject, false))
                        {
                            // Shared field refreshed from the configuration XML for the later
                            // write steps.
                            newfilterInfo = appConfigFacade.GetFilterInfo(location);

                            fbTypeId = new Dictionary<string, string>();
                            // Fills both shared maps of function block type ids from the same
                            // configuration XML.
                            typeIdFBnameDict = appConfigFacade.GetFBTypeIds(location, out fbTypeId);
                            // Licence validation does nothing unless common read/write is on. Any
                            // mismatch it finds throws and ends up in the outer handlers.
                            try
                            {
                                validateSoftwareLicenseInfo(nso);
                            }
                            catch (Exception ex)
                            {
                                throw ex;
                            }
                          
                            // Only CFB-capable IEDs get their CFB instance data written, through a
                            // temporary folder. This happens before connections are compared.
                            if (dataHelperObject.IsCFBCapableIED)
                            {
                                String tempPath = sharedMethods.GetTempFolder(nso);
                                WriteCFBInstanceDataToIED(nso, tempPath, appl);
                            }
                            
                            // IED-side connection rows. On the full write path these are handed to
                            // RefreshIED before anything is rewritten.
                            DataRow[] iedConnections = appConfigFacade.GetConnections();
                            visibleInfo = appConfigFacade.GetVisibleInfo();
                            // Becomes true as soon as any difference between PCM and IED is found,
                            // which forces the full write. Differing connection counts skip this
                            // whole block, which also leads to the full write.
                            bool vardataConnectionTemp = false;
                            DataTable connections = GetConnections(appl);
                            // Example: with 3 PCM rows and 3 IED rows, each PCM row must have an
                            // IED row with the same ObjOid, LineId and SourceOid. One miss sets
                            // the flag. When both sides are empty the loop never runs, so the
                            // first IED row is never read.
                            if (connections.Rows.Count == iedConnections.Length)
                            {
                                foreach (DataRow drpc in connections.Rows)
                                {

                                    DataRow[] drmem = iedConnections[0].Table.Select("ObjOid = '" + drpc["ObjOid"] +
                                        "' AND LineId = '" + drpc["LineId"] + "' AND SourceOid = '" + drpc["SourceOid"] + "'");

                                    if (drmem.Length == 0)
                                    {
                                        vardataConnectionTemp = true;
                                        break;
                                    }
                                }

                                if (!vardataConnectionTemp)
                                {
                                    // The count of IED POU rows with POUID 2 must equal the number
                                    // of visible, unconnected PCM blocks. A null or empty POU
                                    // list, or a count mismatch, forces the full write.
                                    DataRow[] taskList = appConfigFacade.GetPOUInfo();
                                    if (taskList != null)
                                    {
                                        if (taskList.Length > 0)
                                        {
                                            int IEDCount = taskList[0].Table.Select("POUID = 2").Length;
                                            ArrayList notConnectedFb = GetNotConnectedBlock(appl, nso);
                                            if (IEDCount == notConnectedFb.Count)
                                            {
                                                foreach (object s in notConnectedFb.ToArray())
                                                {
                                                    // Each entry has the form ObjOid:Type. For example,
                                                    // "A.F.3:17" gives ObjOid 'A.F.3' and TypeIndex 17.
                                                    // Convert.ToInt32 throws if the part after the colon
                                                    // is not a number.
                                                    string[] splitArray = s.ToString().Split(':');
                                                    DataRow[] drmem = taskList[0].Table.Select("ObjOid = '" +
                                                    splitArray[0] + "' And TypeIndex = " + Convert.ToInt32(splitArray[1]) + "");

                                                    if (drmem.Length == 0)
                                                    {
                                                        vardataConnectionTemp = true;
                                                        break;
                                                    }

                                                }
                                            }
                                            else
                                            {
                                                vardataConnectionTemp = true;
                                            }
                                        }

                                        else
                                            vardataConnectionTemp = true;

                                    }
                                    else
                                    {
                                        vardataConnectionTemp = true;
                                    }
                                }
                                // This is the skip path. Connections and unconnected blocks
                                // already match, so only user defined names, visibility and the
                                // modification time are brought in line, and the method returns
                                // true after committing.
                                if (!vardataConnectionTemp)
                                {
                                    //comparision of user defined names between PCM and  IED
                                    bool isVisibilityWritten = false;
                                    // A true result from the comparison triggers the name write.
                                    // The same result also chooses the log message further down.
                                    bool compareUDN = false;

                                    compareUDN = CompareUDNBetweenIEDAndPCM(nso, cds, currentIED);
                                    if (compareUDN == true)
                                        WriteUserDefinedNamesToTargetIED(nso, cds, currentIED);

                                    // Visibility is rewritten when the IED has no visible info,
                                    // when the row counts differ, or when any PCM row has no IED
                                    // row with the same Oid, FlagBits and TypeIndex.
                                    DataTable pcmVisibility = GetPCMVisibility(appl);
                                    if (visibleInfo != null && visibleInfo.Length != 0)
                                    {
                                        if (visibleInfo.Length == pcmVisibility.Rows.Count)
                                        {

                                            foreach (DataRow dr in pcmVisibility.Rows)
                                            {
                                                DataRow[] drmem = visibleInfo[0].Table.Select("Oid = '" + dr["Oid"] +
                                                    "' AND FlagBits = '" + dr["FlagBits"] + "' AND TypeIndex = '" + dr["TypeIndex"] + "'");

                                                if (drmem.Length == 0)
                                                {
                                                    isVisibilityWritten = true;
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            isVisibilityWritten = true;
                                        }
                                    }
                                    else
                                    {
                                        isVisibilityWritten = true;
                                    }
                                    if (isVisibilityWritten)
                                    {

                                        // The rewrite is all or nothing: all IED visibility
                                        // entries are cleared first, then every PCM row is
                                        // written. FlagBits and TypeIndex must parse as integers.
                                        appConfigFacade.ClearVisibilityInfo();
                                        foreach (DataRow dr in pcmVisibility.Rows)
                                        {
                                            appConfigFacade.WriteVisibility(dr["Oid"].ToString(), Convert.ToInt32(dr["FlagBits"].ToString()), Convert.ToInt32(dr["TypeIndex"].ToString()));
                                        }
                                    }

                                    bool isWriteCCT = false;
                                    // Both timestamps go through ConvertDateTimeToString, so the
                                    // comparison below is plain string equality of the formatted
                                    // values.
                                    lastModifiedInPCM = ConvertDateTimeToString(currentIED.LastModification);
                                    location = sharedMethods.GetLocation(nso, CPUtilities.Helper.CPFileType.AppConfigXml);
                                    lastModifiedInIEDFile = appConfigFacade.GetModficationTimeParam(location);
                                    lastModifiedInIED = ConvertDateTimeToString(appConfigFacade.ReadConfigurationChangedTime(lastModifiedInIEDFile));

                                    if (lastModifiedInIED != lastModifiedInPCM)
                                    {
                                        // The parameter name is read again from the same location
                                        // right before the write that uses it.
                                        lastModifiedInIEDFile = appConfigFacade.GetModficationTimeParam(location);

                                        isWriteCCT = appConfigFacade.WriteConfigurationChangedTime(lastModifiedInPCM, lastModifiedInIEDFile);
                                    }

                                    // "No change" is logged only with common read/write on and no
                                    // name, visibility or time write. With common read/write off,
                                    // the success message is always logged.
                                    if ((Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled"))) &&
                                        (!compareUDN) &&
                                        (!isVisibilityWritten) &&
                                        (!isWriteCCT))
                                    {
                                        Log.Write("No change in Application configuration", SeverityLevel.Debug, iedCaption);
                                    }
                                    else
                                    {
                                        Log.Write("Application configuration written successfully", SeverityLevel.Debug, iedCaption);
                                    }
                                    // On the skip path the transaction is committed before the
                                    // session is ended, as on the full write path.
                                    if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                                    {
                                        appConfigFacade.CommitTransaction();
                                        // The session is ended only when isEndSessionNeeded kept
                                        // its default, which means not in the
                                        // IED-command-supported branch.
                                        if (isEndSessionNeeded)
                                        {
                                            appConfigFacade.EndSession();
                                        }
                                    }

                                    // Returns true whatever WriteConfigurationChangedTime returned
                                    // on this path.
                                    return true;
                                }
                            }

                            // The full write path. It is reached on a connection count mismatch,
                            // any unmatched connection or block, or a missing or mismatched POU
                            // list.
                            RefreshIED(iedConnections);
                            Log.Write("Writing Application Configuration...", SeverityLevel.Debug, iedCaption);
                            // Connections are written first, then channel-to-signal connections,
                            // then filters, names and worksheet info.
                            WriteConnections(location, appl, nso);

                            Log.Write("Writing connections between Channels and Signals", SeverityLevel.Debug, iedCaption);
                            WriteConnectionsBtChannelAndSignal(appl, nso);

                            // All filters are first reset to 0. The collected attribute list is
                            // then set to 1 with its trailing commas removed; for example "a,b,"
                            // becomes "a,b".
                            appConfigFacade.ResetFilter("0");

                            if (filterObjAttrOid != string.Empty) appConfigFacade.UpdateFilter(filterObjAttrOid.TrimEnd(",".ToCharArray()), "1");
                            // Marks the filter attribute of every function that has a FilterId,
                            // after the reset above.
                            UpdateFilter(nso, appl);
                            // Unlike the skip path, names are written here without a comparison
                            // first.
                            WriteUserDefinedNamesToTargetIED(nso, cds, currentIED);

                            bool isWritten = WriteWorkSheetInfo(appl);

                            Log.Write("Writing data modified time in PCM to IED: " + currentIED.LastModification.ToString(), SeverityLevel.Debug, iedCaption);
                            // The PCM modification time is formatted into this variable and
                            // written to the IED. Its success becomes the method's return value.
                            lastModifiedInIED = ConvertDateTimeToString(currentIED.LastModification);
                            lastModifiedInIEDFile = appConfigFacade.GetModficationTimeParam(location);
                            retVal = appConfigFacade.WriteConfigurationChangedTime(lastModifiedInIED, lastModifiedInIEDFile);
                            
                            // The commit happens only when this method opened the transaction,
                            // that is, when common read/write is off.
                            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                          {
                            
                                appConfigFacade.CommitTransaction();
                                if (isEndSessionNeeded)
                                {
                                    appConfigFacade.EndSession();
                                }
                            }
                            
                            Log.Write("Application configuration written successfully", SeverityLevel.Debug, iedCaption);

                        }
                        else if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                        {
                            // A failed version check cancels the transaction, so nothing is kept,
                            // and the method returns false.
                            appConfigFacade.CancelTransaction();
                            if (isEndSessionNeeded)
                            {
                                appConfigFacade.EndSession();
                            }
                        }
                    }
                    else
                    {
                        // Reached when CheckIEDInterfaces fails.
                        throw new Exception(langSupport.GetMessages("800587", cultureName));
                    }
                }
                else
                {
                    Log.Write("Not a valid IP Address", SeverityLevel.Error, iedCaption);
                    // An invalid IP aborts before any connection is made.
                    throw new Exception(langSupport.GetMessages("100016", cultureName));
                }
            }
            catch (TechKeyMismatchException ex)
            {
                //Log any exception if occurs
                Log.Write(ex, SeverityLevel.Error, iedCaption);
                // Each handler, when the DSO has the cancel property, marks the operation
                // cancelled and turns common read/write off before the exception leaves. This one
                // logs the key mismatch and raises three tool messages.
                if (nso.Dso.HasProperty("IsCancelOperation"))
                {
                    nso.Dso.SetPropertyValue("IsCancelOperation", true);
                    //Common Read is Disabled
                    nso.Dso.SetPropertyValue("IsCommonRWEnabled", false);
                    new PCMToolMessage(langSupport.GetMessages("100485", cultureName), Utility.Logging.Category.Warning, "",iedCaption);
                }
                new PCMToolMessage(ex.Message, Utility.Logging.Category.Warning, "",iedCaption);
                new PCMToolMessage(langSupport.GetMessages("900594", cultureName), Utility.Logging.Category.Debug, "",iedCaption);
                throw;
            }
            catch (IEDVersionMismatchException ex)
            {
                //Log any exception if occurs
                Log.Write(ex, SeverityLevel.Error, iedCaption);
                if (nso.Dso.HasProperty("IsCancelOperation"))
                {
                    // A version mismatch is logged. It then leaves as a plain Exception carrying
                    // message 800584, so callers see no IEDVersionMismatchException.
                    nso.Dso.SetPropertyValue("IsCancelOperation", true);
                    //Common Read is Disabled
                    nso.Dso.SetPropertyValue("IsCommonRWEnabled", false);
                    new PCMToolMessage(langSupport.GetMessages("100485", cultureName), Utility.Logging.Category.Warning, "",iedCaption);
                }
                new PCMToolMessage(ex.Message, Utility.Logging.Category.Debug, "",iedCaption);
                throw new Exception(langSupport.GetMessages("800584", cultureName));
            }
            catch (HandshakeFailureException ex)
            {
                // A handshake failure is logged only at Debug with its message, shown as a
                // warning, and thrown on unchanged.
                if (nso.Dso.HasProperty("IsCancelOperation"))
                {
                    nso.Dso.SetPropertyValue("IsCancelOperation", true);
                    //Common Read is Disabled
                    nso.Dso.SetPropertyValue("IsCommonRWEnabled", false);
                }
                Log.Write(ex.Message, SeverityLevel.Debug, nso.Caption);
                new PCMToolMessage(ex.Message, Utility.Logging.Category.Warning);
                throw;
            }
            catch (Exception ex)
            {
                //Log any exception if occurs
                Log.Write(ex, SeverityLevel.Error, iedCaption);
                // This handler also receives the plain Exceptions thrown inside this method, such
                // as an invalid IP, a missing housing or a failed session. It shows their text as
                // a warning and throws them on.
                if (nso.Dso.HasProperty("IsCancelOperation"))
                {
                    nso.Dso.SetPropertyValue("IsCancelOperation", true);
                    //Common Read is Disabled
                    nso.Dso.SetPropertyValue("IsCommonRWEnabled", false);
                }

                //PCM tool DownloadFailed
                new PCMToolMessage(ex.Message, Utility.Logging.Category.Warning, "",iedCaption);

                throw;
            }
            finally
            {
                // Runs on every exit path, so the thread culture is put back even after an
                // exception.
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }
            }

            return retVal;
        }

        /// <summary>
        /// To validate the software license Information
        /// </summary>
        /// <param name="nso"></param>
        public void validateSoftwareLicenseInfo(IPCMNavigatorStructureObject nso)
        {
            // Works only with common read/write on; otherwise it returns without checking. It
            // first checks the display configuration, then checks that the enabled software flags
            // match between PCM and IED in both directions. Any mismatch throws message 900595 or
            // 900568.
            bool isFirstFlagReading = false;
            if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
            {
                string location = sharedMethods.GetLocation(nso, CPUtilities.Helper.CPFileType.AppConfigXml);
                Dictionary<string, List<string>> filterInfoWithFlags = (nso.Dso.GetPropertyValue("FilterInfoWithFlagNames") as Dictionary<string, List<string>>);
                if (!isFirstFlagReading)
                {
                    string FilterFlag = "";
                    // If the filter map has a "$" key, the IED display configuration must equal
                    // the first value under that key. Otherwise FilterFlag stays empty and the IED
                    // value must be exactly "0".
                    string IEDdisplayConfig = appConfigFacade.GetDispalyConfiguration(location);
                    isFirstFlagReading = true;
                    if (filterInfoWithFlags != null && filterInfoWithFlags.ContainsKey("$"))
                    {
                        FilterFlag = filterInfoWithFlags["$"][0];
                        if (IEDdisplayConfig != FilterFlag)
                        {
                            throw new Exception(langSupport.GetMessages("900595", cultureName));
                        }
                    }
                    else
                    {
                        if (!((IEDdisplayConfig == "0") && (FilterFlag == "")))
                        {
                            throw new Exception(langSupport.GetMessages("900595", cultureName));
                        }
                    }
                }

                // IED software flags as name-to-value pairs, alongside the flag names listed under
                // OrderOptions//SW in the configuration XML.
                Dictionary<string, string> ieDSwflags = appConfigFacade.GetSwFlagsConfiguration();
                DataSet orderFlags = appConfigFacade.GetXMLNodes(location, "OrderOptions//SW");
                // Used as a set of order flag names. Hashtable.Add throws ArgumentException if the
                // same Flag name appears twice.
                Hashtable name = new Hashtable();
                foreach (DataRow dr in orderFlags.Tables["Flag"].Rows)
                {
                    name.Add(dr["Name"].ToString(), "1");
                }
              

                var DifferedInfo = new ArrayList();
                var flagsInfo = new Dictionary<string, List<string>>();

                // Collects the IED flags that contain "Sys.FLAGS" (a case-sensitive substring
                // match), appear among the order flags and have a value other than "0". These are
                // the flags the IED has enabled.
                foreach (KeyValuePair<string, string> item in ieDSwflags)
                {
                    if (item.Key.ToString().Contains("Sys.FLAGS") && name.Contains(item.Key.ToString()) && item.Value.ToString() != "0")
                    {
                        DifferedInfo.Add(item.Key.ToString());
                    }
                }
                // A null or empty PCM filter map counts as a licence mismatch. This is checked
                // only after the display configuration step.
                if ((filterInfoWithFlags == null) || (filterInfoWithFlags.Count == 0))
                {
                    throw new Exception(langSupport.GetMessages("900568", cultureName));
                }
                foreach (var key in filterInfoWithFlags.Keys)
                {
                    // A PCM key is trimmed to the part before the first '*'. Each such name
                    // containing "Sys.FLAGS" must be present in the IED with a value other than
                    // "0".
                    var flgName = key.Split('*')[0].Trim();
                    if (flgName.Contains("Sys.FLAGS"))
                    {
                        if (!ieDSwflags.ContainsKey(flgName) ||
                            (ieDSwflags.ContainsKey(flgName) && ieDSwflags[flgName].ToString().Equals("0", StringComparison.InvariantCultureIgnoreCase)))
                        {
                            throw new Exception(langSupport.GetMessages("900568", cultureName));
                        }
                        // Crosses the flag off the IED list. ArrayList.Remove does nothing if the
                        // name is not there.
                        DifferedInfo.Remove(flgName);
                    }
                }
                // Any name left here is enabled in the IED but absent from PCM. Example: the IED
                // enables Sys.FLAGS.A and Sys.FLAGS.B, and PCM lists only Sys.FLAGS.A, so B
                // remains and this throws.
                if (DifferedInfo.Count != 0)
                {
                    Log.Write("Software License information in the PCM and IED differs, Please update License information using the License Update Tool and Perform Common Read", SeverityLevel.Error, iedCaption);
                    throw new Exception(langSupport.GetMessages("900568", cultureName));
                }

            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// To get the Not connected FB for IED
        /// </summary>
        /// <param name="appl"></param>
        /// <param name="nso"></param>
        /// <returns></returns>
        private ArrayList GetNotConnectedBlock(PCMInterfaces.CDSInterfaces.InstanceData.IApplication appl, IPCMNavigatorStructureObject nso)
        {
            // Walks every task, POU and function block. It considers only blocks whose type has
            // bit 0 of Visibility set. A block counts as connected when a connected output signal
            // has a target, or if it has no targets a source, that is a signal or channel. The
            // result feeds the POUID 2 comparison in WriteApplicationToIED.
            bool retVal = false;
            ArrayList NotConnectedFb = new ArrayList();

            foreach (PCMInterfaces.CDSInterfaces.InstanceData.ITask task in appl.Tasks)
            {
                foreach (PCMInterfaces.CDSInterfaces.InstanceData.IProgramOrganizationalUnit pou in task.POUs)
                {
                    foreach (PCMInterfaces.CDSInterfaces.InstanceData.IFunctionBlock fb in pou.FunctionBlocks)
                    {
                        // Type data is looked up by type descriptor name and cast directly to
                        // FunctionBlock.
                        CPTypeData.FunctionBlock obj = (CPTypeData.FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(fb.GetTypeDescriptor().Name);
                        if (((int)obj.Visibility & 1) == 1)
                        {
                            // Reset for each block, so one block's connection state does not carry
                            // over to the next.
                            retVal = false;

                            foreach (PCMInterfaces.CDSInterfaces.InstanceData.ISignal signal in fb.GetSignals(PCMInterfaces.CDSInterfaces.TypeData.Direction.Out))
                            {
                                if (signal.IsConnected())
                                {
                                    //Program - not considering case sensetive function block , Connection will miss in memdb
                                    PCMInterfaces.CDSInterfaces.InstanceData.IConnectableObject[] targetObjs = signal.GetTargetObjects();
                                    if (targetObjs != null)
                                    {
                                        foreach (PCMInterfaces.CDSInterfaces.InstanceData.IConnectableObject t in targetObjs)
                                        {
                                            if (t is PCMInterfaces.CDSInterfaces.InstanceData.ISignal || t is PCMInterfaces.CDSInterfaces.InstanceData.IChannel)
                                            {
                                                retVal = true;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Source objects are checked as well, so that a program input change is reflected in AR600-PFP.
                                        targetObjs = signal.GetSourceObjects();
                                        if (targetObjs != null)
                                        {
                                            foreach (PCMInterfaces.CDSInterfaces.InstanceData.IConnectableObject t in targetObjs)
                                            {
                                                if (t is PCMInterfaces.CDSInterfaces.InstanceData.ISignal || t is PCMInterfaces.CDSInterfaces.InstanceData.IChannel)
                                                {
                                                    retVal = true;
                                                    break;
                                                }
                                                else
                                                {
                                                    retVal = false;
                                                    continue;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            if (!retVal)
                            {
                                int instanceNumber = 0;
                                // The application id is derived from the task cycle time, the
                                // instance number and the type object id through the data helper.
                                string appid = this.GetAppID(fb.POU.Task.CycleTimeMs, fb.InstanceNumber, fb.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                                // The mapping key is appid.TypeName.PCMInstance. For example,
                                // "A.T.2" maps to the IED's instance number if it is present;
                                // otherwise the PCM instance number is used.
                                if (dataHelperObject.GetIEDInstanceNumber.Contains(appid + "." + fb.GetTypeDescriptor().Name + "." + fb.InstanceNumber))
                                {
                                    instanceNumber = Convert.ToInt32(dataHelperObject.GetIEDInstanceNumber[appid + "." + fb.GetTypeDescriptor().Name + "." + fb.InstanceNumber].ToString());
                                }
                                else
                                {
                                    instanceNumber = fb.InstanceNumber;
                                }
                                string oid = obj.FuncOID;
                                // The entry format is appid.FuncOID.instance:Type.
                                // WriteApplicationToIED splits it on ':' to match ObjOid and
                                // TypeIndex.
                                NotConnectedFb.Add(appid + "." + oid + "." + instanceNumber + ":" + obj.Type);
                            }
                        }
                    }
                }
            }
            return NotConnectedFb;
        }

        /// <summary>
        /// To Update the filter
        /// </summary>
        /// <param name="iedNso"></param>
        /// <param name="appl"></param>
        private void UpdateFilter(IPCMNavigatorStructureObject iedNso, PCMInterfaces.CDSInterfaces.InstanceData.IApplication appl)
        {
            // Sets a "1" value, through SetUserDefinedName, on the filter attribute of every
            // function of the IED in this application whose type has a non-empty FilterId. The
            // attribute key is appid.FuncOID.instance.FilterId, with the instance mapped to the
            // IED's number when the data helper has a mapping.
            string appid = string.Empty;
            int instanceNumber;
            string oid = string.Empty;
            string filterId = string.Empty;
            string filterObjAttr = string.Empty;
            PCMInterfaces.CDSInterfaces.InstanceData.IFunctionBlock[] fbArray = appl.IED.GetFunctions(appl);
            foreach (PCMInterfaces.CDSInterfaces.InstanceData.IFunctionBlock fb in fbArray)
            {
                appid = GetAppID(fb.POU.Task.CycleTimeMs, fb.InstanceNumber, fb.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                CPTypeData.FunctionBlock obj = (CPTypeData.FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(fb.GetTypeDescriptor().Name);
                oid = obj.FuncOID;
                filterId = obj.FilterId;
                if (!string.IsNullOrEmpty(filterId))
                {
                    if (dataHelperObject.GetIEDInstanceNumber.Contains(appid + "." + fb.GetTypeDescriptor().Name + "." + fb.InstanceNumber))
                    {
                        instanceNumber = Convert.ToInt32(dataHelperObject.GetIEDInstanceNumber[appid + "." + fb.GetTypeDescriptor().Name + "." + fb.InstanceNumber].ToString());
                    }
                    else
                    {
                        instanceNumber = fb.InstanceNumber;
                    }
                    filterObjAttr = appid + "." + oid + "." + instanceNumber + "." + filterId;

                    appConfigFacade.SetUserDefinedName(filterObjAttr, "1");
                }
            }
        }

        /// <summary>
        /// To Create the not connected FB in the IED Appliaction
        /// </summary>
        /// <param name="pouInfo"></param>
        /// <param name="emptyApp"></param>
        /// <param name="nso"></param>
        /// <param name="objOid"></param>
        /// <param name="taskPOUList"></param>
        private void CreateNotConnectedBlock(DataRow[] pouInfo, PCMInterfaces.CDSInterfaces.InstanceData.IApplication emptyApp, IPCMNavigatorStructureObject nso, List<string> objOid, Dictionary<double, string> taskPOUList)
        {
            // Adds a function block to emptyApp for each IED POU row with POUId 2 that objOid does
            // not already list. It finds or creates the task by cycle time and the POU by name,
            // then sets the block's instance number, execution order and name.
            string pouName = string.Empty;
            //Engineering Toolset Unhandled Exception due to access violation when trying to write the IED via Program (syste tem firmware related)
            string ObjOidElement = string.Empty;
            PCMInterfaces.CDSInterfaces.TypeData.IFunctionBlockType fbt = null;
            string typeIndex = string.Empty;
            string type = string.Empty;
            int pouID = 2;

            string appid = string.Empty;
            int instNo = 0;
            double dVal = 0;
            PCMInterfaces.CDSInterfaces.InstanceData.ITask newtask = null;
            bool taskNotFound = false;
            bool taskFound = false;
            PCMInterfaces.CDSInterfaces.InstanceData.IProgramOrganizationalUnit pou = null;
            Guid objID;
            bool found = false;
            string FunctionName = string.Empty;
            string FBObjectId = string.Empty;

            if ((pouInfo != null) && (pouInfo.Length > 0))
            {
                // pouID is 2 here, so only those POU rows are selected. The pouID == 2 check below is
                // therefore always true inside this loop.
                DataRow[] IEDPOUInfo = pouInfo[0].Table.Select("POUId='" + pouID + "'");

                for (int i = 0; i < IEDPOUInfo.Length; i++)
                {
                    appid = IEDPOUInfo[i]["AppId"].ToString();

                    // ObjOid must have at least three dot-separated parts, because index 1 is read
                    // here and index 2 is read for the instance number. For example, "A.F.3" gives
                    // instNo 3.
                    pouName = IEDPOUInfo[i]["ObjOid"].ToString().Split('.')[1];
                    typeIndex = IEDPOUInfo[i]["TypeIndex"].ToString();
                    //Checking if mapping contains then getting from mapping
                    if (dataHelperObject.GetPCMInstanceNumber.Contains(IEDPOUInfo[i]["ObjOid"].ToString()))
                    {
                        // When the PCM mapping has this ObjOid, the instance number is the third
                        // dot part of the mapped value instead.
                        instNo = Convert.ToInt32(dataHelperObject.GetPCMInstanceNumber[IEDPOUInfo[i]["ObjOid"].ToString()].ToString().Split('.')[2]);
                    }
                    else
                    {
                        instNo = Convert.ToInt32(IEDPOUInfo[i]["ObjOid"].ToString().Split('.')[2]);
                    }

                    // The cycle time comes from the row's application id. It selects both the task
                    // and the POU name.
                    dVal = dataHelperObject.LookUpCycleTime(appid);

                    // FunctionName is the name of the first function block type whose Type matches
                    // the row's TypeIndex, ignoring case.
                    foreach (CPTypeData.FunctionBlock fn in dataHelperObject.SetFunctionBlockTypes.Values)
                    {
                        if (fn.Type.ToString().Equals(typeIndex, StringComparison.InvariantCultureIgnoreCase))
                        {
                            FunctionName = fn.Name;
                            break;
                        }
                    }

                    // Despite its name, this is set here and cleared below when emptyApp already
                    // has a task with this cycle time, so true means a task must be created.
                    taskFound = true;
                    // Rows whose appid.FunctionName.instNo key is already in objOid are skipped.
                    ObjOidElement = appid + "." + FunctionName + "." + instNo;
                    if (objOid.Contains(ObjOidElement))
                    {
                        continue;
                    }


                    pouID = Convert.ToInt32(IEDPOUInfo[i]["POUId"].ToString());
                    if (pouID == 2)
                    {
                        // The POU name comes from the cycle-time map and falls back to "Default".
                        if (taskPOUList.ContainsKey(dVal))
                        {
                            pouName = taskPOUList[dVal];
                        }
                        else
                        {
                            pouName = "Default";
                        }
                    }
                    else
                    {
                        pouName = "21aa82fc-e737-4e55-9221-b3abbd8f3659";
                    }

                    // Cycle times are compared with exact double equality.
                    foreach (PCMInterfaces.CDSInterfaces.InstanceData.ITask task in emptyApp.Tasks)
                    {
                        if (task.CycleTimeMs == dVal)
                        {
                            newtask = task;
                            taskFound = false;
                            break;
                        }
                    }

                    if (taskFound)
                    {
                        // A new task is named after its cycle time and then given that cycle time.
                        newtask = emptyApp.CreateTask(dVal.ToString());
                        newtask.CycleTimeMs = dVal;
                        taskNotFound = true;
                    }

                    // A new task always gets a new POU. An existing task reuses a POU whose name
                    // matches ignoring case, and creates one only if none matches.
                    if (taskNotFound)
                    {
                        pou = newtask.CreatePOU(pouName);
                        taskNotFound = false;
                    }
                    else
                    {
                        found = true;

                        foreach (PCMInterfaces.CDSInterfaces.InstanceData.IProgramOrganizationalUnit p in newtask.POUs)
                        {
                            if (p.Name.Equals(pouName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                pou = p;
                                found = false;
                                break;
                            }
                        }
                        if (found)
                            pou = newtask.CreatePOU(pouName);
                    }

                    // The block type descriptor is resolved from the CDS type system through the
                    // type object id of the looked-up type.
                    if (dataHelperObject.LookUpFunctionBlockTypeFromTypeData(FunctionName) is CPTypeData.FunctionBlock)
                    {
                        objID = ((PCMInterfaces.CDSInterfaces.TypeData.IFunctionBlockType)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(FunctionName)).TypeObjectId;
                        fbt = cds.GetCDSTypeSystem(nso).LookupFBTypeDescriptor(objID);
                    }
                    // A null descriptor returns from the whole method, so no further rows are
                    // processed.
                    if (fbt == null)
                        return;

                    PCMInterfaces.CDSInterfaces.InstanceData.IFunctionBlock fb = pou.CreateFunctionBlock(fbt);

                    fb.InstanceNumber = instNo;

                    // Execution order is computed from the block type, instance number and cycle
                    // time.
                    fb.ExecutionOrder = GetExecutionOrder(fbt, instNo, dVal);

                    fb.Name = fbt.Name;
                    //this is done to resolve conflict install format AF&AR PM/PMR
                    if (GetWorksheetCount() == 0)
                    {
                        // This assumes emptyApp has at least one worksheet at index 0.
                        emptyApp.Worksheets[0].Connect(fb);
                    }
                }
            }
        }
    }
    #endregion
}
