namespace DRAVEVIO.PCM.CP.CommonRW.Dispatcher
{
    using DRAVEVIO.PCM.CP.CommonResources;
    using DRAVEVIO.PCM.CP.Core.Classes;
    using DRAVEVIO.PCM.CP.Core.Helper;
    using DRAVEVIO.PCM.CP.Core.Interfaces;
    using DRAVEVIO.PCM.CP.Core.Loader;
    using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
    using DRAVEVIO.PCM.CP.Utilities.Helper;
    using DRAVEVIO.PCM.Data;
    using DRAVEVIO.PCM.PCMInterfaces;
    using DRAVEVIO.PCM.PCMInterfaces.Tools.CRW;
    using DRAVEVIO.PCM.Utility.Exceptions;
    using DRAVEVIO.PCM.Utility.Logging;
    using Microsoft.Win32;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Net;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// This class is used to perform the transaction
    /// </summary>
    public class TransactionDispatcher : ITransactionDispatcher
    {
        /// <summary>
        /// Object to get the instance to of current culture
        /// </summary>
        private CultureInfo setCulture;

        /// <summary>
        /// Flag to identify that the operation is write operation requested from the user
        /// </summary>
        private bool isWriteOperation = false;

        /// <summary>
        /// Object to Obtain the native language messages
        /// </summary>
        private NativeLangSupport langSupport = new NativeLangSupport();

        /// <summary>
        /// Object for helper class which conatains all shared methods accross the project
        /// </summary>
        private CommonHelper sharedMethods = new CommonHelper();

        /// <summary>
        /// String object to get current current
        /// </summary>
        private string cultureName = string.Empty;

        /// <summary>
        /// Object to get read/write session ICPDACommonRWFacade from Core
        /// </summary>
        private ICPDACommonRWFacade cpdaCommonRWObject = null;

        /// <summary>
        /// IP address string
        /// </summary>
        private string ipAddress = string.Empty;

        /// <summary>
        /// Object to get parent handle
        /// </summary>
        private IWin32Window handler = null;

        /// <summary>
        /// IED caption string
        /// </summary>
        private string iedCaption = string.Empty;

        /// <summary>
        /// IED description file string
        /// </summary>
        private string iedDescriptionFile = string.Empty;

        /// <summary>
        /// Boolean to identify session can be ended or not
        /// </summary>
        private bool isEndSessionNeeded = true;

        /// <summary>
        /// Object to help in accessing user defined datatype
        /// </summary>
        protected DataHelper dataHelperObject = null;

        /// <summary>
        /// Initializes a new instance of the TransactionDispatcher class
        /// </summary>
        public TransactionDispatcher()
        {
            // The factory is chosen from five configured attributes. The array must hold at least
            // five entries or the next line throws IndexOutOfRangeException.
            string[] subSystemAssemblyAttributes = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            ICPSubsystemFacadeFactory subsystemFactoryObject = new SubSystemFacade().SelectSubSystemFacadeFactory(subSystemAssemblyAttributes[0], subSystemAssemblyAttributes[1], subSystemAssemblyAttributes[2], subSystemAssemblyAttributes[3], subSystemAssemblyAttributes[4]);
            // This one facade is shared by every transaction this instance runs, and it is handed
            // to the data helper on each begin.
            cpdaCommonRWObject = subsystemFactoryObject.GetCommonRWFacade();

            // Get the instance of parent handler
            Process currentProcess;
            currentProcess = Process.GetCurrentProcess();
            // Null when the process has no main window or that window is not a NativeWindow; later
            // code must not assume a parent window exists.
            handler = NativeWindow.FromHandle(currentProcess.MainWindowHandle);
        }

        /// <summary>
        /// Function that is called when read operation request is triggered from the PCM tool
        /// </summary>
        /// <param name="iedNso">Value containing data of IED structure selected for read</param>
        /// <returns>
        /// Returns the list of configuration data types which needs to be read from the IED
        /// </returns>
        public virtual ConfigurationDataType[] BeginReadTransaction(IPCMNavigatorStructureObject iedNso)
        {
            // Created before the try so the list built so far is still available after the finally
            // when no exception escapes.
            List<ConfigurationDataType> lstDataTypesToRead = new List<ConfigurationDataType>();
            try
            {
                // An empty culture name means the invariant culture is already set. Otherwise the
                // current culture is saved into setCulture and the invariant culture is used until
                // the finally restores it.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    this.ResetCulture();
                }

                // Get Culture Info
                if (string.IsNullOrEmpty(cultureName))
                {
                    // The culture name is cached on first use and reused for message lookup by
                    // every later call on this instance.
                    cultureName = langSupport.GetCurrentCulture(iedNso);
                }

                // Reset on every begin; only an IED that supports the IED command clears it, and
                // CancelTransaction and Commit read it to decide whether to end the session.
                isEndSessionNeeded = true;
                isWriteOperation = false;

                // Get list of tools present in the PCM Terminal
                Hashtable pcmtoolList = sharedMethods.GetToolList(iedNso);

                // IED Configuration always reads from the IED
                if (pcmtoolList.Contains("HwtMain"))
                {
                    // The order of additions is the order of the returned array.
                    lstDataTypesToRead.Add(ConfigurationDataType.IED_HARDWARE_CONFIG);
                }

                // Application Configuration always reads from the IED
                if (pcmtoolList.Contains("ACTMain"))
                {
                    lstDataTypesToRead.Add(ConfigurationDataType.APPLICATION_CONFIG);
                }

                // Settings based on what is supported by tool
                if (pcmtoolList.Contains("SMT"))
                {
                    // If Setting is Supported - configure unconditonally
                    lstDataTypesToRead.Add(ConfigurationDataType.SETTING_GROUP);
                }

                // When the 61850 tool is absent, this part is left out and a message explains it
                // after the try block.
                if (pcmtoolList.Contains("CMTFor61850"))
                {
                    lstDataTypesToRead.Add(ConfigurationDataType.IEC_61850_CONFIG);
                }

                if (pcmtoolList.Contains("GDE"))
                {
                    // Graphical Display Configuration
                    if (Convert.ToBoolean(iedNso.Dso.GetPropertyValue("DisplayInfoAvailable")) == true)
                    {
                        // GetPropertyValue must return something Convert.ToBoolean accepts, such
                        // as a bool or "True"; other strings throw FormatException.
                        lstDataTypesToRead.Add(ConfigurationDataType.GRAPHICAL_DISPLAY_CONFIG);
                    }
                }

                // The order code is read here, so an order code shorter than 11 characters throws
                // even when the communication tool is absent.
                if (IsDNPProtocolSupported(iedNso))
                {
                    if (pcmtoolList.Contains("CommunicationManagmentTool"))
                    {
                        lstDataTypesToRead.Add(ConfigurationDataType.IEC_DNP_CONFIG);
                    }
                }

                if (pcmtoolList.Contains("PST"))
                {
                    // PST config
                    lstDataTypesToRead.Add(ConfigurationDataType.PST_CONFIG);
                }
                
                // Built after the part list, so a helper failure leaves the list complete but lets
                // the exception escape, and no array is returned.
                dataHelperObject = sharedMethods.InitializeDataHelper(iedNso);

                // Without this property no session is opened; only the list of parts is returned.
                if (iedNso.Dso.HasProperty("IsCommonRWEnabled"))
                {
                    if (iedNso.Dso.HasProperty("TempFolderPath"))
                    {
                        // A temp folder path left from an earlier run is removed so that commit
                        // and cancel do not delete that folder for this transaction.
                        iedNso.Dso.DeletePropertySpec("TempFolderPath");
                    }

                    // get ip address
                    ipAddress = iedNso.Dso.GetPropertyValue("IP").ToString();
                    // An IP that fails validation skips the session setup without raising an
                    // error, and the list is still returned.
                    if (this.IsvalidIp(ipAddress))
                    {
                        // A false result throws the interface mismatch exception below, before any
                        // session or transaction is started.
                        if (sharedMethods.CheckIEDInterfaces(iedNso, dataHelperObject))
                        {
                            if (dataHelperObject.CPDACommonRWObject != null)
                            {
                                dataHelperObject.CPDACommonRWObject = null;
                            }

                            // Every helper gets the same facade owned by this dispatcher, so a
                            // connection set on cpdaCommonRWObject is also the one the helper
                            // uses.
                            dataHelperObject.CPDACommonRWObject = cpdaCommonRWObject;

                            // When the IED command is supported, the session belongs to the
                            // helper's vardata connection. isEndSessionNeeded is cleared so commit
                            // and cancel do not end that session themselves.
                            if (dataHelperObject.IsIEDCommandSupported)
                            {
                                isEndSessionNeeded = false;
                                // An existing authority connection is reused as is; no
                                // BeginTransaction is called on this path.
                                if (dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    // To close CPDA authority session.
                                    cpdaCommonRWObject.Connection = dataHelperObject.CPDAAuthorityConnection.Connection;
                                }
                                else
                                {
                                    // If the IED supports IEDCommand and the session is already open for vardata DB then start the session and begin transaction.
                                    if (dataHelperObject.VardataDBConnection != null)
                                    {
                                        // The open vardata connection is reused, and only a new
                                        // transaction is started on it.
                                        cpdaCommonRWObject.Connection = dataHelperObject.VardataDBConnection;
                                        cpdaCommonRWObject.BeginTransaction();
                                    }
                                    else
                                    {
                                        // If the IED supports IEDCommand and the session is not open for vardata DB then begin the vardata DB and start the session and begin transaction.
                                        dataHelperObject.BeginSessionForVardataDB(dataHelperObject.DSNMemdbVersion, ipAddress, dataHelperObject.Uid, dataHelperObject.Pwd, dataHelperObject.IsIEDCommandSupported, true);
                                        // BeginSessionForVardataDB must set VardataDBConnection;
                                        // otherwise the facade gets a null connection and
                                        // BeginTransaction runs without one.
                                        cpdaCommonRWObject.Connection = dataHelperObject.VardataDBConnection;
                                        cpdaCommonRWObject.BeginTransaction();
                                    }
                                }
                            }
                            else
                            {
                                // Reuses the authority connection, as in the IED command branch,
                                // without starting a transaction.
                                if (dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    // To close CPDA authority session.
                                    cpdaCommonRWObject.Connection = dataHelperObject.CPDAAuthorityConnection.Connection;
                                }
                                else
                                {
                                    // If the IED does not uspport IEDCommand then start the session and begin transaction for vadarta DB.
                                    dataHelperObject.CPDACommonRWObject.BeginSession(dataHelperObject.DSNMemdbVersion, ipAddress, dataHelperObject.Uid, dataHelperObject.Pwd, dataHelperObject.IsIEDCommandSupported);
                                    // The session opened here is owned by this dispatcher and is
                                    // closed by EndSession in commit or cancel because
                                    // isEndSessionNeeded stays true.
                                    dataHelperObject.CPDACommonRWObject.BeginTransaction();
                                }
                            }

                            // after session and transaction has started, please check if the IED FunctionalInterface and PCM FunctionalInterface are Matching..
                            if (sharedMethods.CheckIEDVersion(iedNso, cpdaCommonRWObject.Connection, dataHelperObject, false))
                            {
                                // The flag is set only after the version check passes; commit and
                                // cancel look for the property itself, not for this value.
                                iedNso.Dso.SetPropertyValue("IsCommonRWEnabled", true);
                            }
                        }
                        else
                        {
                            // A plain Exception, so it is logged and rethrown by the general catch
                            // below.
                            throw new Exception("Mismatch in interface version towards IED");
                        }
                    }
                }
            }
            catch (TechKeyMismatchException techEx)
            {
                // Unlike the other handlers, this one throws a new Exception with only the
                // message, so the original type and stack trace are lost to the caller.
                Log.Write(techEx.Message.ToString(), SeverityLevel.Error);
                // Creating the PCMToolMessage is what shows the text to the user; the object is
                // not used further.
                PCMToolMessage pcmMessage = new PCMToolMessage(langSupport.GetMessages("900594", cultureName), Category.Error);
                throw new Exception(techEx.Message.ToString());
            }
            catch (IEDVersionMismatchException ex)
            {
                Log.Write(ex.Message.ToString(), SeverityLevel.Error);
                PCMToolMessage message = new PCMToolMessage(langSupport.GetMessages("800584", cultureName), Category.Error);
                throw;
            }
            catch (HandshakeFailureException hex)
            {
                Log.Write(hex.Message, SeverityLevel.Error);
                PCMToolMessage message = new PCMToolMessage(langSupport.GetMessages("900703", cultureName), Category.Error);
                throw;
            }
            catch (IedOfflineException iedOfflineEx)
            {
                Log.Write(iedOfflineEx.Message, SeverityLevel.Error);
                // The literal "IED Offline" is passed as the message key, unlike the numeric keys
                // used elsewhere.
                PCMToolMessage message = new PCMToolMessage(langSupport.GetMessages("IED Offline", cultureName), Category.Error);
                throw;
            }
            catch (Exception ex)
            {
                Log.Write(ex.Message.ToString(), SeverityLevel.Error);
                throw;
            }
            finally
            {
                // Restore the CurrentCulture of the thread to what is was on the beginning of the function
                if (setCulture != null)
                {  
                    // setCulture is an instance field, so a value saved by an earlier call is
                    // restored here even if this call never reset the culture.
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }
            }


            // Inform to the user on why configuration(iec 61850 Communication Config) is not loaded
            if (!lstDataTypesToRead.Contains(ConfigurationDataType.IEC_61850_CONFIG))
            {
                // Runs only when the try block ended without an exception. For this series the
                // reason is only logged; other series get a debug message.
                if ((iedNso.Dso.HasProperty("IEDSeries") && iedNso.Dso.GetPropertyValue("IEDSeries").ToString().Equals("670 Series", StringComparison.InvariantCultureIgnoreCase)))
                {
                    // Throws NullReferenceException if the IED has no SCLTechnicalKey value.
                    Log.Write("IEC 61850 Communication Configuration will not be read from IED", SeverityLevel.Information, iedNso.Caption, iedNso.Dso.GetPropertyValue("SCLTechnicalKey").ToString());
                }
                else
                {
                    PCMToolMessage pcmMessage = new PCMToolMessage(langSupport.GetMessages("900776", cultureName), Category.Debug);
                }
            }

            // An empty array is possible when none of the listed tools are present.
            return lstDataTypesToRead.ToArray();
        }

        /// <summary>
        /// The function that is called is called when there is a write operation request triggered from the PCM tool
        /// </summary>
        /// <param name="iedNso">Value containing data of IED structure selected for write</param>
        /// <returns>
        /// Returns the list of configuration data types which needs to be read from the IED
        /// </returns>
        public virtual ConfigurationDataType[] BeginWriteTransaction(IPCMNavigatorStructureObject iedNso)
        {
            // SCLTechnicalKey will have the value not more than 18 char.
            if (iedNso.Dso.HasProperty("SCLTechnicalKey"))
            {
                // Checked before anything else, so an overlong key stops the write before the
                // culture is reset or any session is opened. For example, a 19-character key
                // returns null.
                string sclTechkey = iedNso.Dso.GetPropertyValue("SCLTechnicalKey").ToString();
                if (sclTechkey.Length > 18)
                {
                    // cultureName can still be empty here on the first call, because it is loaded
                    // only further down.
                    PCMToolMessage pcmMessage1 = new PCMToolMessage(langSupport.GetMessages("900916", cultureName), Category.Error, string.Empty, this.iedCaption);
                    // Returns null, not an empty array, so callers must handle both.
                    return null;
                }
            }

            List<ConfigurationDataType> lstDataTypesToWrite = new List<ConfigurationDataType>();
            
            // Stays false unless the template comparison runs, which happens only when the version
            // check passes.
            bool templateMatched = false;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    this.ResetCulture();
                }

                // Get Culture Info
                if (string.IsNullOrEmpty(cultureName))
                {
                    cultureName = langSupport.GetCurrentCulture(iedNso);
                }

                // Get list of tools present in the PCM Terminal
                Hashtable pcmtoolList = sharedMethods.GetToolList(iedNso);

                // IED Configuration always write data to the IED
                if (pcmtoolList.Contains("HwtMain"))
                {
                    lstDataTypesToWrite.Add(ConfigurationDataType.IED_HARDWARE_CONFIG);
                }

                // Settings always write data to the IED
                if (pcmtoolList.Contains("SMT"))
                {
                    lstDataTypesToWrite.Add(ConfigurationDataType.SETTING_GROUP);
                }

                // Application Configuration always write data to the IED
                if (pcmtoolList.Contains("ACTMain"))
                {
                    lstDataTypesToWrite.Add(ConfigurationDataType.APPLICATION_CONFIG);
                }

                // Unlike read, the 61850 part is always written, whatever tools are present.
                lstDataTypesToWrite.Add(ConfigurationDataType.IEC_61850_CONFIG);

                if (pcmtoolList.Contains("GDE"))
                {
                    // Graphical Display Configuration
                    if (Convert.ToBoolean(iedNso.Dso.GetPropertyValue("DisplayInfoAvailable")) == true)
                    {
                        lstDataTypesToWrite.Add(ConfigurationDataType.GRAPHICAL_DISPLAY_CONFIG);
                    }
                }

                dataHelperObject = sharedMethods.InitializeDataHelper(iedNso);
                // This local value is never read again; the branches below read DSNMemdbVersion
                // from the helper directly.
                string dsnMemdbVersions = dataHelperObject.DSNMemdbVersion;

                if (IsDNPProtocolSupported(iedNso))
                {
                    if (pcmtoolList.Contains("CommunicationManagmentTool"))
                    {
                        lstDataTypesToWrite.Add(ConfigurationDataType.IEC_DNP_CONFIG);
                    }
                }

                if (pcmtoolList.Contains("PST"))
                {
                    // PST Config
                    lstDataTypesToWrite.Add(ConfigurationDataType.PST_CONFIG);
                }
                // Set before the session is opened; BeginReadTransaction clears it again, so a
                // later read on this instance is committed as a read.
                isWriteOperation = true;

                isEndSessionNeeded = true;

                // Without this property no session or version check runs, and only the part list
                // is returned.
                if (iedNso.Dso.HasProperty("IsCommonRWEnabled"))
                {
                    if (iedNso.Dso.HasProperty("TempFolderPath"))
                    {
                        iedNso.Dso.DeletePropertySpec("TempFolderPath");
                    }

                    // get ip address
                    ipAddress = iedNso.Dso.GetPropertyValue("IP").ToString();
                    if (this.IsvalidIp(ipAddress))
                    {
                        // Need to check the EITM version and check if IED interface version and PCM interface version are matching before writing the data to the IED.
                        if (sharedMethods.CheckIEDInterfaces(iedNso, dataHelperObject))
                        {
                            if (dataHelperObject.CPDACommonRWObject != null)
                            {
                                dataHelperObject.CPDACommonRWObject = null;
                            }

                            dataHelperObject.CPDACommonRWObject = cpdaCommonRWObject;

                            if (dataHelperObject.IsIEDCommandSupported)
                            {
                                // The session belongs to the helper's vardata connection, so
                                // commit and cancel must not end it through the facade.
                                isEndSessionNeeded = false;
                                if (dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    // To close CPDA authority session.
                                    cpdaCommonRWObject.Connection = dataHelperObject.CPDAAuthorityConnection.Connection;
                                }
                                else
                                {
                                    // If the IED supports IEDCommand and the session is alreadu open for vardata DB then start th session and begin transaction.
                                    if (dataHelperObject.VardataDBConnection != null)
                                    {
                                        cpdaCommonRWObject.Connection = dataHelperObject.VardataDBConnection;
                                        cpdaCommonRWObject.BeginTransaction();
                                    }
                                    else
                                    {
                                        // If the IED supports IEDCommand and the session is not open for vardata DB then begin the vardata DB and start the session and begin transaction.
                                        dataHelperObject.BeginSessionForVardataDB(dataHelperObject.DSNMemdbVersion, ipAddress, dataHelperObject.Uid, dataHelperObject.Pwd, dataHelperObject.IsIEDCommandSupported, true);
                                        cpdaCommonRWObject.Connection = dataHelperObject.VardataDBConnection;
                                        cpdaCommonRWObject.BeginTransaction();
                                    }
                                }
                            }
                            else
                            {
                                if (dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    // To close CPDA authority session.
                                    cpdaCommonRWObject.Connection = dataHelperObject.CPDAAuthorityConnection.Connection;
                                }
                                else
                                {
                                    // If the IED does not uspport IEDCommand then start the session and begin transaction for vadarta DB.
                                    dataHelperObject.CPDACommonRWObject.BeginSession(dataHelperObject.DSNMemdbVersion, ipAddress, dataHelperObject.Uid, dataHelperObject.Pwd, dataHelperObject.IsIEDCommandSupported);
                                    dataHelperObject.CPDACommonRWObject.BeginTransaction();
                                }
                            }

                            // after session and transaction has started, please check if the IED FunctionalInterface and PCM FunctionalInterface are Matching..
                            if (sharedMethods.CheckIEDVersion(iedNso, cpdaCommonRWObject.Connection, dataHelperObject, true))
                            {
                                iedNso.Dso.SetPropertyValue("IsCommonRWEnabled", true);
                                // Run only after the version check passes. A mismatch aborts the
                                // write with a warning-level exception after the session and
                                // transaction have already begun.
                                templateMatched = sharedMethods.CompareTemplateIdentifiers(iedNso, cpdaCommonRWObject.Connection);
                                if (!templateMatched)
                                {
                                    // The open transaction is not cancelled here. The caller is
                                    // expected to call CancelTransaction.
                                    throw new IdentifierMismatchException(langSupport.GetMessages("900608", cultureName), SeverityLevel.Warning);
                                }
                            }
                        }
                        else
                        {
                            throw new Exception("Mismatch in interface version towards IED");
                        }
                    }
                }
            }
            catch (TechKeyMismatchException techEx)
            {
                Log.Write(techEx.Message.ToString(), SeverityLevel.Error);
                PCMToolMessage pcmMsg = new PCMToolMessage(langSupport.GetMessages("900594", cultureName), Category.Error);
                // Unlike the read path, the original exception is rethrown unchanged.
                throw;
            }
            catch (IdentifierMismatchException ex1)
            {
                Log.Write(ex1.Message.ToString(), SeverityLevel.Error);
                throw;  
            }
            catch (IEDVersionMismatchException ex)
            {
                Log.Write(ex.Message.ToString(), SeverityLevel.Error);
                PCMToolMessage message = new PCMToolMessage(langSupport.GetMessages("800584", cultureName), Category.Error);
                throw;
            }
            catch (HandshakeFailureException hex)
            {
                Log.Write(hex.Message, SeverityLevel.Error);
                PCMToolMessage message = new PCMToolMessage(langSupport.GetMessages("900703", cultureName), Category.Error);
                throw;
            }
            catch (Exception ex)
            {
                Log.Write(ex.Message.ToString(), SeverityLevel.Error);
                throw;
            }
            finally
            {

                // Restore the CurrentCulture of the thread to what is was on the beginning of the function
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }
            }

            // Returned only when no exception escaped the try block.
            return lstDataTypesToWrite.ToArray();
        }

        /// <summary>
        /// Verify whether the selected IED supports DNP3
        /// </summary>
        /// <param name="iedNso">Value containing data of IED structure selected for read/write operation</param>
        public bool IsDNPProtocolSupported(IPCMNavigatorStructureObject iedNso)
        {
            // Throws NullReferenceException when OrderCode is missing.
            string orderCode = iedNso.Dso.GetPropertyValue("OrderCode").ToString();
            // Only the 11th character, at index 10, is checked. An order code of 10 characters or
            // fewer throws IndexOutOfRangeException.
            string protocol = orderCode[10].ToString();
            // The comparison is case-sensitive and ordinal, so "a" or "c" count as supported.
            if (protocol.Equals("A") || protocol.Equals("C"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Function called to cancel the current transaction which was triggered with a function call to BeginReadTransaction or BeginWriteTransaction
        /// </summary>
        /// <param name="iedNso">Value containing data of IED structure selected on which the read/write transaction was performed</param>
        /// <returns>
        /// Return true if the transaction is aborted successfully, else return false
        /// </returns>
        public bool CancelTransaction(IPCMNavigatorStructureObject iedNso)
        {
            // Stored so that messages raised by commit and cancel, including later ones, name this
            // IED.
            this.iedCaption = iedNso.Caption;

            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    this.ResetCulture();
                }

                // Get Culture Info
                if (string.IsNullOrEmpty(cultureName))
                {
                    cultureName = langSupport.GetCurrentCulture(iedNso);
                }
                
                // A fresh helper is built for the IED. CPDACommonRWObject is read from it below,
                // so the facade set during begin must still be on that helper.
                dataHelperObject = sharedMethods.InitializeDataHelper(iedNso);

                if (iedNso.Dso.HasProperty("IsCommonRWEnabled"))
                {
                    // Cleared before any cleanup, so the flag is false even when the cleanup below
                    // throws.
                    iedNso.Dso.SetPropertyValue("IsCommonRWEnabled", false);
                }

                // Without this property the session is neither cancelled nor ended; only the
                // finally block runs.
                if (iedNso.Dso.HasProperty("IsCancelOperation"))
                {
                    iedNso.Dso.SetPropertyValue("IsCancelOperation", true);
                    PCMToolMessage notReadMessage = new PCMToolMessage(langSupport.GetMessages("100485", cultureName), Category.Error, string.Empty, this.iedCaption);
                    if (dataHelperObject.CPDACommonRWObject != null)
                    {
                        // Cancel and cleanup the session established on the transaction module
                        dataHelperObject.CPDACommonRWObject.CancelTransaction();
                        // False when the IED command is supported. In that case the session is
                        // closed through EndSessionForAllDB below, not through the facade.
                        if (isEndSessionNeeded)
                        {
                            dataHelperObject.CPDACommonRWObject.EndSession();
                            dataHelperObject.CPDACommonRWObject = null;
                        }
                    }

                    if (dataHelperObject.IsIEDCommandSupported)
                    {
                        dataHelperObject.EndSessionForAllDB();
                        sharedMethods.ClearSessionManagement(iedNso);
                    }

                    // Restoring the old HW parameters if the transaction is cancelled/aborted.
                    if (dataHelperObject.BackupHWParameters.Count > 0)
                    {
                        // Restores the hardware parameters backed up before the transaction. This
                        // runs only when something was backed up.
                        sharedMethods.SetBackupHWParametersValues(iedNso, dataHelperObject);
                    }
                }

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Restore the CurrentCulture of the thread to what is was on the beginning of the function
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }

                // Showing the message in the PCM350 error dialog box
                PCMToolMessage pcmMessage = new PCMToolMessage(langSupport.GetMessages("900745", cultureName), Category.Info, string.Empty, this.iedCaption);

                // Throws when the property does not exist, because HasProperty is not checked
                // here, unlike on the lines above.
                iedNso.Dso.SetPropertyValue("IsCancelOperation", false);
                if (iedNso.Dso.HasProperty("TempFolderPath"))
                {
                    sharedMethods.DeleteTempFolder(iedNso, iedNso.Dso.GetPropertyValue("TempFolderPath").ToString());
                }
            }

            // Always true when no exception escaped; a failed cleanup throws instead of returning
            // false.
            return true;
        }

        /// <summary>
        /// Function called to commit the current transaction which was triggered with a function call to BeginReadTransaction or BeginWriteTransaction
        /// </summary>
        /// <param name="iedNso">Value containing data of IED structure selected on which the read/write transaction was performed</param>
        /// <returns>
        /// Return true if the transaction is committed successfully, else return false
        /// </returns>
        public bool Commit(IPCMNavigatorStructureObject iedNso)
        {
            // Stays false when the property or the facade is missing, or when any step fails and
            // the catch cancels the transaction.
            bool isCommited = false;
            string identifierToBeUpdated = string.Empty;
            this.iedCaption = iedNso.Caption;

            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    this.ResetCulture();
                }

                // Get Culture Info
                if (string.IsNullOrEmpty(cultureName))
                {
                    cultureName = langSupport.GetCurrentCulture(iedNso);
                }

                dataHelperObject = sharedMethods.InitializeDataHelper(iedNso);

                if (iedNso.Dso.HasProperty("IsCommonRWEnabled"))
                {
                    // Both flags are cleared before committing, so a failure below leaves them
                    // false until CancelTransactionOnException sets IsCancelOperation again.
                    iedNso.Dso.SetPropertyValue("IsCommonRWEnabled", false);
                    iedNso.Dso.SetPropertyValue("IsCancelOperation", false);
                    
                    if (dataHelperObject.CPDACommonRWObject != null)
                    {
                        if (isWriteOperation)
                        {
                            // isWriteOperation selects the message key for the timestamp update:
                            // 900884 after a write, 900885 after a read.
                            sharedMethods.UpdateIEDInteractionTimeStamp(iedNso, dataHelperObject.IsIEDCommandSupported, dataHelperObject.DefaultUid, "900884");
                        }
                        else
                        {
                            sharedMethods.UpdateIEDInteractionTimeStamp(iedNso, dataHelperObject.IsIEDCommandSupported, dataHelperObject.DefaultUid, "900885");
                        }

                        if (isWriteOperation)
                        {
                            // The write is committed first, then the databases are closed. On
                            // failure, the catch cancels instead.
                            dataHelperObject.CPDACommonRWObject.CommitTransaction();

                            if (dataHelperObject.IsIEDCommandSupported)
                            {
                                dataHelperObject.EndSessionForAllDB();
                                if (dataHelperObject.CPDACommonRWObject != null)
                                {
                                    dataHelperObject.CPDACommonRWObject.Connection = null;
                                    // Cleared here, so the isEndSessionNeeded check below would
                                    // dereference null. That flag is false whenever this branch
                                    // runs, so the check is skipped.
                                    dataHelperObject.CPDACommonRWObject = null;
                                }
                            }
                        }
                        else
                        {
                            // Only for read 
                            // To fetch the Template Identifier from the IED
                            identifierToBeUpdated = sharedMethods.FetchIEDTemplateIdentifierFromIED(iedNso, cpdaCommonRWObject.Connection);
                            if (iedNso.Dso.HasProperty("TemplateIdentifier"))
                            {
                                iedNso.Dso.SetPropertyValue("TemplateIdentifier", identifierToBeUpdated);
                            }

                            // A read only ever cancels its transaction; nothing is written to the
                            // IED.
                            dataHelperObject.CPDACommonRWObject.CancelTransaction();
                        }
                        
                        if (isEndSessionNeeded)
                        {
                            // Runs only when the session was opened through the facade during
                            // begin.
                            dataHelperObject.CPDACommonRWObject.EndSession();
                            dataHelperObject.CPDACommonRWObject = null;
                        }

                        isCommited = true;
                    }
                }
            }
            catch (MultiTransFailureException mEx)
            {
                Log.Write(mEx.Message.ToString(), SeverityLevel.Error);
                PCMToolMessage message = new PCMToolMessage(mEx.Message, Category.Error, string.Empty, this.iedCaption);
                PCMToolMessage message1 = new PCMToolMessage(langSupport.GetMessages("900565", cultureName), Category.Error, string.Empty, this.iedCaption);
                // Exceptions are not rethrown. The caller sees only the false return and the
                // messages shown here.
                this.CancelTransactionOnException(iedNso);
            }
            catch (HandshakeFailureException hex)
            {
                Log.Write(hex.Message, SeverityLevel.Error);
                PCMToolMessage message = new PCMToolMessage(hex.Message, Category.Error, string.Empty, this.iedCaption);
                this.CancelTransactionOnException(iedNso);
            }
            catch (Exception ex)
            {
                Log.Write(ex.Message.ToString(), SeverityLevel.Error);
                PCMToolMessage messageEx = new PCMToolMessage(ex.Message, Category.Error, string.Empty, this.iedCaption);
                this.CancelTransactionOnException(iedNso);
            }
            finally
            {
                // Restore the CurrentCulture of the thread to what is was on the beginning of the function
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }

                // Runs on every path, so the backup taken for this transaction cannot be restored
                // by a later cancel.
                dataHelperObject.BackupHWParameters.Clear();
                
                if (iedNso.Dso.HasProperty("TempFolderPath"))
                {
                    // Throws if the IED has no TempFolderPath property.
                    sharedMethods.DeleteTempFolder(iedNso, iedNso.Dso.GetPropertyValue("TempFolderPath").ToString());
                }
            }

            return isCommited;
        }

        /// <summary>
        /// Function called when user right clicks on a IED and selects the Change IED Properties option 
        /// as well as when the PCM Update and other add-in are executed.
        /// </summary>
        /// <param name="iedNso">Value containing data of IED structure selected for change iedproperty operation</param>
        public void JobReady(IPCMNavigatorStructureObject iedNso)
        {
            if (string.IsNullOrEmpty(cultureName))
            {
                cultureName = langSupport.GetCurrentCulture(iedNso);
            }
        }

        /// <summary>
        /// Function called to set the IED IP Address 
        /// </summary>
        /// <param name="nso">Value containing data of IED structure selected for change iedproperty operation</param>
        /// <returns>
        /// Returns true if the change is done successfully for the IED IP Address
        /// </returns>
        private bool SetIEDIPAddress(IPCMNavigatorStructureObject nso)
        {
            // IsvalidIp is called on the helper here, not on this class.
            string registryValue = string.Empty;
            string odbcregistryPath = string.Empty;
            string registryIPValue = string.Empty;
            bool ipchangedinTool = false;
            RegistryKey odbckey;
            PropertyDescriptorCollection props = nso.PCMObjectType.GetProperties(nso);
            ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
            if (dataHelperObject.IsvalidIp(ipAddress))
            {
                odbcregistryPath = @"SOFTWARE\ODBC\ODBC.INI\Conf1";
                odbckey = Registry.LocalMachine.OpenSubKey(odbcregistryPath, true);
                // The Host value is expected in the form "prefix:ip". With no colon, reading index
                // 1 throws IndexOutOfRangeException, and a missing key makes odbckey null.
                string[] ipstr = ((string)odbckey.GetValue("Host")).Split(':');
                registryIPValue = ipstr[1];
                // The registry is left untouched only when the tool, the helper and the registry
                // all hold the same address.
                if (dataHelperObject.IEDIPAddress.Equals(ipAddress) && dataHelperObject.IEDIPAddress.Equals(registryIPValue))
                {
                    ipchangedinTool = true;
                }
                else
                {
                    registryValue = "T:" + ipAddress;
                    odbcregistryPath = @"SOFTWARE\ODBC\ODBC.INI\Conf1";
                    odbckey = Registry.LocalMachine.OpenSubKey(odbcregistryPath, true);
                    odbckey.SetValue("Host", registryValue);
                    odbcregistryPath = @"SOFTWARE\ODBC\ODBC.INI\Dynamic1";
                    odbckey = Registry.LocalMachine.OpenSubKey(odbcregistryPath, true);
                    odbckey.SetValue("Host", registryValue);
                    odbcregistryPath = @"SOFTWARE\ODBC\ODBC.INI\Authority1";
                    odbckey = Registry.LocalMachine.OpenSubKey(odbcregistryPath, true);
                    odbckey.SetValue("Host", registryValue);
                    ipchangedinTool = true;
                }
            }

            return ipchangedinTool;
        }

        /// <summary>
        /// Function called to set IP Address  
        /// </summary>
        /// <param name="ip">Value containing IED IP Address</param>
        /// <returns>
        /// return true if IP Address is changed successfully
        /// </returns>
        public bool IsvalidIp(string ip)
        {
            // Filters by shape only; IPAddress.Parse below decides the final result.
            Regex ipPattern = new Regex("^\\d{1,3}.\\d{1,3}.\\d{1,3}.\\d{1,3}$");
            if (ipPattern.IsMatch(ip))
            {
                try
                {
                    // The parsed value is unused; only whether Parse throws matters.
                    IPAddress host = IPAddress.Parse(ip);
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

        /// <summary>
        /// Function called to reset the culture to default 
        /// </summary>
        private void ResetCulture()
        {
            // The culture is rebuilt from its name, so user overrides on the current culture are
            // not kept in the saved copy.
            this.setCulture = new CultureInfo(System.Threading.Thread.CurrentThread.CurrentCulture.Name);
            // The original culture is published so that message lookups still use the user's
            // language while the thread runs invariant.
            NativeLangSupport.SystemCulture = this.setCulture;
            // An empty name gives the invariant culture, so number and date formatting during the
            // transaction do not depend on the user's locale.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(string.Empty);
        }

        /// <summary>
        /// Function called to abort the transaction
        /// </summary>
        /// <param name="iedNso">Value containing data of IED structure selected for aborting the read/write transaction</param>
        private void CancelTransactionOnException(IPCMNavigatorStructureObject iedNso)
        {
            // Called from commit's catch blocks. It must not throw, or the error would escape
            // commit instead of producing a false return.
            if (iedNso.Dso.HasProperty("IsCommonRWEnabled"))
            {
                iedNso.Dso.SetPropertyValue("IsCommonRWEnabled", false);
            }

            if (iedNso.Dso.HasProperty("IsCancelOperation"))
            {
                iedNso.Dso.SetPropertyValue("IsCancelOperation", true);
                if (dataHelperObject.CPDACommonRWObject != null)
                {
                    // Cancel and cleanup the session established on the transaction module
                    dataHelperObject.CPDACommonRWObject.CancelTransaction();
                    // Unlike CancelTransaction, the session is always ended here, whatever
                    // isEndSessionNeeded says.
                    dataHelperObject.CPDACommonRWObject.EndSession();
                    dataHelperObject.CPDACommonRWObject = null;

                    // The vardata databases are closed only when a facade was present; with no
                    // facade they stay open.
                    if (dataHelperObject.IsIEDCommandSupported)
                    {
                        dataHelperObject.EndSessionForAllDB();
                        sharedMethods.ClearSessionManagement(iedNso);
                    }
                }
            }
        }
    }
}
