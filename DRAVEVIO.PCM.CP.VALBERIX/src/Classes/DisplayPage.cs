/*
 * Models one display page: ids, a page type number, a caption and the containers placed on it.
 * CreateContainer is the only code here that adds a container: it makes a DisplayContainer, gives
 * it a new caption and appends it. Containers returns a copy of that list. Page type, caption and
 * object id have internal setters, so code outside this assembly can only read them. The page type
 * can also be supplied through the int constructor.
 */
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.VALBERIX.Classes
{
    public class DisplayPage : IDisplayPage
    {
        int _pageId;
        int _pageTypeEnum;
        string _comment;
        string _customerName;
        string _description;
        string _name;
        Guid _objectId;
        IDisplayCaption _pageCaption;

        /// <summary>
        /// Returns a new array on each read, in creation order. It is empty when no container
        /// exists.
        /// </summary>
        public IDisplayContainer[] Containers 
        { 
            get
            {
                return _containers.ToArray();
            }
        }

        /// <summary>
        /// Created by both constructors, so CreateContainer and Containers always find a list.
        /// </summary>
        List<IDisplayContainer> _containers;

        public DisplayPage()
        {
            _containers = new List<IDisplayContainer>();
        }

        /// <summary>
        /// The page type number is stored without a check; the parameterless constructor leaves it
        /// at 0.
        /// </summary>
        public DisplayPage(int PageType)
        {
            PageTypeEnum = PageType;
            _containers = new List<IDisplayContainer>();
        }

        /// <summary>
        /// The caption is set here because DisplayContainer.Caption has an internal setter, so
        /// outside callers cannot attach one themselves. Each container gets its own caption object
        /// and starts with no nodes.
        /// </summary>
        public IDisplayContainer CreateContainer()
        {
            DisplayContainer dispCont = new DisplayContainer();
            dispCont.Caption = new DisplayCaption();
            _containers.Add(dispCont);
            return dispCont;
        }

        /// <summary>
        /// Null until internal code assigns it; neither constructor sets it.
        /// </summary>
        public IDisplayCaption PageCaption 
        { 
            get
            {
                return _pageCaption;
            }
            internal set
            {
                _pageCaption = value;
            }
        }

        public int PageId  {  get => _pageId; set => _pageId = value; }
        public int PageTypeEnum 
        { 
            get
            {
                return _pageTypeEnum;
            }
            internal set
            {
                _pageTypeEnum = value;
            }
        }

        public void RemoveContainer(IDisplayContainer dc)
        {
            throw new Exception("The method is not implemented.");
        }

        public string Comment { get => _comment; set => _comment = value; }
        public string CustomerName { get => _customerName; set => _customerName = value; }
        public string Description { get => _description; set => _description = value; }
        public string Name { get => _name; set => _name = value; }
        /// <summary>
        /// Keeps its default value until internal code assigns it. Unlike ObjectId on the container
        /// and node classes, it cannot be set from outside this assembly.
        /// </summary>
        public Guid ObjectId { get => _objectId; 
            internal set
            {
                _objectId = value;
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
