/*
 * Models a task that owns program organizational units and carries scheduling settings: a cycle
 * time in milliseconds, a time-driven flag and a priority, along with the owning application and
 * documentation strings. CreatePOU adds units: it builds each one with this task as its owner and
 * stores it in the internal list that POUs copies out. The scheduling values are plain fields with
 * no validation and no link between them.
 */
namespace DRAVEVIO.PCM.CP.VALBERIX.Classes
{
    using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    public class Task : ITask_v2
    {

        IApplication _application;
        double _cycleTimeMs;
        bool _isTimeDriven;
        int _priority;
        string _comment;
        string _customerName;
        string _description;
        string _name;
        Guid _objectId;

        /// <summary>
        /// Units in the order CreatePOU added them; exposed only as array copies through POUs.
        /// </summary>
        IList<IProgramOrganizationalUnit> _POUs;
        /// <summary>
        /// Leaves Application null, CycleTimeMs at 0, IsTimeDriven false and Priority 0 until
        /// callers set them.
        /// </summary>
        public Task()
        {
            this._POUs = new List<IProgramOrganizationalUnit>();
        }
        public Task(Application app, string cycleTime)
        {
            this.CycleTimeMs = Convert.ToDouble(cycleTime);
            this._POUs = new System.Collections.Generic.List<IProgramOrganizationalUnit>();
            // The concrete Application is stored through the IApplication property, with no null
            // check.
            this.Application = app;
        }
        public void RemovePou(DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData.IProgramOrganizationalUnit pou)
        {
            throw new Exception("The method is not implemented.");
        }

        public IApplication Application
        {
            get
            {
                return this._application;
            }
            set
            {
                this._application = value;
            }
        }

        public DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData.IProgramOrganizationalUnit CreatePOU(string pouName)
        {
            // Passing this task makes the new unit's Task property point back here; names are not
            // checked, so two calls with "Main" give two separate units.
            ProgramOrganizationalUnit pou = new ProgramOrganizationalUnit(this, pouName);
            _POUs.Add(pou);
            return pou;

        }

        public double CycleTimeMs
        {
            get
            {
                return this._cycleTimeMs;
            }
            set
            {
                this._cycleTimeMs = value;
            }
        }
        public bool IsTimeDriven
        {
            get
            {
                return this._isTimeDriven;
            }
            set
            {
                this._isTimeDriven = value;
            }
        }

        public DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData.IProgramOrganizationalUnit[] POUs
        {
            get
            {
                // ToArray builds a new array on every read, so adding to or clearing the returned
                // array does not change the task's units.
                return (this._POUs.ToArray());
            }
        }

        public int Priority
        {
            get
            {
                return this._priority;
            }
            set
            {
                this._priority = value;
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
            set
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
    }
}
