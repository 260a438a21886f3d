using System;
using System.Collections;
using System.Collections.Generic;
using DRAVEVIO.PCM.Tools.ACTInterfaces;
using DRAVEVIO.PCM.CP.InstanceData.Enums;


namespace DRAVEVIO.PCM.CP.InstanceData.Classes
{
    /// <summary>
    /// Instance data for one function block. The two parameterised constructors create empty input
    /// and output signal lists, and the Add methods append to them.
    /// </summary>
    public class ACTBlock : IACTBlock
    {
        private UserAction _action;
        private double _cycleTime;
        private int _executionOrder;
        private string _instanceName;
        private int _instanceNumber;
        private Guid _typeId;
        private string _typeName;
        private List<ACTSignal> _inputSignalTypes;
        private List<ACTSignal> _outputSignalTypes;
        /// <summary>
        /// Starts as an empty string rather than null. Neither constructor sets it.
        /// </summary>
        public string _funOid = string.Empty;
        private string _objOid;
        private Guid _id;
        private string _appId;
        private bool _isHwModule;

        private Hashtable _parameterInformation;

        #region Constructors

        #region Constructors for serialization/deserialization

        /// <summary>
        /// This is the only constructor that sets objOid and appId. ObjOid and AppId have no
        /// setters, so they keep these values. ID is not set here and stays Guid.Empty until
        /// assigned.
        /// </summary>
        public ACTBlock(UserAction Action, Guid typeId, double cycleTime, int executionOrder, string instanceName,
                        int instanceNumber, string typeName, string objOid, string appId, bool ishwModule)
        {
            _action = Action;
            _typeId = typeId;
            _cycleTime = cycleTime;
            _executionOrder = executionOrder;
            _instanceName = instanceName;
            _instanceNumber = instanceNumber;
            _typeName = typeName;
            _inputSignalTypes = new List<ACTSignal>();
            _outputSignalTypes = new List<ACTSignal>();
            _objOid = objOid;
            _appId = appId;
            _isHwModule = ishwModule;
        }

        /// <summary>
        /// ObjOid and AppId stay null with this constructor, because nothing else assigns them.
        /// </summary>
        public ACTBlock(UserAction Action, Guid typeId, double cycleTime, int executionOrder, string instanceName,
                        int instanceNumber, string typeName, bool ishwModule)
        {
            _action = Action;
            _typeId = typeId;
            _cycleTime = cycleTime;
            _executionOrder = executionOrder;
            _instanceName = instanceName;
            _instanceNumber = instanceNumber;
            _typeName = typeName;
            _inputSignalTypes = new List<ACTSignal>();
            _outputSignalTypes = new List<ACTSignal>();
            _isHwModule = ishwModule;
        }

        public ACTBlock()
        {
            _inputSignalTypes = new List<ACTSignal>();
            _outputSignalTypes = new List<ACTSignal>();
        }

        #endregion

        #endregion

        #region Destructors

        ~ACTBlock()
        {
        }

        #endregion
 

        #region Properties

        /// <summary>
        /// Gets or sets the Action on the Block.
        /// </summary>
        public UserAction Action
        {
            get { return _action; }
            set { _action = value; }
        }

        /// <summary>
        /// Gets or sets the Cycle Time for this Block.
        /// </summary>
        public double CycleTime
        {
            get { return _cycleTime; }
            set { _cycleTime = value; }
        }

        /// <summary>
        /// Gets or sets the Execution Order for this Block.
        /// </summary>
        public int ExecutionOrder
        {
            get { return _executionOrder; }
            set { _executionOrder = value; }
        }

        /// <summary>
        /// Gets or sets the Instance Name for this Block.
        /// </summary>
        public string InstanceName
        {
            get { return _instanceName; }
            set { _instanceName = value; }
        }

        /// <summary>
        /// Gets or sets the Instance Number for this Block.
        /// </summary>
        public int InstanceNumber
        {
            get { return _instanceNumber; }
            set { _instanceNumber = value; }
        }

        /// <summary>
        /// Gets or sets the Type for this Block.
        /// </summary>
        public Guid TypeID
        {
            get { return _typeId; }
            set { _typeId = value; }
        }

        /// <summary>
        /// Gets or sets the ID for this Block
        /// </summary>
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Gets or sets the Type Name for this Block.
        /// </summary>
        public string TypeName
        {
            get { return _typeName; }
            set { _typeName = value; }
        }

        /// <summary>
        /// Gets or sets whether this is a Hw module
        /// </summary>
        public bool IsHWModule
        {
            get { return _isHwModule; }
            set { _isHwModule = value; }
        }

        public string FunOID
        {
            get { return _funOid; }
            set { _funOid = value; }
        }

        /// <summary>
        /// Gets all the input signals from this block.
        /// </summary>
        /// <returns>An array of input signal types from this block.</returns>
        public IACTSignal[] GetInputSignals()
        {
            // ToArray copies the list, so changing the returned array does not change the block.
            // The ACTSignal objects inside are still shared references.
            return _inputSignalTypes.ToArray();
        }

        /// <summary>
        /// Returns the same full input list as the parameterless overload, typed as ACTSignal
        /// instead of IACTSignal.
        /// </summary>
        public ACTSignal[] GetInputSignals(string signal)
        {
            return _inputSignalTypes.ToArray();
        }

        /// <summary>
        /// Gets all the output signal types from this block.
        /// </summary>
        /// <returns>An array of output signal types from this block.</returns>
        public IACTSignal[] GetOutPutSignals()
        {
            return _outputSignalTypes.ToArray();
        }

        /// <summary>
        /// Returns the same full output list as the parameterless overload, typed as ACTSignal
        /// instead of IACTSignal.
        /// </summary>
        public ACTSignal[] GetOutPutSignals(string signal)
        {
            return _outputSignalTypes.ToArray();
        }

        /// <summary>
        /// Read-only. Set only through the first constructor.
        /// </summary>
        public string ObjOid
        {
            get { return _objOid; }
        }

        public string AppId
        {
            get { return _appId; }
        }

        /// <summary>
        /// No constructor creates this table, so it is null until a caller assigns one.
        /// </summary>
        public Hashtable ParameterInformation
        {
          get { return _parameterInformation; }
          set { _parameterInformation = value; }
          
        }

        #endregion

        #region Methods

        /// <summary>
        /// Appends without checking for null or duplicates. Signals come back from GetInputSignals
        /// in the order they were added.
        /// </summary>
        public void AddInputSignals(ACTSignal signal)
        {
            _inputSignalTypes.Add(signal);
        }

        /// <summary>
        /// Same rule as the input list: no null or duplicate check, and the order of addition is
        /// kept.
        /// </summary>
        public void AddOutputSignals(ACTSignal signal)
        {
            _outputSignalTypes.Add(signal);
        }

        #endregion
    }
}
