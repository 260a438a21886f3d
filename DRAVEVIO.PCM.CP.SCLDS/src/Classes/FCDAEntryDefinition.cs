/*
 * Keeps one data set entry's name strings, integer index and links to its data set and node,
 * storing each value as given without checks; strings start empty.
 */
using DRAVEVIO.PCM.PCMInterfaces.Connectivity;

namespace DRAVEVIO.PCM.CP.SCLDS.Classes
{
	public class FCDAEntryDefinition : IFCDAEntryDefinition
	{

		private string _daName = string.Empty;
		private string _doName = string.Empty;
		private string _fc = string.Empty;
		private int _ix;
		/// <summary>
		/// Null until assigned; setting it does not add this entry to that data set's entry list.
		/// </summary>
		private IDataSetDefinition _datasetDef;
		private ILNDefinition _lnDef;

		#region IFCDAEntryDefinition Members

		public string DAName
		{
			get { return _daName; }
			set { _daName = value; }
		}

		public IDataSetDefinition DataSet
		{
			get { return _datasetDef; }
			set { _datasetDef = value; }
		}

		public string DOName
		{
			get { return _doName; }
			set { _doName = value; }
		}

		public string FC
		{
			get { return _fc; }
			set { _fc = value; }
		}

		public int Ix
		{
			get { return _ix; }
			set { _ix = value; }
		}

		public ILNDefinition LNDefinition
		{
			get { return _lnDef; }
			set { _lnDef = value; }
		}

		#endregion
	}
}
