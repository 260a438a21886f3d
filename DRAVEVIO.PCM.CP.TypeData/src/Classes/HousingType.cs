using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.CP.TypeData.AbstractClasses;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Utilities;
using static DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type;

namespace DRAVEVIO.PCM.CP.TypeData.Classes
{
	/// <summary>
    /// Contains housing type information
	/// </summary>
	public class HousingType : CDSTypeDescriptor, IHousingType
	{
	    private readonly List<IHardwareModuleType> _hardwareModuleArray;
		/// <summary>
		/// This is an untyped ArrayList. AddHousingConfiguration only adds slot configuration
		/// descriptors, but ValidHousingConfigurations exposes this same list, so callers may add
		/// any object.
		/// </summary>
		private ArrayList _validHousingConfigurations;
		private Bitmap _frontBitmap;
        private Bitmap _rearBitmap;
        /// <summary>
        /// The slot count and housing type stay 0 until the loader sets them.
        /// </summary>
        private int _numberOfSlots = 0;
        private int _type = 0;
        private string _frontBmpFileName = string.Empty;
        private string _rearBmpFileName = string.Empty;
        private bool _isContiguous;

	    /// <summary>
		/// constructor
		/// </summary>
		/// <param name="cdsTypeData">methods for CDS Type data</param>
		/// <param name="typeId">type id</param>
		/// <param name="name">name must be unique</param>
		/// <param name="description">optional description</param>
        /// <param name="internalTypeName">internal Type Name</param>
        /// <param name="isNameEditable">is the name editable</param>
		public HousingType(IPCMCDSTypeData cdsTypeData, Guid typeId, string name, string description, string internalTypeName, bool isNameEditable) : base(cdsTypeData, typeId, name, description, internalTypeName, isNameEditable)
		{
			_hardwareModuleArray = new List<IHardwareModuleType>();
            _validHousingConfigurations = new ArrayList();
		}


        ///<summary>
        /// Number of slots of the housing.
        /// </summary>
        public int NumberOfSlots
        {
            get { return _numberOfSlots; }
            internal set { _numberOfSlots = value; }
        }


        ///<summary>
        /// Housing bitmap of the front.
        /// </summary>
        public Bitmap FrontBitmap
        {
            get	{	return _frontBitmap;	}
            internal set	{ _frontBitmap = value;	}
        }

		/// <summary>
		/// Tells whether applicable hardware module needs to be contiguous 
		/// </summary>
        public bool IsContiguous
        {
            get { return _isContiguous; }
            internal set { _isContiguous = value; }
        }
        /// <summary>
        /// Bitmap of the back side
        /// </summary>
        public Bitmap RearBitmap
        {
            get { return _rearBitmap; }
            internal set { _rearBitmap = value; }
        }
        
	/// <summary>
	/// Housing type which is predefined.
	/// </summary>
        public int Type
        {
            get { return _type; }
            internal set { _type = value; }
        }

		/// <summary>
		///	List of valid housing configuration which is the combination of hardware module (SlotConfigurationDescriptor)
		/// </summary>
		public System.Collections.ArrayList ValidHousingConfigurations
        {
            // This returns the live list, not a copy, so changes made by callers affect this
            // housing.
            get { return _validHousingConfigurations; }
		}

		#region IHousingType Members

		/// <summary>
		/// Gets the types of the modules of this housing
		/// </summary>
        public IHardwareModuleType[] ModuleTypes
        {
            // A new array is built on each read, in the order modules were added.
            get { return _hardwareModuleArray.ToArray(); }
        }
		#endregion

		#region internal methods

		/// <summary>
		/// Add the module instance to the list
		/// </summary>
		/// <param name="hardwareModule">hardware module type</param>
		public void AddModuleType(IHardwareModuleType hardwareModule)
		{
			// Neither null nor duplicate modules are rejected, and both show up in ModuleTypes.
			this._hardwareModuleArray.Add(hardwareModule);
		}

		/// <summary>
		/// adds a housing configuration to list of valid housing configurations
		/// </summary>
		/// <param name="slotConfiguration">configuration to add</param>
		public void AddHousingConfiguration(ISlotConfigurationDescriptor slotConfiguration)
		{
			this._validHousingConfigurations.Add(slotConfiguration);
		}
		#endregion
	}
}
