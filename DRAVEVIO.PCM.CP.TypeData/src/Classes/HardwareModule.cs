using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Utilities;
using DRAVEVIO.PCM.CP.TypeData.AbstractClasses;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;

namespace DRAVEVIO.PCM.CP.TypeData.Classes
{
    /// <summary>
    /// Contains hardware module type information
    /// </summary>
    public class HardwareModule : CDSTypeDescriptor, IHardwareModuleType_v2, IHardwareModuleType
    {
        private readonly List<IChannelType> _analogInputChannelTypeList;
        private readonly List<IChannelType> _analogOutputChannelTypeList;
        private readonly List<IChannelType> _binaryInputChannelTypeList;
        private readonly List<IChannelType> _binaryOutputChannelTypeList;
        private readonly List<IChannelType> _channelTypeList;
        private Bitmap _hwModuleBitmapAnalogInputs;
        private Bitmap _hwModuleBitmapAnalogOutputs;
        private Bitmap _hwModuleBitmapBinaryInputs;
        private Bitmap _hwModuleBitmapBinaryOutputs;
        private Bitmap _hwModuleBitmapGoose;
        private HWModuleGroup _group;
        /// <summary>
        /// A module reports 0 required slots until the loader sets a value.
        /// </summary>
        private int _slotsRequired = 0;
        private int _type;
        private string _variantName;
        private List<IFBCreationRule> _creationRules;
        private List<IFunctionBlockType> _associatedFbBlocks;
        private List<IChannelType> _binaryForcedOutputChannels;
        private List<IChannelType> _analogForcedOutputChannels;
        /// <summary>
        /// The filter id, OID and version start empty rather than null, so their getters return a
        /// non-null string unless a setter assigns null.
        /// </summary>
        private string _filterId = string.Empty;
        private string _hwINameOID = string.Empty;
        private string _version = string.Empty;
        /// <summary>
        /// The contiguous placement check is on by default and only turns off when the setter is
        /// given false.
        /// </summary>
        private bool _isContiguousCheckRequired = true;
        private List<Guid> _associatedBlocksParamTypeIds = null;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="cdsTypeData">methods for CDS Type data</param>
        /// <param name="typeId">type id</param>
        /// <param name="name">name must be unique</param>
        /// <param name="description">optional description</param>
        /// <param name="internalTypeName">internal Type Name</param>
        /// <param name="isNameEditable">is the name editable</param>
        public HardwareModule(IPCMCDSTypeData cdsTypeData, Guid typeId, string name, string description, string internalTypeName, bool isNameEditable) : base(cdsTypeData, typeId, name, description, internalTypeName, isNameEditable)
        {
            _analogInputChannelTypeList = new List<IChannelType>();
            _analogOutputChannelTypeList = new List<IChannelType>();
            _binaryInputChannelTypeList = new List<IChannelType>();
            _binaryOutputChannelTypeList = new List<IChannelType>();
            _channelTypeList = new List<IChannelType>();
            _creationRules = new List<IFBCreationRule>();
            _associatedFbBlocks = new List<IFunctionBlockType>();
            _binaryForcedOutputChannels = new List<IChannelType>();
            _analogForcedOutputChannels = new List<IChannelType>();
            // This list is created here so that AssociatedBlocksParameters and
            // AddAssociatedBlocksParameterTypeIds never see null.
            _associatedBlocksParamTypeIds = new List<Guid>(); //Initialize _associatedBlocksParamTypeIds
        }

        /// <summary>
        /// array of analog input channel types belonging to this HW module type
        /// </summary>
        public IChannelType[] AnalogInputChannelTypeDescriptors
        {
            get { return _analogInputChannelTypeList.ToArray(); }
        }

        /// <summary>
        /// array of analog output channel types belonging to this HW module type
        /// </summary>
        public IChannelType[] AnalogOutputChannelTypeDescriptors
        {
            get { return _analogOutputChannelTypeList.ToArray(); }
        }

        /// <summary>
        /// array of binary input channel types belonging to this HW module type
        /// </summary>
        public IChannelType[] BinaryInputChannelTypeDescriptors
        {
            get { return _binaryInputChannelTypeList.ToArray(); }
        }

        /// <summary>
        /// array of binary output channel types belonging to this HW module type
        /// </summary>
        public IChannelType[] BinaryOutputChannelTypeDescriptors
        {
            get { return _binaryOutputChannelTypeList.ToArray(); }
        }

        /// <summary>
        /// array of all channel types belonging to this HW module type
        /// </summary>
        public IChannelType[] ChannelTypeDescriptors
        {
            get { return _channelTypeList.ToArray(); }
        }        

        /// <summary>
        /// the associated function type of the HW module type
        /// </summary>
        public IFunctionBlockType FunctionType
        {
            get
            {
                // This returns the first block added through AddAssociatedFbBlock, or null when
                // none has been added. Later associations are reachable only through
                // AssociatedFunctionBlocks.
                if(_associatedFbBlocks.Count > 0)
                {
                    return _associatedFbBlocks[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Which HWModuleGroup flag that is associated with this HW module type.
        /// It is used to state which pin group and which module position in housing this can be used.
        /// </summary>
        public HWModuleGroup Group
        {
            get { return _group; }
            internal set { _group = value; }
        }

        /// <summary>
        /// Checks if this hardware module needs to be contiguous.
        /// </summary>
        public bool IsContiguousCheckRequired
        {
            get { return _isContiguousCheckRequired; }
            internal set { _isContiguousCheckRequired = value; }
        }

        /// <summary>
        /// get or set HWModuleBitmapAnalogInputs
        /// </summary>
        public Bitmap HwModuleBitmapAnalogInputs
        {
            get { return _hwModuleBitmapAnalogInputs; }
            internal set { _hwModuleBitmapAnalogInputs = value; }
        }

        /// <summary>
        /// get or set HWModuleBitmapAnalogOutputs
        /// </summary>
        public Bitmap HwModuleBitmapAnalogOutputs
        {
            get { return _hwModuleBitmapAnalogOutputs; }
            internal set { _hwModuleBitmapAnalogOutputs = value; }
        }

        /// <summary>
        /// get or set HWModuleBitmapBinaryInputs
        /// </summary>
        public Bitmap HwModuleBitmapBinaryInputs
        {
            get { return _hwModuleBitmapBinaryInputs; }
            internal set { _hwModuleBitmapBinaryInputs = value; }
        }

        /// <summary>
        /// get or set HWModuleBitmapBinaryOutputs
        /// </summary>
        public Bitmap HwModuleBitmapBinaryOutputs
        {
            get { return _hwModuleBitmapBinaryOutputs; }
            internal set { _hwModuleBitmapBinaryOutputs = value; }
        }

        /// <summary>
        /// get or set HWModuleBitmapGoose
        /// </summary>
        public Bitmap HwModuleBitmapGoose
        {
            get { return _hwModuleBitmapGoose; }
            internal set { _hwModuleBitmapGoose = value; }
        }


        /// <summary>
        /// Number of slots that is required to place this hardware module in a protection relay housing.
        /// </summary>
        public int SlotsRequired
        {
            get	{	return _slotsRequired; }
            internal set { _slotsRequired = value; }
        }

        /// <summary>
        /// hardware module integer type
        /// </summary>
        public int Type
        {
            get { return _type; }
            internal set { _type = value; }
        }

        /// <summary>
        /// variant name read from dat file
        /// </summary>
        public string VariantName
        {
            get { return _variantName; }
            internal set { _variantName = value; }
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
            internal set { _version = value; }
        }

        #region IHardwareModuleType_v2 (CP9 and higher) implementation

        /// <summary>
        /// array of function blocks that are associated with this hardware module.
        /// </summary>
        public IFunctionBlockType[] AssociatedFunctionBlocks
        {
            get
            {
                // This is a copy in the order the blocks were added.
                return _associatedFbBlocks.ToArray();
            }
        }

        /// <summary>
        /// array of binary forced output channel types belonging to this HW module type
        /// </summary>
        public IChannelType[] BinaryForcedOutputChannelTypeDescriptors
        {
            get { return _binaryForcedOutputChannels.ToArray(); }
        }

        /// <summary>
        /// array of analog forced output channel types belonging to this HW module type
        /// </summary>
        public IChannelType[] AnalogForcedOutputChannelTypeDescriptors
        {
            get { return _analogForcedOutputChannels.ToArray(); }
        }

        /// <summary>
        /// get or set the user defined name OID of the hardware module
        /// </summary>
        public string HwUserDefinedNameOID
        {
            get { return _hwINameOID; }
            internal set { _hwINameOID = value; }
        }

        /// <summary>
        /// Gets or sets the filter id and uses this value to filter out modules in hwtool
        /// </summary>
        public string FilterId
        {
            get { return _filterId; }
            internal set { _filterId = value; }
        }

        /// <summary>
        /// get the AssociatedBlocksParameters
        /// </summary>
        public List<Guid> AssociatedBlocksParameters
        {
            // This returns the live list, not a copy, so callers can add or remove ids.
            get { return _associatedBlocksParamTypeIds; }
        }

        #endregion

        #region HardwareModule Members

        /// <summary>
        /// Adds association to a function block(it might be multiple function blocks) to this hardware module.
        /// </summary>
        /// <param name="fbType">associated function block</param>
        public void AddAssociatedFbBlock(FunctionBlock fbType)
        {
            // Only a concrete FunctionBlock is accepted, but it is stored as IFunctionBlockType.
            // There is no duplicate or null check.
            this._associatedFbBlocks.Add(fbType);
        }

        #endregion

        #region IHardwareModuleType Members

        /// <summary>
        /// Returns a list of creation rules associated with this hardware module type.
        /// </summary>
        /// <returns></returns>
        public IFBCreationRule[] GetCreationRules()
        {
            return _creationRules.ToArray();
        }

        #endregion

        #region internal methods

        /// <summary>
        /// adds a creation rule
        /// </summary>
        /// <param name="createRule">creation rule</param>
        public void AddCreationRule(IFBCreationRule createRule)
        {
            this._creationRules.Add(createRule);
        }

        /// <summary>
        /// adds an output channel to channel list
        /// </summary>
        /// <param name="channel">channel to add</param>
        public void AddOutputChannel(IChannelType channel)
        {
            // A DataType of 1 counts as binary. Every other value, including unknown ones, goes to
            // the analog list. A null channel throws before either list changes.
            if (channel.DataType == 1)
            {
                this._binaryOutputChannelTypeList.Add(channel);
            }
            else
            {
                this._analogOutputChannelTypeList.Add(channel);
            }
            // Every channel is also recorded in the combined list, so ChannelTypeDescriptors holds
            // inputs, outputs and forced outputs together.
            this._channelTypeList.Add(channel);
        }

        /// <summary>
        /// adds an input channel to channel list
        /// </summary>
        /// <param name="channel">channel to add</param>
        public void AddInputChannel(IChannelType channel)
        {
            // The same rule applies here as for outputs: DataType 1 is binary and anything else is
            // analog.
            if (channel.DataType == 1)
            {
                this._binaryInputChannelTypeList.Add(channel);
            }
            else
            {
                this._analogInputChannelTypeList.Add(channel);
            }
            this._channelTypeList.Add(channel);
        }

        /// <summary>
        /// adds a force output channel to channel list
        /// </summary>
        /// <param name="channel">channel to add</param>
        public void AddForceOutputChannel(IChannelType channel)
        {
            // Example: one binary input, two analog outputs and one binary forced output give a
            // combined ChannelTypeDescriptors length of 4.
            if (channel.DataType == 1)
            {
                _binaryForcedOutputChannels.Add(channel);
            }
            else
            {
                _analogForcedOutputChannels.Add(channel);
            }
            // Forced outputs go into the combined list but not into the ordinary output lists, so
            // they never appear in BinaryOutputChannelTypeDescriptors.
            _channelTypeList.Add(channel);
        }

        /// <summary>
        /// This method adds a parameter typeId of the associated blocks
        /// </summary>
        /// <param name="typeId"></param>
        public void AddAssociatedBlocksParameterTypeIds(string typeId)
        {
            // Guid parsing throws ArgumentNullException for null and FormatException for malformed
            // text. In either case nothing is added. Duplicate ids are kept.
            _associatedBlocksParamTypeIds.Add(new Guid(typeId));
        }

        #endregion

    }
}
