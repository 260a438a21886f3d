/*
 * Rebuilds the IED's local HMI display model from the device's configuration tables. It first
 * checks the navigator object, the cancel flag and the IP, then binds _cpGDEFacade to a connection
 * picked from the sessions that are available. If the table version check passes, it clears the
 * display and recreates pages, containers and symbols with their captions and measurand data, and
 * a second pass links the symbols to each other. Symbols are gathered into a hashtable keyed by
 * NodeId while they are created, so that the linking pass can resolve both ends of each line. The
 * method shares the fields iedCaption, cultureName, dataHelperObject, isEndSessionNeeded,
 * _iedFamilyPath and setCulture with the rest of the class. A finally block restores the thread
 * culture and disposes the attribute type table.
 */
using System;
using System.Data;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.CP.Core.Classes;
using System.Threading;
using System.Collections;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.CommonResources;


namespace DRAVEVIO.PCM.CP.VALBERIX.Dispatchers
{
    public partial class ConfigurationDispatcher : IPCMConfigurationDispatcher_v2
    {
        #region IGDE Methods
        /// <summary>
        /// This method transfers the configuration parameters from IED to PCM600 database.
        /// </summary>
        public virtual bool ReadDisplayConfigurationFromIED(IPCMNavigatorStructureObject nso, IDisplay display, IIED currentIED)
        {
            #region Variable Declaration
            long attrGrpId = 0;
            DataRow[] tempODBCValues = null;
            DataRow[] attributeGroupDataAttributes = null;
            DataRow[] containerValues = null;
            DataRow[] symbolValues = null;
            DataRow[] captionStringValues = null;
            DataRow[] measurandValues = null;
            // Starts as an empty table so the finally block always has something to dispose, even
            // when a failure happens before GetAttributeTypeData replaces it.
            DataTable attributeTypeData = new DataTable();
            DataRow[] symbolLibraryAttributes = null;
            ArrayList appFunctionList = new ArrayList();
            IDisplayPage[] pageArray = null;
            IDisplayContainer[] contArray = null;
            IDisplayNode[] symbolArray = null;
            IDisplayNode sourceSymbol, targetSymbol;
            // Keys are boxed int NodeIds, which is why the linking loop can enumerate them as int.
            // Only the first symbol seen for a given NodeId is stored.
            Hashtable symbolsHashtable = new Hashtable();
            IDisplayNodeType nodeType;
            IDisplay requiredDisplay = null;
            // Starts as an empty array so the Length check further down still works when
            // currentIED.Applications is null and the array is never filled.
            IFunctionBlock[] functionArray = new IFunctionBlock[0];
            // This is the return value. It becomes true only after every page has been built and
            // every symbol linked, and it stays false for an invalid IP or a failed version check.
            bool isConfigRead = false;
            string attributeLocation;
            IPCMConfigurationDataServer configurationServer = null;
            string ip = string.Empty;
            // Stays false if no connection or session could be obtained, and that makes the check
            // after session setup throw.
            bool beginSessionCondition = false;
            #endregion
            // This runs outside the try, so any exception it raises propagates directly and skips
            // all of the cleanup in the catch blocks below.
            _iedFamilyPath = sharedMethods.GetLocation(nso, Utilities.Helper.CPFileType.PATH_IED_FAMILY);
            try
            {
                #region Initializations
                // Reset to true on every call. Only the IsIEDCommandSupported branch clears it, so
                // only that path skips EndSession on success and in the TechKeyMismatchException
                // handler.
                isEndSessionNeeded = true;
                if (nso == null)
                {
                    // The log always gets the en-US text, while the thrown exception carries the
                    // text for the current culture. The same pattern is used everywhere in this
                    // method.
                    Log.Write(langSupport.GetMessages("100055", "en-US"), SeverityLevel.ERROR, iedCaption);
                    throw new Exception(langSupport.GetMessages("100055", cultureName));
                }
                // iedCaption and cultureName are fields, and every later log entry and tool
                // message reads them.
                iedCaption = nso.Caption;
                cultureName = langSupport.GetCurrentCulture(nso);
                dataHelperObject = sharedMethods.InitializeDataHelper(nso);

                ip = nso.Dso.GetPropertyValue("IP").ToString();

                // CultureInfo.InvariantCulture has an empty Name, so ResetCulture runs only when
                // the thread is not already on the invariant culture. The finally block restores
                // setCulture when it is non-null.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                    ResetCulture();

                // First cancel check, made before any connection is opened. The exception it
                // throws lands in the general catch, which replaces it with message 900731.
                if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
                {
                    Log.Write(langSupport.GetMessages("100014", "en-US"), SeverityLevel.ERROR, iedCaption);
                    new PCMToolMessage(langSupport.GetMessages("900531", cultureName), Category.INFO, string.Empty, iedCaption);
                    throw new Exception(langSupport.GetMessages("100014", cultureName));
                }

                #endregion Initializations

                // When the IP is invalid, the method only reports 100051/100052 and returns false.
                // No connection is touched and nothing is cleaned up.
                if (dataHelperObject.IsvalidIp(ip))
                {
                    // If the interface check fails, the method throws 800587, which the general
                    // catch turns into 900731 after the session cleanup.
                    if (sharedMethods.CheckIEDInterfaces(nso, dataHelperObject))
                    {
                        // Used later to find the attribute group file name inside this location.
                        attributeLocation = sharedMethods.GetLocation(nso, CPFileType.PATH_ATTRIBUTE);
                        // Begin the session
                        if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                        {
                            // In common read/write mode the method reuses the existing connection
                            // as is. No session is begun, no transaction is started, and the
                            // end-session block after reading is skipped.
                            _cpGDEFacade.Connection = dataHelperObject.CPDACommonRWObject.Connection;
                        }
                        else
                        {
                            // When IED commands are supported, there are three sources in order:
                            // the authority connection, an already open Vardata DB connection with
                            // a new transaction, or a freshly begun Vardata session. All three
                            // clear isEndSessionNeeded.
                            if (dataHelperObject.IsIEDCommandSupported)
                            {
                                isEndSessionNeeded = false;
                                if (dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    // With the authority connection, no BeginTransaction is
                                    // called, but CancelTransaction is still called afterwards.
                                    _cpGDEFacade.Connection = dataHelperObject.CPDAAuthorityConnection.Connection;
                                    beginSessionCondition = true;
                                }
                                else if (dataHelperObject.VardataDBConnection != null)
                                {
                                    _cpGDEFacade.Connection = dataHelperObject.VardataDBConnection;
                                    _cpGDEFacade.BeginTransaction();
                                    beginSessionCondition = true;
                                }
                                else
                                {
                                    // The connection is assigned and the transaction is begun even
                                    // when BeginSessionForVardataDB returns false. The check below
                                    // then throws.
                                    beginSessionCondition = dataHelperObject.BeginSessionForVardataDB(dataHelperObject.DSNMemdbVersion, ip, dataHelperObject.Uid, dataHelperObject.Pwd, dataHelperObject.IsIEDCommandSupported, true);
                                    _cpGDEFacade.Connection = dataHelperObject.VardataDBConnection;
                                    _cpGDEFacade.BeginTransaction();
                                }
                            }
                            else
                            {
                                // Without command support, the method either reuses the authority
                                // connection or begins its own session through _cpGDEFacade.
                                // isEndSessionNeeded stays true, so that session is ended later.
                                if (dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    _cpGDEFacade.Connection = dataHelperObject.CPDAAuthorityConnection.Connection;
                                    beginSessionCondition = true;
                                }
                                else
                                {
                                    beginSessionCondition = _cpGDEFacade.BeginSession(dataHelperObject.DSNMemdbVersion, ip, dataHelperObject.Uid, dataHelperObject.Pwd, dataHelperObject.IsIEDCommandSupported);
                                    _cpGDEFacade.BeginTransaction();
                                }
                            }
                            // Second cancel check, made after a connection exists, so the catch
                            // blocks can cancel the transaction and end the session.
                            if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")) || beginSessionCondition == false)
                            {
                                Log.Write(langSupport.GetMessages("100014", "en-US"), SeverityLevel.ERROR, iedCaption);
                                throw new Exception(langSupport.GetMessages("100014", cultureName));
                            }
                        }
                        //check for table version
                        if (sharedMethods.CheckIEDVersion(nso, _cpGDEFacade.Connection, dataHelperObject, false))
                        {
                            #region Get all data in ODBC format
                            // The target is always the IED's LHMIDisplay. Its pages are removed
                            // before reading, so the rebuild replaces the existing pages instead
                            // of appending to them.
                            requiredDisplay = currentIED.LHMIDisplay;
                            display = requiredDisplay;
                            RemoveAllPages(requiredDisplay);

                            // Read all attribute group data
                            symbolLibraryAttributes = _cpGDEFacade.ReadSymbolLibraryAttributesUsingODBC();
                            // The path is the IED family path, a backslash, and the file name that
                            // GetFileName returns for the key Release.AttributeGroupFile.
                            string attributeGroupFile = _iedFamilyPath + "\\" + _cpGDEFacade.GetFileName(attributeLocation, "Release.AttributeGroupFile");
                            attributeTypeData = _cpGDEFacade.GetAttributeTypeData(attributeGroupFile);
                            // With no rows, only a warning is issued and
                            // requiredDisplay.SymbolLibrary keeps its previous value.
                            if (symbolLibraryAttributes.Length == 0)
                            {
                                Log.Write(langSupport.GetMessages("100056", "en-US"), SeverityLevel.ERROR, iedCaption);
                                new PCMToolMessage(langSupport.GetMessages("100056", cultureName), Category.WARNING, string.Empty, iedCaption);
                            }
                            else
                            {
                                // Only the first row is consulted. ParamValue "0" (in any case)
                                // selects ANSI, and any other value, such as "1", selects IEC.
                                if (symbolLibraryAttributes[0]["ParamValue"].ToString().Equals("0", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    requiredDisplay.SymbolLibrary = LHMISymbolLibrary.ANSI;
                                }
                                else
                                {
                                    requiredDisplay.SymbolLibrary = LHMISymbolLibrary.IEC;
                                }
                            }

                            //Read pages attributes
                            tempODBCValues = _cpGDEFacade.ReadPageAttributesUsingODBC();

                            #region reading function objects
                            // The functions of all applications are flattened into one typed
                            // array, which every SetConnectableObject call below receives.
                            IApplication[] appObj = currentIED.Applications;
                            if (appObj != null)
                            {
                                foreach (IApplication application in appObj)
                                {
                                    foreach (IFunctionBlock iFuncObj in currentIED.GetFunctions(application))
                                    {
                                        appFunctionList.Add(iFuncObj);
                                    }
                                }
                                functionArray = (IFunctionBlock[])appFunctionList.ToArray(typeof(IFunctionBlock));
                            }
                            // Having no functions is reported but does not stop reading. Symbols
                            // are still created, just without the SetConnectableObject step.
                            if (functionArray.Length == 0)
                            {
                                Log.Write(langSupport.GetMessages("100058", "en-US"), SeverityLevel.ERROR, iedCaption);
                                new PCMToolMessage(langSupport.GetMessages("100058", cultureName), Category.INFO, string.Empty, iedCaption);
                                Log.Write(langSupport.GetMessages("100059", "en-US"), SeverityLevel.WARNING, iedCaption);
                                new PCMToolMessage(langSupport.GetMessages("100059", cultureName), Category.GENERAL, string.Empty, iedCaption);
                            }
                            #endregion

                            // Exactly one page is created per page row, in the order the rows are
                            // returned.
                            pageArray = new IDisplayPage[tempODBCValues.Length];
                            // The attribute group rows are read once and shared by every
                            // SetConnectableObject call in the loops below.
                            attributeGroupDataAttributes = _cpGDEFacade.ReadAttributeGroupAttributesUsingODBC();
                            // Obtained with an as-cast and used once per symbol to resolve its
                            // node type descriptor.
                            configurationServer = nso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;
                            for (int i = 0; i < tempODBCValues.Length; i++)
                            {
                                #region Create Pages
                                //create the page using the cds service
                                pageArray[i] = requiredDisplay.CreatePage(Convert.ToInt32(tempODBCValues[i]["pageType"]));
                                //assigning page data to the created page
                                pageArray[i].PageId = Convert.ToInt32(tempODBCValues[i]["PageId"]);
                                //assigning page caption ID to the page caption object
                                pageArray[i].PageCaption.CaptionId = Convert.ToInt32(tempODBCValues[i]["CaptionStrId"]);
                                //read page caption related attributes
                                captionStringValues = _cpGDEFacade.ReadSldStringAttributesUsingODBC(pageArray[i].PageCaption.CaptionId.ToString());
                                // Only the first caption row is used. With no row, the caption
                                // keeps its default Text and FontId while CaptionId is still set.
                                // Container, label, unit and format captions follow the same rule.
                                if (captionStringValues.Length != 0)
                                {
                                    pageArray[i].PageCaption.Text = captionStringValues[0]["Str"].ToString();
                                    pageArray[i].PageCaption.FontId = Convert.ToInt32(captionStringValues[0]["FontId"]);
                                }
                                #endregion

                                #region Create Contatiners
                                // Containers are queried by the current page's PageId as a string,
                                // so they attach only to the page that was just created.
                                containerValues = _cpGDEFacade.ReadContainerAttributesUsingODBC(pageArray[i].PageId.ToString());
                                if (containerValues.Length != 0)
                                {
                                    // The array is reallocated only when rows exist. With zero
                                    // rows the inner loop does not run, so the array from an
                                    // earlier page is never indexed.
                                    contArray = new IDisplayContainer[containerValues.Length];
                                }
                                for (int j = 0; j < containerValues.Length; j++)
                                {
                                    // Each container is created on the current page, and its
                                    // geometry is copied unchanged from the Height, Width, XPos
                                    // and YPos columns.
                                    contArray[j] = pageArray[i].CreateContainer();
                                    contArray[j].ContainerId = Convert.ToInt32(containerValues[j]["ContId"]);
                                    contArray[j].Height = Convert.ToInt32(containerValues[j]["Height"]);
                                    contArray[j].Width = Convert.ToInt32(containerValues[j]["Width"]);
                                    contArray[j].XPos = Convert.ToInt32(containerValues[j]["XPos"]);
                                    contArray[j].YPos = Convert.ToInt32(containerValues[j]["YPos"]);
                                    contArray[j].Caption.CaptionId = Convert.ToInt32(containerValues[j]["CaptionStrId"]);
                                    //read container caption related attributes
                                    captionStringValues = _cpGDEFacade.ReadSldStringAttributesUsingODBC(contArray[j].Caption.CaptionId.ToString());
                                    if (captionStringValues.Length != 0)
                                    {
                                        contArray[j].Caption.Text = captionStringValues[0]["Str"].ToString();
                                        contArray[j].Caption.FontId = Convert.ToInt32(captionStringValues[0]["FontId"]);
                                    }
                                    #endregion

                                    #region Create Symbols
                                    //Read the attribubutes of the symbol which belong to the particular container
                                    symbolValues = _cpGDEFacade.ReadSymbolAttributesUsingODBC(contArray[j].ContainerId.ToString());
                                    // Symbols are queried by ContainerId, and the array is
                                    // reallocated under the same rule as the container array.
                                    if (symbolValues.Length != 0)
                                    {
                                        symbolArray = new IDisplayNode[symbolValues.Length];
                                    }
                                    for (int k = 0; k < symbolValues.Length; k++)
                                    {
                                        // The SymType column is cast to LHMINodeType and resolved
                                        // through the CDS type system. For example, a stored 3
                                        // becomes (LHMINodeType)3 before the lookup.
                                        nodeType = configurationServer.GetCDSTypeSystem(nso).LookupDNodeTypeDescriptor((LHMINodeType)Convert.ToInt32(symbolValues[k]["SymType"]));
                                        symbolArray[k] = contArray[j].CreateNode(nodeType);
                                        symbolArray[k].NodeId = Convert.ToInt32(symbolValues[k]["SymId"]);
                                        symbolArray[k].XPos = Convert.ToInt32(symbolValues[k]["XPos"]);
                                        symbolArray[k].YPos = Convert.ToInt32(symbolValues[k]["YPos"]);
                                        symbolArray[k].SymbolOrientation = (LHMISymbolOrientation)Convert.ToInt32(symbolValues[k]["SymOrientation"]);
                                        symbolArray[k].SymbolSize = Convert.ToInt32(symbolValues[k]["SymSize"]);
                                        symbolArray[k].Caption.XPos = Convert.ToInt32(symbolValues[k]["LabelXPos"]);
                                        symbolArray[k].Caption.YPos = Convert.ToInt32(symbolValues[k]["LabelYPos"]);
                                        // The SortIdx column becomes the symbol's TabOrder.
                                        symbolArray[k].TabOrder = Convert.ToInt32(symbolValues[k]["SortIdx"]);
                                        symbolArray[k].Caption.CaptionId = Convert.ToInt32(symbolValues[k]["LabelStrId"]);
                                        // Unit and format captions default to id 0 and are
                                        // overwritten only when a measurand row exists for this
                                        // symbol.
                                        symbolArray[k].UnitCaption.CaptionId = 0;
                                        symbolArray[k].FormatCaption.CaptionId = 0;
                                        //read symbol label related attributes
                                        captionStringValues = _cpGDEFacade.ReadSldStringAttributesUsingODBC(symbolArray[k].Caption.CaptionId.ToString());
                                        if (captionStringValues.Length != 0)
                                        {
                                            symbolArray[k].Caption.Text = captionStringValues[0]["Str"].ToString();
                                            symbolArray[k].Caption.FontId = Convert.ToInt32(captionStringValues[0]["FontId"]);
                                        }

                                        // call SetConnectableObject only if functionArray contains something
                                        if (functionArray.Length != 0)
                                        {
                                            // attrGrpId is passed as 0 for every symbol.
                                            SetConnectableObject(attributeGroupDataAttributes, functionArray, symbolArray[k], attrGrpId);
                                        }

                                        #region Read Measurand attributes
                                        // Measurand data is queried by NodeId, and only the first
                                        // row is used. Symbols without a row keep the zero caption
                                        // ids set above.
                                        measurandValues = _cpGDEFacade.ReadMeasurandAttributesUsingODBC(symbolArray[k].NodeId.ToString());
                                        if (measurandValues.Length != 0)
                                        {
                                            symbolArray[k].ScaleFactor = (float)Convert.ToDouble(measurandValues[0]["ScaleFactorStr"]);
                                            symbolArray[k].FormatCaption.XPos = Convert.ToInt32(measurandValues[0]["ValueXPos"]);
                                            symbolArray[k].FormatCaption.YPos = Convert.ToInt32(measurandValues[0]["ValueYPos"]);
                                            // The unit caption id comes from the measurand row,
                                            // and its text and font are then looked up like every
                                            // other caption.
                                            symbolArray[k].UnitCaption.CaptionId = Convert.ToInt32(measurandValues[0]["UnitStrId"]);

                                            //read unit label related attributes
                                            captionStringValues = _cpGDEFacade.ReadSldStringAttributesUsingODBC(symbolArray[k].UnitCaption.CaptionId.ToString());
                                            if (captionStringValues.Length != 0)
                                            {
                                                symbolArray[k].UnitCaption.Text = captionStringValues[0]["Str"].ToString();
                                                symbolArray[k].UnitCaption.FontId = Convert.ToInt32(captionStringValues[0]["FontId"]);
                                            }

                                            //read Expression Format Caption
                                            symbolArray[k].FormatCaption.CaptionId = Convert.ToInt32(measurandValues[0]["FormatStrId"]);
                                            // The format caption is resolved the same way as the
                                            // unit caption, from the FormatStrId column.
                                            captionStringValues = _cpGDEFacade.ReadSldStringAttributesUsingODBC(symbolArray[k].FormatCaption.CaptionId.ToString());
                                            if (captionStringValues.Length != 0)
                                            {
                                                symbolArray[k].FormatCaption.Text = captionStringValues[0]["Str"].ToString();
                                                symbolArray[k].FormatCaption.FontId = Convert.ToInt32(captionStringValues[0]["FontId"]);
                                            }
                                        }
                                        #endregion

                                        // Hashtable will contain unique list which will be used to link the symbols
                                        if (!symbolsHashtable.ContainsKey(symbolArray[k].NodeId))
                                        {
                                            // A NodeId that repeats on another page or in another
                                            // container is skipped here. That symbol is still
                                            // created, but it never takes part in linking.
                                            symbolsHashtable.Add(symbolArray[k].NodeId, symbolArray[k]);
                                        }
                                    }
                                    #endregion
                                }
                            }


                            // Linking runs only after all pages are built, so a line may join
                            // symbols that sit in different containers or on different pages.
                            if (symbolsHashtable.Count > 0)
                            {
                                #region Map Symbol with other symbol
                                foreach (int key in symbolsHashtable.Keys)
                                {
                                    // Each row returned for a source symbol describes one line:
                                    // the target ToSymId, the endpoint coordinates and the width.
                                    tempODBCValues = _cpGDEFacade.ReadSymbolLineAttributesUsingODBC(key.ToString());
                                    sourceSymbol = (IDisplayNode)symbolsHashtable[key];

                                    for (int k = 0; k < tempODBCValues.Length; k++)
                                    {
                                        // The target is resolved through the same NodeId map, with
                                        // the column converted to int so that it matches the boxed
                                        // int keys.
                                        targetSymbol = (IDisplayNode)symbolsHashtable[Convert.ToInt32(tempODBCValues[k]["ToSymId"])];
                                        // The line geometry is passed through unchanged as
                                        // FromXPos, FromYPos, ToXPos, ToYPos and Width.
                                        sourceSymbol.CreateLink(targetSymbol, Convert.ToInt32(tempODBCValues[k]["FromXPos"]), Convert.ToInt32(tempODBCValues[k]["FromYPos"]), Convert.ToInt32(tempODBCValues[k]["ToXPos"]), Convert.ToInt32(tempODBCValues[k]["ToYPos"]), Convert.ToInt32(tempODBCValues[k]["Width"]));
                                    }
                                }
                                #endregion Map Symbol with other symbol
                            }

                            // Set only here, after every page, container, symbol and link has been
                            // built without an exception.
                            isConfigRead = true;
                            #endregion Get all data in ODBC format
                        }
                        //EndSessions
                        if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                        {
                            // Outside common read/write mode, the transaction is cancelled rather
                            // than committed, on success as well as after a failed version check.
                            _cpGDEFacade.CancelTransaction();
                            if (isEndSessionNeeded)
                            {
                                // Skipped when the connection came from an IED-command-supported
                                // source, because isEndSessionNeeded was cleared there.
                                _cpGDEFacade.EndSession();
                            }
                            Log.Write(langSupport.GetMessages("100060", "en-US"), SeverityLevel.WARNING, iedCaption);
                            new PCMToolMessage(langSupport.GetMessages("100060", cultureName), Category.GENERAL, string.Empty, iedCaption);
                            // Records the interaction time with the default user id and message
                            // 900863 after the session handling is done.
                            sharedMethods.UpdateIEDInteractionTimeStamp(nso, dataHelperObject.IsIEDCommandSupported, dataHelperObject.DefaultUid, "900863");
                        }
                        else
                            new PCMToolMessage(langSupport.GetMessages("100060", cultureName), Category.ERROR, string.Empty, iedCaption);
                    }
                    else
                    {
                        // Reached when CheckIEDInterfaces fails. The general catch then replaces
                        // this message with 900731.
                        throw new Exception(langSupport.GetMessages("800587", cultureName));
                    }
                }
                else
                {
                    // The log gets message 100051, while the tool message shows 100052.
                    Log.Write(langSupport.GetMessages("100051", "en-US"), SeverityLevel.INFO, iedCaption);
                    new PCMToolMessage(langSupport.GetMessages("100052", cultureName), Category.INFO, string.Empty, iedCaption);
                }
            }
            #region Catch
            catch (TechKeyMismatchException tke)
            {
               // This is the only handler that checks nso for null and respects
               // isEndSessionNeeded. It then rethrows the original exception with its stack trace
               // intact.
               if ((nso != null) && (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled"))))
               {
                   _cpGDEFacade.CancelTransaction();
                   if (isEndSessionNeeded)
                   {
                       _cpGDEFacade.EndSession();
                   }
               }

                Log.Write(tke, SeverityLevel.ERROR, iedCaption);
                new PCMToolMessage(tke.Message, Category.WARNING, string.Empty, iedCaption);
                // A second, general message follows the warning that carries the exception text.
                new PCMToolMessage(langSupport.GetMessages("900594", cultureName), Category.GENERAL, string.Empty, iedCaption);
                throw;
            }
            catch (IEDVersionMismatchException versionMismatchEx)
            {
                // Besides cancelling and ending the facade session, this also ends all DB sessions
                // and clears session management when IED commands are supported.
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
                Log.Write(versionMismatchEx, SeverityLevel.ERROR, iedCaption);
                new PCMToolMessage(versionMismatchEx.Message, Category.WARNING, string.Empty, iedCaption);
                // The original exception is logged and shown, and then replaced by message 800584
                // for the caller.
                throw new Exception(langSupport.GetMessages("800584", cultureName));
            }
            catch (IedOfflineException ioe)
            {
                // Same cleanup as for a version mismatch, but nothing is logged here.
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
                // Rethrown as a plain Exception with the same message, so callers can no longer
                // catch it as IedOfflineException.
                throw new Exception(ioe.Message);
            }
            catch (HandshakeFailureException fe)
            {
                // Same cleanup as the other handlers. The original exception is then logged with
                // nso.Caption and rethrown unchanged.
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
                Log.Write(fe.Message, SeverityLevel.WARNING, nso.Caption);
                new PCMToolMessage(fe.Message, Category.WARNING);
                throw;
            }
            catch (Exception)
            {
                // This catch sees only exceptions from the try block itself, not ones thrown from
                // the handlers above. It cleans up and replaces the original with message 900731.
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
                throw new Exception(langSupport.GetMessages("900731", cultureName));
            }
            finally
            {
                /*
                 * While Exit Operation Culture is used to perform Network Operations. For this,
                 * Current Culture is set to the technical culture (invariant culture)
                 * At the end of the operation, this should be turned back to the default value
                 * else the settings of the windows will be changed.
                 */
                if (setCulture != null)
                {
                    // Restores the culture that was saved when ResetCulture switched the thread.
                    // This runs on success and on every exception path.
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }
                // Disposes whichever table attributeTypeData refers to at this point: the empty
                // initial one, or the one returned by GetAttributeTypeData.
                attributeTypeData.Dispose();
            }
            #endregion
            // False for an invalid IP or a failed version check. Any other failure ends in an
            // exception instead of a return value.
            return isConfigRead;
        }
        #endregion //IGDE Methods
    }// Class closed
}
