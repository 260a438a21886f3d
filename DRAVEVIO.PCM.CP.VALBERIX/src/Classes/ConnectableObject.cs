/*
 * Keeps a list of connected target objects and a lock value for one object. Connect appends to the
 * list, and GetTargetObjects returns a copy of it as an array.
 */
using System;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.VALBERIX.Classes
{
    public class ConnectableObject : IConnectableObject
    {
        /// <summary>
        /// Holds the enum's default value until it is set through InstanceLock. Nothing else in
        /// this class reads it.
        /// </summary>
        private PCMLockType _instanceLock;
        /// <summary>
        /// Connect adds entries without any checks, so duplicates and nulls are kept and come back
        /// in the order they were added.
        /// </summary>
        private List<IConnectableObject> _targetObjects;

        public ConnectableObject()
        {
            _targetObjects = new List<IConnectableObject>();
        }

        public void Connect(IConnectableObject obj)
        {
            _targetObjects.Add(obj);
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
            // ToArray returns a new array, so changing it does not change the stored connections.
            // An empty list gives an empty array.
            return _targetObjects.ToArray();
        }

        public PCMLockType InstanceLock
        {
            get
            {
                return _instanceLock;
            }
            set
            {
                _instanceLock = value;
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
