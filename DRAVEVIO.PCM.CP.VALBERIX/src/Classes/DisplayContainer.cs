/*
 * Represents one display container: a positioned, sized area with a caption and a list of display
 * nodes. CreateNode is the only code here that adds nodes. It creates each node from its node
 * type, gives it three fresh captions (main, format and unit) and appends it. Nodes returns a copy
 * of the list, so callers cannot add or drop nodes through it. DisplayPage.CreateContainer creates
 * containers of this type and attaches their caption.
 */
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.VALBERIX.Classes
{
    public class DisplayContainer : IDisplayContainer
    {
        IDisplayCaption _caption;
        int _containerId;
        int _height;
        int _width;
        int _xPos;
        int _yPos;
        string _comment;
        string _customerName;
        string _description;
        string _name;
        Guid _objectId;

        /// <summary>
        /// The setter is internal, so only code in this assembly, such as
        /// DisplayPage.CreateContainer, can attach a caption. A container created directly with new
        /// keeps a null caption.
        /// </summary>
        public IDisplayCaption Caption 
        { 
            get
            {
                return _caption;
            }
            internal set
            {
                _caption = value;
            }
        }

        public int ContainerId { get => _containerId; set => _containerId = value; }

        /// <summary>
        /// Assigned in the constructor; holds nodes in the order CreateNode made them.
        /// </summary>
        List<IDisplayNode> _nodes;

        public DisplayContainer()
        {
            _nodes = new List<IDisplayNode>();
        }

        /// <summary>
        /// Each caption is its own new object, so editing one node's caption does not affect any
        /// other node or caption. The internal setters used here are what give callers non-null
        /// Caption, FormatCaption and UnitCaption on the returned node. Position, ids and layout
        /// values stay at their defaults (0) for the caller to set.
        /// </summary>
        public IDisplayNode CreateNode(IDisplayNodeType nodeType)
        {
            DisplayNode dispNode = new DisplayNode(nodeType);
            dispNode.Caption = new DisplayCaption();
            DisplayCaption formatCaption = new DisplayCaption();
            DisplayCaption unitCaption = new DisplayCaption();
            dispNode.FormatCaption = formatCaption;
            dispNode.UnitCaption = unitCaption;            
            _nodes.Add(dispNode);
            return dispNode;
        }

        public int Height { get => _height; set => _height = value; }
        /// <summary>
        /// Returns a new array on each read; this is an empty array when no node has been created.
        /// </summary>
        public IDisplayNode[] Nodes 
        { 
            get
            {
                return _nodes.ToArray();
            }
        }

        public void RemoveNode(IDisplayNode node)
        {
            throw new Exception("The method is not implemented.");
        }

        public int Width { get => _width; set => _width = value; }
        /// <summary>
        /// Position and size values are stored as given, with no range or sign check.
        /// </summary>
        public int XPos { get => _xPos; set => _xPos = value; }
        public int YPos { get => _yPos; set => _yPos = value; }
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
