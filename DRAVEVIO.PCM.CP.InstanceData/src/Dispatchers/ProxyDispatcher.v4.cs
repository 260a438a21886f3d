using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.Tools.ACTInterfaces;
using DRAVEVIO.PCM.CP.InstanceData.Dispatchers;
using DRAVEVIO.PCM.CP.Utilities;
using System.Xml;

namespace DRAVEVIO.PCM.CP.InstanceData.Dispatchers
{
    /// <summary>
    /// Forwards the v4 dispatcher calls to an inner Dispatcher built for one navigator node, and
    /// re-raises its signal-change notifications to this object's own subscribers.
    /// </summary>
    public class ProxyDispatcher : IPCMACTDispatcher_v4
    {
        private IPCMACTDispatcher_v4 dispatcher = null;

        public ProxyDispatcher(IPCMNavigatorStructureObject nso)
        {
            // The inner dispatcher is created here and never replaced, so every call below assumes
            // it is non-null.
            dispatcher = new Dispatcher(nso);
            (dispatcher as IPCMACTDispatcher).SignalValueChangeEvent += new SignalValuesChangedEventHandler(OnSignalValueChangeEvent);
        }

        #region IPCMACTDispatcher_v2.0 Interfaces
        /// <summary>
        /// To check whether CompositeFunctionblock is supported or not
        /// </summary>
        public bool IsCompositeFunctionblockSupported
        {
            get
            {
                // If the inner dispatcher did not implement IPCMACTDispatcher_v2, the "as" cast
                // would yield null and this read would throw NullReferenceException rather than
                // InvalidCastException.
                return (dispatcher as IPCMACTDispatcher_v2).IsCompositeFunctionblockSupported;
            }
        }
        /// <summary>
        /// To check whether EasyGOOSE is supported or not
        /// </summary>
        public bool IsEasyGOOOSESupported
        {
            get
            {
                return dispatcher.IsEasyGOOOSESupported;
            }
        }
        #endregion
        #region IPCMACTDispatcher Interfaces

        /// <summary>
        /// Determine if accoding to a nodeSource, the nodeidentity type is capable of handling constants 
        /// </summary>
        /// <param name="nso"></param>
        /// <returns></returns>
        public virtual bool CanHandleConstants(IPCMNavigatorStructureObject nso)
        {
            // Rethrowing with a bare throw keeps the original stack trace, so callers see
            // exceptions exactly as the inner dispatcher raised them.
            try
            {
                
                return dispatcher.CanHandleConstants(nso);
            }
            catch (Exception)
            {
                throw;
            }
           
        }

        /// <summary>
        /// Event triggered in case the connections has changed in the active chart
        /// (connect/disconnect function blocks)
        /// </summary>
        public event ConnPackEventHandler ConnPackEvent;

        /// <summary>
        /// Sets the INPUT or OUTPUT of a function block(nso) to Zero and Localonly bit(ForceFlag bit 23 is set to 1<Zero>)
        /// For OUTPUT if stask is disconnected from the device while forcing is on, sometimes OUTPUT will not be 0
        /// (as desired) and this interface is used to set force off all the signals
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject</param>
        /// <returns></returns>
        public virtual bool ForceOff(IPCMNavigatorStructureObject nso, IACTSignal signal)
        {
            try
            {
                return dispatcher.ForceOff(nso, signal);
            }
            catch ( Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Independent of connection status sets the INPUT & OUTPUT of the function block to Zero
        /// </summary>
        public virtual bool ForceOffAll()
        {
            try
            {
                
                return dispatcher.ForceOffAll();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sets local and SCADA force requested signals
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject</param>
        /// <param name="signal"></param>
        /// <returns></returns>
        public virtual bool ForceValue(IPCMNavigatorStructureObject nso, IACTSignal signal)
        {
            try
            {
                return dispatcher.ForceValue(nso, signal);
            }
            catch ( Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// To know whether online supported is supported or not for specified node type
        /// </summary>
        /// <param name="nso"></param>
        /// <returns></returns>
        public virtual bool IsOnlineMonitoringSupported(IPCMNavigatorStructureObject nso)
        {
            try
            {
                return dispatcher.IsOnlineMonitoringSupported(nso);
            }
            catch ( Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Generates and Activates the permenant monitor chart script; given signal blocks needs to be monitored
        /// This allows to monitor specified signal blocks(nso) belonging to given configuration (hconfiggroup)
        /// 
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject</param>
        /// <returns></returns>
        /// <param name="inActiveFunctionBlocks">List of IACTBlock to be removed from monitoring</param>
        /// <param name="activeFunctionBlocks">List of IACTBlock to be added for monitoring</param>
        public virtual bool MonitorSignalValues(IPCMNavigatorStructureObject nso,
            IACTBlock[] inActiveFunctionBlocks, IACTBlock[] activeFunctionBlocks)
        {
            try
            {
                return dispatcher.MonitorSignalValues(nso, inActiveFunctionBlocks, activeFunctionBlocks);
            }
            catch ( Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Generates and Activates the permenant monitor chart script; given signal blocks needs to be monitored
        /// This allows to monitor specified signal blocks(nso) belonging to given configuration (hconfiggroup)
        /// 
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject</param>
        /// <returns></returns>
        /// <param name="inActiveSignals">List of IACTSignal to be removed from monitoring</param>
        /// <param name="activeSignals">List of IACTSignal to be added for monitoring</param>
        public virtual bool MonitorSignalValues(IPCMNavigatorStructureObject nso,
            IACTSignal[] inActiveSignals, IACTSignal[] activeSignals)
        {
            try
            {
                return dispatcher.MonitorSignalValues(nso, inActiveSignals, activeSignals);
            }
            catch ( Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Reads the graphical data of the active chart
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="xmlDocConfig"></param>
        /// <returns></returns>
        public virtual bool ReadGraphicalData(IPCMNavigatorStructureObject nso, out XmlDocument xmlDocConfig)
        {
            try
            {
                
                // The out parameter is assigned only by the inner call; if it throws, nothing
                // reaches the caller's variable.
                return dispatcher.ReadGraphicalData(nso, out xmlDocConfig);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Event triggered for new signal values (using QueryMonitringData-service)
        /// </summary>
        public event SignalValuesChangedEventHandler SignalValueChangeEvent;

        /// <summary>
        /// Stops the permanent script monitoring started using method MonitorSignalValues(..) 
        /// </summary>
        /// <returns>True in case operation succeeds, otherwise False</returns>
        public virtual bool StopMonitoring()
        {
            try
            {
                return dispatcher.StopMonitoring();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Save the HConfig.Iec61131_3Ed3/800xA SignalManager using the input parameter Graphical Data provided. 
        /// Returns true in case of success and false in case the save operation failed
        /// </summary>
        /// <param name="xmlDocConfig">xmlDocConfig which serves as an input</param>
        /// <returns>True in case operation succeeds, otherwise False</returns>
        public virtual bool WriteGraphicalData(IPCMNavigatorStructureObject nso, XmlDocument xmlDocConfig)
        {
            try
            {

                return dispatcher.WriteGraphicalData(nso, xmlDocConfig);
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Receives the inner dispatcher's event and raises it again with the original sender and
        /// args unchanged, so subscribers see the inner dispatcher as the sender.
        /// </summary>
        private void OnSignalValueChangeEvent(object sender, SignalValuesChangedEventArgs args)
        {
            // With no subscribers the event field is null and invoking it would throw, so the
            // notification is dropped instead.
            if (SignalValueChangeEvent != null)
            {
                // The field is read twice, so a subscriber removed on another thread between the
                // check and the call could leave it null here.
                SignalValueChangeEvent(sender, args);
            }
        }

        /// <summary>
        /// Nothing in this class calls this method, and ConnPackEvent is never raised from here.
        /// </summary>
        private void OnConnPackEvent()
        { 
            // Cannot do much as an event is triggered to pack the connection information. 
            if (ConnPackEvent != null)
            {
                // Throws whenever anyone has subscribed to ConnPackEvent; with no subscribers it
                // returns silently.
                throw new NotImplementedException();
            }
        }

        #endregion

        #region IPCMACTDispatcher_v3 Interfaces

        /// <summary>
        /// The v3 batch forcing members below always throw NotImplementedException, so callers must
        /// keep to the single-signal ForceValue and ForceOff above.
        /// </summary>
        public bool BeginForcingTransaction(IPCMNavigatorStructureObject nso)
        {
            throw new NotImplementedException();
        }
        public bool EndForcingTransaction(IPCMNavigatorStructureObject nso)
        {
            throw new NotImplementedException();
        }
        public bool ForceOff(IPCMNavigatorStructureObject nso, List<IACTSignal> signals)
        {
            throw new NotImplementedException();
        }
        public bool ForceValue(IPCMNavigatorStructureObject nso, List<IACTSignal> signals)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Always false regardless of the node, so callers that check this first will not try the
        /// v3 forcing members above.
        /// </summary>
        public bool IsForcingSupported(IPCMNavigatorStructureObject nso)
        {
            return false;
        }

        #endregion
    }
}
