// Stand-in for the host engineering tool's interfaces that the package's shared helpers (Utilities.Helper) and subsystem
// facades (CPDataAccess) call: the localizer's IED configuration culture, the CDS type-data broker, the parameter data
// server's edited parameters, the SCL data server's communication section and the housing of an IED.
// Only the members the package uses; no behaviour of its own.
using System.Globalization;

namespace DRAVEVIO.PCM.PCMInterfaces
{
    /// <summary>A host tool (service tools registered with the kernel are tools).</summary>
    public partial interface IPCMTool { }

    /// <summary>The culture and terminology the IED's configuration is shown in.</summary>
    public partial class PCMCultureInfo
    {
        public PCMCultureInfo(CultureInfo culture, Tools.Localizer.Terminology terminology)
        {
            Culture = culture;
            Terminology = terminology;
        }

        public CultureInfo Culture { get; private set; }

        public Tools.Localizer.Terminology Terminology { get; private set; }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer
{
    public enum Terminology { Native, Both }

    /// <summary>The host's "Localizer" service tool.</summary>
    public partial interface IIEDConfigurationLocalization
    {
        PCMCultureInfo GetCurrentIEDConfigurationCulture(IPCMNavigatorStructureObject nso);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS
{
    /// <summary>The relay type system of one IED.</summary>
    public partial interface IPCMCDSTypeData
    {
        bool InitializeTypeData(IPCMNavigatorStructureObject nso);
    }

    /// <summary>What the object type hands out: the IED's type system.</summary>
    public partial interface IPCMCDSTypeDataBroker
    {
        IPCMCDSTypeData GetCDSTypeData(IPCMNavigatorStructureObject nso);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces
{
    /// <summary>The namespace of the host's CDS interfaces; the helpers import it.</summary>
    public partial interface ICDSInterfaces { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData
{
    public partial interface IHardwareModule { }
}

namespace DRAVEVIO.PCM.Data.EnumTypes
{
    /// <summary>The namespace of the host's data enums; the helpers import it.</summary>
    public static partial class EnumTypeNames { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer
{
    public partial interface IParameterTypeData
    {
        string NativeName { get; }
    }

    public partial interface IParameter
    {
        IParameterTypeData TypeData { get; set; }
        object GetValue();
        void SetValue(object newValue);
    }

    /// <summary>A parameter the user changed and not yet saved.</summary>
    public partial interface IEditedParameter : IParameter
    {
        bool IsEdited { get; }
        void Save();
    }

    /// <summary>The host's "ParameterDataServer" service tool.</summary>
    public partial interface IParameterDataServer
    {
        IEditedParameter[] GetEditedParameters(IPCMNavigatorStructureObject nso);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces
{
    /// <summary>The SCL database the data server reads: the temporary or the project one.</summary>
    public enum SCLDatabase { SCL_TMP, SCL_PRJ }

    /// <summary>The host's "SCLDataServer" service tool.</summary>
    public partial interface IPCMSCLDataServer
    {
        PCMSCLInterfaces.IPCMSCLCommunicationSection GetCommunicationSection(SCLDatabase database);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces
{
    public partial interface IPCMSCLCommunicationSection
    {
        IPCMSCLCommunicationSubNetwork[] SubNetworks { get; }
    }

    public partial interface IPCMSCLCommunicationSubNetwork
    {
        IPCMSCLConnectedAccessPoint[] ConnectedAPs { get; }
    }

    public partial interface IPCMSCLConnectedAccessPoint
    {
        string IEDName { get; }
        string APName { get; }
        object ConnBus { get; }
    }

    public partial interface IPCMSCLCommunicationPort
    {
        string Name { get; }
    }

    public partial interface IPCMSCLSinglePortConnectionBus
    {
        IPCMSCLCommunicationPort CommunicationPort { get; }
    }

    public partial interface IPCMSCLRedundantConnectionBus
    {
        IPCMSCLCommunicationPort CommunicationPortA { get; }
    }
}
