using DRAVEVIO.PCM.PCMInterfaces.Connectivity;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.SCLDS.Classes
{
    /// <summary>
    /// LN definition
    /// </summary>
	public class LNDefinition : ILNDefinition
	{
		/// <summary>
		/// String fields start empty, while Instance starts at 0 and every link is null.
		/// </summary>
		private string _typeID = string.Empty;
		private string _prefix = string.Empty;
		private string _lnDesc = string.Empty;
		private string _lnFuncRef = string.Empty;

		private IAccessPointDefinition _accessPointDef;
		/// <summary>
		/// Back-link to the owning logical device; no check is made that this device's LogicalNodes
		/// list contains this LN.
		/// </summary>
		private ILDeviceDefinition _lDeviceDef;
		private int _instance;
		/// <summary>
		/// Null until assigned; nothing sets each data set's LN link back to this object.
		/// </summary>
		private List<IDataSetDefinition> _datasets;

		#region ILNDefinition Members

		/// <summary>
        /// LN desciption
        /// </summary>
		public string Description
		{
			get { return _lnDesc; }
			set { _lnDesc = value; }
		}

        /// <summary>
        /// LN instance
        /// </summary>
		public int Instance
		{
			get { return _instance; }
			set { _instance = value; }
		}

        /// <summary>
        /// LDevice instance
        /// </summary>
		public ILDeviceDefinition LDInst
		{
			get { return _lDeviceDef; }
			set { _lDeviceDef = value; }
		}

        /// <summary>
        /// LN prefix
        /// </summary>
		public string Prefix
		{
			get { return _prefix; }
			set { _prefix = value; }
		}

        /// <summary>
        /// LN type ID
        /// </summary>
		public string TypeID
		{
			get { return _typeID; }
			set { _typeID = value; }
		}

        /// <summary>
        /// AccessPoint reference
        /// </summary>
		public IAccessPointDefinition AccessPoint
		{
			get { return _accessPointDef; }
			set { _accessPointDef = value; }
		}

        /// <summary>
        /// LN functional reference
        /// </summary>
		public string FuncRef
		{
			get { return _lnFuncRef; }
			set { _lnFuncRef = value; }
		}

        /// <summary>
        /// LN dataset information
        /// </summary>
        public List<IDataSetDefinition> DataSets
		{
			get { return _datasets; }
			set { _datasets = value; }
		}

		#endregion
	}
}
