/*
 * Connects the monitoring tool of the navigator to an IED, builds the pages it shows, and
 * refreshes signal values on request. InitSignalMonitoringHandling must run first: it stores the
 * navigator object, the data helper, the IED description file and the display units that the later
 * calls read. GetPagesAndDefaultConfiguration opens a connection, checks the IED interfaces,
 * version and configuration, and returns either real pages or a default page. GetSignalValues
 * repeats the connection and version check before reading current values into the supplied
 * modules. Every public call calls ResetCulture when the thread has a named culture, and in its
 * finally block restores _setCulture once that is assigned. Most failures become log entries, tool
 * messages and the OnCriticalErrorReport, OnDeviceOffline and OnDeviceOnline events;
 * GetSignalValues rethrows key and version mismatches, and the overload without a naming style
 * always throws.
 */
namespace DRAVEVIO.PCM.CP.MTEVT.Dispatchers.Monitoring
{
    #region using

    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Forms;
    using DRAVEVIO.PCM.CP.CommonResources;
    using DRAVEVIO.PCM.CP.Core.Classes;
    using DRAVEVIO.PCM.CP.Core.Helper;
    using DRAVEVIO.PCM.CP.Core.Interfaces;
    using DRAVEVIO.PCM.CP.Core.Loader;
    using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
    using DRAVEVIO.PCM.CP.Utilities.Helper;
    using DRAVEVIO.PCM.PCMInterfaces;
    using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
    using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;
    using DRAVEVIO.PCM.Utility.Exceptions;
    using DRAVEVIO.PCM.Utility.Logging;
    #endregion
    /// <summary>
    /// The class is responsible for dispatching monitoring values to Cockpit
    /// </summary>
    public partial class Dispatcher : IPCMSignalMonitoringDispatcher_v20
    {
        #region Private Variables

        /// <summary>
        /// This member variable is used to store the hardware module string
        /// </summary>
        private const string _hardwareString = "Hardware Module";
        /// <summary>
        /// This member variable is used to store the functional module string
        /// </summary>
        private const string _functionString = "Functional Module";
        /// <summary>
        /// Represents the interval to indicate the task to run again.
        /// </summary>
        private const int _timerInterval = 5000;
        /// <summary>
        /// The ied desc file
        /// </summary>
        private string _iedDescFile = string.Empty;

        /// <summary>
        /// The values to be monitored
        /// </summary>
        private Module[] _valuesToBeMonitored = null;

        /// <summary>
        /// Monitorings the data access facade
        /// </summary>
        private ICPMTFacade _monitoringFacade = null;

        /// <summary>
        /// The common debug facade
        /// </summary>
        private ICPDebugFacade _commonDebugFacade = null;

        /// <summary>
        /// The current reference channel
        /// </summary>
        private Channel _currentReferenceChannel = null;

        /// <summary>
        /// The current value mode
        /// </summary>
        private ValueMode _currentValueMode;


        /// <summary>
        /// Set cultire
        /// </summary>
        private CultureInfo _setCulture;


        /// <summary>
        /// The language support
        /// </summary>
        private NativeLangSupport _langSupport = new NativeLangSupport();

        /// <summary>
        /// The NSO object 
        /// </summary>
        private IPCMNavigatorStructureObject _nso = null;

        /// <summary>
        /// The shared methods
        /// </summary>
        private CommonHelper _sharedMethods = new CommonHelper();

        /// <summary>
        /// The culture name
        /// </summary>
        private string _cultureName = string.Empty;

        /// <summary>
        /// The is first initialisation
        /// </summary>
        private bool _isFirstInitialisation = true;

        /// <summary>
        /// The IP address
        /// </summary>
        private string _ipAddress = string.Empty;

        /// <summary>
        /// The is new client key required
        /// </summary>
        private bool _isNewClientKeyRequired = true;

        /// <summary>
        /// Function naming style
        /// </summary>
        private FunctionNamingStyle _style;

        /// <summary>
        /// The new client key
        /// </summary>
        private int _newClientKey;

        /// <summary>
        /// The display units
        /// </summary>
        private DataSet _displayUnits = new DataSet();

        /// <summary>
        /// The timer start
        /// </summary>
        private bool _timerStart = false;

        /// <summary>
        /// The timer for the monitoring tool
        /// </summary>
        private System.Windows.Forms.Timer _timerForMT = null;

        /// <summary>
        /// The IED caption
        /// </summary>
        private string _iedCaption = string.Empty;

        /// <summary>
        /// Is IED Validation
        /// </summary>
        private bool _isIEDValidation = true;

        /// <summary>
        /// The technical key
        /// </summary>
        private string _techKey = string.Empty;
        /// <summary>
        /// If true session is being forcedfully held by the software
        /// </summary>
        private bool _isForcingSession = false;

        /// <summary>
        /// The pcmdata object
        /// </summary>
        protected DataHelper _dataObject = null;


        /// <summary>
        /// The fb a nd hw list
        /// </summary>
        private System.Collections.Hashtable _FBAndHWList = new System.Collections.Hashtable();

        /// <summary>
        /// Earlier it was refered as NewClientKeyRequiredForTestMode
        /// </summary>
        private bool _isNewClientKeyRequiredForTestMode = true;

        /// <summary>
        /// The list of modules
        /// </summary>
        private Module[] _ModuleList = null;

        /// <summary>
        /// new Client Key For Test Mode 
        /// </summary>
        private int _newClientKeyForTestMode;

        /// <summary>
        /// Indicates whether End session is needed or not
        /// </summary>
        private bool _isEndSessionNeeded = true;
        #endregion

        #region Constructors

        /// <summary>
        /// The constructor
        /// </summary>
        public Dispatcher()
        {
            #region TimerForMT
            // The Windows Forms timer is owned by a component container and starts with the
            // default 5000 ms period. It is not started here. SetRefreshingRate later replaces the
            // period with a value inside the IED's rate boundaries, and each tick calls
            // TimerTickForMT on the thread that owns the timer.
            IContainer container = new System.ComponentModel.Container();
            this._timerForMT = new System.Windows.Forms.Timer(container);
            this._timerForMT.Interval = _timerInterval;
            // Hook up the Elapsed event for the timer. 
            this._timerForMT.Tick += new EventHandler(this.TimerTickForMT);
            #endregion
            // The configuration entry for SubSystemFacade supplies at least five strings, which
            // are passed in order to choose the facade factory. The constructor has no try block,
            // so a failed lookup or factory selection escapes to whoever creates the dispatcher.
            string[] componentInfo = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            ICPSubsystemFacadeFactory selectedFactory = new SubSystemFacade().SelectSubSystemFacadeFactory(componentInfo[0], componentInfo[1], componentInfo[2], componentInfo[3], componentInfo[4]);
            this._commonDebugFacade = selectedFactory.GetDebugFacade();
            // Both facades come from the same factory instance. _monitoringFacade supplies the
            // connection, the sessions and the rate boundary values that every later call relies
            // on.
            this._monitoringFacade = selectedFactory.GetMTFacade();
        }
        #endregion

        #region IPCMSignalMonitoringDispatcher Interface
        /// <summary>
        /// This event is generated when a critical error in the PCMSignalMonitoringDispatcher
        /// has been detected. The monitoring of IED value will not work correctly after this
        /// event.
        /// </summary>
        public event CriticalErrorReportHandler OnCriticalErrorReport;

        /// <summary>
        /// This event is generated when the monitoring signal dispatcher detects
        /// that a previously online device is in offline status. This could happen
        /// when the dispatcher periodically tests the status of the device.
        /// </summary>
        public event DeviceOfflineHandler OnDeviceOffline;

        /// <summary>
        /// Event will be generated when the dispatcher detects that the 
        /// IED is again online
        /// </summary>
        public event DeviceOnlineHandler OnDeviceOnline;

        /// <summary>
        /// Event will be generated when the dispatcher detects that the 
        /// new values are available for display.
        /// </summary>
        public event NewValuesAvailableHandler OnNewValuesAvailable;


        #region IPCMSignalMonitoringDispatcher_v15 Members

        /// <summary>
        /// Initialises the signal monitoring handling.
        /// </summary>
        /// <param name="nso">Nso.</param>
        /// <returns>Returns the operation status.</returns>
        public bool InitSignalMonitoringHandling(IPCMNavigatorStructureObject nso)
        {
            // Returns false unless every step below completes. On failure the caller learns of it
            // from the return value and, when it has subscribed, from OnCriticalErrorReport.
            bool status = false;
            try
            {
                // Each public method starts with this check and ends by restoring _setCulture in
                // finally. The thread therefore leaves every exit path with _setCulture, once it
                // has been assigned.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                // The navigator object is kept because GetSignalValues, ChangeReferenceChannel and
                // ChangeValueMode use it without receiving one as a parameter.
                this._nso = nso;

                // The culture name is looked up only while it is still empty. The first navigator
                // object that supplies one therefore fixes the language of all later messages from
                // this dispatcher.
                if (string.IsNullOrEmpty(this._cultureName))
                {
                    this._cultureName = this._langSupport.GetCurrentCulture(nso);
                }

                //Initialising the motitoring.
                _dataObject = _sharedMethods.InitializeDataHelper(nso);
                // The IED description file located here is the source that
                // GetRefreshingRateBoundaries and SetRefreshingRate query for the
                // MT//RateBoundaries values.
                this._iedDescFile = this._sharedMethods.GetLocation(nso, CPFileType.IED);

                // The caption tags every log entry and tool message that later calls write for
                // this IED.
                this._iedCaption = nso.Caption;

                // Get the current display units. The unit is used to perform some operation in handling event.
                this._displayUnits = _dataObject.DisplayUnits as DataSet;

                // IsDefaultPage is cleared on the data helper, which
                // GetPagesAndDefaultConfiguration then uses without creating its own. That method
                // therefore fails if this initialisation never ran.
                _dataObject.IsDefaultPage = false;

                Log.Write("Monitoring Tool is Initialised Successfully.", SeverityLevel.Information, this._iedCaption);

                // status becomes true only after the success log entry, so an exception anywhere
                // above leaves it false.
                status = true;
            }
            catch (Exception exception)
            {
                // The exception is logged under the caption known so far: the one from this call,
                // or one from an earlier call if the failure happened before the caption was read.
                Log.Write(exception, SeverityLevel.Error, this._iedCaption);
                if (this.OnCriticalErrorReport != null)
                {
                    // Only the message text reaches subscribers. Without a subscriber the error is
                    // only logged and the method returns false.
                    this.OnCriticalErrorReport(new CriticalErrorReportEventArgs(exception.Message));

                }
            }
            finally
            {
                // While _setCulture has not been assigned, the thread culture is left as this call
                // set it.
                if (this._setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this._setCulture;
                }
            }
            return status;
        }
        /// <summary>
        /// Gets the pages and the default configuration.
        /// </summary>
        /// <param name="nso">Nso.</param>
        /// <param name="pages">Pages.</param>
        /// <param name="defaultValueMode">Default value mode.</param>
        /// <param name="monitoringCapability">Monitoring capability.</param>
        /// <param name="isDeviceOnline">If Device is online <c>TRUE</c> else <c>FALSE</c>.</param>
        /// <returns>Returns the operation result.</returns>
        public virtual bool GetPagesAndDefaultConfiguration(
            IPCMNavigatorStructureObject nso,
            ref Page[] pages,
            ref ValueMode defaultValueMode,
            ref int monitoringCapability,
            ref bool isDeviceOnline)
        {
            // This overload, which has no naming style, always throws. Callers must use the
            // overload that takes a FunctionNamingStyle.
            throw new System.Exception("obsolete methid call ");

        }
        #endregion

        #endregion

        #region 20

        /// <summary>
        /// Builds the monitoring pages for the IED of nso through a chain of checks: the IP
        /// property is present, the IP is valid, the connection opens, the IED interfaces and
        /// version check out, and the PCM configuration matches the IED. Only a full pass yields
        /// real pages, HardwareValues mode, capability 1 and a true result. Every other path
        /// returns false with at least a default page. It depends on _dataObject from
        /// InitSignalMonitoringHandling.
        /// </summary>
        public virtual bool GetPagesAndDefaultConfiguration(
            IPCMNavigatorStructureObject nso,
            ref Page[] pages,
            ref ValueMode defaultValueMode,
            ref int monitoringCapability,
            ref bool isDeviceOnline,
            FunctionNamingStyle functionNamingStyle)
        {
            // pages starts as an empty, non-null array. Every Length test below and in finally is
            // therefore valid, even when an exception interrupts the checks.
            pages = new Page[0];
            bool status = false;
            try
            {
                // Reset on every call so that a value left over from a previous call cannot
                // suppress EndSession.
                _isEndSessionNeeded = true;
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                if (string.IsNullOrEmpty(this._cultureName))
                {
                    this._cultureName = this._langSupport.GetCurrentCulture(nso);
                }

                this._iedCaption = nso.Caption;

                _dataObject.IsDefaultPage = false;

                // Without an IP property no connection is attempted. Only a warning message is
                // posted, and the default page is returned with status false.
                if (nso.Dso.HasProperty("IP"))
                {
                    this._ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                    // The SCLTechnicalKey property is read only when IP exists. It is stored in
                    // _techKey.
                    this._techKey = nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString();

                    if (_dataObject.IsvalidIp(this._ipAddress))
                    {
                        // When OpenConenction returns false, the else branch ends any existing
                        // session, posts a warning and raises OnDeviceOffline.
                        if (this.OpenConenction(nso, this._ipAddress))
                        {
                            if (_sharedMethods.CheckIEDInterfaces(nso, _dataObject))
                            {
                                // CheckIEDVersion receives the connection opened above. A plain
                                // false result throws with message key 800584, which the general
                                // catch handles. The typed catches below handle key, version and
                                // offline exceptions raised by any step.
                                if (_sharedMethods.CheckIEDVersion(nso, this._monitoringFacade.Connection, _dataObject,false))
                                {
                                    // PCM Configuration and IED Configuration Database is Checked
                                    IPCMConfigurationDataServer configurationToolData = nso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;

                                    // The configuration data server is fetched from the kernel,
                                    // and its root IED object is passed to
                                    // IsIEDConfigurationChanged. Pages are built only when that
                                    // method reports no change.
                                    if (!this.IsIEDConfigurationChanged(nso, configurationToolData.GetRootIEDObject(nso)))
                                    {
                                        // Pages are created while the session opened by
                                        // OpenConenction is still open. The session is ended only
                                        // afterwards, and only while _isEndSessionNeeded is true.
                                        pages = this.CreateAllPages(nso, functionNamingStyle);
                                        if (_isEndSessionNeeded )
                                        {
                                            this._monitoringFacade.EndSession();
                                            
                                        }
                                        isDeviceOnline = true;
                                        // Hardware values are the starting mode. _currentValueMode
                                        // and the caller's defaultValueMode receive the same
                                        // value, so GetCurrentValueMode agrees with what the
                                        // caller was told.
                                        this._currentValueMode = ValueMode.HardwareValues;
                                        defaultValueMode = this._currentValueMode;
                                        monitoringCapability = 1;
                                        status = true;
                                        // The interaction timestamp is updated only on this
                                        // successful path. The string argument is passed through
                                        // unchanged.
                                        this._sharedMethods.UpdateIEDInteractionTimeStamp(nso, _dataObject.IsIEDCommandSupported, _dataObject.DefaultUid, "900880");
                                    }
                                    else
                                    {
                                        if (pages.Length == 0)
                                        {
                                            pages = this.CreateDefaultPage();
                                        }

                                        // With a configuration mismatch the device is still
                                        // reported online with the default page. The exception
                                        // thrown below reaches the general catch block, which ends
                                        // the session and reports the localized message while
                                        // status stays false.
                                        isDeviceOnline = true;
                                        this._sharedMethods.UpdateIEDInteractionTimeStamp(nso, _dataObject.IsIEDCommandSupported, _dataObject.DefaultUid, "900881");
                                        Log.Write("PCM Configuration and IED Configuration are not matching. Can not start Monitoring.", SeverityLevel.Error);
                                        throw new System.Exception(this._langSupport.GetMessages("900830", this._cultureName));
                                    }
                                }
                                else
                                {
                                    Log.Write("Mismatch in IED product data and IED data module", SeverityLevel.Error);
                                    // Thrown as a plain Exception, so the general catch handles
                                    // it: it ends the session, then raises OnCriticalErrorReport
                                    // or posts an information message.
                                    throw new Exception(this._langSupport.GetMessages("800584", this._cultureName));
                                }
                            }
                            else
                            {
                                // A failed interface check takes the same route through the
                                // general catch as a failed version check, but with message key
                                // 800587.
                                throw new Exception(this._langSupport.GetMessages("800587", this._cultureName));
                            }

                        }
                        else
                        {
                            // The session is ended only if a connection object exists, because a
                            // failed open may leave Connection null.
                            if (this._monitoringFacade.Connection != null)
                            {
                                if (_isEndSessionNeeded)
                                {
                                    this._monitoringFacade.EndSession();
                                }
                            }
                            Log.Write("IED Cannot be Connected, ODBC Error", SeverityLevel.Warning, this._iedCaption);
                            new PCMToolMessage(this._langSupport.GetMessages("900915", this._cultureName), Category.Warning, "", this._iedCaption);
                            if (this.OnDeviceOffline != null)
                            {
                                // The flag is set before the event is raised, so a later
                                // successful GetSignalValues call can raise OnDeviceOnline. When
                                // nobody has subscribed, the flag is not set here.
                                _dataObject.IsDeviceOfflineEventRaisedForMT = true;
                                this.OnDeviceOffline();
                            }
                        }
                    }
                    else
                    {
                        Log.Write("IED IP Address is not Valid", SeverityLevel.Warning, this._iedCaption);
                        new PCMToolMessage(this._langSupport.GetMessages("100016", this._cultureName), Category.Warning, "", this._iedCaption);
                    }
                }
                else
                {
                    Log.Write("IP Address is not set.", SeverityLevel.Warning, this._iedCaption);
                    new PCMToolMessage(this._langSupport.GetMessages("900529", this._cultureName), Category.Warning, "", this._iedCaption);
                }

                // Reached only when no exception occurred. The paths for a missing IP, an invalid
                // IP and a failed connection all leave pages empty, so each of them gets the
                // default page here.
                if (pages.Length == 0)
                {
                    pages = this.CreateDefaultPage();
                }
            }
            catch (TechKeyMismatchException techKeyMismatchException)
            {
                // For a technical key mismatch, the session is ended here only when IED commands
                // are not supported. The device is still reported online, so the tool shows the
                // default page together with the mismatch messages.
                if (!_dataObject.IsIEDCommandSupported)
                {
                    if (this._monitoringFacade.Connection != null)
                    {
                        this._monitoringFacade.EndSession();
                    }
                }
                _dataObject.IsDeviceOfflineEventRaisedForMT = true;

                if (pages.Length == 0)
                {
                    pages = this.CreateDefaultPage();
                }
                isDeviceOnline = true;

                Log.Write(techKeyMismatchException, SeverityLevel.Error);
                new PCMToolMessage(techKeyMismatchException.Message, Category.NonCriticalError, "", this._iedCaption);
                new PCMToolMessage(this._langSupport.GetMessages("900594", this._cultureName), Category.Information, "", this._iedCaption);
                new PCMToolMessage(this._langSupport.GetMessages("900614", this._cultureName), Category.Warning, "", this._iedCaption);
            }
            catch (IEDVersionMismatchException iedVersionMismatchException)
            {
                // A version mismatch always ends the current session. With IED command support it
                // also ends the sessions for all databases and clears session management for nso.
                if (this._monitoringFacade.Connection != null)
                {
                    this._monitoringFacade.EndSession();
                }

                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                _dataObject.IsDeviceOfflineEventRaisedForMT = true;

                if (pages.Length == 0)
                {
                    pages = this.CreateDefaultPage();
                }
                isDeviceOnline = true;

                Log.Write(iedVersionMismatchException, SeverityLevel.Error);
                new PCMToolMessage(iedVersionMismatchException.Message, Category.NonCriticalError, "", this._iedCaption);
                new PCMToolMessage(this._langSupport.GetMessages("800584", this._cultureName), Category.NonCriticalError, "", this._iedCaption);
                new PCMToolMessage(this._langSupport.GetMessages("900648", this._cultureName), Category.Information, "", this._iedCaption);
            }
            catch (IedOfflineException iedOfflineException)
            {
                // An IED that is found offline gets the same session cleanup as a version
                // mismatch.
                if (this._monitoringFacade.Connection != null)
                {
                    this._monitoringFacade.EndSession();
                }

                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }

                // Unlike the key and version cases, this case raises OnDeviceOffline and leaves
                // isDeviceOnline as the caller passed it.
                if (this.OnDeviceOffline != null)
                {
                    _dataObject.IsDeviceOfflineEventRaisedForMT = true;
                    this.OnDeviceOffline();
                }

                if (pages.Length == 0)
                {
                    pages = this.CreateDefaultPage();
                }

                new PCMToolMessage(iedOfflineException.Message, Category.Information, null, this._iedCaption);
            }
            catch (Exception exception)
            {
                // The general catch ends the session without checking Connection. It reports
                // through OnCriticalErrorReport when there is a subscriber, and otherwise through
                // an information message.
                this._monitoringFacade.EndSession();
                Log.Write(exception, SeverityLevel.Error);

                if (this.OnCriticalErrorReport != null)
                {
                    this.OnCriticalErrorReport(new CriticalErrorReportEventArgs(exception.Message));
                }
                else
                {
                    new PCMToolMessage(exception.Message, Category.Information, "", this._iedCaption);
                }
            }
            finally
            {
                // Add dummy page to avoid blank screen
                if (pages.Length == 0)
                {
                    // An empty array here means no earlier step produced pages. The offline flag
                    // is set so that the next successful GetSignalValues can raise OnDeviceOnline,
                    // and the default page prevents a blank screen.
                    _dataObject.IsDeviceOfflineEventRaisedForMT = true;
                    pages = this.CreateDefaultPage();
                }

                if (this._setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this._setCulture;
                }
            }
            return status;
        }

        #endregion

        #region IPCMSignalMonitoringDispatcher Interface

        #region IPCMSignalMonitoringDispatcher_v15 Members

        /// <summary>
        /// Changes the native reference channel.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <returns>The operation status</returns>
        public bool ChangeReferenceChannel(ref Channel channel)
        {
            // The old reference channel is unflagged before the new one is flagged and stored.
            // Among the channels passed through this method, only the stored one keeps
            // IsCurrentReference set.
            bool status = false;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                // _currentReferenceChannel must already hold a channel. Any exception in these
                // steps is logged and posted as a non-critical message with the nso caption, and
                // the method returns false.
                this._currentReferenceChannel.IsCurrentReference = false;
                channel.IsCurrentReference = true;
                this._currentReferenceChannel = channel;
                status = true;
            }
            catch (Exception exception)
            {
                Log.Write(exception, SeverityLevel.Error);
                new PCMToolMessage(exception.Message, Category.NonCriticalError, null, this._nso.Caption); ;
            }
            finally
            {
                if (this._setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this._setCulture;
                }
            }
            return status;
        }

        /// <summary>
        /// Change the view mode of the monitoring values.
        /// </summary>
        /// <param name="valueMode">
        /// The monitoring view mode with allowed valie ValueMode.HardwareValue and ValueMode.FunctionValue
        /// </param>
        /// <returns>The operation status</returns>
        public bool ChangeValueMode(ValueMode valueMode)
        {
            // The mode is stored without validation and read back by GetCurrentValueMode. A
            // successful GetPagesAndDefaultConfiguration overwrites it with HardwareValues.
            bool status = false;
            
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                this._currentValueMode = valueMode;
                status = true;
            }
            catch (Exception exception)
            {
                Log.Write(exception, SeverityLevel.Error);
                new PCMToolMessage(exception.Message, Category.NonCriticalError, null, this._nso.Caption); ;
            }
            finally
            {
                if (this._setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this._setCulture;
                }
            }
            return status;
        }

        /// <summary>
        /// Gets the current reference channel.
        /// </summary>
        /// <param name="channel">Output parameter containing information about the current channel.</param>
        /// <returns>The operation status</returns>
        public bool GetCurrentReferenceChannel(ref Channel channel)
        {
            // There is no catch block, so an exception from ResetCulture reaches the caller after
            // finally has restored the culture.
            bool status = false;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                // The stored reference is handed back, and it is null if no channel has been
                // stored yet. status is true even in that case.
                channel = this._currentReferenceChannel;
                status = true;
            }
            finally
            {
                if (this._setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this._setCulture;
                }
            }
            return status;
        }

        /// <summary>
        /// Gets the current value mode.
        /// </summary>
        /// <param name="valueMode">Output parameter containing information about the current monitoring
        /// value mode.</param>
        /// <returns>The operation status</returns>
        public bool GetCurrentValueMode(ref ValueMode valueMode)
        {
            bool status = false;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                // Returns whatever ChangeValueMode or page creation last stored. Before either has
                // run, this is the enum's default value.
                valueMode = this._currentValueMode;
                status = true;
            }
            finally
            {
                if (this._setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this._setCulture;
                }
            }
            return status;
        }

        /// <summary>
        /// Gets the refreshing rate boundaries.
        /// </summary>
        /// <param name="minRateInMillisecond">Output parameter for containing the minimum rate in milliseconds.</param>
        /// <param name="maxRateInMillisecond">Output parameter for containing the maximum rate in milliseconds.</param>
        /// <returns>Returns the operation status.</returns>
        public bool GetRefreshingRateBoundaries(ref double minRateInMillisecond, ref double maxRateInMillisecond)
        {
            bool status = false;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                // The boundaries come from the IED description file located in
                // InitSignalMonitoringHandling. The DataSet is disposed as soon as both values
                // have been read.
                using (DataSet rateBoundaries = _monitoringFacade.GetValues(this._iedDescFile, "MT//RateBoundaries"))
                {
                    // Each bound is the Value column of the first RateBoundary row whose ValueType
                    // is MIN or MAX. With a MIN row of 1000 and a MAX row of 60000, the caller
                    // receives 1000 and 60000. If a row is missing, Select returns an empty array
                    // and the index throws. The general catch reports this and returns false, and
                    // min may already have been updated by then.
                    minRateInMillisecond = Convert.ToDouble(rateBoundaries.Tables["RateBoundary"].Select("ValueType='MIN'")[0]["Value"]);
                    maxRateInMillisecond = Convert.ToDouble(rateBoundaries.Tables["RateBoundary"].Select("ValueType='MAX'")[0]["Value"]);
                }
                status = true;                
            }
            catch (HandshakeFailureException cpException)
            {
                // A handshake failure is logged at information level and posted as a non-critical
                // error. status stays false and the ref values keep what they held.
                Log.Write(cpException.Message, SeverityLevel.Information, this._iedCaption);
                new PCMToolMessage(cpException.Message, Category.NonCriticalError);
            }
            catch (Exception exception)
            {
                Log.Write(exception, SeverityLevel.Error);
                new PCMToolMessage(exception.Message + " " + this._langSupport.GetMessages("100152", this._cultureName), Category.Information);
            }
            finally
            {
                if (this._setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this._setCulture;

                }
            }
            return status;
        }

        /// <summary>
        /// Gets the signal values.
        /// </summary>
        /// <param name="allSignalSupervised">All signal supervised.</param>
        /// <returns>Returns the operation result.</returns>
        public virtual bool GetSignalValues(ref Module[] allSignalSupervised)
        {
            // Refreshes the values of the supplied modules from the IED, using _nso and
            // _dataObject set by InitSignalMonitoringHandling. A null array is rejected with a
            // warning. A non-empty array goes through IP validation, connection and version check
            // before GetCurrentValueFromIED fills it. An empty array goes only through the
            // connection and version check.
            bool status = false;
            string ipAddress = string.Empty;
            try
            {
                _isEndSessionNeeded = true;
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                // The caption is refreshed from the stored navigator object so that messages from
                // this call carry its current name.
                this._iedCaption = this._nso.Caption;

                if (allSignalSupervised == null)
                {
                    Log.Write("Value to be Monitored Array is Null", SeverityLevel.Warning, this._iedCaption);
                    new PCMToolMessage(this._langSupport.GetMessages("100159", this._cultureName), Category.Warning, "", this._iedCaption);
                    // Returning here still runs finally. With status false, the interaction
                    // timestamp is cleared when command support is on.
                    return status;
                }

                if (allSignalSupervised.Length != 0)
                {
                    ipAddress = this._nso.Dso.GetPropertyValue("IP").ToString();

                    if (_dataObject.IsvalidIp(ipAddress))
                    {
                        if (this.OpenConenction(this._nso, ipAddress))
                        {
                            // Unlike page creation, this path checks only the version, not the IED
                            // interfaces or the configuration.
                            if (_sharedMethods.CheckIEDVersion(this._nso, this._monitoringFacade.Connection, _dataObject,false))
                            {
                                // Ends session only if no other tool is using the same connection
                                if (_isEndSessionNeeded)
                                {
                                    this._monitoringFacade.EndSession();
                                }

                                // OnDeviceOnline fires only if an offline event was raised earlier
                                // for the monitoring tool, as marked by
                                // IsDeviceOfflineEventRaisedForMT.
                                if (this.OnDeviceOnline != null && _dataObject.IsDeviceOfflineEventRaisedForMT)
                                {
                                    this.OnDeviceOnline();
                                }

                                // When the first module's name equals the localized text for key
                                // 900790, no values are read and true is returned. finally then
                                // leaves the timestamp untouched.
                                if (allSignalSupervised.Length != 0 && allSignalSupervised[0].Name == this._langSupport.GetMessages("900790", this._cultureName))
                                {
                                    Log.Write("Atleast one module should be available to update its signal values", SeverityLevel.Warning);
                                    status = true;
                                    return status;
                                }

                                // GetCurrentValueFromIED fills the array through ref. Only a true
                                // result posts the success message and updates the interaction
                                // timestamp.
                                status = this.GetCurrentValueFromIED(ref allSignalSupervised);
                                if (status)
                                {
                                    Log.Write("Monitoring Values are updated successfully...", SeverityLevel.Information, this._iedCaption);
                                    new PCMToolMessage(this._langSupport.GetMessages("100154", this._cultureName), Category.Information, "", this._iedCaption);
                                    this._sharedMethods.UpdateIEDInteractionTimeStamp(this._nso, _dataObject.IsIEDCommandSupported, _dataObject.DefaultUid, "900882");
                                }
                            }
                        }
                        else
                        {
                            if (this._monitoringFacade.Connection != null)
                            {
                                if (_isEndSessionNeeded)
                                {
                                    this._monitoringFacade.EndSession();
                                }
                            }
                            Log.Write("IED Cannot be Connected, ODBC Error", SeverityLevel.Warning, this._iedCaption);
                            new PCMToolMessage(this._langSupport.GetMessages("100051", this._cultureName), Category.Warning, "", this._iedCaption);
                            // As in page creation, the offline flag is set only when a subscriber
                            // exists.
                            if (this.OnDeviceOffline != null)
                            {
                                _dataObject.IsDeviceOfflineEventRaisedForMT = true;
                                this.OnDeviceOffline();
                            }
                        }
                    }
                    else
                    {
                        Log.Write("IED IP Address is not Valid", SeverityLevel.Error, this._iedCaption);
                        // The invalid IP becomes a plain Exception. The general catch below turns
                        // it into an OnDeviceOffline event and a non-critical message, and status
                        // stays false.
                        throw new System.Exception(this._langSupport.GetMessages("100016", this._cultureName));
                    }
                }
                else
                {
                    // With an empty array, the connection and version check still run so that
                    // connectivity errors are reported. No values are read, status stays false,
                    // and finally clears the timestamp when command support is on.
                    ipAddress = this._nso.Dso.GetPropertyValue("IP").ToString();

                    if (_dataObject.IsvalidIp(ipAddress))
                    {
                        if (this.OpenConenction(this._nso, ipAddress))
                        {
                            if (_sharedMethods.CheckIEDVersion(this._nso, this._monitoringFacade.Connection, _dataObject,false))
                            {
                                if (this._monitoringFacade.Connection != null)
                                {
                                    if (_isEndSessionNeeded)
                                    {
                                        this._monitoringFacade.EndSession();
                                    }
                                }

                                if (allSignalSupervised.Length != 0 && allSignalSupervised[0].Name == this._langSupport.GetMessages("900790", this._cultureName))
                                {
                                    Log.Write("Atleast one module should be available to update its signal values", SeverityLevel.Warning);
                                    new PCMToolMessage(this._langSupport.GetMessages("100156", this._cultureName), Category.Warning, "", this._iedCaption);
                                    status = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        Log.Write("IED IP Address is not Valid", SeverityLevel.Error, this._iedCaption);
                        throw new System.Exception(this._langSupport.GetMessages("100016", this._cultureName));
                    }
                }
            }
            catch (TechKeyMismatchException techKeyMismatchException)
            {
                // Key and version mismatches clean up the session and post messages, then rethrow
                // with throw; so the stack trace is kept. finally still runs as the exception
                // leaves and clears the timestamp when command support is on.
                if (!_dataObject.IsIEDCommandSupported)
                {
                    if (this._monitoringFacade.Connection != null)
                    {
                        this._monitoringFacade.EndSession();
                    }
                }
                Log.Write(techKeyMismatchException, SeverityLevel.Information, this._iedCaption);
                new PCMToolMessage(techKeyMismatchException.Message, Category.NonCriticalError, "", this._iedCaption);
                new PCMToolMessage(this._langSupport.GetMessages("900594", this._cultureName), Category.Information, "", this._iedCaption);
                throw;
            }
            catch (IEDVersionMismatchException iedVersionMismatchException)
            {
                if (this._monitoringFacade.Connection != null)
                {
                    this._monitoringFacade.EndSession();
                }

                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(this._nso);
                }

                Log.Write(iedVersionMismatchException, SeverityLevel.Error);
                new PCMToolMessage(iedVersionMismatchException.Message, Category.NonCriticalError, "", this._iedCaption);
                new PCMToolMessage(this._langSupport.GetMessages("800584", this._cultureName), Category.NonCriticalError, "", this._iedCaption);
                throw;
            }
            catch (HandshakeFailureException cpException)
            {
                // A handshake failure ends the session and cleans up like a version mismatch, but
                // it is not rethrown, so the method returns false.
                if (this._monitoringFacade.Connection != null)
                {
                    this._monitoringFacade.EndSession();
                }

                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(this._nso);
                }

                Log.Write(cpException.Message, SeverityLevel.Information, this._iedCaption);
                new PCMToolMessage(cpException.Message, Category.NonCriticalError);
            }
            catch (Exception exception)
            {
                // Any other exception is treated as the device going offline. The event is raised
                // first, and then the session is ended without checking Connection.
                if (this.OnDeviceOffline != null)
                {
                    _dataObject.IsDeviceOfflineEventRaisedForMT = true;
                    this.OnDeviceOffline();
                }

                this._monitoringFacade.EndSession();
                Log.Write(exception.Message + "in GetSignalValues method", SeverityLevel.Error);
                new PCMToolMessage(exception.Message, Category.NonCriticalError, "", this._iedCaption);
            }
            finally
            {
                // Any false result, including the early null-array return and every caught
                // exception, clears the IEDInteractionTimeStamp property when IED commands are
                // supported and the property exists.
                if (!status)
                {
                    if(_dataObject.IsIEDCommandSupported)
                    {
                        if (this._nso.Dso.HasProperty("IEDInteractionTimeStamp"))
                        {
                            this._nso.Dso.SetPropertyValue("IEDInteractionTimeStamp", string.Empty);
                        }
                    }
                }
                if (this._setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this._setCulture;
                }
            }
            return status;
        }

        /// <summary>
        /// Sets the refreshing rate.
        /// </summary>
        /// <param name="milliseconds">The refresh rate in milliseconds.</param>
        /// <returns>Operation result.</returns>
        public bool SetRefreshingRate(ref double milliseconds)
        {
            // Checks the requested rate against the same MT//RateBoundaries values that
            // GetRefreshingRateBoundaries returns and, if it lies inside them, makes it the timer
            // period. The ref value is not changed. Convert.ToInt32 rounds half to even, so 2500.5
            // gives a 2500 ms period and 2501.5 gives 2502 ms.
            bool status = false;
            double minRate;
            double maxRate;
            CriticalErrorReportEventArgs criticalErrorEvent = null;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                using (DataSet rateBoundaries = _monitoringFacade.GetValues(this._iedDescFile, "MT//RateBoundaries"))
                {
                    minRate = Convert.ToDouble(rateBoundaries.Tables["RateBoundary"].Select("ValueType='MIN'")[0]["Value"]);
                    maxRate = Convert.ToDouble(rateBoundaries.Tables["RateBoundary"].Select("ValueType='MAX'")[0]["Value"]);
                }

                // The bounds are inclusive. With MIN 1000 and MAX 60000, both 1000 and 60000 are
                // accepted, while 999.9 and 60001 are rejected. A rejection posts a message,
                // raises OnCriticalErrorReport with the same localized text, and returns false.
                if (milliseconds < minRate || milliseconds > maxRate)
                {
                    Log.Write("Failed to set the Refreshing Rate", SeverityLevel.Error);
                    new PCMToolMessage(this._langSupport.GetMessages("100158", this._cultureName), Category.Information);

                    if (this.OnCriticalErrorReport != null)
                    {
                        criticalErrorEvent = new CriticalErrorReportEventArgs(this._langSupport.GetMessages("100158", this._cultureName));
                        this.OnCriticalErrorReport(criticalErrorEvent);
                    }
                    // This early return still passes through finally, so the culture is restored
                    // and the timer keeps its previous period.
                    return status;
                }

                // Set the refresh rate.
                this._timerForMT.Interval = Convert.ToInt32(milliseconds);
                // Set the return value to TRUE
                status = true;
            }
            catch (Exception exception)
            {
                // Failures while reading the boundaries, such as a missing MIN or MAX row, land
                // here and leave the timer period unchanged.
                Log.Write(exception + " Failed to set the Refreshing Rate", SeverityLevel.Error);
                new PCMToolMessage(exception.Message + " " + this._langSupport.GetMessages("100158", this._cultureName), Category.Information);
            }
            finally
            {
                if (this._setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this._setCulture;
                }
            }
            return status;

        }
        #endregion

        #endregion
    }

}
