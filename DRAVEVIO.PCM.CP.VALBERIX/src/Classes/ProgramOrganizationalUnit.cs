/*
 * Holds one program organizational unit: an owning task, a name and documentation strings, and
 * lists of constants, variables and function blocks. Task.CreatePOU builds it through the
 * two-argument constructor, which links it back to that task; the parameterless constructor leaves
 * the task and name unset. Function blocks are added by CreateFunctionBlock(type), which passes
 * this unit to each new block and records the block. The array properties return copies of the
 * lists, so callers cannot change the lists through them.
 */
namespace DRAVEVIO.PCM.CP.VALBERIX.Classes
{
    using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
    using System;
    public class ProgramOrganizationalUnit : IProgramOrganizationalUnit
    {
        ITask _task;
        string _comment;
        string _customerName;
        string _description;
        string _name;
        Guid _objectId;
        /// <summary>
        /// Read back by Constants as a fresh array on each access.
        /// </summary>
        System.Collections.Generic.List<IConstant> _constants;
        System.Collections.Generic.List<IVariable> _variables;
        System.Collections.Generic.List<IFunctionBlock> _functionBlocks;

        /// <summary>
        /// Creates empty lists. Constants, Variables, FunctionBlocks and CreateFunctionBlock(type)
        /// rely on the lists that both constructors create.
        /// </summary>
        public ProgramOrganizationalUnit()
        {
            this._constants = new System.Collections.Generic.List<IConstant>();
            this._variables = new System.Collections.Generic.List<IVariable>();
            this._functionBlocks = new System.Collections.Generic.List<IFunctionBlock>();
        }

        /// <summary>
        /// The task arrives as ITask_v2 but is kept in an ITask field, so the Task property returns
        /// it typed as ITask.
        /// </summary>
        public ProgramOrganizationalUnit(ITask_v2 task, string name)
        {
            // Task and name are stored without null checks; ObjectId is not assigned by either
            // constructor and has to be set through its public setter.
            this._task = task;
            this._name = name;
            this._constants = new System.Collections.Generic.List<IConstant>();
            this._variables = new System.Collections.Generic.List<IVariable>();
            this._functionBlocks = new System.Collections.Generic.List<IFunctionBlock>();
        }

        public IFunctionBlock CloneFunctionBlock(IFunctionBlock source)
        {
            throw new Exception("The method is not implemented.");
        }
        public IConstant[] Constants
        {
            get
            {
                // ToArray copies the list on each read; a unit with no constants gives an empty
                // array, not null.
                return this._constants.ToArray();
            }
        }
        public IFunctionBlock CreateFunctionBlock(DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData.IFunctionBlockType fbType, Guid fbInstanceGuid, ref System.Guid[] signalInstanceGuids)
        {
            throw new Exception("The method is not implemented.");
        }

        public IFunctionBlock CreateFunctionBlock(DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData.IFunctionBlockType type)
        {
            // This unit is handed to the new block's constructor together with the requested type.
            CPFunctionBlock cpFb = new CPFunctionBlock(this, type);
            // The block is added before it is returned, so FunctionBlocks includes it at once; two
            // calls with the same type give two separate entries.
            this._functionBlocks.Add(cpFb);
            return cpFb;
        }

        public IVariable CreateVariable(DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData.IVariableType type)
        {
            throw new Exception("The method is not implemented.");
        }
        public IConstant DefineConstant(Guid cGuid, string cName, int cType, int cUnit, string cValue, DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData.ICDSTypeSystem ts)
        {
            throw new Exception("The method is not implemented.");
        }
        public IFunctionBlock[] FunctionBlocks
        {
            get
            {
                // Each read builds a new array listing the blocks in creation order; changing the
                // array does not add or remove blocks.
                return this._functionBlocks.ToArray();
            }
        }
        public void RemoveConstant(IConstant con)
        {
            throw new Exception("The method is not implemented.");
        }
        public void RemoveFunctionBlock(IFunctionBlock fb)
        {
            throw new Exception("The method is not implemented.");
        }
        public ITask Task
        {
            get
            {
                return this._task;
            }
            // Only code in this assembly can reassign the owning task; outside callers can only
            // read it.
            internal set
            {
                this._task = value;
            }
        }
        public IVariable[] Variables
        {
            get
            {
                // Returns a copy of the variable list; an empty list gives an empty array.
                return this._variables.ToArray();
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
            // Unlike the task link, the identity has a public setter, so any caller can assign or
            // replace it.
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
