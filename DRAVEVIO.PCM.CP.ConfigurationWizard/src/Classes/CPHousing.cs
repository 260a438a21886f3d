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
	/// This class defines the CPHousing, which is a <see cref="DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData.IHousing"/>
    /// implementation used for the Configuration wizard.
    /// </summary>
    public class CPHousing : DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData.IHousing
    {
        /// <summary>
        /// Constructor of CPHousing. Initializes the <code>_hwModules</code> as a new List.
        /// </summary>
        public CPHousing()
        {
            // Only the module list is initialized. Name, comment, customer name and description
            // stay null, and ObjectId stays Guid.Empty, until set through the properties.
            _hwModules = new List<IHardwareModule>();
        }

        /// <summary>
		/// Provides a list of all <code>HardwareModules</code> of this <code>Housing</code>.
		/// </summary>
        public IHardwareModule[] HardwareModules
        {
            get
            {
                // Returns a copy of the list in insertion order, so changing the array does not
                // change the housing. Returns an empty array, not null, when no module was added.
                return _hwModules.ToArray();
            }
        }

        /// <summary>
        /// Create a hardware module of the given type within this housing instance.
        /// <param name="hwModuleType">The type to be instantiated.</param>        
        /// <returns>null</returns>
        /// </summary>
        public IHardwareModule CreateHardwareModule(IHardwareModuleType hwModuleType)
        {
            // Always returns null. Modules are built with the CPHardwareModule constructor and
            // attached with AddHardwareModule.
            return null;
        }

        /// <summary>
        /// Accepts only the concrete CPHardwareModule, although the list holds IHardwareModule.
        /// There is no null or duplicate check, and the module's Housing is not set here. Pass this
        /// housing to the module's constructor to keep both sides consistent.
        /// </summary>
        public void AddHardwareModule(CPHardwareModule hwModule)
        {
            _hwModules.Add(hwModule);
        }

        /// <summary>
        /// Method to return the <code>Housing</code> type.
        /// </summary>
        /// <returns>null</returns>
        public IHousingType GetTypeDescriptor()
        {
            // No housing type is held, so callers must handle a null type descriptor.
            return null;
        }

        /// <summary>
        /// Method to remove a module from this housing instance.
        /// </summary>
        /// <param name="module">The module to be removed</param>
        public void RemoveHardwareModule(IHardwareModule module)
        {
        }

        /// <summary>
        /// Method to remove this <code>Housing</code>.
        /// </summary>
        public void Remove()
        {
            // nothing to do
        }

        #region Private members

        /// <summary>
        /// The <code>List</code> of hardware modules in this housing.
        /// </summary>
        private List<IHardwareModule> _hwModules;

        /// <summary>
        /// The name of this housing.
        /// </summary>
        private string _name;

        /// <summary>
        /// The object id of this housing.
        /// </summary>
        private Guid _objectId;

        /// <summary>
        /// The comment of this housing.
        /// </summary>
        private string _comment;

        /// <summary>
        /// The customer name of this housing.
        /// </summary>
        private string _customerName;

        /// <summary>
        /// The description of this housing.
        /// </summary>
        private string _description;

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
        /// Method that returns all aspect set objects.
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
    }
}
