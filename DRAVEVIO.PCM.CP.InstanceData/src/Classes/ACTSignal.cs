/*
 * Holds one signal of a block: its name, owning block, type Guid and line number, plus two
 * separate boxed value slots, exposed through the IACTSignal interface.
 */
using System;
using DRAVEVIO.PCM.Tools.ACTInterfaces;

namespace DRAVEVIO.PCM.CP.InstanceData.Classes
{
    public class ACTSignal : DRAVEVIO.PCM.Tools.ACTInterfaces.IACTSignal
    {
        private string _name;
        private IACTBlock _parentBlock;
        private Guid _typeId;
        private int _lineId;

        /// <summary>
        /// Stores each argument as given, without checks; both value slots start as null.
        /// </summary>
        public ACTSignal(string name, IACTBlock parentBlock, Guid typeId, int lineID)
        {
            _name = name;
            _parentBlock = parentBlock;
            _typeId = typeId;
            _lineId = lineID;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public IACTBlock ParentBlock
        {
            get { return _parentBlock; }
            set { _parentBlock = value; }
        }

        public Guid TypeID
        {
            get { return _typeId; }
            set { _typeId = value; }
        }

        private ValueType _signalType;
        /// <summary>
        /// Reads and writes _signalValue, whereas signalValue, whose name differs only by case,
        /// uses the separate _signalType field.
        /// </summary>
        public ValueType SignalValue
        {
            get { return _signalValue; }
            set { _signalValue = value; }
        }
        private ValueType _signalValue;

        public int LineID
        {
            get { return _lineId; }
            set { _lineId = value; }
        }

        public ValueType signalValue
        {
            get { return _signalType; }
            set { _signalType = value; }
        }

        /// <summary>
        /// Returns the name alone, so a signal built with a null name yields null.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }

    }
}
