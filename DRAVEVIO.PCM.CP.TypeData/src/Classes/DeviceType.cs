using System.Drawing;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.CP.TypeData.AbstractClasses;

namespace DRAVEVIO.PCM.CP.TypeData.Classes
{
    /// <summary>
    /// Device Type interface.
    /// </summary>
    public class DeviceType : CDSTypeDescriptor, IIEDType
    {
        /// <summary>
        /// Type of Device. See <see cref="IeDeviceType"/> for possible values.
        /// </summary>
        private int _type;
        /// <summary>
        /// Bitmap of IED.
        /// </summary>
        private Bitmap _iedBitmap = null;

        /// <summary>
        /// Constructor for CDS Type data
        /// </summary>
        /// <param name="cdsTypeData">IPCMCDSTypeData</param>
        /// <param name="typeId"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="internalTypeName"></param>
        /// <param name="isNameEditable"></param>
        public DeviceType(IPCMCDSTypeData cdsTypeData, System.Guid typeId, string name, string description, string internalTypeName, bool isNameEditable)
          : base(cdsTypeData, typeId, name, description, internalTypeName, isNameEditable)
        {
        }

        /// <summary>
        /// See <see cref="IeDeviceType"/> for possible values.
        /// </summary>
        public int Type
        {
            get
            {
                // Returns the stored int as is. Nothing here checks it against IeDeviceType, so
                // any value set internally comes back unchanged.
                return _type;
            }
            internal set
            {
                _type = value;
            }
        }
        /// <summary>
        /// Bitmap of IED.
        /// </summary>
        public Bitmap IedBitmap
        {
            get
            {
                // Null until set internally. Every caller gets the same Bitmap instance, so
                // disposing it or drawing on it affects every other user of this device type.
                return _iedBitmap;
            }
            internal set
            {
                _iedBitmap = value;
            }
        }
    }

} // Namespace
