using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.SCLHandlerCommon;
using DRAVEVIO.PCM.ProjectDataServer;

namespace DRAVEVIO.PCM.CP.ConfigurationWizard.Classes
{
    /// <summary>
    /// Class that defines the CPHardwareModule, which is a <see cref="DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData.IHardwareModule"/>
    /// implementation used for the Configuration wizard.
    /// </summary>
    public class CPHardwareModule : DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData.IHardwareModule
    {
        /// <summary>
        /// Constructor of the CPHardwareModule.
        /// </summary>
        /// <param name="name">The name of the module.</param>
        /// <param name="objectGuid">The object id of the module.</param>
        /// <param name="housing">The housing containing the module.</param>
        /// <param name="slotIdentifier">The slot identifier of the module.</param>
        /// <param name="moduleIdentifer">The module Identifier of the module.</param>
        /// <param name="hardwareModuleType">The module type of the module.</param>
        /// <param name="comment">The comment of the module</param>
        /// <param name="customer">The customer name of the module</param>
        public CPHardwareModule(string name, Guid objectGuid, IHousing housing, int slotIdentifier, 
                                    string moduleIdentifer, IHardwareModuleType hardwareModuleType, 
                                    string comment, string customer)
        {
            // Stores the arguments as given, without validation. The housing is not told about
            // this module, so the caller must also call CPHousing.AddHardwareModule for it to
            // appear in HardwareModules.
            _name = name;
            _slotIdentifier = slotIdentifier;
            _housing = housing;
            _moduleIdentifier = moduleIdentifer;
            _hwType = hardwareModuleType;
            _guid = objectGuid;
            _comment = comment;
            _customerName = customer;
        }

        /// <summary>
        /// The housing container.
        /// </summary>
		public IHousing Housing
		{
			get 
			{
                return _housing;
			}
			set 
			{
                _housing = value;
			}
		}

        /// <summary>
        /// The module identifier.
        /// </summary>
		public string ModuleIdentifier
		{
			get 
			{
                return _moduleIdentifier;
			}
			set 
			{
                _moduleIdentifier = value;
			}
		}

        /// <summary>
        /// The slot identifier.
        /// </summary>
		public int SlotIdentifier
		{
			get 
			{
                return (_slotIdentifier);
			}
			set 
			{
                _slotIdentifier = value;
			}
		}

        /// <summary>
        /// Hw type for the module.
        /// </summary>
        public IHardwareModuleType HwModuleType
        {
            set
            {
                // Write-only; the type is read back through GetTypeDescriptor, which returns
                // whatever was set last, including null.
                _hwType = value;
            }
        }

        /// <summary>
        /// Get the channels of this module.
        /// </summary>
        /// <param name="direction">The direction of <code>Channels</code> to be fetched.</param>
        /// <returns>All channels of this module.</returns>
		public IChannel[] GetChannels(DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData.Direction direction)
        {
            
            // Returns a copy in insertion order, so changes to the array do not affect the module.
            // Returns an empty array, never null, when no channel was added.
            return _channels.ToArray();
        }

        /// <summary>
        /// Method returns this HardwareModule Type
        /// </summary>
        /// <returns>The <code>IHardwareModuleType</code> of this object.</returns>
		public IHardwareModuleType GetTypeDescriptor()
        {
            return _hwType;
        }

        /// <summary>
        /// Method to remove this instance. Not supported.
        /// </summary>
        public void Remove()
        {
            //nothing to do
        }

        #region Private members

        /// <summary>
        /// Initialized at declaration, so AddChannel and GetChannels work without a null check from
        /// the first call.
        /// </summary>
        private List<IChannel> _channels = new List<IChannel>();

        /// <summary>
        /// The slot identifier of this module
        /// </summary>
        private int _slotIdentifier;

        /// <summary>
        /// The module identifier of this module
        /// </summary>
        private string _moduleIdentifier = string.Empty;

        /// <summary>
        /// The housing this module is in
        /// </summary>
        private IHousing _housing = null;

        /// <summary>
        /// The IHardwareModuleType of this module
        /// </summary>
        private IHardwareModuleType _hwType;

        /// <summary>
        /// The name of this module
        /// </summary>
        private string _name;

        /// <summary>
        /// The comment of this module
        /// </summary>
        private string _comment;

        /// <summary>
        /// The customer name of this module
        /// </summary>
        private string _customerName;

        /// <summary>
        /// The object guid of this module
        /// </summary>
        private Guid _guid;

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
                // This class has no description field. The getter always returns null and the
                // setter discards the value.
                return null;
            }
            set { }
        }

        /// <summary>
        /// Object's unique identification.
        /// </summary>
        public Guid ObjectId
        {
            get
            {
                // Read-only here, unlike CPChannel and CPHousing. The id is fixed by the
                // constructor.
                return _guid;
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
            // Aspects are not stored, so this returns null rather than an empty array. Callers
            // must check for null.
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

        /// <summary>
        /// Adding channels
        /// </summary>
        /// <param name="channel">The channel to add.</param>
        public void AddChannel(IChannel channel)
        {
            // Appends without a null or duplicate check. Adding the same channel twice makes it
            // appear twice in GetChannels. The channel's HWModule is left unchanged.
            _channels.Add(channel);
        }
    }
}
