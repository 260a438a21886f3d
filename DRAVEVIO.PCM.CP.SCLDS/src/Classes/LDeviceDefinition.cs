/*
 * Keeps a device's description, instance and type strings, node list and access point link as
 * read-write properties that store each value unchecked.
 */
using DRAVEVIO.PCM.PCMInterfaces.Connectivity;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.SCLDS.Classes
{
	public class LDeviceDefinition : ILDeviceDefinition
	{
		private string _ldDesc = string.Empty;
		private string _ldInst = string.Empty;
		private string _ln0Type = string.Empty;
		/// <summary>
		/// Null until assigned; the getter returns this same list, and adding a node here does not
		/// set that node's device link.
		/// </summary>
		private List<ILNDefinition> _lnDefList;
		private IAccessPointDefinition _accessPointDef;

		#region ILDeviceDefinition Members

		public IAccessPointDefinition AccessPoint
		{
			get { return _accessPointDef; }
			set { _accessPointDef = value; }
		}

		public string Description
		{
			get { return _ldDesc; }
			set { _ldDesc = value; }
		}

		public string Inst
		{
			get { return _ldInst; }
			set { _ldInst = value; }
		}

		public string LN0Type
		{
			get { return _ln0Type; }
			set { _ln0Type = value; }
		}

		public List<ILNDefinition> LogicalNodes
		{
			get { return _lnDefList; }
			set { _lnDefList = value; }
		}

		#endregion
	}
}
