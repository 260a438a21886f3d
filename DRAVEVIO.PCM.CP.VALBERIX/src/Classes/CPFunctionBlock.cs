/*
 * Models a function block placed in a POU and built from its block type. The two-argument
 * constructor copies the name and visibility from the type and gives the block a new object id. It
 * also creates one FbSignal per signal type descriptor, each with its own new id and a reference
 * back to this block. GetSignals then filters those signals by the direction of their signal
 * types. The parameterless constructor leaves the type, POU and name unset and the signal list
 * empty, so GetTypeDescriptor returns null and GetSignals returns an empty array for such a block.
 */
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using System;
using System.Collections.Generic;
using Direction = DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData.Direction;

namespace DRAVEVIO.PCM.CP.VALBERIX.Classes
{
    /// <summary>
    /// A function block of a POU with one signal per signal type of its block type, each with a new
    /// object id.
    /// </summary>
    public class CPFunctionBlock : IFunctionBlock
    {
        string _name;
        string _comment;
        Guid _objectId;
        string _customerName;
        string _description;
        /// <summary>
        /// InstanceNumber and ExecutionOrder are stored as given, with no checks, and both start at
        /// 0.
        /// </summary>
        int _instanceNumber;
        int _executionOrder;
        PCMDataVisibility _visibility;
        IProgramOrganizationalUnit _pou;
        IFunctionBlockType _functionBlockType;
        List<ISignal> _signals;

        public CPFunctionBlock()
        {
            _signals = new List<ISignal>();
        }

        public CPFunctionBlock(IProgramOrganizationalUnit pou, IFunctionBlockType fbType)
        {
            _pou = pou;
            _functionBlockType = fbType;
            // A null fbType throws here, at its first member read. Name and visibility are copied
            // once, so later changes to the type do not reach this block, and renaming the block
            // leaves the type unchanged.
            _name = fbType.Name;
            _visibility = fbType.Visibility;
            _objectId = Guid.NewGuid();
            _signals = new List<ISignal>();
            // Signals follow the order of SignalTypeDescriptors, and GetSignals keeps that order.
            foreach (ISignalType signalType in fbType.SignalTypeDescriptors)
            {
                _signals.Add(new FbSignal(this, signalType, Guid.NewGuid()));
            }
        }

        /// <summary>
        /// Read-only: only the two-argument constructor sets it, so it is null on a block made
        /// without arguments.
        /// </summary>
        public IPOU POU { get => _pou; }
        public int InstanceNumber { get => _instanceNumber; set => _instanceNumber = value; }
        public int ExecutionOrder { get => _executionOrder; set => _executionOrder = value; }
        public PCMDataVisibility Visibility { get => _visibility; set => _visibility = value; }

        public IFunctionBlockType GetTypeDescriptor()
        {
            return _functionBlockType;
        }

        /// <summary>
        /// The signals whose signal type has the given direction, in the order of the block type.
        /// </summary>
        public ISignal[] GetSignals(Direction direction)
        {
            // GetTypeDescriptor is called on every signal on each call; with no signal of that
            // direction, the result is an empty array, never null.
            return _signals.FindAll(s => s.GetTypeDescriptor().Direction == direction).ToArray();
        }

        public void Connect(IConnectableObject obj)
        {
            throw new Exception("The method is not implemented.");
        }

        public bool IsConnected()
        {
            throw new Exception("The method is not implemented.");
        }

        public void Disconnect(IConnectableObject obj)
        {
            throw new Exception("The method is not implemented.");
        }

        public PCMLockType InstanceLock
        {
            get { throw new Exception("The method is not implemented."); }
        }

        public IConnectableObject[] GetSourceObjects()
        {
            throw new Exception("The method is not implemented.");
        }

        public IConnectableObject[] GetTargetObjects()
        {
            throw new Exception("The method is not implemented.");
        }

        public void Move(IProgramOrganizationalUnit pou)
        {
            throw new Exception("The method is not implemented.");
        }

        public string Comment { get => _comment; set => _comment = value; }
        public string CustomerName { get => _customerName; set => _customerName = value; }
        public string Description { get => _description; set => _description = value; }
        public string Name { get => _name; set => _name = value; }
        public Guid ObjectId { get => _objectId; set => _objectId = value; }

        public void Remove()
        {
            throw new Exception("The method is not implemented.");
        }

        public void AddAspect(IAspect aspect)
        {
            throw new Exception("The method is not implemented.");
        }

        public IAspect[] GetAllAspects()
        {
            throw new Exception("The method is not implemented.");
        }

        public IAspect[] GetAllAspectsOfType(Type aspectInterfaceType)
        {
            throw new Exception("The method is not implemented.");
        }

        public void RemoveAspect(IAspect aspect)
        {
            throw new Exception("The method is not implemented.");
        }
    }
}
