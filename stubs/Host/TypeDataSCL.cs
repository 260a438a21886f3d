// Stand-in for the part of the host's SCL data server that the package's parameter type data (TypeData) uses when
// an Ethernet parameter changes: the communication section of the project's SCL data (connected access
// points, their P-elements, description and connection buses, stored back), and the short address of a
// signal (CMT type broker). Adds these members to the scl branch's in-memory SCL data server
// (stubs/Host/SCLDataServer.cs), which keeps one SCL document per IED.
using System;
using System.Collections.Generic;
using System.Xml;
using DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces;

namespace DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces
{
    public enum PCMSCLRedProtEnum { NONE, HSR, PRP }

    public partial interface IPCMSCLDataServer
    {
        string GetShortAddress(string signalPath);
    }

    public partial interface IPCMSCLObjects_Communication
    {
        IPCMSCLCommunicationSection GetCommunicationSection(SCLDatabase database);
        void StoreCommunicationSection(SCLDatabase database);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces
{
    using DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces;

    public partial interface IPCMSCLCommunicationParameter
    {
        string Type { get; }
        string Value { get; set; }
    }

    public partial interface IPCMSCLRedundantConnectionBus
    {
        IPCMSCLCommunicationPort CommunicationPortB { get; }
    }

    public partial interface IPCMSCLConnectedAccessPoint
    {
        string Description { get; set; }
        IPCMSCLCommunicationParameter[] CommunicationParameters { get; }
        void RemoveConnectionBus();
        void SetSinglePortConnectionBus(string port);
        void SetRedundantConnectionBus(string portA, string portB, PCMSCLRedProtEnum redundancyProtocol);
    }

    public partial class SCLDataServer : IPCMSCLObjects_Communication
    {
        /// <summary>The communication section is kept in the loaded documents themselves: nothing more to store.</summary>
        public void StoreCommunicationSection(SCLDatabase database) { }

        /// <summary>
        /// The short address (sAddr) of a data attribute given as "LDinst/LNname.DO.DA" (LN name = prefix,
        /// class and instance), searched in every loaded document; empty when there is none.
        /// </summary>
        public string GetShortAddress(string signalPath)
        {
            int slash = signalPath.IndexOf('/');
            if (slash < 0) return string.Empty;
            string[] names = signalPath.Substring(slash + 1).Split('.');
            string ldInst = signalPath.Substring(0, slash);
            foreach (XmlDocument doc in _documents.Values)
            {
                foreach (XmlElement ld in doc.GetElementsByTagName("LDevice"))
                {
                    if (ld.GetAttribute("inst") != ldInst) continue;
                    foreach (XmlNode n in ld.ChildNodes)
                    {
                        XmlElement ln = n as XmlElement;
                        if (ln == null || !ln.LocalName.StartsWith("LN")) continue;
                        if (ln.GetAttribute("prefix") + ln.GetAttribute("lnClass") + ln.GetAttribute("inst") != names[0]) continue;
                        XmlElement e = ln;
                        for (int i = 1; i < names.Length && e != null; i++)
                            e = Node.Kid(e, i == 1 ? "DOI" : (i == names.Length - 1 ? "DAI" : "SDI"), "name", names[i]);
                        if (e != null) return e.GetAttribute("sAddr");
                    }
                }
            }
            return string.Empty;
        }

        private partial class ConnectedAP
        {
            public string Description
            {
                get { return _e.GetAttribute("desc"); }
                set { _e.SetAttribute("desc", value); }
            }

            /// <summary>The P-elements of the access point's Address.</summary>
            public IPCMSCLCommunicationParameter[] CommunicationParameters
            {
                get
                {
                    List<IPCMSCLCommunicationParameter> parameters = new List<IPCMSCLCommunicationParameter>();
                    foreach (XmlElement address in Node.Kids(_e, "Address"))
                        foreach (XmlElement p in Node.Kids(address, "P")) parameters.Add(new PElement(p));
                    return parameters.ToArray();
                }
            }

            public void RemoveConnectionBus()
            {
                foreach (XmlElement phys in new List<XmlElement>(Node.Kids(_e, "PhysConn"))) _e.RemoveChild(phys);
                _ports.Clear();
            }

            public void SetSinglePortConnectionBus(string port) { AddPort(port); }

            public void SetRedundantConnectionBus(string portA, string portB, PCMSCLRedProtEnum redundancyProtocol)
            {
                AddPort(portA);
                AddPort(portB);
            }

            private void AddPort(string port)
            {
                XmlElement phys = _e.OwnerDocument.CreateElement("PhysConn", _e.NamespaceURI);
                phys.SetAttribute("type", "Connection");
                XmlElement p = _e.OwnerDocument.CreateElement("P", _e.NamespaceURI);
                p.SetAttribute("type", "Port");
                p.InnerText = port;
                phys.AppendChild(p);
                _e.AppendChild(phys);
                _ports.Add(port);
            }
        }

        private partial class RedundantBus
        {
            private string _portB;
            public RedundantBus(string portA, string portB) : this(portA) { _portB = portB; }
            public IPCMSCLCommunicationPort CommunicationPortB { get { return new Port { Name = _portB }; } }
        }

        private class PElement : IPCMSCLCommunicationParameter
        {
            private readonly XmlElement _p;
            public PElement(XmlElement p) { _p = p; }
            public string Type { get { return _p.GetAttribute("type"); } }
            public string Value { get { return _p.InnerText; } set { _p.InnerText = value; } }
        }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.Exceptions
{
    /// <summary>Thrown by the SCL data server while another store of the same data is under way.</summary>
    public class SCLDataStoreOngoingException : Exception
    {
        public SCLDataStoreOngoingException(string message, string methodName, string targetDataBase) : base(message)
        {
            MethodName = methodName; TargetDataBase = targetDataBase;
        }
        public string MethodName { get; private set; }
        public string TargetDataBase { get; private set; }
    }
}
