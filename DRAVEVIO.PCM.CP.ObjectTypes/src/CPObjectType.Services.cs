using System.Collections;
using System.Collections.Generic;
using System.Xml;
using DRAVEVIO.PCM.CP.ChangeSemanticService.Classes;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces;
using Microsoft.Win32;

namespace DRAVEVIO.PCM.CP.ObjectTypes.Classes
{
    /// <summary>
    /// The package's services of the object type: the per-IED DataHelper table shared by all
    /// dispatchers, the services loaded into it, and the controlling-parameter rules.
    /// </summary>
    public partial class CPObjectType : ICPObjectType
    {
        /// <summary>
        /// One table for the whole package, keyed "&lt;project root guid&gt;$&lt;IED dso guid&gt;".
        /// </summary>
        private static readonly Hashtable _dataObjectList = new Hashtable();
        private IPCMNavigatorStructureObject _globalNso;
        private readonly Dictionary<string, XmlDocument> _pstRules = new Dictionary<string, XmlDocument>();

        public object GetDataObjectList()
        {
            return _dataObjectList;
        }

        public bool InitializeGlobalNSO(object iedNso)
        {
            _globalNso = iedNso as IPCMNavigatorStructureObject;
            return _globalNso != null;
        }

        /// <summary>
        /// Flags in order: [0] the authority service, which the host hands in (the package has
        /// none), [1] the change-semantics service. Loads them into the DataHelper of the IED given
        /// to InitializeGlobalNSO, creating the helper if the table has none.
        /// </summary>
        public bool LoadCPServices(params bool[] cpServices)
        {
            if (_globalNso == null)
            {
                return false;
            }
            string key = _globalNso.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString() + "$" + _globalNso.Dso.GuidValue.ToString();
            DataHelper dataHelper = (DataHelper)_dataObjectList[key];
            if (dataHelper == null)
            {
                dataHelper = new DataHelper();
                _dataObjectList[key] = dataHelper;
            }
            if (cpServices.Length > 1 && cpServices[1] && dataHelper.ChangeSemanticsService == null)
            {
                dataHelper.ChangeSemanticsService = new CPChangeSemanticService();
            }
            return true;
        }

        /// <summary>
        /// The rules of one parameter from the IED's PST rules file:
        /// //Block[@TypeId=fbTypeId]/&lt;type&gt;[@TypeId=depParamTypeId], or null when it has none.
        /// </summary>
        public XmlNode GetControllingParametersXml(IPCMNavigatorStructureObject iedNSO, string fbTypeId, string depParamTypeId, string type)
        {
            string file = new CommonHelper().GetLocation(iedNSO, CPFileType.PstRulesFile);
            XmlDocument rules;
            if (!_pstRules.TryGetValue(file, out rules))
            {
                rules = new XmlDocument();
                if (System.IO.File.Exists(file))
                {
                    rules.Load(file);
                }
                _pstRules[file] = rules;
            }
            return rules.SelectSingleNode("//Block[@TypeId='" + fbTypeId + "']/" + type + "[@TypeId='" + depParamTypeId + "']");
        }

        /// <summary>
        /// Folder of an installed older 650 package, from the registry key the configuration names;
        /// empty when there is none.
        /// </summary>
        public string oldConnPackLocation
        {
            get
            {
                IDataAccess configuration = new DRAVEVIO.PCM.CP.DataAccess.DataAccessFactory().GetDataAccessObject(DRAVEVIO.PCM.CP.Core.Enums.DataAccessEnum.XMLDataAccess);
                configuration.OpenConnection(_propertyHandler.ConnPackLocation + System.IO.Path.DirectorySeparatorChar + "ConnPackConfigV13.xml");
                System.Data.DataRow[] rows = configuration.ExecuteSelect("//ConnPack").Tables["Element"].Select("Name='650ConnPack121RegistryLocation'");
                if (rows.Length == 0 || string.IsNullOrEmpty(rows[0]["Value"].ToString()))
                {
                    return string.Empty;
                }
                RegistryKey packageKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(rows[0]["Value"].ToString());
                return packageKey == null || packageKey.GetValue("Path") == null ? string.Empty : packageKey.GetValue("Path").ToString();
            }
        }
    }
}
