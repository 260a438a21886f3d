/*
 * Holds two immutable records read from type data: a BasicConnection pairing a source signal name
 * with a target signal name, and a BasicFunction describing one function instance by type GUID,
 * name, instance number, execution order, application id and cycle time. Both are filled once
 * through their constructors and expose only getters, so a changed value needs a new object.
 */
using System;

namespace DRAVEVIO.PCM.CP.TypeData.Classes {
    public class BasicConnection {
        #region Variables

        private string _sourceSignal = null;
        private string _targetSignal = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Stores both names as given; null or empty values are neither checked nor replaced.
        /// </summary>
        public BasicConnection(string sourceSignal, string targetSignal) {
            _sourceSignal = sourceSignal;
            _targetSignal = targetSignal;
        }

        #endregion

        #region Properties
        public string SourceSignal {
            get { return _sourceSignal; }
        }

        public string TargetSignal {
            get { return _targetSignal; }
        }

        #endregion
    }

    public class BasicFunction {
        #region Variables
        
        private Guid _typeID;
        private string _typeName;
        private double _cycleTime = -1;
        private int _instanceNumber = -1;
        private int _executionOrder = -1;
        private string _appId = null;

        #endregion

        #region Constructor

        /// <summary>
        /// typeId must be GUID text, since new Guid throws on null or badly formatted input before
        /// any other field is assigned.
        /// </summary>
        public BasicFunction(string typeId, string typeName, int instanceNumber, int executionOrder, string appId, double cycleTime) {
            _typeID = new Guid(typeId);
            _typeName = typeName;
            _instanceNumber = instanceNumber;
            _executionOrder = executionOrder;
            _appId = appId;
            _cycleTime = cycleTime;
        }

        #endregion

        #region Properties

        public Guid TypeId {
            get { return _typeID; }
        }

        public string TypeName {
            get { return _typeName; }
        }

        public int InstanceNumber {
            get { return _instanceNumber; }
        }

        public int ExecutionOrder {
            get { return _executionOrder; }
        }

        public string BasicConfAppId {
            get { return _appId; }
        }


        public double CycleTime {
            get { return _cycleTime; }
        }

        #endregion
    }
}
