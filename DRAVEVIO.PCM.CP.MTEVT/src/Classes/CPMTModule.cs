using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;

namespace DRAVEVIO.PCM.CP.MTEVT.Classes
{
    /// <summary>
    /// Drived class for Module.For CP disp in MTFrameWork
    /// </summary>
    public class CPMTModule: Module 
    {
        private string _typeName = string.Empty;
        private string _instanceNumber = string.Empty;

        /// <summary>
        /// Type name and instance number are fixed at construction; nothing here checks them for
        /// null.
        /// </summary>
        public CPMTModule(string name, string typeName, string instanceNumber)
            : base(name)
        {
            _typeName = typeName;
            _instanceNumber = instanceNumber;
        }

        public string TypeName
        {
            get
            {
                return _typeName;
            }
        }

        public string InstanceNumber
        {
            get
            {
                return _instanceNumber;
            }
        }
    }
}
