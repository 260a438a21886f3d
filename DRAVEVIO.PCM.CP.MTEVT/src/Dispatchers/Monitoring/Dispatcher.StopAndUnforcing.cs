/*
 * Stops, replaces and tears down signal monitoring and forcing for one device, as one part of the
 * partial Dispatcher class. SetValuesToBeMonitored halts the running timer and installs a new
 * module array, and BeginForcingTransaction checks test mode and sets _isForcingSession.
 * UnforceAll and UnForceSignalValue write a force flag of "0" per signal inside a VardataDB
 * transaction. StopSignalMonitoringHandling stops the timer, unforces every forcible signal of
 * _ModuleList when IED commands are supported, a forcing session is open and the device is in test
 * mode, and then releases the test-mode and monitoring client keys. Each database session is
 * either opened by _commonDebugFacade and ended here, or borrowed from _dataObject's connection
 * and left open; IsIEDCommandSupported and _isEndSessionNeeded decide which. Every public method
 * here resets the thread culture on entry when its name is non-empty and restores _setCulture in
 * finally.
 */
using System;
using System.Linq;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.CPDataAccess;
using DRAVEVIO.PCM.CP.TypeData;
using System.Data;
using System.Windows.Forms;
using System.Timers;
using System.Threading;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;

namespace DRAVEVIO.PCM.CP.MTEVT.Dispatchers.Monitoring
{
    public partial class Dispatcher : IPCMSignalMonitoringDispatcher_v20, IPCMSignalMonitoringDispatcher_v15, IPCMSignalMonitoringDispatcher
    {
        #region IPCMSignalMonitoringDispatcher Members

        /// <summary>
        /// This method sets the values to be monitored and starts the monitoring timer.
        /// </summary>
        public bool SetValuesToBeMonitored(Module[] valuesToBeMonitored)
        {
            bool retVal = false;
            try
            {
                // Defaults to ending the debug session; it is cleared below when IED commands are
                // supported, because the session may then be borrowed from _dataObject, as in
                // StopSignalMonitoringHandling.
                _isEndSessionNeeded = true;
                // The culture is reset only when the thread's culture name is non-empty, and it is
                // put back from _setCulture in the finally block on every exit path, including the
                // early returns.
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                // The caption comes from the _nso field, which BeginForcingTransaction assigns. If
                // _nso is still null here, the exception is caught below and false is returned.
                _iedCaption = _nso.Caption;
                // If the monitoring is running then stop the monitoring and end the debug session
                if (_timerForMT.Enabled)
                {
                    // A running timer is stopped before the list is replaced, so no tick runs
                    // against the old array while the new one is set. The debug session is ended
                    // here only when IED commands are unsupported.
                    _timerForMT.Enabled = false;
                    _timerForMT.Stop();
                    if(_dataObject.IsIEDCommandSupported)
                    {
                        _isEndSessionNeeded = false;
                    }
                    if(_isEndSessionNeeded)
                    {
                        _commonDebugFacade.EndDebugSession();
                    }                    
                    _timerStart = false;

                }
                //Incase of empty SSM, dont do any thing
                if (valuesToBeMonitored != null && valuesToBeMonitored.Length <= 0)
                {
                    retVal = true;
                    return retVal;
                }
                // Logging the exceptions based on conditions
                if (valuesToBeMonitored == null)
                {
                    // A null array clears the stored list, warns the user and returns false. The
                    // timer stays stopped if it was running.
                    _valuesToBeMonitored = null;
                    Log.Write("Value to be Monitored Array is Null", SeverityLevel.Warning,_iedCaption);
                    new PCMToolMessage(_langSupport.GetMessages("100159",_cultureName), Category.Warning,"",_iedCaption);
                    return retVal;
                }
                if (valuesToBeMonitored.Length > 0)
                {
                    // Only the first module's name is compared with the localized default-module
                    // name, so [Default, A] is rejected as a whole while [A, Default] is accepted
                    // and monitored.
                    if (valuesToBeMonitored[0].Name != _langSupport.GetMessages("900790", _cultureName))
                    {
                        _valuesToBeMonitored = null;//To remove default signals
                        _valuesToBeMonitored = valuesToBeMonitored; // Checking for the default SSM
                            // Re-enabling the timer restarts monitoring with the new list, and
                            // _timerStart goes back to false for the next tick.
                            _timerForMT.Enabled = true;
                            _timerStart = false;
                        retVal = true;

                    }
                    else
                    {
                        // A default module still returns true, but _valuesToBeMonitored keeps its
                        // previous value and the timer is not re-enabled.
                        retVal = true;
                        Log.Write("Default Module can't be Monitored", SeverityLevel.Warning);
                        new PCMToolMessage(_langSupport.GetMessages("100160", _cultureName), Category.Warning,"",_iedCaption);
                    }
                }
                else
                {
                    new PCMToolMessage(_langSupport.GetMessages("100161", _cultureName), Category.Warning,"",_iedCaption);
                    if (!_isFirstInitialisation)
                    {
                        retVal = true;
                    }
                    _isFirstInitialisation = false;
                }
            }
            catch (Exception e)
            {
                // Exceptions are not rethrown; the caller receives retVal as it stood, which is
                // false unless an assignment above had already run.
                Log.Write(e + "in SetValuesToBeMonitored method",SeverityLevel.Error);
                new PCMToolMessage(e.Message, Category.Information,"",_iedCaption);
            }
            finally
            {
                if (_setCulture != null)
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
            return retVal;
        }
                

        /// <summary>
        /// This method stops the monitring the intialised values to be monitored.
        /// </summary>
        public bool StopSignalMonitoringHandling(IPCMNavigatorStructureObject nso)
        {
            bool retVal = false;
            string objectOID = string.Empty;
            string forceAttributeOID = string.Empty;
            string attributeOID = string.Empty;
            bool isSuccessfull = false;
            bool isStarted = false;

            try
            {
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                // The caption is taken from the nso argument here, not from the _nso field, and it
                // is used in every message below.
                _iedCaption = nso.Caption;
                _isEndSessionNeeded = true;
                // The culture name is looked up from nso only once; later calls reuse the cached
                // _cultureName.
                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                }
                // The timer is stopped first, so no monitoring tick runs while the forcing and
                // monitoring entries are being removed.
                if (_timerForMT.Enabled)
                {
                    _timerForMT.Enabled = false;
                    _timerForMT.Stop();  
                }
                _dataObject.IsDefaultPage = false;
                if (_dataObject.IsIEDCommandSupported)
                {
                    // This is true when the device object has an empty IEDInteractionTimeStamp and
                    // no VardataDB connection is open. It is passed to IsDeviceInTestMode so the
                    // test-mode check can open its own session in that case.
                    bool isFacadeBeginSessionNeeded = false;
                    if (nso.Dso.HasProperty("IEDInteractionTimeStamp") && nso.Dso.GetPropertyValue("IEDInteractionTimeStamp").ToString() == string.Empty && _dataObject.VardataDBConnectionODBC == null)
                    {
                        isFacadeBeginSessionNeeded = true;
                    }

                    // Unforcing runs only when BeginForcingTransaction has set _isForcingSession,
                    // the device reports test mode and _ModuleList has at least one module.
                    if (_isForcingSession && IsDeviceInTestMode("TestMode",isFacadeBeginSessionNeeded) && _ModuleList != null && _ModuleList.Length > 0)
                    {
                        if (_dataObject.IsIEDCommandSupported)
                        {
                            // The session is kept open by default, because with IED command
                            // support it normally belongs to _dataObject. It is ended only when
                            // the facade opens one itself on the next line.
                            _isEndSessionNeeded = false;
                            if (nso.Dso.HasProperty("IEDInteractionTimeStamp") && nso.Dso.GetPropertyValue("IEDInteractionTimeStamp").ToString() == string.Empty && _dataObject.VardataDBConnectionODBC == null)
                            {
                                _isEndSessionNeeded = true;
                                // With an empty interaction timestamp and no open connection, the
                                // facade opens its own VardataDB session, and _isEndSessionNeeded
                                // makes sure it is closed after the updates.
                                isStarted = ((CPDADebugFacade)_commonDebugFacade).BeginSessionForVardataDB(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                                ((CPDADebugFacade)_commonDebugFacade).BeginTransactionForVardataDB();
                            }
                            else
                            {
                                // An existing ODBC connection of _dataObject is lent to the
                                // facade, so only a transaction is begun and the session stays
                                // open afterwards.
                                if (_dataObject.VardataDBConnectionODBC != null)
                                {
                                    ((CPDADebugFacade)_commonDebugFacade).VardataDBConnection = _dataObject.VardataDBConnectionODBC;
                                    ((CPDADebugFacade)_commonDebugFacade).BeginTransactionForVardataDB();
                                    isStarted = true;
                                }
                                else
                                {
                                    // _dataObject opens the session and the facade then borrows
                                    // its new connection. The session is therefore left open for
                                    // _dataObject to manage.
                                    isStarted = _dataObject.BeginSessionForVardataDB(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported, false);
                                    ((CPDADebugFacade)_commonDebugFacade).VardataDBConnection = _dataObject.VardataDBConnectionODBC;
                                    ((CPDADebugFacade)_commonDebugFacade).BeginTransactionForVardataDB();
                                }
                            }
                        }
                        else
                        {
                            isStarted = ((CPDADebugFacade)_commonDebugFacade).BeginSessionForVardataDB(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                            ((CPDADebugFacade)_commonDebugFacade).BeginTransactionForVardataDB();
                        }
                        if (isStarted)
                        {
                            // Every signal that can be forced has its force flag set to "0",
                            // whether or not it was forced, and is marked unforced locally once
                            // all updates are committed.
                            bool allUpdated = true;
                            // Signals are collected first and marked unforced only after commit,
                            // so a rolled-back batch leaves every IsForced flag unchanged.
                            System.Collections.Generic.List<Signal> unforcedSignals = new System.Collections.Generic.List<Signal>();
                            foreach (Module module in _ModuleList)
                            {
                                foreach (Channel channel in module.Channels)
                                {
                                    foreach (Signal signal in channel.Signals)
                                    {
                                        if (signal.IsForcingPossible)
                                        {

                                            objectOID = string.Empty;
                                            forceAttributeOID = string.Empty;
                                            attributeOID = string.Empty;
                                            GetForceAttributeOIDAndAttributeOID(signal, ref objectOID, ref forceAttributeOID, ref attributeOID);
                                            isSuccessfull = ((CPDADebugFacade)_commonDebugFacade).UpdateCommandsInIEDCommandTable(objectOID, forceAttributeOID, "0");
                                            // The final check also needs isSuccessfull, which
                                            // holds only the last update's result. When no signal
                                            // is forcible it stays false, so the empty transaction
                                            // is rolled back and no message is shown.
                                            allUpdated = allUpdated && isSuccessfull;
                                            unforcedSignals.Add(signal);
                                        }
                                    }
                                }
                            }
                            // The updates are committed only when every one succeeded; otherwise
                            // they are rolled back.
                            if (isSuccessfull && allUpdated)
                            {
                                ((CPDADebugFacade)_commonDebugFacade).CommitTransactionForVardataDB();
                                // Example: three forcible signals, all updated → commit, then all
                                // three are marked unforced. If the second update fails,
                                // allUpdated is false and none are touched.
                                foreach (Signal unforced in unforcedSignals)
                                {
                                    unforced.IsForced = false;
                                }
                                Log.Write("Forcing Session ended", SeverityLevel.Warning, _iedCaption);
                                new PCMToolMessage(_langSupport.GetMessages("900841", _cultureName), Category.Information, _iedCaption, "");
                            }
                            else
                            {
                                ((CPDADebugFacade)_commonDebugFacade).RollBackTransactionForVardataDB();
                            }
                            // Only a session the facade opened itself at the top of this branch is
                            // ended here; a borrowed connection stays open.
                            if (_isEndSessionNeeded)
                            {
                                ((CPDADebugFacade)_commonDebugFacade).EndSessionForVardataDB();
                            }
                        }
                        // A non-zero test-mode client key is released in a separate debug-session
                        // transaction. This only happens inside the forcing branch, so the key
                        // survives when the device is no longer in test mode.
                        if (_newClientKeyForTestMode != 0)
                        {
                            // The session is set up the same three ways as above, but on the debug
                            // Connection instead of the VardataDB ODBC connection.
                            _isEndSessionNeeded = true;
                            isStarted = false;
                            if (_dataObject.IsIEDCommandSupported)
                            {
                                _isEndSessionNeeded = false;
                                if (nso.Dso.HasProperty("IEDInteractionTimeStamp") && nso.Dso.GetPropertyValue("IEDInteractionTimeStamp").ToString() == string.Empty && _dataObject.Connection == null)
                                {
                                    _isEndSessionNeeded = true;
                                    isStarted = _commonDebugFacade.BeginDebugSession(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                                    _commonDebugFacade.BeginDebugTransaction();
                                }
                                else
                                {
                                    if (_dataObject.Connection != null)
                                    {
                                        ((CPDADebugFacade)_commonDebugFacade).Connection = _dataObject.Connection;
                                        _commonDebugFacade.BeginDebugTransaction();
                                        isStarted = true;
                                    }
                                    else
                                    {
                                        isStarted = _dataObject.BeginDebugSession(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                                        ((CPDADebugFacade)_commonDebugFacade).Connection = _dataObject.Connection;
                                        _commonDebugFacade.BeginDebugTransaction();                                        
                                    }
                                }
                            }
                            else
                            {
                                isStarted = _commonDebugFacade.BeginDebugSession(_dataObject.DSNMemdbVersion, _ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                                _commonDebugFacade.BeginDebugTransaction();
                            }
                            if (isStarted)
                            {
                                ((CPDADebugFacade)_commonDebugFacade).StopForcing(_newClientKeyForTestMode);
                                _commonDebugFacade.CommitDebugTransaction();
                                if (_isEndSessionNeeded)
                                {
                                    _commonDebugFacade.EndDebugSession();
                                }
                                // The key is reset once the transaction is committed; the result
                                // of StopForcing is not checked.
                                _newClientKeyForTestMode = 0;
                            }
                            else
                            {
                                // When no session could be started, the key stays non-zero, so a
                                // later call tries to release it again.
                                Log.Write("Unable to delete Testmode values from debug table", SeverityLevel.Error);
                            }
                        }
                    }
                }
                // The monitoring client key is released whether or not the forcing branch ran, and
                // whether or not IED commands are supported.
                if (_newClientKey != 0)
                {
                    _isEndSessionNeeded = true;
                    isStarted = false;
                    if (_dataObject.IsIEDCommandSupported)
                    {
                        _isEndSessionNeeded = false;
                        if (nso.Dso.HasProperty("IEDInteractionTimeStamp") && nso.Dso.GetPropertyValue("IEDInteractionTimeStamp").ToString() == string.Empty && _dataObject.Connection == null)
                        {
                            _isEndSessionNeeded = true;
                            isStarted = _commonDebugFacade.BeginDebugSession(_dataObject.DSNMemdbVersion, _ipAddress,_dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                            _commonDebugFacade.BeginDebugTransaction();
                        }
                        else
                        {
                            if (_dataObject.Connection != null)
                            {
                                ((CPDADebugFacade)_commonDebugFacade).Connection = _dataObject.Connection;
                                _commonDebugFacade.BeginDebugTransaction();
                                isStarted = true;
                            }
                            else
                            {
                                isStarted = _dataObject.BeginDebugSession(_dataObject.DSNMemdbVersion, _ipAddress,_dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                                ((CPDADebugFacade)_commonDebugFacade).Connection = _dataObject.Connection;
                                _commonDebugFacade.BeginDebugTransaction();                                
                            }
                        }
                    }
                    else
                    {
                        // Without IED command support the facade always opens its own debug
                        // session, and it is ended after the commit because _isEndSessionNeeded
                        // stays true.
                        isStarted = _commonDebugFacade.BeginDebugSession(_dataObject.DSNMemdbVersion, _ipAddress,_dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                        _commonDebugFacade.BeginDebugTransaction();
                    }
                    if (isStarted)
                    {
                        // The result of StopMonitoring is returned, and the key is kept when it
                        // fails.
                        retVal = _commonDebugFacade.StopMonitoring(_newClientKey);
                        _commonDebugFacade.CommitDebugTransaction();
                        if (!_isEndSessionNeeded)
                        {
                            // The interaction timestamp is updated only when the session was
                            // borrowed, that is, when it is not ended here.
                            _sharedMethods.UpdateIEDInteractionTimeStamp(nso, _dataObject.IsIEDCommandSupported, _dataObject.DefaultUid, "900883");
                        }
                        if (_isEndSessionNeeded)
                        {
                            _commonDebugFacade.EndDebugSession();
                        }
                        if (retVal)
                        {
                            _newClientKey = 0;
                        }
                        // The display units and the timer are disposed whenever a session was
                        // started, even when StopMonitoring returned false and the key is kept for
                        // a retry.
                        _displayUnits.Dispose();
                        _timerForMT.Dispose();
                        
                    }
                    else
                    {
                        // When no session is started, nothing is disposed and false is returned.
                        Log.Write("Unable to delete signals from debug table", SeverityLevel.Error);
                    }
                }
            }
            catch (HandshakeFailureException e)
            {
                // A handshake failure is logged and shown but not rethrown. With IED command
                // support all sessions of _dataObject are ended and session management is cleared,
                // and both facade sessions are then ended in every case.
                Log.Write(e.Message, SeverityLevel.Info, nso.Caption);
                new PCMToolMessage(e.Message, Category.Exception);
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                _commonDebugFacade.EndDebugSession();
                ((CPDADebugFacade)_commonDebugFacade).EndSessionForVardataDB();

            }
            catch (Exception ex)
            {
                // Any other failure is also swallowed, after the same session cleanup as the
                // handshake case.
                Log.Write("Monitoring cann't be stopped. Error:" + ex.Message, SeverityLevel.Error);
                new PCMToolMessage(_langSupport.GetMessages("100088", _cultureName) + " " + ex.Message, Category.Exception,"",_iedCaption);
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                _commonDebugFacade.EndDebugSession();
                ((CPDADebugFacade)_commonDebugFacade).EndSessionForVardataDB();
            }
            finally
            {
                if (_setCulture != null)
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
            // True only when StopMonitoring returned true. If a later step such as the commit
            // throws, true is still returned because retVal is not reset.
            return retVal;
        }
        /// <summary>
        /// This method is called to unforce all the signals which are forced for the IED
        /// in the current session.
        /// </summary>
        public bool UnforceAll(ref Module[] fullSpectrum)
        {
            // The result is that of the last forcible signal processed; it is false for an empty
            // array or when no signal is forcible.
            bool retVal = false;
            try
            {
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                // A null array throws when the loop starts. The method has no catch, so that
                // exception and any exception rethrown by UnForceSignalValue reach the caller
                // after the culture is restored.
                foreach (Module module in fullSpectrum)
                {
                    foreach (Channel channel in module.Channels)
                    {
                        foreach (Signal signal in channel.Signals)
                        {
                            if (signal.IsForcingPossible)
                            {
                                // A foreach iteration variable cannot be passed by ref, so a local
                                // copy is handed over; fullSpectrum itself is never reassigned.
                                Signal sig = signal;
                                // Each signal gets its own transaction, and earlier results are
                                // overwritten. Example: signals A (forced) and B (not forced) → A
                                // is committed, B's call returns false, so the method returns
                                // false.
                                retVal = UnForceSignalValue(ref sig);
                            }
                        }

                            
                    }

                }
            }
            finally
            {
                if (_setCulture != null)
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
           return retVal;
        }
        /// <summary>
        /// Each normal signal is having two attributes one is normal attribute and other one is force attribute.
        /// Unforcing is done by setting the flag to 0 in VardataDB for the force attribute.
        /// </summary>
        public bool UnForceSignalValue(ref Signal signal)
        {
            // When the device is not in test mode this method does nothing and returns true.
            bool retVal = false;
            bool isTestMode = false;
            string objectOID = string.Empty;
            string forceAttributeOID = string.Empty;
            string attributeOID = string.Empty;
            bool isSuccessful = false;
            bool isStarted = false;

            try
            {

                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                // The false argument is passed to the test-mode check, unlike
                // StopSignalMonitoringHandling, which passes its computed
                // isFacadeBeginSessionNeeded.
                isTestMode = IsDeviceInTestMode("TestMode",false);
                // True means the facade's own VardataDB session is ended in finally. With IED
                // command support finally forces it back to false.
                _isEndSessionNeeded = true;
                if (isTestMode)
                {
                    if (_dataObject.IsIEDCommandSupported)
                    {
                        _isEndSessionNeeded = false;
                        // With IED command support, an open ODBC connection of _dataObject is
                        // reused; otherwise _dataObject opens one and the facade borrows it.
                        if (_dataObject.VardataDBConnectionODBC != null)
                        {
                            ((CPDADebugFacade)_commonDebugFacade).VardataDBConnection = _dataObject.VardataDBConnectionODBC;
                            ((CPDADebugFacade)_commonDebugFacade).BeginTransactionForVardataDB();
                            isStarted = true;
                        }
                        else
                        {
                            isStarted = _dataObject.BeginSessionForVardataDB(_dataObject.DSNMemdbVersion, _ipAddress,_dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported, false);
                            ((CPDADebugFacade)_commonDebugFacade).VardataDBConnection = _dataObject.VardataDBConnectionODBC;
                            ((CPDADebugFacade)_commonDebugFacade).BeginTransactionForVardataDB();
                        }
                    }
                    else
                    {
                        // Without IED command support the facade opens its own session, which
                        // finally ends after the commit or rollback.
                        isStarted = ((CPDADebugFacade)_commonDebugFacade).BeginSessionForVardataDB(_dataObject.DSNMemdbVersion, _ipAddress,_dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                        ((CPDADebugFacade)_commonDebugFacade).BeginTransactionForVardataDB();
                    }
                    if (isStarted)
                    {
                        // Only a signal currently marked as forced is written; otherwise
                        // isSuccessful stays false, the transaction is rolled back and the method
                        // returns false.
                        if (signal.IsForcingPossible && signal.IsForced)
                        {
                            objectOID = string.Empty;
                            forceAttributeOID = string.Empty;
                            attributeOID = string.Empty;
                            GetForceAttributeOIDAndAttributeOID(signal, ref objectOID, ref forceAttributeOID, ref attributeOID);
                            // Writing "0" to the force attribute's entry in the IED command table
                            // removes the forcing for this one signal.
                            isSuccessful = ((CPDADebugFacade)_commonDebugFacade).UpdateCommandsInIEDCommandTable(objectOID, forceAttributeOID, "0");
                        }
                        if (isSuccessful)
                        {
                            ((CPDADebugFacade)_commonDebugFacade).CommitTransactionForVardataDB();
                            // The flag is cleared on the caller's signal only after the commit, so
                            // a rollback leaves it marked as forced.
                            signal.IsForced = false;
                            retVal = true;
                            Log.Write("Signal Values are unforced successfully", SeverityLevel.Info,_iedCaption);
                            new PCMToolMessage(_langSupport.GetMessages("900840", _cultureName), Category.Information,_iedCaption, "");
                        }
                        else
                        {
                            ((CPDADebugFacade)_commonDebugFacade).RollBackTransactionForVardataDB();
                        }
                    }
                    else
                    {
                        // A session that cannot be started shows a connection warning and returns
                        // false, with no rollback.
                        Log.Write("IED Cannot be Connected, ODBC Error", SeverityLevel.Warning,_iedCaption);
                        new PCMToolMessage(_langSupport.GetMessages("100051", _cultureName), Category.Warning,"",_iedCaption);
                        retVal = false;
                    }
                }
                else
                {
                    retVal = true;
                }
                return retVal;
            }
            catch (HandshakeFailureException e)
            {
                ((CPDADebugFacade)_commonDebugFacade).RollBackTransactionForVardataDB();
                // The rollback runs first, then the failure is logged and shown. For IED command
                // support, all of _dataObject's sessions are ended and session management is
                // cleared for the _nso field before rethrowing.
                Log.Write(e.Message, SeverityLevel.Info, _iedCaption);
                new PCMToolMessage(e.Message, Category.Exception);
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(_nso);
                }
                // The exception is rethrown, so UnforceAll stops at the first failing signal.
                throw;
            }
            catch (Exception)
            {
                ((CPDADebugFacade)_commonDebugFacade).RollBackTransactionForVardataDB();
                // Other exceptions get the same rollback and cleanup as the handshake case, but
                // without a message, and are rethrown.
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(_nso);
                }
                throw;
            }
            finally
            {
                // With IED command support the session is never ended here, because it belongs to
                // _dataObject.
                if (_dataObject.IsIEDCommandSupported)
                {
                    _isEndSessionNeeded = false;
                }
                // Without IED command support the facade's VardataDB session is ended on every
                // exit, including the path where the device was not in test mode.
                if (_isEndSessionNeeded)
                {
                    ((CPDADebugFacade)_commonDebugFacade).EndSessionForVardataDB();
                }
                if (_setCulture != null)
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
        }
       
        /// <summary>
        /// This method is used to begin the transaction to perform the forcing of the signal 
        /// </summary>
        public bool BeginForcingTransaction(IPCMNavigatorStructureObject nso)
        {
            // The variables set from here on, including ipAddress, the dataset and the path,
            // have no effect on the result; only the test-mode check matters.
            string ipAddress = string.Empty;
            string forceAttributeOID = string.Empty;
            string lastSetValue = string.Empty;
            bool isSuccessfull = false;
            string path = string.Empty;
            DataSet ds = new DataSet();

            try
            {
                // Stores nso in _nso, which SetValuesToBeMonitored reads for its caption and
                // UnForceSignalValue uses for session cleanup.
                _nso = nso;
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                // The culture name is looked up once and cached for the messages of every method
                // in this class.
                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                }
                // If the IP property value is null, ToString throws, and the general catch below
                // ends the sessions and rethrows.
                ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                // Messages below use _iedCaption as last set by SetValuesToBeMonitored or
                // StopSignalMonitoringHandling, because this method does not set it.
                isSuccessfull = IsDeviceInTestMode("TestMode",false);
                if (isSuccessfull)
                {
                    // StopSignalMonitoringHandling checks this flag before unforcing every signal
                    // in _ModuleList.
                    _isForcingSession = true;
                    Log.Write("Forcing Session Started", SeverityLevel.Info,_iedCaption);
                    new PCMToolMessage(_langSupport.GetMessages("900837", _cultureName), Category.Information, _iedCaption, "");
                 
                   
                }
                else
                {
                    Log.Write("Forcing is not possible since IED is not in TestMode", SeverityLevel.Info, _iedCaption);
                    new PCMToolMessage(_langSupport.GetMessages("900838", _cultureName), Category.Information, _iedCaption, "");
                    // Clearing the flag means a later StopSignalMonitoringHandling skips unforcing
                    // and also skips releasing the test-mode client key.
                    _isForcingSession = false;
                }
            }
            catch (HandshakeFailureException e)
            {
                // After cleanup the handshake failure is rethrown, so the caller receives the
                // exception instead of false.
                isSuccessfull = false;
                Log.Write(e.Message, SeverityLevel.Info, nso.Caption);
                new PCMToolMessage(e.Message, Category.Exception);
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            catch (Exception)
            {
                // Other exceptions trigger the same session cleanup and are rethrown without a
                // message.
                isSuccessfull = false;
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            finally
            {
                if (_setCulture != null)
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
            // True only when the device reported test mode and a forcing session was started.
            return isSuccessfull;
        }


        #endregion
    }
}
