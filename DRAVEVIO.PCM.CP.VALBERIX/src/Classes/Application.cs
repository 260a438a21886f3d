using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.VALBERIX.Classes
{
    /// <summary>
    /// An application that owns the tasks created through it, kept in creation order. The dispatcher
    /// uses it as a scratch holder for the tasks, POUs and function blocks read from the IED.
    /// </summary>
    public class Application : IApplication
    {
        string _name;
        string _comment;
        Guid _objectId;
        string _customerName;
        string _description;
        List<ITask> _tasks;

        public Application()
        {
            _tasks = new List<ITask>();
        }

        public ITask[] Tasks
        {
            get
            {
                // This returns a copy. Tasks are added only through CreateTask.
                return _tasks.ToArray();
            }
        }

        /// <summary>
        /// The task is named after the given text, which is also its cycle time in milliseconds.
        /// </summary>
        public ITask CreateTask(string taskName)
        {
            Task task = new Task(this, taskName);
            task.Name = taskName;
            _tasks.Add(task);
            return task;
        }

        public IIED IED
        {
            get { throw new Exception("The method is not implemented."); }
        }

        public IWorksheet[] Worksheets
        {
            get { throw new Exception("The method is not implemented."); }
        }

        public IWorksheet CreateWorksheet(string name)
        {
            throw new Exception("The method is not implemented.");
        }

        public void RemoveWorksheet(IWorksheet worksheet)
        {
            throw new Exception("The method is not implemented.");
        }

        public ICompositeFunctionBlock[] CFBs
        {
            get { throw new Exception("The method is not implemented."); }
        }

        public ICompositeFunctionBlock CreateCFB(string name, string compositeFunctionBlockTypeId)
        {
            throw new Exception("The method is not implemented.");
        }

        public void RemoveTask(ITask task)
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
