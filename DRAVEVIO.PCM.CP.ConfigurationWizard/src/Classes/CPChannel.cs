using System;
using System.Linq;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.SCLHandlerCommon;
using DRAVEVIO.PCM.ProjectDataServer;
using System.Windows.Forms;

namespace DRAVEVIO.PCM.CP.ConfigurationWizard.Classes
{
    /// <summary>
    /// Class that defines the channel, which is a <see cref="DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData.IChannel"/>
    /// implementation used for the Configuration wizard.
    /// </summary>
    public class CPChannel : DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData.IChannel
    {
        /// <summary>
        /// Constructor of the CPChannel.
        /// </summary>
        /// <param name="oid">The object id of the channel.</param>
        /// <param name="name">The name of the channel.</param>
        /// <param name="customerName">The customer name of the channel.</param>
        /// <param name="desc">The description of the channel.</param>
        /// <param name="hwModule">The hardware module containing the channel.</param>
        /// <param name="channelType">The channel type of the channel.</param>
        /// <param name="instanceLock">The lock type, in order to define editable status.</param>
        /// <param name="connected">If the channel is connected.</param>
        public CPChannel(Guid oid, string name, string customerName, string desc, IHardwareModule hwModule, 
                         IChannelType channelType, PCMLockType instanceLock, bool connected)
        {
            // Stores the arguments as given, with no null or empty checks. Comment has no
            // constructor argument and stays null until set. The hardware module is fixed here
            // because HWModule has no setter.
            _name = name;
            _objectId = oid;
            _hwModule = hwModule;
            _customerName = customerName;
            _description = desc;
            _channelType = channelType;
            _instanceLock = instanceLock;
            _isConnected = connected;
        }

        /// <summary>
        /// Returns the Channeltype.
        /// </summary>
        /// <returns>The <see cref="IChannelType"/> of this channel.</returns>
        public IChannelType GetTypeDescriptor()
        {
            // Returns the channel type passed to the constructor. It has no setter, so it stays
            // the same for the life of the channel.
            return _channelType;
        }

        /// <summary>
		/// Gets the hardware module this channel belongs to.
		/// </summary>
        public IHardwareModule HWModule
        {
            get { return _hwModule; }
        }

        /// <summary>
        /// Method to remove this instance. Not supported.
        /// </summary>
        public void Remove()
        {
            // nothing to do
        }

        #region Private member

        /// <summary>
        /// Back-reference to the owning module. CPHardwareModule.AddChannel does not update it, so
        /// pass the same module here and to AddChannel to keep both sides consistent.
        /// </summary>
        private IHardwareModule _hwModule;

        /// <summary>
        /// The name of this channel
        /// </summary>
        private string _name;
        /// <summary>
        /// The object id of this channel
        /// </summary>
        private Guid _objectId;

        /// <summary>
        /// The comment of this channel
        /// </summary>
        private string _comment = null;

        /// <summary>
        /// The customer name of this channel
        /// </summary>
        private string _customerName;

        /// <summary>
        /// The description of this channel
        /// </summary>
        private string _description;

        private IChannelType _channelType;

        private PCMLockType _instanceLock;

        /// <summary>
        /// The only connection state this class keeps. It starts from the constructor argument and
        /// changes only through the write-only Connected property.
        /// </summary>
        private bool _isConnected;

        #endregion

        #region ICDSObject Members

        /// <summary>
        /// Gets the name (target) of this object.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets or sets a comment attached to the object.
        /// </summary>
        public string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                _comment = value;
            }
        }

        /// <summary>
        /// Gets or sets a customer specific name of the object.
        /// </summary>
        public string CustomerName
        {
            get
            {
                return _customerName;
            }
            set
            {
                _customerName = value;
            }
        }

        /// <summary>
        /// Gets or sets a description text of the object.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        /// <summary>
        /// Object's unique identification.
        /// </summary>
        public Guid ObjectId
        {
            get
            {
                return _objectId;
            }
            set
            {
                // ObjectId can be reassigned after construction, so code that keys channels by id
                // must read it again after such a change.
                _objectId = value;
            }
        }

        #endregion

        #region IAspectContainer Members

        /// <summary>
        /// Method that must be used to add instances of classes, that implement the Aspect contracts.
        /// </summary>
        /// <param name="aspect">The aspect to add.</param>
        public void AddAspect(DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData.IAspect aspect)
        {
        }


        /// <summary>
        /// Method that returns all aspect set objects
        /// </summary>
        /// <returns>Array with all aspects.</returns>
        public DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData.IAspect[] GetAllAspects()
        {
            // AddAspect does not store anything, so this returns null rather than an empty array.
            // Callers must check for null before iterating.
            return null;
        }

        /// <summary>
        /// Method that returns all aspects that are of the given type or derive from that type.
        /// <param name="aspectInterfaceType">The type the aspects should be assignable to, normally an Aspect-Interface type.</param>
        /// <returns>The aspects of the given type on this instance.</returns>
        /// </summary>
        public DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData.IAspect[] GetAllAspectsOfType(Type aspectInterfaceType)
        {
            return null;
        }

        /// <summary>
        /// Method to remove an aspect.
        /// </summary>
        /// <param name="aspect">The aspect to remove.</param>
        public void RemoveAspect(DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData.IAspect aspect)
        {
        }

        #endregion

        #region IConnectableObject Members

        /// <summary>
        /// Identifies the lock status of a object.
        /// </summary>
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

        /// <summary>
        /// This method establishes a connection between two objects.
        /// This method is called on the source object, so all connections have only to be stored by 
        /// the source object.
        /// </summary>
        /// <param name="obj">The target object.</param>
        public void Connect(DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData.IConnectableObject obj)
        {
        }

        /// <summary>
        /// Method to remove a connection. This call will do nothing if the objects were not connected.
        /// </summary>
        /// <param name="obj">The target object of this connection</param>
        public void Disconnect(DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData.IConnectableObject obj)
        {
        }

        /// <summary>
        /// Disconnects all connections for this instance.
        /// </summary>
        public void DisconnectAll()
        {
        }

        /// <summary>
        /// Method to get the objects that ar connected to this instance.
        /// </summary>
        /// <returns>The array with all source objects or null.</returns>
        public DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData.IConnectableObject[] GetSourceObjects()
        {
            // No connection partners are recorded, so this returns null even when IsConnected
            // reports true.
            return null;
        }

        /// <summary>
        /// Method to get the objects this instance is connected to.
        /// </summary>
        /// <returns>The array with all target objects or null</returns>
        public DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData.IConnectableObject[] GetTargetObjects()
        {
            // Same as GetSourceObjects: null, whatever the connected flag says.
            return null;
        }

        /// <summary>
        /// Checks if this object is connected at all.
        /// </summary>
        /// <returns>true if the object is connected to another object.</returns>
        public bool IsConnected()
        {
            return _isConnected;
        }

        /// <summary>
        /// Method to check if this object is connected to another object.
        /// </summary>
        /// <param name="objectId">The objects id</param>
        /// <returns>true if this object is connected to the object with the given id</returns>
        public bool IsConnectedTo(Guid objectId)
        {
            // No per-target record exists, so this answers false for every id, independent of the
            // flag returned by IsConnected.
            return false;
        }

        /// <summary>
        /// Informs, if the channel is cross linked to another channel or not.
        /// </summary>
        public bool Connected
        {
            // Write-only; the value is read back only through IsConnected. Setting it does not
            // create any connection object, so GetSourceObjects and GetTargetObjects are
            // unaffected.
            set { _isConnected = value; }
        }

        #endregion
    }
}
