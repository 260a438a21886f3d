/*
 * Holds one display node: its type, three captions, layout values such as position, symbol size,
 * orientation and scale, the links drawn from it and the objects it is connected to. Links and
 * connected targets live in two separate lists. The coordinate form of CreateLink fills the first
 * and Connect fills the second, and Links and GetTargetObjects return array copies of them.
 * DisplayContainer.CreateNode is the usual creator: it passes the node type to the constructor and
 * then sets the three captions through their internal setters.
 */
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.VALBERIX.Classes
{
    public class DisplayNode : ConnectableObject, IDisplayNode
    {
        Guid _objectId;
        /// <summary>
        /// The main, format and unit captions are null until set through their internal setters,
        /// which DisplayContainer.CreateNode does for each node it creates.
        /// </summary>
        IDisplayCaption _caption;
        IDisplayCaption _formatCaption;
        LHMILabelPosition _labelPosition;
        int _nodeId;
        float _scaleFactor;
        LHMISymbolOrientation _symbolOrientation;
        int _symbolSize;
        int _tabOrder;
        IDisplayCaption _unitCaption;
        int _xPos;
        int _yPos;
        string _comment;
        string _customerName;
        string _description;
        string _name;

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
        /// <summary>
        /// Unlike the caption setters, this setter is public, so the type can be replaced after
        /// construction. GetTypeDescriptor returns whatever was set last.
        /// </summary>
        public IDisplayNodeType DisplayNodeType 
        { 
            get
            {
                return _dispNodeType;
            }
             
            set
            { _dispNodeType = value; } 
        }

        IDisplayNodeType _dispNodeType;

        /// <summary>
        /// Stores the objects passed to Connect in call order; repeated objects are kept.
        /// </summary>
        List<IConnectableObject> _getTargetObjects;
        /// <summary>
        /// Holds links that start at this node. The list lives only on the source side, so a link
        /// does not appear in the destination's Links.
        /// </summary>
        List<IDisplayNodeLink> _links;

        /// <summary>
        /// Both lists are created in every constructor because CreateLink, Connect, Links and
        /// GetTargetObjects use them directly. This constructor leaves DisplayNodeType null.
        /// </summary>
        public DisplayNode()
        {
            _links = new List<IDisplayNodeLink>();
            _getTargetObjects = new List<IConnectableObject>();
        }

        /// <summary>
        /// Sets the type through the public property and stores a null type as it is.
        /// </summary>
        public DisplayNode(IDisplayNodeType DispNodeType)
        {
            DisplayNodeType = DispNodeType;
            _links = new List<IDisplayNodeLink>();
            _getTargetObjects = new List<IConnectableObject>();
        }

        public void ClearCaptions()
        {
            throw new Exception("The method is not implemented.");
        }

        /// <summary>
        /// Passes the destination, both end points and the line width to DisplayNodeLink unchanged,
        /// stores the link in this node's list and returns it. A second call for the same
        /// destination adds a second link.
        /// </summary>
        public IDisplayNodeLink CreateLink(IDisplayNode destination, int sourceX, int sourceY, int destinationX, int destinationY, int lineWidth)
        {
            DisplayNodeLink dispNodeLink = new DisplayNodeLink(destination, sourceX, sourceY, destinationX, destinationY, lineWidth);
            _links.Add(dispNodeLink);
            return dispNodeLink;
        }

        public void CreateLink(IDisplayNode destination, string sourcePortName, string destinationPortname)
        {
            throw new Exception("The method is not implemented.");
        }

        public IDisplayCaption FormatCaption 
        { 
            get
            {
                return _formatCaption;
            }
            internal set
            {
                _formatCaption = value;
            }
        }
        public IDisplayNodeType GetTypeDescriptor()
        {
            return _dispNodeType;
        }

        public LHMILabelPosition LabelPosition { get => _labelPosition; set => _labelPosition = value; }
        /// <summary>
        /// Returns a new array on each read, in creation order. It is empty, not null, when no link
        /// exists.
        /// </summary>
        public IDisplayNodeLink[] Links 
        { 
            get
            {
                return _links.ToArray();
            }
        }
        public int NodeId { get => _nodeId; set => _nodeId = value; }

        public void RemoveAllDisplayNodeLinks()
        {
            throw new Exception("The method is not implemented.");
        }

        public void RemoveLink(IDisplayNode destinationnode)
        {
            throw new Exception("The method is not implemented.");
        }

        /// <summary>
        /// Scale, symbol size and tab order are stored as given; no range is enforced here.
        /// </summary>
        public float ScaleFactor { get => _scaleFactor; set => _scaleFactor = value; }
        public LHMISymbolOrientation SymbolOrientation { get => _symbolOrientation; set => _symbolOrientation = value; }
        public int SymbolSize { get => _symbolSize; set => _symbolSize = value; }
        public int TabOrder { get => _tabOrder; set => _tabOrder = value; }
        public IDisplayCaption UnitCaption 
        { 
            get
            {
                return _unitCaption;
            }
            internal set
            {
                _unitCaption = value;
            }
        }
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

        /// <summary>
        /// Appends obj with no null or duplicate check and records nothing on obj itself, so the
        /// connection is visible only from this node.
        /// </summary>
        public void Connect(IConnectableObject obj)
        {
            _getTargetObjects.Add(obj);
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

        /// <summary>
        /// Returns a copy of the target list. For example, after Connect(a), Connect(b) and
        /// Connect(a) it returns [a, b, a].
        /// </summary>
        public IConnectableObject[] GetTargetObjects()
        {
            return _getTargetObjects.ToArray();
        }

        public PCMLockType InstanceLock { get => throw new Exception("The method is not implemented."); set => throw new Exception("The method is not implemented."); }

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
