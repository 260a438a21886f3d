#region NameSpaces

using System;
using System.Collections.Generic;

using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.IEC61850Interfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.SMTInterfaces.SMTCapability;

#endregion

namespace DRAVEVIO.PCM.CP.SMTCapability.Classes
{
    /// <summary>
    /// This class implements the IPCMSMTGridSettings interface.
    /// </summary>
    public class CPSMTGridSettings : IPCMSMTGridSettings_V1, IPCMSMTGridSettings
    {
        #region "Attributes"
        /// <summary>
        /// Lower values are presented first; the factory spaces them by ten, from 0 for binary
        /// input to 60 for LED.
        /// </summary>
        private int _gridOrder = 0;
        private Guid _gridGUID = Guid.Empty;
        private string _gridName = string.Empty;
        private string _helpKeyword = string.Empty;
        private bool _isBinaryGrid = false;
        private bool _isGlueLogicEnabled = false;
        /// <summary>
        /// Set only by the constructor, which always makes it true.
        /// </summary>
        private bool _isAllowConnectionToSelf;
        /// <summary>
        /// Whether the grid can invert a connection; the factory enables it only for the binary,
        /// function and LED grids.
        /// </summary>
        private bool _isInverterFunctionalitySupported = false;
        private bool _isResizeRows;
        private bool _isResizeColumns;
        private bool _isSourceObjectsAsRows = false;
        private bool _isNotifyOnExistingConnection;
        /// <summary>
        /// This default is replaced in the public constructor; it stays only on the private
        /// parameterless path.
        /// </summary>
        private SMTGridType _gridType = SMTGridType.PhysicalBinaryInput;
        private Quantity _sourceQuantity;
        private Quantity _targetQuantity;
        /// <summary>
        /// The factory gives each grid a distinct single-bit value (1, 2, 4, 8, 16, 32, 64), so the
        /// values can be combined as flags.
        /// </summary>
        private int _gridVisibility = 0;
        private SMTItemTextToDisplay _displayMode;
        /// <summary>
        /// Always false as set by the constructor, including for the GOOSE grid.
        /// </summary>
        private bool _isGooseGridSupportMoreConnections = false;

        // Source / Target modules types for the grid.        
        private List<Type> _sourceModuleTypes = new List<Type>();
        /// <summary>
        /// Lists are filled only through the Add methods below, which keep each entry unique.
        /// </summary>
        private List<Type> _targetModuleTypes = new List<Type>();
        /// <summary>
        /// Only the GOOSE and LED grids add entries; the other grids leave this list empty.
        /// </summary>
        private List<IEC61850DataType> _sourceGooseDataTypes = new List<IEC61850DataType>();
        #endregion

        #region "Constructor"
        /// <summary>
        /// Constructor
        /// </summary>
        private CPSMTGridSettings() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="gridName">Grid Name</param>
        /// <param name="gridOrder">Grid Order</param>
        /// <param name="helpKeyword">Help Keyword</param>
        /// <param name="isBinaryGrid">Is Binary Grid</param>
        /// <param name="isGlueLogicEnabled">Is Glue Logic Enabled</param>
        /// <param name="isSourceObjectsAsRows">Is Source Objects As Rows</param>
        /// <param name="gridType">Grid Type</param>
        /// <param name="gridVisibility">Grid Visibility</param>        
        /// <param name="sourceQuantity">Source Quantity</param>
        /// <param name="targetQuantity">Target Quantity</param>
        /// <param name="isInverterFunctionalitySupported">Is Inverter Functionality Supported</param>
        public CPSMTGridSettings(string gridName, int gridOrder, string helpKeyword, bool isBinaryGrid, bool isGlueLogicEnabled, bool isSourceObjectsAsRows, SMTGridType gridType, int gridVisibility, Quantity sourceQuantity, Quantity targetQuantity, bool isInverterFunctionalitySupported)
        {
            // Grid-specific values come from the factory; the remaining fields are fixed defaults
            // set below.
            _gridName = gridName;
            _gridOrder = gridOrder;
            _helpKeyword = helpKeyword;
            _isBinaryGrid = isBinaryGrid;
            _isGlueLogicEnabled = isGlueLogicEnabled;
            _isSourceObjectsAsRows = isSourceObjectsAsRows;
            _gridType = gridType;
            _gridVisibility = gridVisibility;
            _sourceQuantity = sourceQuantity;
            _targetQuantity = targetQuantity;
            _isInverterFunctionalitySupported = isInverterFunctionalitySupported;

            // For Now Let us assume the following settings are available by default if the unit supports SMT
            _gridGUID = Guid.NewGuid();
            // The following settings are the same for every grid this constructor builds.
            _isResizeRows = true;
            _isResizeColumns = true;
            _isAllowConnectionToSelf = true;
            _isNotifyOnExistingConnection = true;
            _displayMode = SMTItemTextToDisplay.FullItemName;
            _isGooseGridSupportMoreConnections = false;        
        }
        # endregion 

        #region "Getters"

        # region IPCMSMTGridSettings Interface

        /// <summary>
        /// To control the order of presentation of the grids.
        /// </summary>
        public int GridOrder
        {
            get { return _gridOrder; }
        }

        /// <summary>
        /// To get Grid Id
        /// </summary>
        /// <returns>Grid Id</returns>
        public Guid GridID
        {
            get { return _gridGUID; }
        }

        /// <summary>
        /// To get Grid Name
        /// </summary>
        /// <returns>Grid Name</returns>
        public string GridName
        {
            get { return _gridName; }
        }

        /// <summary>
        /// To get Help Keyword associated with the grid.
        /// </summary>
        [Obsolete("Currently CP ConnPack is not installing the PCM600 Help File, as a result it is not possible to give correctly the help files related to SMT Grids. SMT Tool should handle this properly.")]
        public string HelpKeyword
        {
            get { return _helpKeyword; }
        }

        /// <summary>
        /// To get returns isBinaryGrid true or false
        /// </summary>
        public bool BinaryGrid
        {
            get { return _isBinaryGrid; }
        }

        /// <summary>
        /// To get returns isGlueLogicEnabled true or false
        /// </summary>
        public bool GlueLogicEnabled
        {
            get { return _isGlueLogicEnabled; }
        }

        /// <summary>
        /// To get isAllowConnectionToSelf returns AllowConnectionToSelf true or false
        /// </summary>
        public bool AllowConnectionToSelf
        {
            get { return _isAllowConnectionToSelf; }
        }

        /// <summary>
        /// To get returns InverterFunctionalitySupported true or false
        /// </summary>
        public bool InverterFunctionalitySupported
        {
            get { return _isInverterFunctionalitySupported; }
        }

        /// <summary>
        /// To get IsResizeRows returns ResizeRows true or false
        /// </summary>
        public bool ResizeRows
        {
            get { return _isResizeRows; }
        }

        /// <summary>
        /// To get IsResizeColumns returns ResizeColumns true or false
        /// </summary>
        public bool ResizeColumns
        {
            get { return _isResizeColumns; }
        }

        /// <summary>
        /// To get isSourceObjectsAsRows returns SourceObjectsAsRows true or false
        /// </summary>
        public bool SourceObjectsAsRows
        {
            get { return _isSourceObjectsAsRows; }
        }

        /// <summary>
        /// To get isNotifyOnExistingConnection returns NotifyOnExistingConnection true or false
        /// </summary>
        public bool NotifyOnExistingConnection
        {
            get { return _isNotifyOnExistingConnection; }
        }

        /// <summary>
        /// To get GridType returns gridType
        /// </summary>
        public SMTGridType GridType
        {
            get { return _gridType; }
        }

        /// <summary>
        /// To get GridVisibility returns gridVisibility
        /// </summary>
        public int GridVisibility
        {
            get { return _gridVisibility; }
        }

        /// <summary>
        /// To get sourceQuantity
        /// </summary>
        public Quantity SourceQuantity
        {
            get { return _sourceQuantity; }
        }

        /// <summary>
        /// To get targetQuantity
        /// </summary>
        public Quantity TargetQuantity
        {
            get { return _targetQuantity; }
        }

        /// <summary>
        /// To get DisplayMode returns  displayMode.
        /// </summary>
        public SMTItemTextToDisplay DisplayMode
        {
            get { return _displayMode; }
        }

        /// <summary>
        /// To get SourceModuleTypes
        /// </summary>
        public List<Type> SourceModuleTypes
        {
            // The live list is returned, so callers can change it directly and skip the duplicate
            // check in AddSourceModuleType.
            get { return _sourceModuleTypes; }
        }

        /// <summary>
        /// To get TargetModuleTypes
        /// </summary>
        public List<Type> TargetModuleTypes
        {
            get { return _targetModuleTypes; }
        }

        /// <summary>
        /// To get SourceGooseDataTypes
        /// </summary>
        public List<IEC61850DataType> SourceGooseDataTypes
        {
            get { return _sourceGooseDataTypes; }
        }

        /// <summary>
        /// To get IsGooseGridSupportsMoreConnections
        /// </summary>
        /// <returns>IsGooseGridSupportsMoreConnections</returns>
        public bool IsGooseGridSupportMoreConnections
        {
            get { return _isGooseGridSupportMoreConnections; }
        }
        # endregion

        # endregion

        #region "Methods"
        /// <summary>
        /// To Add a SourceModuleType
        /// </summary>
        /// <param name="moduleType">Module Type</param>
        public void AddSourceModuleType(Type moduleType)
        {
            // List.Contains compares Type by equality, so adding the same interface twice leaves
            // one entry.
            if (!_sourceModuleTypes.Contains(moduleType))
            {
                _sourceModuleTypes.Add(moduleType);
            }
        }

        /// <summary>
        /// To Add a TargetModuleType
        /// </summary>
        /// <param name="moduleType">Module Type</param>
        public void AddTargetModuleType(Type moduleType)
        {
            // Same duplicate guard as for source module types.
            if (!_targetModuleTypes.Contains(moduleType))
            {
                _targetModuleTypes.Add(moduleType);
            }
        }

        /// <summary>
        /// To Add SourceGooseDataType
        /// </summary>
        /// <param name="iec61850DataType">IEC61850DataType</param>
        public void AddSourceGooseDataType(IEC61850DataType iec61850DataType)
        {
            // Enum values compare by value, so each data type appears once however often it is
            // added.
            if (!_sourceGooseDataTypes.Contains(iec61850DataType))
            {
                _sourceGooseDataTypes.Add(iec61850DataType);
            }
        }        
    }
    # endregion
}
