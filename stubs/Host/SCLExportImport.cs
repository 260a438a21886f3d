// Stand-in for the host SCL data server's export and import of an IED's SCL file (IPCMSCLDSExportImport)
// and their option types. Export writes the IED's SCL document as the server holds it to a file; import reads
// a file as the IED's SCL document (a whole SCD or ICD replaces what the server held for the IED).
using System.Xml;

namespace DRAVEVIO.PCM.SCLHandlerCommon
{
    public enum SCLObjectNaming { Technical = 0, Functional = 1 }

    public enum enumImportType { ICD = 0, SCD = 1 }

    public enum enumTechKeyDesignation { Caption = 0, Name = 1 }

    public enum enumObjectTypeHandling { Import = 0, Keep = 1 }

    public class SCLExportOptions
    {
        public SCLExportOptions(SCLObjectNaming naming, bool exportPrivateData, bool exportDataTypeTemplatesOnly, bool exportCommunication, bool exportIEDOnly)
        {
            Naming = naming; ExportPrivateData = exportPrivateData; ExportDataTypeTemplatesOnly = exportDataTypeTemplatesOnly;
            ExportCommunication = exportCommunication; ExportIEDOnly = exportIEDOnly;
        }
        public SCLObjectNaming Naming { get; private set; }
        public bool ExportPrivateData { get; private set; }
        public bool ExportDataTypeTemplatesOnly { get; private set; }
        public bool ExportCommunication { get; private set; }
        public bool ExportIEDOnly { get; private set; }
    }

    public class SCLImportOptions
    {
        public SCLImportOptions(enumImportType importType, enumTechKeyDesignation techKeyDesignation, enumObjectTypeHandling objectTypeHandling, string iedName, bool keepCommunication, bool keepDataSets)
        {
            ImportType = importType; TechKeyDesignation = techKeyDesignation; ObjectTypeHandling = objectTypeHandling;
            IEDName = iedName; KeepCommunication = keepCommunication; KeepDataSets = keepDataSets;
        }
        public enumImportType ImportType { get; private set; }
        public enumTechKeyDesignation TechKeyDesignation { get; private set; }
        public enumObjectTypeHandling ObjectTypeHandling { get; private set; }
        public string IEDName { get; private set; }
        public bool KeepCommunication { get; private set; }
        public bool KeepDataSets { get; private set; }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces
{
    using DRAVEVIO.PCM.SCLHandlerCommon;

    /// <summary>Export and import of an IED's SCL file.</summary>
    public partial interface IPCMSCLDSExportImport
    {
        bool ExportSCL(IPCMNavigatorStructureObject nso, string path, SCLExportOptions options);
        bool ImportSCL(IPCMNavigatorStructureObject nso, string path, SCLImportOptions options);
    }

}

namespace DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces
{
    using DRAVEVIO.PCM.SCLHandlerCommon;

    public partial class SCLDataServer : IPCMSCLDSExportImport
    {
        /// <summary>Writes the IED's SCL document to the file; false when the server holds none for the IED.</summary>
        public bool ExportSCL(IPCMNavigatorStructureObject nso, string path, SCLExportOptions options)
        {
            XmlDocument doc;
            if (!_documents.TryGetValue(nso.GuidValue, out doc)) return false;
            doc.Save(path);
            System.Console.WriteLine("[SCL] " + nso.Caption + " exported to " + path);
            return true;
        }

        /// <summary>Reads the file as the IED's SCL document.</summary>
        public bool ImportSCL(IPCMNavigatorStructureObject nso, string path, SCLImportOptions options)
        {
            Load(nso, path);
            System.Console.WriteLine("[SCL] " + nso.Caption + " imported " + options.ImportType + " from " + path);
            return true;
        }
    }
}
