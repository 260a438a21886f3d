/*
 * Reads an IED's hardware module configuration over a connection picked from the node's flags, and
 * answers three hardware questions about an IED node. Both read overloads follow one path. They
 * reset the culture, cache the culture name and caption, honour a pending cancel, initialise
 * dataHelperObject and validate the IP. They then check interfaces, pick or open a connection,
 * check the IED version, read, and in dedicated mode cancel the transaction and maybe end the
 * session. Per-call state lives in instance fields (isEndSessionNeeded, cultureName, iedCaption,
 * dataHelperObject, ipAddress), which the read overloads rewrite on entry. All methods log and
 * rethrow failures, and four of the five restore setCulture in finally.
 */
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.VALBERIX.Classes;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using System;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace DRAVEVIO.PCM.CP.VALBERIX.Dispatchers
{
    public partial class ConfigurationDispatcher : IPCMConfigurationDispatcher_v2
    {
        /// <summary>
        /// Fills the caller's IED housing with modules read from the device. Returns
        /// CreateHousingConfiguration's result, or false when the version check fails. Modules are
        /// removed before any connection is attempted, so a failure later in the method comes after
        /// that removal. After logging, it throws on cancel, a null IED or housing, an invalid IP,
        /// a failed interface check or a failed connection.
        /// </summary>
        public virtual bool ReadHWModuleConfigurationFromIED(IPCMNavigatorStructureObject nso, IIED currentIED)
        {
            // Stays false unless the version check passes and the read runs.
            bool flag = false;
            

            try
            {
                IHousing housing;
                // Records whether a connection or session was obtained in the dedicated-connection
                // branch; the shared-connection branch neither sets nor checks it.
                bool flag2 = false;

                // Reset on every call because the field outlives the call. Only the IED-command
                // path below clears it, which skips EndSession on the success path and in the
                // technical-key catch.
                this.isEndSessionNeeded = true;
                // ResetCulture runs only when the thread culture has a non-empty name, i.e. is not
                // the invariant culture.
                if (!(Thread.CurrentThread.CurrentCulture.Name == string.Empty))
                {
                    this.ResetCulture();
                }

                // Every log call and message lookup below reads these two fields, including those
                // in the catch blocks, so they are set before the first validation that throws.
                this.cultureName = this.langSupport.GetCurrentCulture(nso);
                this.iedCaption = nso.Caption;

                // Convert.ToBoolean turns a null property value into false, so a null counts as
                // not cancelled. The thrown exception lands in the general catch below.
                if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
                {
                    DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Transaction rollbacked, reading HW Module(s) from IED is cancelled", SeverityLevel.DebugInfo, this.iedCaption);
                    throw new Exception(this.langSupport.GetMessages("900675", this.cultureName));
                }
                
                // Both null checks throw NullReferenceException with a localized message. None of
                // the specific catches match it, so the general Exception handler logs and
                // rethrows it.
                if (currentIED == null)
                {
                    DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Current IIED object is null", SeverityLevel.DebugInfo, this.iedCaption);
                    throw new NullReferenceException(this.langSupport.GetMessages("900676", this.cultureName));
                }

                if (currentIED.Housing == null)
                {
                    DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Current Housing object is null", SeverityLevel.DebugInfo, this.iedCaption);
                    throw new NullReferenceException(this.langSupport.GetMessages("900677", this.cultureName));
                }

                

                housing = currentIED.Housing;
                // Kept in a field so the catch blocks can end its database sessions. It must be
                // assigned before IsvalidIp and the connection logic use it.
                dataHelperObject = this.sharedMethods.InitializeDataHelper(nso);
                // With common read/write on, BackupHWParameters receives the housing and helper
                // while the housing still holds its modules, before they are removed below.
                if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    this.sharedMethods.BackupHWParameters(nso, housing, dataHelperObject);
                }
                // The same housing object from which modules are removed here is later passed to
                // CreateHousingConfiguration.
                foreach (IHardwareModule item in housing.HardwareModules)
                {
                    housing.RemoveHardwareModule(item);
                }
                // ToString on a null IP value throws NullReferenceException, which reaches the
                // general catch.
                ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                // An invalid IP skips all connection work and throws the localized message for key
                // 100016 from the matching else.
                if (dataHelperObject.IsvalidIp(ipAddress))
                {
                    // A false interface check throws the localized message for key 800587 without
                    // opening any connection.
                    if (this.sharedMethods.CheckIEDInterfaces(nso, dataHelperObject))
                    {
                        // Shared mode applies when common read/write is enabled or an IED compare
                        // is running. The connection owned by CPDACommonRWObject is reused, no
                        // transaction or session starts here, and the success path neither closes
                        // it nor updates the timestamp. HasProperty is tested first, so a missing
                        // IsIEDCompareStarted property counts as false.
                        if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) || (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                        {
                            appConfigFacade.Connection = dataHelperObject.CPDACommonRWObject.Connection;
                        }
                        else
                        {
                            // Dedicated mode with IED command support prefers an authority
                            // connection, then an already open vardata connection, and only then a
                            // new vardata session. Example: with authority null and
                            // VardataDBConnection set, the facade takes that connection, begins a
                            // transaction, and flag2 becomes true.
                            if (dataHelperObject.IsIEDCommandSupported)
                            {
                                this.isEndSessionNeeded = false;
                                if (dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    // The authority connection is used without starting a
                                    // transaction here, unlike the two vardata branches.
                                    appConfigFacade.Connection = dataHelperObject.CPDAAuthorityConnection.Connection;
                                    flag2 = true;
                                }
                                else if (dataHelperObject.VardataDBConnection != null)
                                {
                                    appConfigFacade.Connection = dataHelperObject.VardataDBConnection;
                                    appConfigFacade.BeginTransaction();
                                    flag2 = true;
                                }
                                else
                                {
                                    // The new session's connection and BeginTransaction are
                                    // applied right after this call. Its success is judged only by
                                    // flag2 in the check after the branches.
                                    flag2 = dataHelperObject.BeginSessionForVardataDB(dataHelperObject.DSNMemdbVersion, ipAddress, dataHelperObject.Uid, dataHelperObject.Pwd, dataHelperObject.IsIEDCommandSupported, true);
                                    appConfigFacade.Connection = dataHelperObject.VardataDBConnection;
                                    appConfigFacade.BeginTransaction();
                                }
                            }
                            else
                            {
                                // Without IED command support, an authority connection is reused
                                // if present; otherwise the facade opens its own session.
                                // isEndSessionNeeded stays true, so the success path ends that
                                // session.
                                if (dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    appConfigFacade.Connection = dataHelperObject.CPDAAuthorityConnection.Connection;
                                    flag2 = true;
                                }
                                else
                                {
                                    flag2 = this.appConfigFacade.BeginSession(dataHelperObject.DSNMemdbVersion, ipAddress, dataHelperObject.Uid, dataHelperObject.Pwd, dataHelperObject.IsIEDCommandSupported);
                                }
                            }
                            // The cancel flag is read again after connecting, so a cancel set
                            // during connection setup also aborts. Either case throws the message
                            // for key 100014 into the general catch.
                            if (!flag2 || Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
                            {
                                DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Failed to connect to IED", SeverityLevel.DebugInfo, this.iedCaption);
                                throw new Exception(this.langSupport.GetMessages("100014", this.cultureName));
                            }                           
                        }
                        // The version check below runs for shared and dedicated connections alike,
                        // using whatever connection the facade now holds.
                        DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Checking the IEDVersion...", SeverityLevel.Info, this.iedCaption);
                        // When the version check returns false, nothing is read and only a
                        // connection this method opened is released. In the first overload the
                        // result then stays false.
                        if (this.sharedMethods.CheckIEDVersion(nso, appConfigFacade.Connection, dataHelperObject, false))
                        {
                            // Passes false as the third argument; the other overload, which builds
                            // a fresh CPHousing, passes true.
                            flag = CreateHousingConfiguration(nso, housing, false);
                            // In dedicated mode the transaction is cancelled, not committed, and
                            // EndSession runs only while isEndSessionNeeded is true. The timestamp
                            // is then updated with the helper's default user id and key 900865.
                            // Example: with IED command support and a vardata connection,
                            // CancelTransaction runs, EndSession is skipped and the timestamp is
                            // updated.
                            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) && !(nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                            {
                                this.appConfigFacade.CancelTransaction();
                                if (isEndSessionNeeded)
                                {
                                    appConfigFacade.EndSession();
                                }
                                this.sharedMethods.UpdateIEDInteractionTimeStamp(nso, dataHelperObject.IsIEDCommandSupported, dataHelperObject.DefaultUid, "900865");
                            }
                        }
                        else if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) && !(nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                        {
                            // After a failed version check, only the transaction and, when needed,
                            // the session are closed. No timestamp update happens and the method
                            // returns false.
                            this.appConfigFacade.CancelTransaction();
                            if (isEndSessionNeeded)
                            {
                                appConfigFacade.EndSession();
                            }
                        }
                    }
                    else
                    {
                        throw new Exception(this.langSupport.GetMessages("800587", this.cultureName));
                    }
                }
                else
                {
                    DRAVEVIO.PCM.CP.Core.Classes.Log.Write("IED IP Address is not Valid", SeverityLevel.DebugInfo, this.iedCaption);
                    throw new Exception(this.langSupport.GetMessages("100016", this.cultureName));
                }
            }
            catch (TechKeyMismatchException exc)
            {
                // Cleanup runs when common read/write is disabled or an IED compare has started.
                // With common read/write on and no compare, the connection is left untouched.
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) || (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                {
                    // Technical-key mismatches only cancel the transaction and honour
                    // isEndSessionNeeded. Helper database sessions are not ended here, unlike in
                    // the three handlers below.
                    appConfigFacade.CancelTransaction();
                    if (isEndSessionNeeded)
                    {
                        appConfigFacade.EndSession();
                    }                    
                }
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write(exc, SeverityLevel.DebugInfo, iedCaption);
                // Builds an Error-category tool message from the localized text for key 900594,
                // tagged with the IED caption.
                PCMToolMessage pCMToolMessage = new PCMToolMessage(langSupport.GetMessages("900594", cultureName), Category.Error, "", iedCaption);
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Please use \"Set Technical Key\" utility to synchronize the Technical Keys.", SeverityLevel.Info, iedCaption);
                // Rethrown after logging, so the caller still receives the technical-key failure.
                throw exc;
            }
            catch (IEDVersionMismatchException exc2)
            {
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) || (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                {
                    // Version mismatches call EndSession regardless of isEndSessionNeeded. With
                    // IED command support they also end every helper database session and clear
                    // the node's session management.
                    appConfigFacade.CancelTransaction();
                    appConfigFacade.EndSession();
                    if (dataHelperObject.IsIEDCommandSupported)
                    {
                        dataHelperObject.EndSessionForAllDB();
                        sharedMethods.ClearSessionManagement(nso);
                    }
                }
                
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write(exc2, SeverityLevel.DebugInfo, iedCaption);
                PCMToolMessage pCMToolMessage2 = new PCMToolMessage(langSupport.GetMessages("800584", cultureName), Category.Error, "", iedCaption);
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Mismatch in IED product data and IED data module", SeverityLevel.Info, iedCaption);
                throw exc2;
            }
            catch (HandshakeFailureException ex)
            {
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) || (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                {
                    appConfigFacade.CancelTransaction();
                    appConfigFacade.EndSession();
                    if (dataHelperObject.IsIEDCommandSupported)
                    {
                        dataHelperObject.EndSessionForAllDB();
                        sharedMethods.ClearSessionManagement(nso);
                    }
                }
                
                // Handshake failures are logged at Info with only the exception text, and the tool
                // message carries that same text as Information.
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write(ex.Message, SeverityLevel.Info, nso.Caption);
                PCMToolMessage pCMToolMessage3 = new PCMToolMessage(ex.Message, Category.Information);
                throw ex;
            }
            catch (Exception exc3)
            {
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) || (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                {
                    appConfigFacade.CancelTransaction();
                    appConfigFacade.EndSession();
                    // dataHelperObject can still be null when the failure came before
                    // InitializeDataHelper, for example a cancel at entry or a null IED, so it is
                    // tested before use.
                    if (dataHelperObject != null && dataHelperObject.IsIEDCommandSupported)
                    {
                        dataHelperObject.EndSessionForAllDB();
                        sharedMethods.ClearSessionManagement(nso);
                    }
                }
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write(exc3, SeverityLevel.DebugInfo, iedCaption);
                throw exc3;
            }
            finally
            {
                // Runs on every exit, success or exception. When setCulture is null, the thread
                // culture is left as it is.
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }
            }

            // Reached only when no exception escaped; false here means the version check failed.
            return flag;
        }

        /// <summary>
        /// Reads the IED's modules into a new CPHousing, builds its housing type and returns it. It
        /// needs no existing IED, backs up no parameters and removes no modules. A failed read
        /// throws the message for key 900678, while a failed version check returns the CPHousing
        /// without reading into it.
        /// </summary>
        public virtual IHousing ReadHWModuleConfigurationFromIED(IPCMNavigatorStructureObject nso)
        {
            bool flag = false;           

            // Created before the try so the same instance is returned once the finally block has
            // run.
            CPHousing cPHousing = new CPHousing();
            bool flag2 = false;
            
            try
            {
                this.isEndSessionNeeded = true;
                if (!(Thread.CurrentThread.CurrentCulture.Name == string.Empty))
                {
                    this.ResetCulture();
                }

                this.cultureName = this.langSupport.GetCurrentCulture(nso);
                this.iedCaption = nso.Caption;

                if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
                {
                    DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Transaction rollbacked, reading HW Module(s) from IED is cancelled", SeverityLevel.DebugInfo, this.iedCaption);
                    throw new Exception(this.langSupport.GetMessages("900675", this.cultureName));
                }

                // From here the IP, interface, connection and cancel handling match the other
                // overload step for step.
                dataHelperObject = this.sharedMethods.InitializeDataHelper(nso);
                ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                if (dataHelperObject.IsvalidIp(ipAddress))
                {
                    if (this.sharedMethods.CheckIEDInterfaces(nso, dataHelperObject))
                    {
                        if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) || (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                        {
                            appConfigFacade.Connection = dataHelperObject.CPDACommonRWObject.Connection;
                        }
                        else
                        {
                            if (dataHelperObject.IsIEDCommandSupported)
                            {
                                this.isEndSessionNeeded = false;
                                if (dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    appConfigFacade.Connection = dataHelperObject.CPDAAuthorityConnection.Connection;
                                    flag2 = true;
                                }
                                else if (dataHelperObject.VardataDBConnection != null)
                                {
                                    appConfigFacade.Connection = dataHelperObject.VardataDBConnection;
                                    appConfigFacade.BeginTransaction();
                                    flag2 = true;
                                }
                                else
                                {
                                    flag2 = dataHelperObject.BeginSessionForVardataDB(dataHelperObject.DSNMemdbVersion, ipAddress, dataHelperObject.Uid, dataHelperObject.Pwd, dataHelperObject.IsIEDCommandSupported, true);
                                    appConfigFacade.Connection = dataHelperObject.VardataDBConnection;
                                    appConfigFacade.BeginTransaction();
                                }
                            }
                            else
                            {
                                if (dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    appConfigFacade.Connection = dataHelperObject.CPDAAuthorityConnection.Connection;
                                    flag2 = true;
                                }
                                else
                                {
                                    flag2 = this.appConfigFacade.BeginSession(dataHelperObject.DSNMemdbVersion, ipAddress, dataHelperObject.Uid, dataHelperObject.Pwd, dataHelperObject.IsIEDCommandSupported);
                                }
                            }
                            if (!flag2 || Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
                            {
                                DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Failed to connect to IED", SeverityLevel.DebugInfo, this.iedCaption);
                                throw new Exception(this.langSupport.GetMessages("100014", this.cultureName));
                            }                            
                        }
                        DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Checking the IEDVersion...", SeverityLevel.Info, this.iedCaption);
                        if (this.sharedMethods.CheckIEDVersion(nso, appConfigFacade.Connection, dataHelperObject, false))
                        {
                            // Passes true as the third argument. CreateHousingType then runs on
                            // the same housing even when the read returned false.
                            flag = CreateHousingConfiguration(nso, cPHousing, true);
                            CreateHousingType(nso, cPHousing);

                            // Dedicated-mode cleanup runs before the failure check below, so the
                            // transaction is cancelled even when the read failed.
                            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) && !(nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                            {
                                this.appConfigFacade.CancelTransaction();
                                if (isEndSessionNeeded)
                                {
                                    appConfigFacade.EndSession();
                                }
                                this.sharedMethods.UpdateIEDInteractionTimeStamp(nso, dataHelperObject.IsIEDCommandSupported, dataHelperObject.DefaultUid, "900865");
                            }
                            // The exception thrown here goes through the general catch, which runs
                            // its own cleanup when its condition holds.
                            if (!flag)
                            {
                                DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Unable to get Hardware Module Configuration from the Target IED", SeverityLevel.DebugInfo, this.iedCaption);
                                throw new Exception(this.langSupport.GetMessages("900678", this.cultureName));
                            }
                        }                       
                        else if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) && !(nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                        {
                            // After a failed version check, the dedicated transaction is closed
                            // and cPHousing is returned without an exception.
                            this.appConfigFacade.CancelTransaction();
                            if (isEndSessionNeeded)
                            {
                                appConfigFacade.EndSession();
                            }
                        }
                    }
                    else
                    {
                        throw new Exception(this.langSupport.GetMessages("800587", this.cultureName));
                    }
                }
                else
                {
                    DRAVEVIO.PCM.CP.Core.Classes.Log.Write("IED IP Address is not Valid", SeverityLevel.DebugInfo, this.iedCaption);
                    throw new Exception(this.langSupport.GetMessages("100016", this.cultureName));
                }
            }
            catch (TechKeyMismatchException exc)
            {
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) || (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                {
                    appConfigFacade.CancelTransaction();
                    if (isEndSessionNeeded)
                    {
                        appConfigFacade.EndSession();
                    }                   
                }
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write(exc, SeverityLevel.DebugInfo, iedCaption);
                PCMToolMessage pCMToolMessage = new PCMToolMessage(langSupport.GetMessages("900594", cultureName), Category.Error, "", iedCaption);
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Please use \"Set Technical Key\" utility to synchronize the Technical Keys.", SeverityLevel.Info, iedCaption);
                throw exc;
            }
            catch (IEDVersionMismatchException exc2)
            {
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) || (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                {
                    appConfigFacade.CancelTransaction();
                    appConfigFacade.EndSession();
                    if (dataHelperObject.IsIEDCommandSupported)
                    {
                        dataHelperObject.EndSessionForAllDB();
                        sharedMethods.ClearSessionManagement(nso);
                    }
                }
                
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write(exc2, SeverityLevel.DebugInfo, iedCaption);
                PCMToolMessage pCMToolMessage2 = new PCMToolMessage(langSupport.GetMessages("800584", cultureName), Category.Error, "", iedCaption);
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Mismatch in IED product data and IED data module", SeverityLevel.Info, iedCaption);
                throw exc2;
            }
            catch (HandshakeFailureException ex)
            {
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) || (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                {
                    appConfigFacade.CancelTransaction();
                    appConfigFacade.EndSession();
                    if (dataHelperObject.IsIEDCommandSupported)
                    {
                        dataHelperObject.EndSessionForAllDB();
                        sharedMethods.ClearSessionManagement(nso);
                    }
                }
                
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write(ex.Message, SeverityLevel.Info, nso.Caption);
                PCMToolMessage pCMToolMessage3 = new PCMToolMessage(ex.Message, Category.Information);
                throw ex;
            }
            catch (Exception exc3)
            {
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) || (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                {
                    appConfigFacade.CancelTransaction();
                    appConfigFacade.EndSession();
                    // Same null guard as the general handler of the other overload.
                    if (dataHelperObject != null && dataHelperObject.IsIEDCommandSupported)
                    {
                        dataHelperObject.EndSessionForAllDB();
                        sharedMethods.ClearSessionManagement(nso);
                    }
                }
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write(exc3, SeverityLevel.DebugInfo, iedCaption);
                throw exc3;
            }
            finally
            {
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }
            }          
           
            // Reached only when no exception escaped.
            return cPHousing;
        }

        /// <summary>
        /// Writes nothing to the device itself; the result comes only from the facade's
        /// IsHWWritePossible for the node's application-file location. Beforehand, the culture is
        /// reset and the culture name and caption are cached.
        /// </summary>
        public bool ActivateHWModuleConfigurationInIED(IPCMNavigatorStructureObject nso, IHousing hwConfig)
        {
            bool flag = false;            
            string location = string.Empty;

            try
            {
                if (!(Thread.CurrentThread.CurrentCulture.Name == string.Empty))
                {
                    this.ResetCulture();
                }
                this.cultureName = this.langSupport.GetCurrentCulture(nso);
                this.iedCaption = nso.Caption;
                // ApplicationFile selects the location checked for write support; the retain query
                // below uses ExportFile instead.
                location = sharedMethods.GetLocation(nso, CPFileType.ApplicationFile);                

                flag = appConfigFacade.IsHWWritePossible(location);
            }
            catch (Exception ex)
            {                
                // Logged with the cached caption, then rethrown to the caller.
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write(ex, SeverityLevel.DebugInfo, this.iedCaption);
                throw ex;
            }
           
            return flag;
        }

        /// <summary>
        /// Returns the facade's IsHWConfigRetainSupported answer for the node's export-file
        /// location, restoring setCulture afterwards.
        /// </summary>
        public virtual bool IsHardwareConfigurationRetainSupported(IPCMNavigatorStructureObject iedNso)
        {
            bool flag = false;
            
            string location = string.Empty;

            try
            {
                if (!(Thread.CurrentThread.CurrentCulture.Name == string.Empty))
                {
                    this.ResetCulture();
                }
                this.cultureName = this.langSupport.GetCurrentCulture(iedNso);
                this.iedCaption = iedNso.Caption;
                // The export-file location, not the application-file one, decides the answer.
                location = this.sharedMethods.GetLocation(iedNso, CPFileType.ExportFile);                
                flag = this.appConfigFacade.IsHWConfigRetainSupported(location);
            }
            catch (Exception ex)
            {                
               DRAVEVIO.PCM.CP.Core.Classes.Log.Write(ex, SeverityLevel.DebugInfo, this.iedCaption);
                throw ex;
            }
            finally
            {
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }
            }
            
            return flag;
        }      

        /// <summary>
        /// Compatibility is decided only by variant names: the old module's type-descriptor variant
        /// is compared with the new type's. Example: "ab12" against "AB12" gives true, and "ab12"
        /// against "ab13" gives false. A null old variant name throws, and the error is logged and
        /// rethrown.
        /// </summary>
        public bool IsHardwareCompatible(IPCMNavigatorStructureObject iedNso, IHardwareModule oldHardwareModule, ISlotConfigurationDescriptor newSlotInfo, IHardwareModuleType newHardwareModuleType)
        {
            bool flag = false;

            try
            {
                if (!(Thread.CurrentThread.CurrentCulture.Name == string.Empty))
                {
                    this.ResetCulture();
                }

                this.cultureName = this.langSupport.GetCurrentCulture(iedNso);
                this.iedCaption = iedNso.Caption;

                // Case-insensitive invariant comparison keeps the result independent of the
                // current thread culture.
                if (oldHardwareModule.GetTypeDescriptor().VariantName.Equals(newHardwareModuleType.VariantName, StringComparison.InvariantCultureIgnoreCase))
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
            }
            catch (Exception ex)
            {                
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write(ex, SeverityLevel.DebugInfo, this.iedCaption);
                throw ex;
            }
            finally
            {
                // Restores the saved culture whether the comparison succeeded or threw.
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }
            }
           
            return flag;
        }
    }
}
