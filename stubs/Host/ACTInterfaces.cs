// Stand-in for the host's application-configuration tool interfaces: the dispatcher a package gives the tool
// for the relay's graphical application data, signal forcing and online monitoring, and the block and signal
// objects the tool passes it. Only the members the package implements or calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces;

namespace DRAVEVIO.PCM.Tools.ACTInterfaces
{
    /// <summary>A function block (or hardware module) instance as the tool shows it.</summary>
    public partial interface IACTBlock
    {
        double CycleTime { get; }
        int ExecutionOrder { get; }
        string InstanceName { get; }
        int InstanceNumber { get; }
        Guid TypeID { get; }
        Guid ID { get; }
        string TypeName { get; }
        bool IsHWModule { get; }
        IACTSignal[] GetInputSignals();
        IACTSignal[] GetOutPutSignals();
    }

    /// <summary>A signal of a block; the package writes its monitored value.</summary>
    public partial interface IACTSignal
    {
        string Name { get; }
        IACTBlock ParentBlock { get; }
        Guid TypeID { get; }
        ValueType SignalValue { get; set; }
    }

    /// <summary>A signal mapped to an IEC 61850 data attribute.</summary>
    public partial interface IACTSignal_v3 : IACTSignal
    {
        IPCMSCLPrimitiveDAType PrimitiveDaType { get; }
    }

    public class SignalValuesChangedEventArgs : EventArgs
    {
        public SignalValuesChangedEventArgs(ArrayList signals) { Signals = signals; }
        /// <summary>The signals whose values were read.</summary>
        public ArrayList Signals { get; private set; }
    }

    public delegate void SignalValuesChangedEventHandler(object sender, SignalValuesChangedEventArgs args);

    public class ConnPackEventArgs : EventArgs
    {
        public ConnPackEventArgs(string statusMessage, int progressPercentage)
        {
            StatusMessage = statusMessage; ProgressPercentage = progressPercentage;
        }
        public string StatusMessage { get; set; }
        public int ProgressPercentage { get; set; }
    }

    public delegate void ConnPackEventHandler(object sender, ConnPackEventArgs e);

    public partial interface IPCMACTDispatcher
    {
        event ConnPackEventHandler ConnPackEvent;
        event SignalValuesChangedEventHandler SignalValueChangeEvent;
        bool CanHandleConstants(IPCMNavigatorStructureObject nso);
        bool ForceOff(IPCMNavigatorStructureObject nso, IACTSignal signal);
        bool ForceOffAll();
        bool ForceValue(IPCMNavigatorStructureObject nso, IACTSignal signal);
        bool IsOnlineMonitoringSupported(IPCMNavigatorStructureObject nso);
        bool MonitorSignalValues(IPCMNavigatorStructureObject nso, IACTBlock[] inActiveFunctionBlocks, IACTBlock[] activeFunctionBlocks);
        bool MonitorSignalValues(IPCMNavigatorStructureObject nso, IACTSignal[] inActiveSignals, IACTSignal[] activeSignals);
        bool ReadGraphicalData(IPCMNavigatorStructureObject nso, out XmlDocument xmlDocConfig);
        bool StopMonitoring();
        bool WriteGraphicalData(IPCMNavigatorStructureObject nso, XmlDocument xmlDocConfig);
    }

    public partial interface IPCMACTDispatcher_v2 : IPCMACTDispatcher
    {
        bool IsCompositeFunctionblockSupported { get; }
    }

    public partial interface IPCMACTDispatcher_v3 : IPCMACTDispatcher_v2
    {
        bool BeginForcingTransaction(IPCMNavigatorStructureObject nso);
        bool EndForcingTransaction(IPCMNavigatorStructureObject nso);
        bool ForceOff(IPCMNavigatorStructureObject nso, List<IACTSignal> signals);
        bool ForceValue(IPCMNavigatorStructureObject nso, List<IACTSignal> signals);
        bool IsForcingSupported(IPCMNavigatorStructureObject nso);
    }

    public partial interface IPCMACTDispatcher_v4 : IPCMACTDispatcher_v3
    {
        bool IsEasyGOOOSESupported { get; }
    }
}
