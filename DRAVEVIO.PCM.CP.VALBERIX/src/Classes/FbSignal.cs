/*
 * Holds the instance data of one signal that belongs to a function block: its identity, its type
 * descriptor, its name and documentation strings, and the objects it has been connected to. The
 * constructor takes the name and visibility from the signal type and records the owning block;
 * after that, each value lives in its own field, and no field is checked against another. Connect
 * and GetTargetObjects share one target list, which GetTargetObjects hands out as an array copy.
 */
namespace DRAVEVIO.PCM.CP.VALBERIX.Classes
{
    using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
    using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
    using System;
    public class FbSignal : ConnectableObject, ISignal_v3, ISignal_v2, ISignal
    {
        bool _isInverted;
        IUserDefinedName _userDefinedName;
        IFunctionBlock _fBlock;
        PCMDataVisibility _visibility;
        string _comment;
        string _customerName;
        string _description;
        string _name;
        Guid _objectId;
        ISignalType _signalType;
        /// <summary>
        /// Holds targets in the order Connect added them; Add does no checks, so duplicate and null
        /// entries are kept.
        /// </summary>
        System.Collections.Generic.List<IConnectableObject> _getTargetObjects;

        public FbSignal(IFunctionBlock fb, ISignalType sType, Guid signalId)
        {
            // ObjectId is set first; if sType is null, the next line throws a
            // NullReferenceException and no object is returned.
            this.ObjectId = signalId;
            // Name is read from the type only here; later assigning SignalType does not update
            // Name or Visibility, and renaming through Name leaves the type untouched.
            this.Name = sType.Name;
            this.Visibility = sType.Visibility;
            this.SignalType = sType;
            // The block is stored as given, without a null check.
            this.FBlock = fb;
            this._getTargetObjects = new System.Collections.Generic.List<IConnectableObject>();
        }

        public bool IsInverted
        {
            get
            {
                return this._isInverted;
            }
            set
            {
                this._isInverted = value;
            }
        }

        public IUserDefinedName UserDefinedName
        {
            get
            {
                return this._userDefinedName;
            }
        }

        public IFunctionBlock FBlock
        {
            get
            {
                return this._fBlock;
            }
            // Only code in this assembly can move the signal to another block; code outside sees
            // FBlock as read-only.
            internal set
            {
                this._fBlock = value;
            }
        }

        /// <summary>
        /// Returns the same field as SignalType, so assigning SignalType also changes what this
        /// method returns.
        /// </summary>
        public ISignalType GetTypeDescriptor()
        {
            return this._signalType;
        }

        public ISignalType SignalType
        {
            get
            {
                return this._signalType;
            }
            set
            {
                this._signalType = value;
            }
        }
        public PCMDataVisibility Visibility
        {
            get
            {
                return this._visibility;
            }
            set
            {
                this._visibility = value;
            }
        }
        public string Comment
        {
            get
            {
                return this._comment;
            }
            set
            {
                this._comment = value;
            }
        }
        public string CustomerName
        {
            get
            {
                return this._customerName;
            }
            set
            {
                this._customerName = value;
            }
        }
        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                this._description = value;
            }
        }
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        public Guid ObjectId
        {
            get
            {
                return this._objectId;
            }
            // Only code in this assembly can change the identity; it is otherwise fixed by the
            // constructor argument.
            internal set
            {
                this._objectId = value;
            }
        }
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
        /// <summary>
        /// Appends without checking for duplicates, so Connect(a) followed by Connect(a) makes
        /// GetTargetObjects return [a, a].
        /// </summary>
        public void Connect(IConnectableObject obj)
        {
            this._getTargetObjects.Add(obj);
        }

        public void Disconnect(IConnectableObject obj)
        {
            throw new Exception("The method is not implemented.");
        }
        public void DisconnectAll()
        {
            throw new Exception("The method is not implemented.");
        }
        public IConnectableObject[] GetSourceObjects()
        {
            throw new Exception("The method is not implemented.");
        }
        public IConnectableObject[] GetTargetObjects()
        {
            // ToArray builds a new array on each call, so changing the array leaves the
            // connections alone; a signal with no connections yields an empty array, not null.
            return this._getTargetObjects.ToArray();
        }
        public DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData.PCMLockType InstanceLock
        {
            get
            {
                throw new Exception("The method is not implemented.");
            }
            set
            {
                throw new Exception("The method is not implemented.");
            }
        }
        public bool IsConnected()
        {
            throw new Exception("The method is not implemented.");
        }
        public bool IsConnectedTo(Guid objectId)
        {
            throw new Exception("The method is not implemented.");
        }
    }
}
