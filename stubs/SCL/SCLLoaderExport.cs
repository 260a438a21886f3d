// Stand-in for the relay maker's SCL loader, export and address-builder libraries (COM in the original):
// the loader reads an SCL file into the model, the export writes the model (or one IED of it) to a file,
// the address builder gives the object reference of a data attribute instance.
using System;
using System.Xml;
using ABBSCLMODEL_V1_0;

namespace ABBSCLLoader_v1_0
{
    public class SCLLoaderClass
    {
        public SCLModelClass Model { get; set; }

        public void ImportFile(string path)
        {
            if (Model == null) throw new InvalidOperationException("No model given to the loader");
            Model.Load(path);
        }
    }
}

namespace ABBSCLExport_V1_0
{
    public class SCLExportClass
    {
        public SCLModel model { get; set; }

        private SCLModelClass Model
        {
            get
            {
                SCLModelClass m = model as SCLModelClass;
                if (m == null) throw new InvalidOperationException("No model given to the export");
                return m;
            }
        }

        /// <summary>Writes the whole model.</summary>
        public void Export(string path)
        {
            Model.Doc.Save(path);
        }

        /// <summary>Writes the model with only the given IED (communication and templates kept).</summary>
        public void ExportCIDISSServer(SCLIED ied, string path)
        {
            WriteOneIED(ied, null, path);
        }

        /// <summary>Writes the model with only the given IED and, of it, only the given access point.</summary>
        public void ExportCCFServerStructGSE(SCLIED ied, string path, ISCLAccessPoint accessPoint)
        {
            WriteOneIED(ied, accessPoint == null ? null : accessPoint.Name, path);
        }

        private void WriteOneIED(SCLIED ied, string accessPoint, string path)
        {
            if (ied == null || ied.E == null) throw new ArgumentException("No IED to export");
            XmlDocument doc = (XmlDocument)Model.Doc.CloneNode(true);
            foreach (XmlNode n in doc.DocumentElement.SelectNodes("*[local-name()='IED']"))
            {
                XmlElement e = (XmlElement)n;
                if (e.GetAttribute("name") != ied.Name) { doc.DocumentElement.RemoveChild(e); continue; }
                if (accessPoint == null) continue;
                foreach (XmlNode ap in e.SelectNodes("*[local-name()='AccessPoint']"))
                    if (((XmlElement)ap).GetAttribute("name") != accessPoint) e.RemoveChild(ap);
            }
            doc.Save(path);
        }
    }
}

namespace ABBSCLAddressBuilder
{
    public class SCLAddressBuilderClass
    {
        /// <summary>The address prefix of a basic data attribute instance: its object reference LD/LN.DO.DA and a slash.</summary>
        public string BuildDAAddress(ISCLDABasicInstance instance)
        {
            if (instance == null) throw new ArgumentNullException("instance");
            return instance.Path + "/";
        }
    }
}
