/*
 * Writes the local HMI display layout of an IED project model into the IED's configuration
 * database through the facade, and provides helpers that map display nodes to attribute groups and
 * signals. WriteDisplayConfigurationToIED checks the navigator object, the IP address and the IED
 * interfaces. It then picks or opens a connection and, outside common read/write mode, begins a
 * transaction. Next it checks the IED version and last modification time, and writes pages,
 * containers, nodes, measurands and links in nested order. GetAttrGrpId is called for each node
 * during that walk and writes the node's attribute group rows itself, numbering groups through the
 * _attrGrpCount field that the main method resets. Failure paths roll back and end sessions,
 * except in common read/write mode, and then rethrow; SetConnectableObject uses GetSignalAttrOID
 * to connect a node to a matching output signal, and RemoveAllPages empties a display.
 */
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.VALBERIX.Commands;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using System;
using System.Data;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using System.Linq;
using DRAVEVIO.PCM.CP.TypeData.Classes;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;

namespace DRAVEVIO.PCM.CP.VALBERIX.Dispatchers
{
    /// <summary>
    /// Application layer class
    /// </summary>
    public partial class ConfigurationDispatcher : IPCMConfigurationDispatcher_v2
    {
        /// <summary>
        /// Writes the LHMI display configuration to the IED.
        /// </summary>
        /// <param name="nso">The NSO.</param>
        /// <param name="display">The display.</param>
        /// <param name="currentIED">The current IED.</param>
        /// <returns>Returns true if the write activity is completed.</returns>
        public virtual bool WriteDisplayConfigurationToIED(IPCMNavigatorStructureObject nso, IDisplay display, IIED currentIED)
        {
            // These locals hold the current page, container and node parts while the nested loops
            // below walk the display, and they are reassigned on each pass.
            IDisplay cdsDisplay = null;
            IDisplayPage[] cdsPages = null;
            IDisplayCaption pageCaption = null;
            IDisplayNode[] cdsNodes = null;
            IDisplayCaption containerCaption = null;
            IDisplayContainer[] cdsContainers = null;

            IDisplayCaption nodeCaption = null;
            IDisplayCaption formatCaption = null;
            IDisplayNodeLink[] dpLinks = null;
            IDisplayCaption unitCaption = null;

            // terminalVersion stays empty when the Dso has no TerminalVersion property, and the
            // node id correction for version 1.3.0 below is then skipped.
            string terminalVersion = string.Empty;
            if (nso.Dso.HasProperty("TerminalVersion"))  // to handle 650 example
                terminalVersion = nso.Dso.GetPropertyValue("TerminalVersion").ToString();

            // Created up front so that the finally block has a table to dispose even when the
            // failure comes before the attribute group file is read; on the normal path it is
            // replaced by the table the facade returns.
            DataTable attributeTypeDataTable = new DataTable();

            //To Check Status and send/Failed message to CMT
            string IPStr = string.Empty;
            string configDataLocation = string.Empty;
            string symbolLibraryValue = string.Empty;
            long attrgrpId = 0;
            // _attrGrpCount is shared with GetAttrGrpId, which gives its value to each node that
            // gets attribute rows and then increments it; resetting it here makes numbering start
            // at 1 on every write.
            _attrGrpCount = 1;
            // Stays false unless the try block runs to its end; an invalid IP leaves it false
            // without throwing.
            bool isWriteActivityCompleted = false;
            // Records whether a connection or session is ready, and is checked once the connection
            // setup is done.
            bool isSessionStarted = false;
            // _iedFamilyPath is the folder that the attribute group file name is joined to later
            // in the write.
            this._iedFamilyPath = sharedMethods.GetLocation(nso, CPFileType.FamilyPath);

            try
            {

                // isEndSessionNeeded is a field shared with the catch blocks; it stays true unless
                // the IED command branch below clears it, and it decides whether the success path
                // and the tech key mismatch handler call EndSession.
                isEndSessionNeeded = true;
                if (nso == null)
                {
                    // The log entry uses the default culture while the exception text uses
                    // cultureName, the same split that every other failure point in this method
                    // follows.
                    Log.Write(langSupport.GetMessages(MessagesIds.ID_100055, LangHandler.DefaultCulture), SeverityLevel.ERROR_LEVEL, iedCaption);
                    throw new Exception(langSupport.GetMessages(MessagesIds.ID_100055, cultureName));
                }

                // iedCaption and cultureName are fields read by every later log entry and tool
                // message, including those in GetAttrGrpId and the catch blocks.
                this.iedCaption = nso.Caption;
                this.cultureName = langSupport.GetCurrentCulture(nso);


                //Get IP Adress
                IPStr = nso.Dso.GetPropertyValue("IP").ToString();

                // A non-empty thread culture name triggers ResetCulture; the finally block
                // restores the culture from setCulture whenever that field is non-null.
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                // First cancellation check, made before any connection exists: it logs, warns the
                // user and throws into the general catch.
                if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
                {
                    Log.Write(langSupport.GetMessages(MessagesIds.ID_100014, LangHandler.DefaultCulture), SeverityLevel.ERROR_LEVEL, iedCaption);
                    new PCMToolMessage(langSupport.GetMessages(MessagesIds.ID_900534, cultureName), Category.WARNING, string.Empty, iedCaption);
                    throw new System.Exception(langSupport.GetMessages(MessagesIds.ID_100014, cultureName));
                }

                // Initialize the dataHelper
                if (dataHelperObject == null)
                {
                    // Created once and kept in the field, so later calls reuse the same helper
                    // together with its connections and lookup tables.
                    dataHelperObject = sharedMethods.InitializeDataHelper(nso);
                }
                //if Validate IP AND Init CPDataAccess
                if (dataHelperObject.IsvalidIp(IPStr))
                {
                    // Reached only with a valid IP; an invalid one skips the whole write, and the
                    // method returns false with no message. A failed interface check throws the
                    // exception in the else branch further down.
                    if (sharedMethods.CheckIEDInterfaces(nso, dataHelperObject))
                    {
                        //Set Configuration Data Location : SCL file name.
                        configDataLocation = sharedMethods.GetLocation(nso, CPFileType.SCLFile);

                        // In common read/write mode the facade borrows the shared connection and
                        // starts no session or transaction here; the later commit, session end and
                        // rollback steps are all skipped in this mode.
                        if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                        {
                            //Set Connection
                            _cpGDEFacade.Connection = dataHelperObject.CPDACommonRWObject.Connection;
                        }
                        else
                        {
                            //Begin Session.
                            if (dataHelperObject.IsIEDCommandSupported)
                            {
                                // On the IED command path, the success path and the tech key
                                // mismatch handler do not end the session; the other failure
                                // handlers still call EndSession.
                                isEndSessionNeeded = false;

                                // Connection order: an existing authority connection comes first,
                                // then an open vardata connection, and only otherwise a new
                                // vardata session. Only the last two begin a facade transaction
                                // here.
                                if (dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    //Update the CPGDE Connection to use Authority connection
                                    _cpGDEFacade.Connection = dataHelperObject.CPDAAuthorityConnection.Connection;
                                    isSessionStarted = true;
                                }
                                else if (dataHelperObject.VardataDBConnection != null)
                                {
                                    //Update the CPGDE connection to use vardata connection
                                    _cpGDEFacade.Connection = dataHelperObject.VardataDBConnection;
                                    _cpGDEFacade.BeginTransaction();
                                    isSessionStarted = true;
                                }
                                else
                                {
                                    // BeginSessionForVardataDB reports success through its return
                                    // value; the facade then uses the vardata connection held by
                                    // the helper and begins a transaction on it.
                                    isSessionStarted = dataHelperObject.BeginSessionForVardataDB(dataHelperObject.DSNMemdbVersion, IPStr, dataHelperObject.Uid, dataHelperObject.Pwd, dataHelperObject.IsIEDCommandSupported, true);
                                    _cpGDEFacade.Connection = dataHelperObject.VardataDBConnection;
                                    _cpGDEFacade.BeginTransaction();
                                }
                            }
                            //No IED command writes were performed, thus transaction needs to be explicit
                            else
                            {
                                // Without IED command support, the facade opens its own session
                                // unless an authority connection already exists.
                                if (dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    //Update the CPGDE Connection to use Authority connection
                                    _cpGDEFacade.Connection = dataHelperObject.CPDAAuthorityConnection.Connection;
                                    isSessionStarted = true;
                                }
                                else
                                {
                                    isSessionStarted = _cpGDEFacade.BeginSession(dataHelperObject.DSNMemdbVersion, IPStr, dataHelperObject.Uid, dataHelperObject.Pwd, dataHelperObject.IsIEDCommandSupported);
                                    _cpGDEFacade.BeginTransaction();
                                }
                            }

                            // Second cancellation check after connecting, combined with the
                            // session result; either one throws into the general catch, which
                            // cancels the transaction and ends the session.
                            if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")) || isSessionStarted == false)
                            {
                                Log.Write(langSupport.GetMessages(MessagesIds.ID_100014, LangHandler.DefaultCulture), SeverityLevel.ERROR_LEVEL, iedCaption);
                                throw new Exception(langSupport.GetMessages(MessagesIds.ID_100014, cultureName));
                            }

                        }


                        // The version check uses the connection just chosen, so it has to come
                        // after the connection setup above.
                        if (sharedMethods.CheckIEDVersion(nso, _cpGDEFacade.Connection, dataHelperObject, false))
                        {

                            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                            {
                                // Outside common read/write mode, a last modification time that
                                // differs between the project and the IED stops the write with an
                                // exception.
                                if (IsIEDConfigurationChanged(nso, currentIED))
                                    throw new Exception(langSupport.GetMessages(MessagesIds.ID_900535, cultureName));
                            }

                            //Get CDS project data
                            cdsDisplay = currentIED.LHMIDisplay;
                            // The display argument is replaced by the IED's own LHMIDisplay, so
                            // the pages written below always come from currentIED.
                            display = cdsDisplay;
                            cdsPages = cdsDisplay.Pages;

                            //Get Signal Table from the data loaded from Interface XML
                            string attributeGroupFile = _iedFamilyPath + "\\" + _cpGDEFacade.GetFileName(configDataLocation, "Release.AttributeGroupFile");
                            // The NodeType, SignalTypeId, FuncOid, Id, AttrIdx and AttrOid columns
                            // of this table drive the node id correction below and every lookup in
                            // GetAttrGrpId.
                            attributeTypeDataTable = _cpGDEFacade.GetAttributeTypeData(attributeGroupFile);

                            // Fixed a download issue wherein the order of node ids for the VS and SYNCHRONIZING VSEL B
                            // got swapped.                            
                            DataRow vsgrpRows = attributeTypeDataTable.Select("NodeType='29' AND SignalTypeId='6f5902c8-b185-49ac-b717-aa94129ac22e' AND FuncOid='VS'").FirstOrDefault();
                            // Only the first row matching each filter is taken. The correction
                            // runs only when both rows exist, the IED caption is not the one
                            // excluded by name, and terminalVersion equals 1.3.0 ignoring case.
                            DataRow vselgrpRows = attributeTypeDataTable.Select("NodeType='29' AND SignalTypeId='570dbdc6-ab86-4541-9d77-73ac8da6fdf0' AND FuncOid='SYNCHRONIZING_VSEL_B'").FirstOrDefault();

                            if ((vsgrpRows != null && vselgrpRows != null))
                            {
                                // Correcting the node ids if an older version of CMT pushes the configuration. For REM630 this is not applicable as it does not have SYNCH_VSELB VSC block.
                                if (String.Compare(iedCaption, "REM630", StringComparison.InvariantCultureIgnoreCase) != 0)
                                {
                                    // Fixing node ids coming from an older version of CMT. NodeType check is done implicitly as NodeType 29 corresponds to VS block in LHMI
                                    if (string.Compare(terminalVersion, "1.3.0", StringComparison.InvariantCultureIgnoreCase) == 0)
                                    {
                                        // This test repeats conditions the Select filters already
                                        // enforced, so it holds whenever both rows were found.
                                        if (string.Compare(vsgrpRows["SignalTypeId"].ToString(), "6f5902c8-b185-49ac-b717-aa94129ac22e", StringComparison.InvariantCultureIgnoreCase) == 0 && string.Compare(vsgrpRows["FuncOid"].ToString(), "VS", StringComparison.InvariantCultureIgnoreCase) == 0)
                                        {
                                            // Example: a VS row with Id 7 and a VSEL_B row with Id
                                            // 8 become 8 and 7. Only these first rows change, and
                                            // only in memory, so GetAttrGrpId's later lookups by
                                            // Id see the new values.
                                            vsgrpRows["Id"] = Convert.ToInt32(Convert.ToString(vsgrpRows["Id"])) + 1;
                                            vselgrpRows["Id"] = Convert.ToInt32(Convert.ToString(vselgrpRows["Id"])) - 1;
                                        }
                                    }
                                }
                            }

                            // The symbol library parameter as the display read takes it: "0" is ANSI, else IEC.
                            if (cdsDisplay.SymbolLibrary == LHMISymbolLibrary.IEC)
                                symbolLibraryValue = "1";
                            else
                                symbolLibraryValue = "0";

                            // Write the symbol library to the IED.
                            _cpGDEFacade.WriteSymbolLibraryAttributesUsingODBC("Conf.HMI.1.Param.14.Value", Constants.UI8, symbolLibraryValue, 0, 18);

                            // These three are cleared once per write, before the page loop, so
                            // they collect symbol lines, containers and measurands from every
                            // page; the page, string, symbol and attribute group tables are
                            // cleared for each page.
                            _cpGDEFacade.ClearSymLineTab();
                            _cpGDEFacade.ClearContTab();
                            _cpGDEFacade.ClearMeasurandTab();
                            //At time there are three types of page...
                            //1. Single LineDiagram(SLD)
                            //2. Other three... Measurements, Control and Single line diagram internal(SLD-I).
                            for (int pageIdx = 0; pageIdx < cdsPages.Length; pageIdx++)
                            {
                                // Pages are handled in array order. Each page is written before
                                // its containers, and each container before its nodes.
                                pageCaption = cdsPages[pageIdx].PageCaption;
                                cdsContainers = cdsPages[pageIdx].Containers;

                                _cpGDEFacade.ClearPageTab();
                                // The page row carries the page id, the page type and the caption
                                // id; the caption text goes to the string table right after, keyed
                                // by the same caption id.
                                _cpGDEFacade.WritePageAttributesUsingODBC(cdsPages[pageIdx].PageId, cdsPages[pageIdx].PageTypeEnum, pageCaption.CaptionId);

                                _cpGDEFacade.ClearSldStringTab();
                                //Fixed a download issue by splitting the single update query into multiple queries
                                _cpGDEFacade.WriteSldStringAttributesUsingODBC(pageCaption.CaptionId, pageCaption.FontId, pageCaption.Text);

                                // Cleared per page, so the symbol and attribute group rows written
                                // for this page's nodes start from empty tables.
                                _cpGDEFacade.ClearSymTab();
                                _cpGDEFacade.ClearAttrGrpTab();

                                for (int contIdx = 0; contIdx < cdsContainers.Length; contIdx++)
                                {
                                    // The container caption is read here and written both as the
                                    // caption id in the container row and as a string table entry.
                                    containerCaption = cdsContainers[contIdx].Caption;
                                    cdsNodes = cdsContainers[contIdx].Nodes;

                                    // ContainerId is passed as both the first and third argument,
                                    // and the page id ties the container to its page.
                                    _cpGDEFacade.WriteContainerAttributesUsingODBC(cdsContainers[contIdx].ContainerId, cdsPages[pageIdx].PageId, cdsContainers[contIdx].ContainerId,
                                        cdsContainers[contIdx].XPos, cdsContainers[contIdx].YPos, cdsContainers[contIdx].Width, cdsContainers[contIdx].Height, containerCaption.CaptionId);

                                    //Write to SldString Table.
                                    //Fixed a download issue by splitting the single update query into multiple queries
                                    _cpGDEFacade.WriteSldStringAttributesUsingODBC(containerCaption.CaptionId, containerCaption.FontId, containerCaption.Text);

                                    for (int nodeIdx = 0; nodeIdx < cdsNodes.Length; nodeIdx++)
                                    {
                                        nodeCaption = cdsNodes[nodeIdx].Caption;
                                        formatCaption = cdsNodes[nodeIdx].FormatCaption;
                                        // GetAttrGrpId writes the node's attribute group rows
                                        // itself while it resolves the connected signal; a node
                                        // that is unconnected or has no matching group gets 0 and
                                        // no rows.
                                        attrgrpId = GetAttrGrpId(attributeTypeDataTable, cdsNodes[nodeIdx]);
                                        unitCaption = cdsNodes[nodeIdx].UnitCaption;
                                        dpLinks = cdsNodes[nodeIdx].Links;

                                        // NodeId is passed as both the first and last argument;
                                        // node type and orientation are sent as their integer enum
                                        // values, and the caption id and position tie the symbol
                                        // to the string written next.
                                        _cpGDEFacade.WriteSymbolAttributesUsingODBC(cdsNodes[nodeIdx].NodeId, cdsContainers[contIdx].ContainerId, cdsNodes[nodeIdx].TabOrder, cdsNodes[nodeIdx].XPos,
                                            cdsNodes[nodeIdx].YPos, (int)(cdsNodes[nodeIdx].GetTypeDescriptor()).Type, (int)cdsNodes[nodeIdx].SymbolOrientation,
                                            cdsNodes[nodeIdx].SymbolSize, nodeCaption.CaptionId, nodeCaption.XPos, nodeCaption.YPos, cdsNodes[nodeIdx].NodeId);

                                        //Write to SldString Table.
                                        //Fixed a download issue by splitting the single update query into multiple queries
                                        _cpGDEFacade.WriteSldStringAttributesUsingODBC(nodeCaption.CaptionId, nodeCaption.FontId, nodeCaption.Text);

                                        //if its a measurand symbol field.
                                        if ((cdsNodes[nodeIdx].GetTypeDescriptor()).Type == LHMINodeType.Measurand)
                                        {
                                            // Measurand nodes also write format and unit captions,
                                            // and both are dereferenced here, so a measurand node
                                            // needs both. ScaleFactor.ToString() formats with the
                                            // thread culture in effect at this point.
                                            _cpGDEFacade.WriteMeasurandAttributesUsingODBC(cdsNodes[nodeIdx].NodeId, formatCaption.XPos, formatCaption.YPos,
                                                                           formatCaption.CaptionId, unitCaption.CaptionId, cdsNodes[nodeIdx].ScaleFactor.ToString());

                                            //Write to SldString Table.
                                            //Fixed a download issue by splitting the single update query into multiple queries
                                            _cpGDEFacade.WriteSldStringAttributesUsingODBC(formatCaption.CaptionId, formatCaption.FontId, formatCaption.Text);
                                            _cpGDEFacade.WriteSldStringAttributesUsingODBC(unitCaption.CaptionId, unitCaption.FontId, unitCaption.Text);
                                        }

                                        //Get LinkStart and LinkEnd.
                                        //The Link Start Source X and SourceY and Dest X and DestY are drawn while creating the config.
                                        for (int linkIdx = 0; linkIdx < dpLinks.Length; linkIdx++)
                                        {
                                            // Each link becomes one symbol line row from this node
                                            // to the destination node id, carrying both end
                                            // coordinates and the line width as stored in the
                                            // project.
                                            _cpGDEFacade.WriteSymbolLineAttributesUsingODBC(cdsNodes[nodeIdx].NodeId, dpLinks[linkIdx].SourceX,
                                            dpLinks[linkIdx].SourceY, dpLinks[linkIdx].Destination.NodeId, dpLinks[linkIdx].DestinationX, dpLinks[linkIdx].DestinationY,
                                            dpLinks[linkIdx].LineWidth);
                                        }
                                    }
                                }
                            }
                        }

                        // Commit and session end happen only outside common read/write mode; in
                        // that mode nothing is committed here and only a developer message is
                        // shown.
                        if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                        {
                            _cpGDEFacade.CommitTransaction();
                            // Skipped on the IED command path, where isEndSessionNeeded was
                            // cleared.
                            if (isEndSessionNeeded)
                                _cpGDEFacade.EndSession();
                            // The success message and the interaction time stamp come only after
                            // the commit has returned.
                            Log.Write(langSupport.GetMessages(MessagesIds.ID_100066, LangHandler.DefaultCulture), SeverityLevel.INFO_LEVEL, iedCaption);
                            new PCMToolMessage(langSupport.GetMessages(MessagesIds.ID_100066, cultureName), Category.INFO, string.Empty, iedCaption);

                            //Update TimeStamp                                                 
                            sharedMethods.UpdateIEDInteractionTimeStamp(nso, dataHelperObject.IsIEDCommandSupported, dataHelperObject.DefaultUid, MessagesIds.ID_900864);
                        }
                        else
                            new PCMToolMessage(langSupport.GetMessages(MessagesIds.ID_100066, cultureName), Category.DEV, string.Empty, iedCaption);

                        // Set only after every write and the commit have finished without
                        // throwing.
                        isWriteActivityCompleted = true;
                    }

                    else
                        throw new Exception(langSupport.GetMessages(MessagesIds.ID_800587, cultureName));
                }
            }
            catch (TechKeyMismatchException ex)
            {
                // This is the only handler that checks nso for null and honours
                // isEndSessionNeeded; the handlers below end the session unconditionally outside
                // common read/write mode.
                if (nso != null)
                {
                    if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                    {
                        _cpGDEFacade.CancelTransaction();
                        if (isEndSessionNeeded)
                            _cpGDEFacade.EndSession();
                    }
                }
                // Logs the exception, shows it as an error followed by an info message, then
                // rethrows it with its original stack.
                Log.Write(ex, SeverityLevel.ERROR_LEVEL, iedCaption);
                new PCMToolMessage(ex.Message, Category.ERROR, string.Empty, iedCaption);
                new PCMToolMessage(langSupport.GetMessages(MessagesIds.ID_900594, cultureName), Category.INFO, string.Empty, iedCaption);
                throw;
            }
            catch (IEDVersionMismatchException ex)
            {
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    _cpGDEFacade.CancelTransaction();
                    _cpGDEFacade.EndSession();

                    // On the IED command path, the helper's sessions for all databases and the
                    // session management entry for nso are also closed.
                    if (dataHelperObject.IsIEDCommandSupported)
                    {
                        dataHelperObject.EndSessionForAllDB();
                        sharedMethods.ClearSessionManagement(nso);
                    }
                }
                Log.Write(ex, SeverityLevel.ERROR_LEVEL, iedCaption);
                new PCMToolMessage(ex.Message, Category.INFO, string.Empty, iedCaption);
                new PCMToolMessage(langSupport.GetMessages(MessagesIds.ID_800584, cultureName), Category.ERROR, string.Empty, iedCaption);
                throw;
            }
            catch (IedOfflineException ex)
            {
                // Same rollback and session cleanup as the version mismatch handler, but without
                // any log entry or tool message.
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    _cpGDEFacade.CancelTransaction();
                    _cpGDEFacade.EndSession();
                    if (dataHelperObject.IsIEDCommandSupported)
                    {
                        dataHelperObject.EndSessionForAllDB();
                        sharedMethods.ClearSessionManagement(nso);
                    }
                }

                // Rethrown as a plain Exception that carries only the message, so callers no
                // longer see the IedOfflineException type or its stack.
                throw new System.Exception(ex.Message);
            }
            catch (HandshakeFailureException ex)
            {
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    _cpGDEFacade.CancelTransaction();
                    _cpGDEFacade.EndSession();
                    if (dataHelperObject.IsIEDCommandSupported)
                    {
                        dataHelperObject.EndSessionForAllDB();
                        sharedMethods.ClearSessionManagement(nso);
                    }
                }

                // Handshake failures are logged at info level under nso.Caption and shown as an
                // error message that has no IED caption.
                Log.Write(ex.Message, SeverityLevel.INFO_LEVEL, nso.Caption);
                new PCMToolMessage(ex.Message, Category.ERROR);
                throw;
            }
            catch (Exception ex)
            {
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    _cpGDEFacade.CancelTransaction();
                    _cpGDEFacade.EndSession();
                    // dataHelperObject may still be null here when the failure happened before it
                    // was created.
                    if (dataHelperObject != null && dataHelperObject.IsIEDCommandSupported)
                    {
                        dataHelperObject.EndSessionForAllDB();
                        sharedMethods.ClearSessionManagement(nso);
                    }
                }
                // Generic failures, including the cancellation and interface check exceptions
                // thrown above, are shown and rethrown unchanged.
                new PCMToolMessage(ex.Message, Category.ERROR, string.Empty, iedCaption);
                throw;
            }
            finally
            {
                // Runs on every path: it restores the culture saved in setCulture and disposes
                // whichever table attributeTypeDataTable holds at this point.
                if (setCulture != null)
                    System.Threading.Thread.CurrentThread.CurrentCulture = setCulture;
                attributeTypeDataTable.Dispose();
            }
            // True after a completed write and false when the IP was rejected; every other outcome
            // throws.
            return isWriteActivityCompleted;
        }

        /// <summary>
        /// Gets attribute grp id.
        /// </summary>
        /// <param name="attrGrpTable">The attr grp table.</param>
        /// <param name="displayNode">The display node.</param>
        /// <returns>Returns the attribute grp id.</returns>
        private long GetAttrGrpId(DataTable attrGrpTable, IDisplayNode displayNode)
        {
            // Returns 0 and writes nothing for an unconnected node or when no attribute group
            // matches; otherwise it returns the value _attrGrpCount had before being incremented.
            long attrgrpId = 0;
            DataRow[] attrgrpRows;
            ISignal functionBlockSignal = null;
            DataRow[] rows;
            string aPPId = string.Empty;
            string funcOid = string.Empty;
            string instanceNumber = string.Empty;
            string IEDinstanceNumber = string.Empty;
            IConnectableObject connectableObject = null;
            string[] fBlockValues = { };

            IConnectableObject[] connectableTargets = null;

            // The display node is used as a connectable object; only its first target is used, and
            // that target is cast to ISignal.
            connectableObject = displayNode;

            if (connectableObject.IsConnected())
            {
                functionBlockSignal = null;
                connectableTargets = null;
                instanceNumber = string.Empty;
                funcOid = string.Empty;
                aPPId = string.Empty;

                connectableTargets = connectableObject.GetTargetObjects();

                functionBlockSignal = (ISignal)connectableTargets[0];

                // The application id is built from the owning block's task cycle time, its
                // instance number and its type id.
                aPPId = GetAPPID(functionBlockSignal.FBlock.POU.Task.CycleTimeMs, functionBlockSignal.FBlock.InstanceNumber, functionBlockSignal.FBlock.GetTypeDescriptor().TypeObjectId, false);

                fBlockValues = dataHelperObject.LookUpFunOIds(functionBlockSignal.FBlock.GetTypeDescriptor().Name);
                // Only the first entry of the lookup result is used as the function OID.
                funcOid = fBlockValues[0];
                //Check whether there is any IED specific instance renumbering is present for the current functionblock instance.
                if (dataHelperObject.GetIEDInstanceNumber.Contains(aPPId + '.' + functionBlockSignal.FBlock.GetTypeDescriptor().Name + '.' + functionBlockSignal.FBlock.InstanceNumber))
                {
                    // The renumbering key is appId.TypeName.InstanceNumber. Example: app id A,
                    // type T and instance 2 give key A.T.2; if that key maps to 5 and the function
                    // OID is F, the instance string is A.F.5, otherwise it is A.F.2.
                    IEDinstanceNumber = dataHelperObject.GetIEDInstanceNumber[aPPId + '.' + functionBlockSignal.FBlock.GetTypeDescriptor().Name + '.' + functionBlockSignal.FBlock.InstanceNumber].ToString();
                    instanceNumber = aPPId + '.' + funcOid + '.' + IEDinstanceNumber;
                }
                else
                {
                    instanceNumber = aPPId + '.' + funcOid + '.' + functionBlockSignal.FBlock.InstanceNumber.ToString();
                }
                // Matches on the node type as an integer, the signal's type GUID and the function
                // OID; several rows may match, and only the first row's Id is used next.
                attrgrpRows = attrGrpTable.Select("NodeType='" + (int)displayNode.GetTypeDescriptor().Type
                    + "' AND SignalTypeId='" + functionBlockSignal.GetTypeDescriptor().TypeObjectId.ToString()
                    + "' AND FuncOid='" + funcOid
                    + "'");

                //Get Signal Rows according to attrgrpId
                if (attrgrpRows.Length > 0)
                {
                    // Every row sharing that Id belongs to the group, and each one becomes an
                    // attribute row for this node.
                    rows = attrGrpTable.Select("Id='" + attrgrpRows[0]["Id"].ToString() + "'");

                    //For Each Row in SigAttrGrp table, Write to SldSymbolGrPath & Connect to functionBlockSignal.
                    if (rows.Length > 0)
                    {
                        // Example: the first node in a write that finds rows gets 1 and the next
                        // gets 2, because the caller resets the counter to 1; nodes without rows
                        // do not advance it.
                        attrgrpId = _attrGrpCount;
                        foreach (DataRow row in rows)
                        {
                            // AttrIdx has to convert to an integer; each row is written with this
                            // node's id and the instance string built above.
                            _cpGDEFacade.WriteAttributeGroupAttributesUsingODBC(displayNode.NodeId, Convert.ToInt32(row["AttrIdx"]), instanceNumber, row["AttrOid"].ToString());
                        }
                        _attrGrpCount++;
                    }
                }
                else
                {
                    // No matching group: a warning names the block and signal, and 0 is returned.
                    Log.Write(langSupport.GetMessages(MessagesIds.ID_100093, LangHandler.DefaultCulture) + functionBlockSignal.FBlock.Name + '.' + functionBlockSignal.Name, SeverityLevel.WARNING_LEVEL, iedCaption);
                    new PCMToolMessage(langSupport.GetMessages(MessagesIds.ID_100093, cultureName) + functionBlockSignal.FBlock.Name + '.' + functionBlockSignal.Name, Category.WARNING, string.Empty, iedCaption);
                }
            }
            return attrgrpId;
        }


        /// <summary>
        /// Sets the connectable object.
        /// </summary>
        /// <param name="attrgrpRows">The attrgrp rows.</param>
        /// <param name="fbBlocks">The fb blocks.</param>
        /// <param name="displayNode">The display node.</param>
        /// <param name="attGrpId">The att grp id.</param>
        /// <returns></returns>
        private bool SetConnectableObject(DataRow[] attrgrpRows, IFunctionBlock[] fbBlocks, IDisplayNode displayNode, long attGrpId)
        {
            // Tries every attribute group row against every function block; the first output
            // signal that matches both the row's attribute OID and its group id is connected to
            // the node, and the method returns true. The row columns used here are compOidStr,
            // attrOidStr and attrGrpId.
            bool connectionResult = false;
            FunctionBlock monitoringFunctionBlock;
            string aPPId = string.Empty;
            string monitoringSignalFuncOId = string.Empty;
            string monitoringFunBlockOid = string.Empty;
            string monitoringSignalAttributeOid = string.Empty;
            string[] fbValues = { };
            string instanceNumber = string.Empty;


            foreach (DataRow attrGrp in attrgrpRows)
            {
                foreach (IFunctionBlock fb in fbBlocks)
                {
                    monitoringFunBlockOid = string.Empty;
                    monitoringSignalFuncOId = string.Empty;
                    aPPId = string.Empty;

                    // The block OID is built the same way as in GetAttrGrpId, including the
                    // IED-specific instance renumbering.
                    aPPId = GetAPPID(fb.POU.Task.CycleTimeMs, fb.InstanceNumber, fb.GetTypeDescriptor().TypeObjectId, false);

                    fbValues = dataHelperObject.LookUpFunOIds(fb.GetTypeDescriptor().Name);
                    monitoringSignalFuncOId = fbValues[0];
                    //Check whether there is any IED specific instance renumbering is present for the current functionblock instance.
                    if (dataHelperObject.GetIEDInstanceNumber.Contains(aPPId + '.' + fb.GetTypeDescriptor().Name + '.' + fb.InstanceNumber))
                    {
                        instanceNumber = dataHelperObject.GetIEDInstanceNumber[aPPId + '.' + fb.GetTypeDescriptor().Name + '.' + fb.InstanceNumber].ToString();
                        monitoringFunBlockOid = aPPId + '.' + monitoringSignalFuncOId + '.' + instanceNumber;
                    }
                    else
                    {
                        monitoringFunBlockOid = aPPId + '.' + monitoringSignalFuncOId + '.' + fb.InstanceNumber.ToString();
                    }
                    //check whether its is an monitoring signal.
                    //Compare Attr OID.
                    if (monitoringFunBlockOid.Equals(attrGrp["compOidStr"].ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The comparison above ignores case. The type data block must cast to
                        // FunctionBlock, and it supplies the signal descriptors that
                        // GetSignalAttrOID searches.
                        monitoringFunctionBlock = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(fb.GetTypeDescriptor().Name);

                        // Only output signals are considered for the connection.
                        var signals = fb.GetSignals(Direction.OUTPUT);

                        foreach (ISignal item in signals)
                        {
                            // The signal is accepted only when its attribute OID equals attrOidStr
                            // and the row's attrGrpId equals this node's id, both compared
                            // ignoring case.
                            monitoringSignalAttributeOid = GetSignalAttrOID(item.GetTypeDescriptor().TypeObjectId, monitoringFunctionBlock);

                            //Filters on CdsNodeId along with signalAttributeGuid
                            if (monitoringSignalAttributeOid.ToString().Equals(attrGrp["attrOidStr"].ToString(), StringComparison.InvariantCultureIgnoreCase) &&
                                attrGrp["attrGrpId"].ToString().Equals(displayNode.NodeId.ToString(),StringComparison.InvariantCultureIgnoreCase))
                            {
                                //Connect SSa Signals to LHMi Display.

                                IConnectableObject pCndConnectableObject = displayNode;

                                //get the monitoring Signals.
                                pCndConnectableObject.Connect(item);

                                // Returns at the first connection, so at most one signal is
                                // connected per call.
                                return true;
                            }
                        }

                    }
                }
            }
            // Reached only when no row, block and signal matched, so the result here is false.
            return connectionResult;
        }

        /// <summary>
        /// Gets the signal attr OID.
        /// </summary>
        /// <param name="signalGuid">The signal GUID.</param>
        /// <param name="cpFunctionBlock">The cp function block.</param>
        /// <returns>Returns the signal attribute OID.</returns>
        private string GetSignalAttrOID(Guid signalGuid, FunctionBlock cpFunctionBlock)
        {
            // Linear search over the block's signal type descriptors that returns the SignalObjOid
            // of the first descriptor whose TypeObjectId equals the GUID, or an empty string when
            // none does; each descriptor is cast to Signal.
            string signalAttributeOid = string.Empty;
            foreach (ISignalType oItem in cpFunctionBlock.SignalTypeDescriptors)
            {
                Signal signalDescriptor = (Signal)oItem;

                //Signal Guid matches Signal Class GUID.
                if (signalDescriptor.TypeObjectId.Equals(signalGuid))
                {
                    //Get SSaSignal Signal AttributeOID.
                    signalAttributeOid = signalDescriptor.SignalObjOid;
                    break;
                }
            }
            return signalAttributeOid;
        }

        /// <summary>
        /// Removes all pages.
        /// </summary>
        /// <param name="currentDisplay">The current display.</param>
        private void RemoveAllPages(IDisplay currentDisplay)
        {
            // Remove all existing pages from the display
            foreach (IDisplayPage page in currentDisplay.Pages)
            {
                // Remove all existing containers from the page
                foreach (IDisplayContainer container in page.Containers)
                {
                    // Remove all existing nodes from the container
                    foreach (IDisplayNode node in container.Nodes)
                    {
                        // Works from the inside out: each node is handled and removed before its
                        // container, each container before its page, and each page last.
                        foreach (IDisplayNodeLink oLink in node.Links)
                        {
                            node.RemoveLink(node);
                        }
                        container.RemoveNode(node);
                    }

                    page.RemoveContainer(container);
                }

                currentDisplay.RemovePage(page);
            }
        }

        /// <summary>
        /// Determines whether ied configuration is changed.
        /// </summary>
        /// <param name="nso">The NSO.</param>
        /// <param name="currentIED">The current IED.</param>
        /// <returns>Returns true if ied configuration is changed else false.</returns>
        private bool IsIEDConfigurationChanged(IPCMNavigatorStructureObject nso, IIED currentIED)
        {
            // Returns true when the project's last modification time and the time read from the
            // IED format to different strings; both values are also shown as developer messages.
            bool resultFlag = false;

            string strCIMLocation = string.Empty;
            string strIEDModfiactionTimeParam = string.Empty;
            string strIEDModificationTime = string.Empty;
            string strPCMModificationTime = string.Empty;
            
            try
            {
                strPCMModificationTime = ConvertDateTimeToString(currentIED.LastModification);
                strCIMLocation = sharedMethods.GetLocation(nso, CPFileType.SCLFile);
                // The name of the IED parameter is taken from the application configuration for
                // the SCL file location and then read over the facade's connection, so the caller
                // must set that connection first.
                strIEDModfiactionTimeParam = appConfigFacade.GetModficationTimeParam(strCIMLocation);
                strIEDModificationTime = ConvertDateTimeToString(_cpGDEFacade.ReadConfigurationChangedTime(strIEDModfiactionTimeParam));

                if (strPCMModificationTime != strIEDModificationTime)
                {
                    resultFlag = true;
                }
                new PCMToolMessage("Last modification time from PCM: " + strPCMModificationTime, Category.DEV, string.Empty, iedCaption);
                new PCMToolMessage("Last modification time from IED: " + strIEDModificationTime, Category.DEV, string.Empty, iedCaption);
            }
            catch (Exception)
            {
                // Any failure while reading or converting is rethrown unchanged and so stops the
                // write in the caller.
                throw;
            }
            return resultFlag;
        }
    }
}
