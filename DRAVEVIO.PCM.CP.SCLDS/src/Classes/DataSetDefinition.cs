/*
 * Keeps a data set's name, description, entry list and node reference as read-write properties;
 * setters store any value, null included, without checks.
 */
using DRAVEVIO.PCM.PCMInterfaces.Connectivity;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.SCLDS.Classes
{
	public class DataSetDefinition : IDataSetDefinition
	{

		private string _dsName = string.Empty;
		private string _dsDesc = string.Empty;
		private ILNDefinition _lnDef;
		/// <summary>
		/// Starts null; the getter returns this same list, so entries that callers add change it.
		/// </summary>
		private List<IFCDAEntryDefinition> _fcdaEntries;

		#region IDataSetDefinition Members

		public string Name
		{
			get { return _dsName; }
			set { _dsName = value; }
		}

		public string Description
		{
			get { return _dsDesc; }
			set { _dsDesc = value; }
		}

		public List<IFCDAEntryDefinition> FCDAEntries
		{
			get { return _fcdaEntries; }
			set { _fcdaEntries = value; }
		}

		public ILNDefinition LN
		{
			get { return _lnDef; }
			set { _lnDef = value; }
		}

		#endregion
	}
}
