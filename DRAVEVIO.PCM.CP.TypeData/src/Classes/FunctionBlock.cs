using System;
using System.Collections;
using System.Collections.Generic;
using static DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.CP.TypeData.AbstractClasses;
using DRAVEVIO.PCM.CP.CommonResources;

namespace DRAVEVIO.PCM.CP.TypeData.Classes
{
	/// <summary>
	/// This class contains functionblock type information.
	/// Implementation for IFunctionBlockType interface
	/// </summary>
	public class FunctionBlock : CDSTypeDescriptor, IFunctionBlockType_v2, IFunctionBlockType
	{
		#region private members
		private string _category;
		private double _execTimeAvg;
		private double _execTimeMaxMs;
		private double _execTimeMinms;
		private int _maxNoOfInstances;
		private List<ISignalType> _signalTypeDescriptors;
		private int _type;
		private string _version;
		private List<IFBCreationRule> _creationRules;
		private bool _hasParameters;
		private string _fbDefFileName;
		private LogicType _logicType;
		private string _structurePath;
		private bool _isSystemFunction;
		private PCMDataVisibility _visibility;
		private Hashtable _htLogicalNode;
		private List<LDevice> _lDeviceList;
		private LD0 _lD0;
		private string _fnUDNOID;
		private string _filterId;
		private string _fnIECName;
		private string _fnANSIName;
		#endregion

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="cdsTypeData">
		/// This refers to the method list that are implemented in TypeDataService
		/// </param>
		/// <param name="typeId">
		/// system generated TypeId
		/// </param>
		/// <param name="name">
		/// name of the block
		/// </param>
		/// <param name="description">
		/// some additional information
		/// </param>
		public FunctionBlock(IPCMCDSTypeData cdsTypeData, Guid typeId, string name, string description, string internalTypeName, bool isNameEditable) : base(cdsTypeData, typeId, name, description, internalTypeName, isNameEditable)
		{
			_signalTypeDescriptors = new List<ISignalType>();
			_creationRules = new List<IFBCreationRule>();
			_htLogicalNode = new Hashtable();
			_lDeviceList = new List<LDevice> ();
			_lD0 = new LD0 ();
		}

		/// <summary>
		/// get or set the ANSIName by which function is represented in CP
		/// </summary>
		public string ANSIName
		{
			get
			{
				return _fnANSIName;
			}
			internal set
			{
				_fnANSIName = value;
			}
		}

		/// <summary>
		/// get or set the IECName by which function is represented in CP
		/// </summary>
		public string IECName
		{
			get
			{
				return _fnIECName;
			}
			internal set
			{
				_fnIECName = value;
			}
		}

		/// <summary>
		/// contains the category information.
		/// </summary>
		public string CategoryName
		{
			get	{ return _category;	}
			internal set { _category = value; }
        }

		/// <summary>
		/// Execution time: average time (mean value)
		/// The value in ms represents the time required for running the function (user logic) 
		/// for all instances in one pass of the associated task.
		/// </summary>
		public double ExecTimeAvgMs
		{
			get
			{
                // The result is always recomputed from the creation rules, so a value stored
                // through the setter is replaced here on the next read and never returned.
                _execTimeAvg = 0;
                // This guard keeps an empty rule list at 0; without it the division would be 0.0 /
                // 0, which gives NaN. Example: cycle times 2, 4 and 9 ms give (2 + 4 + 9) / 3 = 5
                // ms.
                if(_creationRules.Count > 0)
                {
                    // Each rule is cast to CreationRule, so a rule of another IFBCreationRule
                    // implementation throws InvalidCastException. A null rule throws
                    // NullReferenceException when CycleTimeMs is read.
                    foreach(CreationRule cRule in _creationRules)
                    {
                        _execTimeAvg += cRule.CycleTimeMs;
                    }
                    return (_execTimeAvg/_creationRules.Count);
                }
                else
                    return _execTimeAvg;
            }
			internal set
            {
                _execTimeAvg = value;
            }
		}

		/// <summary>
		/// Execution time: maximum time.
		/// The value in ms represents the maximum time required for running the function (user logic) 
		/// for all instances in one pass of the associated task.
		/// </summary>
		public double ExecTimeMaxMs
		{
			get
            {
                // The maximum starts at 0, so an empty rule list gives 0. If every cycle time is
                // negative, the result is also 0. Example: 2, 4 and 9 ms give 9 ms.
                _execTimeMaxMs = 0;
                // Like the average, this is recomputed on every read, so the setter's value is
                // overwritten.
                foreach(CreationRule cRule in _creationRules)
                {
                    if (cRule.CycleTimeMs > _execTimeMaxMs)
                        _execTimeMaxMs = cRule.CycleTimeMs;
                }
                return _execTimeMaxMs;
            }
			internal set
            {
                _execTimeMaxMs = value;
            }
		}

		/// <summary>
		/// Execution time: minimum time.
		/// The value in ms represents the minimum time required for running the function (user logic) 
		/// for all instances in one pass of the associated task.
		/// </summary>
		public double ExecTimeMinMs
		{
			get
            {
                _execTimeMinms = 0;
                // The minimum is seeded from the first rule, not from 0. A 0 seed would make every
                // non-negative list report 0. Example: 2, 4 and 9 ms give 2 ms, and an empty list
                // gives 0.
                if(_creationRules.Count > 0)
                    _execTimeMinms = ((CreationRule)_creationRules[0]).CycleTimeMs;
                // The first rule is compared with itself here, which is harmless. The same cast
                // rules as for the average apply.
                foreach(CreationRule cRule in _creationRules)
                {
                    if (_execTimeMinms > cRule.CycleTimeMs)
                        _execTimeMinms = cRule.CycleTimeMs;
                }
                return _execTimeMinms;
            }
			internal set
            {
                _execTimeMinms = value;
            }
		}


		/// <summary>
		/// Indicates whether the function contains parameters.
		/// </summary>
		public bool HasParameters
		{
			get{	return _hasParameters;}
			internal set {_hasParameters = value;	}
		}


		/// <summary>
		/// Indicates whether this is a system level function.
		/// </summary>
		public bool IsSystemFunction
		{
			get	{	return _isSystemFunction;}
			internal set	{	_isSystemFunction = value;	}
		}

		/// <summary>
		/// IEC 61131-3 compliant Domain specific function block or IEC 61131-3 compliant Non domain specific function block.
		/// </summary>
		public LogicType LogicType
		{
			get { return _logicType; }
			internal set { _logicType = value; }
		}
		
		/// <summary>
		/// Defines if the number of instances is restricted
		/// </summary>
		public int MaxNumberOfInstances
		{
			get	{	return _maxNoOfInstances;}
			internal set {_maxNoOfInstances = value;}
		}

		/// <summary>
		/// List of signal types in this function block
		/// </summary>
		public ISignalType[] SignalTypeDescriptors
		{
			get
			{
				// A new array is built on each read, so changing the returned array does not
				// change this block's signals.
				return _signalTypeDescriptors.ToArray();
			}
		}

		/// <summary>
		/// The structure path of the function block type
		/// </summary>
		public string StructurePath
		{
			get	{ return _structurePath;}
			internal set	{	_structurePath = value;	}
		}


		/// <summary>
		/// function block type
		/// </summary>
		public int Type
		{
			get	{	return _type;}
			internal set	{ _type = value; }
		}

		/// <summary>
		/// set or get the version number of type.
		/// The value is not calculated within the type.
		/// </summary>
		public string Version
		{
			get
            {
                return _version;
            }
			// Unlike most members here, the setter is public, so code outside this assembly can
			// change the version.
			set	{	_version = value;	}
		}

		/// <summary>
		/// Gets or sets pcm data visibility
		/// </summary>
		public PCMDataVisibility Visibility
		{
			get	{ return _visibility;}
			internal set { _visibility = value; }
		}

		/// <summary>
		/// gets or sets the FBDefFile Name
		/// </summary>
		public string FbDefFileName
		{
			get	{	return _fbDefFileName;	}
			internal set { _fbDefFileName = value; }
        }

        /// <summary>
        /// Get the FunctionOID to display the IED config tree.
        /// </summary>
		public string FuncOID
        {
            // The OID is the internal type name passed to the constructor, not a separate field.
            get { return InternalTypeName;  }
        }

        /// <summary>
        /// Get the FNUserDefinedNameOID to display the IED config tree.
        /// </summary>
        public string FNUserDefinedNameOID
        {
            get { return _fnUDNOID; }
            internal set { _fnUDNOID = value; }
        }

        /// <summary>
        /// get and set the LogicalNodeHash. This provides information about the FB's IecName, classes and its Attributes
        /// </summary>
		public Hashtable LogicalNodeHash
        {
            // This returns the live Hashtable, not a copy, so callers that change it change this
            // block's data.
            get { return _htLogicalNode; }
            internal set { _htLogicalNode = value; }
        }

        /// <summary>
        /// Get and set the LD0 information of the FB under process.
        /// </summary>
		public LD0 LD0
        {
            get { return _lD0; }
            internal set { _lD0 = value; }
        }

        /// <summary>
        /// get and set the LDevices. This gives the information of the instances of the FB
        /// </summary>
		public List<LDevice> LDevice
        {
            // This returns the live list, not a copy, and the internal setter may replace it with
            // null.
            get { return _lDeviceList; }
            internal set { _lDeviceList = value; }
		}
		public string FilterId
		{
			get	{	return _filterId;	}
			internal set { _filterId = value; }
		}

		///<summary>
		/// Primitive Data Attributes of the Ld0. 
		/// Key: DataSet Name
		/// Value: list of PrimitiveDataAttribute elements. 
		///
		/// Each primitive data attribute element is represented in dictionary with the below elements
		/// 1. name
		/// 2. type
		/// 3. bType
		/// 4. valKind
		/// 5. PropertyCategory
		/// 6. Value
		/// 7. PropertyName
		/// 8. PropertyValue
		///</summary>
		public Dictionary<string, List<Dictionary<string, string>>> PrimitiveDataAttributes { get; set; } = new Dictionary<string, List<Dictionary<string, string>>>();

		#region IFunctionBlockType Interface Implementation

		/// <summary>
		/// Returns a list of creation rules associated with this FB type.
		/// </summary>
		/// <returns></returns>
		public IFBCreationRule[] GetCreationRules()
		{
			// This is a copy in insertion order. The execution-time properties read the internal
			// list, not this array.
			return _creationRules.ToArray();
		}



		/// <summary>
		/// Returns signals of the specified direction
		/// </summary>
		/// <param name="direction">direction of signal</param>
		/// <returns>signal list</returns>
		public ISignalType[] GetSignalTypeDescriptors(DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData.Direction direction)
		{
            // Matches keep their insertion order. A direction with no matching signals gives an
            // empty array, never null.
            List<ISignalType> tempSignalList = new List<ISignalType>();
            foreach (ISignalType signal in _signalTypeDescriptors)
            {
                if(signal.Direction == direction)
                {
                    tempSignalList.Add(signal);
                }
            }
            return tempSignalList.ToArray();
        }

		#endregion

		#region internal methods

		/// <summary>
		/// adds a signal type to this type
		/// </summary>
		/// <param name="signal">
		/// signal type to be added
		/// </param>
		public void Addsignal(ISignalType signal) 
		{
			// There is no null or duplicate check. A duplicate appears twice in both signal
			// getters.
			this._signalTypeDescriptors.Add(signal);
		}


		/// <summary>
		/// adds a creation rule
		/// </summary>
		/// <param name="createRule">creation rule</param>
		public void AddCreationRule(IFBCreationRule createRule)
		{
			// Each added rule immediately affects ExecTimeAvgMs, ExecTimeMinMs and ExecTimeMaxMs.
			this._creationRules.Add(createRule);
		}

		#endregion
	}
}
