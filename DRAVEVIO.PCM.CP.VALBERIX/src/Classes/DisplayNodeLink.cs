using System;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;

namespace DRAVEVIO.PCM.CP.VALBERIX.Classes
{
    /// <summary>
    /// Holds one drawn connection to a target node. The source end is only a pair of coordinates
    /// and an optional port name, while the destination end also keeps a reference to the target
    /// node.
    /// </summary>
    public class DisplayNodeLink : IDisplayNodeLink
    {
        /// <summary>
        /// Stores the destination.
        /// </summary>
        private IDisplayNode _destination;

        /// <summary>
        /// Stores the destination port name.
        /// </summary>
        private String _destinationPortName;

        /// <summary>
        /// Stores the destination X pos.
        /// </summary>
        private Int32 _destinationX;

        /// <summary>
        /// Stores the destination Y pos.
        /// </summary>
        private Int32 _destinationY;

        /// <summary>
        /// Stores the line width.
        /// </summary>
        private Int32 _lineWidth;

        /// <summary>
        /// Stores the object id.
        /// </summary>
        private Guid _objectId;

        /// <summary>
        /// Stores the source port name.
        /// </summary>
        private String _sourcePortName;

        /// <summary>
        /// Stores the source X pos.
        /// </summary>
        private Int32 _sourceX;

        /// <summary>
        /// Stores the source Y pos.
        /// </summary>
        private Int32 _sourceY;

        /// <summary>
        /// Leaves Destination and both port names null, every coordinate and LineWidth at zero, and
        /// ObjectId as Guid.Empty until they are set.
        /// </summary>
        public DisplayNodeLink() { }

        /// <summary>
        /// Parameters share the names of the properties, so the this qualifier is needed to assign
        /// the properties rather than the parameters. Port names and ObjectId are not set here and
        /// stay null and Guid.Empty.
        /// </summary>
        public DisplayNodeLink(IDisplayNode Destination, Int32 SourceX, Int32 SourceY, Int32 DestinationX, Int32 DestinationY, Int32 LineWidth)
        {
            // Assigning through the property setters keeps one path for storing each value.
            // Destination may be null, because the setter does not check it.
            this.Destination = Destination;
            this.SourceX = SourceX;
            this.SourceY = SourceY;
            this.DestinationX = DestinationX;
            this.DestinationY = DestinationY;
            this.LineWidth = LineWidth;
        }
        #region IDisplayNodeLink Members

        /// <summary>
        /// Gets or sets the destination.
        /// </summary>
        /// <value>The destination.</value>
        public IDisplayNode Destination
        {
            get
            {
                return _destination;
            }
            // Storing the node links this object to it only by reference; the node itself is not
            // changed here.
            set
            {
                _destination = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the destination port.
        /// </summary>
        /// <value>The name of the destination port.</value>
        public String DestinationPortName
        {
            get
            {
                return _destinationPortName;
            }
            set
            {
                _destinationPortName = value;
            }
        }

        /// <summary>
        /// Gets or sets the destination X.
        /// </summary>
        /// <value>The destination X.</value>
        public Int32 DestinationX
        {
            get
            {
                return _destinationX;
            }
            set
            {
                _destinationX = value;
            }
        }

        /// <summary>
        /// Gets or sets the destination Y.
        /// </summary>
        /// <value>The destination Y.</value>
        public Int32 DestinationY
        {
            get
            {
                return _destinationY;
            }
            set
            {
                _destinationY = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the line.
        /// </summary>
        /// <value>The width of the line.</value>
        public Int32 LineWidth
        {
            get
            {
                return _lineWidth;
            }
            // LineWidth takes any Int32, including zero or negative values, with no check.
            set
            {
                _lineWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the object ID.
        /// </summary>
        /// <value>The object ID.</value>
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

        /// <summary>
        /// Removes this instance.
        /// </summary>
        public void Remove()
        {
            // Throws on every call and changes nothing, so callers that remove links through this
            // interface must catch the exception. The type is System.Exception rather than
            // NotImplementedException, so a handler for NotImplementedException alone will not
            // catch it.
            throw new Exception("The method is not implemented.");
        }

        /// <summary>
        /// Gets or sets the name of the source port.
        /// </summary>
        /// <value>The name of the source port.</value>
        public String SourcePortName
        {
            get
            {
                return _sourcePortName;
            }
            // Port names are stored as given, so null or empty names are kept as they are.
            set
            {
                _sourcePortName = value;
            }
        }

        /// <summary>
        /// Gets or sets the source X pos.
        /// </summary>
        /// <value>The source X pos.</value>
        public Int32 SourceX
        {
            get
            {
                return _sourceX;
            }
            set
            {
                _sourceX = value;
            }
        }

        /// <summary>
        /// Gets or sets the source Y pos.
        /// </summary>
        /// <value>The source Y pos.</value>
        public Int32 SourceY
        {
            get
            {
                return _sourceY;
            }
            set
            {
                _sourceY = value;
            }
        }

        #endregion
    }
}
