using System;
using System.Drawing;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.CP.TypeData.AbstractClasses;

namespace DRAVEVIO.PCM.CP.TypeData.Classes
{
	/// <summary>
	/// Describes the IED type.
	/// </summary>
    public class IEDType : CDSTypeDescriptor, IIEDType
	{
        /// <summary>
        /// The type stays 0 and the bitmap stays null until the internal setters assign them, so
        /// callers must handle a null IedBitmap.
        /// </summary>
        int _type;
        Bitmap _iedBitMap = null;
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="cdsTypeData">IPCMCDSTypeData</param>
		/// <param name="typeId">typeId</param>
		/// <param name="name">name</param>
		/// <param name="description">description</param>
        /// <param name="internalTypeName">internal Type Name</param>
        /// <param name="isNameEditable">is the name editable</param>
		public IEDType(IPCMCDSTypeData cdsTypeData, Guid typeId, string name, string description, string internalTypeName, bool isNameEditable) : base(cdsTypeData, typeId, name, description, internalTypeName, isNameEditable)
        {
        }

		/// <summary>
		/// Type like IEC61850,...
		/// </summary>
		public int Type
        {
            get { return _type; }
            internal set { _type = value;}
        }

		/// <summary>
		/// Bitmap in the CDS object
		/// </summary>
		public Bitmap IedBitmap
        {
            // Every caller gets the same Bitmap instance, so disposing or drawing on it affects
            // all holders.
            get { return _iedBitMap; }
            internal set { _iedBitMap = value; }
        }
	}
}
