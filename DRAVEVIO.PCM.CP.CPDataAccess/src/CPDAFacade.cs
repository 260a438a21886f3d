/*
 * Reads configuration XML files and returns their contents as DataSets, or as FBList, APPList,
 * HousingDetails and DisplayTypeDetails objects built from them. Most public methods follow the
 * same sequence on the shared _dataAccess object: open a file path, run a node-path select that
 * returns a DataSet, then often close it. GetFBList and GetHWList each replace the shared _list
 * field, and both GetFBDefinition overloads read that field, so one of the list methods must run
 * first. GetAccessPoint takes a separate route: it switches _dataAcessEnum to Binary and scans the
 * file with an XmlTextReader through the private OpenConnection, ExecuteSelect and
 * CloseConnection. FilterInformation, when set before GetFBList, trims each function block's
 * creation rules to the instance numbers it lists.
 */
namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    using DRAVEVIO.PCM.CP.Core.Classes;
    using DRAVEVIO.PCM.CP.Core.Enums;
    using DRAVEVIO.PCM.CP.Core.Interfaces;
    using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
    using DRAVEVIO.PCM.CP.DataAccess;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Xml;
    using System.Xml.XPath;

    /// <summary>
    /// Wrapper class for Config File Access
    /// </summary>
    public class CPDAFacade : ICPConfigTypeDataFacade
    {
        #region Member variable Definition
        //Variable to store List of the FBs
        private FBList _list;
        /// <summary>
        /// Data-access object created once in the constructor and shared by almost every public
        /// method; each of them reopens it on its own file path before selecting, so calls on one
        /// instance must not overlap.
        /// </summary>
        private IDataAccess _dataAccess;

        // Local variable for XML validation
        private XmlTextReader _xmlTextReader;
        /// <summary>
        /// Chooses which reader the private OpenConnection and CloseConnection use; only
        /// GetAccessPoint assigns it, setting it to Binary, and it stays Binary for the rest of the
        /// instance's life.
        /// </summary>
        private DataAccessEnum _dataAcessEnum;
        /// <summary>
        /// Navigator over the XPathDocument that the private OpenConnection builds in XML mode;
        /// CloseConnection sets it back to null.
        /// </summary>
        private XPathNavigator _xmlNavigator;
        /// <summary>
        /// Backing field of FilterInformation; keys are read as "AppID*TypeId" (text around the
        /// first two '*' characters) and values as lists of instance numbers. GetFBList reads its
        /// Keys without a null check, so it must be assigned before GetFBList is called.
        /// </summary>
        private Dictionary<string, List<string>> _filterInformation;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for the class
        /// </summary>
        public CPDAFacade()
        {
            // Created for the XML data-access kind; every public method except GetAccessPoint
            // reads files through this object.
            _dataAccess = (new DataAccessFactory()).GetDataAccessObject(DataAccessEnum.XML);
        }

        /// <summary>
        /// Destructor for the class
        /// </summary>
        ~CPDAFacade()
        {
        }
        #endregion 

        #region Function Block Controller Dependency Methods
        /// <summary>
        /// Function to get the FBList
        /// </summary>
        /// <returns>returns FBList in XML format</returns>
        public object GetFBList(string IEDDescFile)
        {
            // Created here so the finally block always has something to dispose; it is replaced by
            // the select result a few lines below.
            DataSet ds = new DataSet();
            string typeId = string.Empty;

            // _list is replaced at the start of every call, so the previous list is discarded even
            // if this call later throws; GetFBDefinition then works on whatever list was assigned
            // last.
            _list = new FBList();
            
            try
            {
                DataRow[] creationRules;
                FBDetail oFBdetail;
                string descriptionStringId = string.Empty;
                string nameStringId = string.Empty;
                string categoryStringId = string.Empty;
                bool isNameEditable;
                string functionalIName = string.Empty;

                // Must precede the select, because ExecuteSelect runs against the file opened
                // here.
                _dataAccess.OpenConnection(IEDDescFile);

                //Get the FB List
                ds = _dataAccess.ExecuteSelect(@"//ACT//FBList");

                // Case-insensitive keys, so filter keys "APP1*Fb" and "app1*FB" collapse into one
                // entry and later lookups ignore case.
                Dictionary<string, string> dictiionaryForFilter = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

                // Normalises FilterInformation into "AppID*TypeId" to comma list. Example: keys
                // "A1 * T5" with [1,2] and "A1*T5*x" with [3] both become "A1*T5", giving
                // "1,2,3,". Keys with no '*' are skipped.
                if(FilterInformation.Keys.Count > 0)
                {
                    foreach (string key in FilterInformation.Keys)
                    {
                        string[] filterNames = key.Split(new char[] { '*' });
                        if (filterNames.Length >= 2)
                        {
                            if (dictiionaryForFilter.ContainsKey(filterNames[0].Trim() + "*" + filterNames[1].Trim()))
                            {
                                // Appends to an existing entry; each piece ends with a comma so
                                // concatenation keeps values separated, and the final trailing
                                // comma is trimmed when the entry is used.
                                dictiionaryForFilter[filterNames[0].Trim() + "*" + filterNames[1].Trim()] += string.Join(",", FilterInformation[key]) + ",";
                            }
                            else
                            {
                                dictiionaryForFilter.Add(filterNames[0].Trim() + "*" + filterNames[1].Trim(), string.Join(",", FilterInformation[key]) + ",");
                            }
                        }
                    }
                }

                //Loop for each row in FBList creation
                for (int index = 0; index < ds.Tables[0].Rows.Count; )
                {
                    // Rows of the first table are the function blocks; index is advanced only at
                    // the bottom of the loop body.
                    typeId = ds.Tables[0].Rows[index]["TypeId"].ToString();

                    //name and Desc String id is optional there may be cases where there is not name or desc string id
                    if (ds.Tables[0].Columns.Contains("NameStrId"))
                    {
                        // The optional string-id columns become null when the whole column is
                        // missing, and an empty string when the column exists but the row has no
                        // value.
                        nameStringId = ds.Tables[0].Rows[index]["NameStrId"].ToString();
                    }
                    else
                    {
                        nameStringId = null;
                    }

                    if (ds.Tables[0].Columns.Contains("DescStrId"))
                    {
                        descriptionStringId = ds.Tables[0].Rows[index]["DescStrId"].ToString();
                    }
                    else
                    {
                        descriptionStringId = null;
                    }

                    if (ds.Tables[0].Columns.Contains("IsNameEditable"))
                    {
                        // The flag is stored as integer text, so any nonzero integer means true
                        // and non-numeric text throws FormatException, which propagates to the
                        // caller.
                        isNameEditable = Convert.ToBoolean(Convert.ToInt32(ds.Tables[0].Rows[index]["IsNameEditable"].ToString()));
                    }
                    else
                    {
                        isNameEditable = false;
                    }

                    if (ds.Tables[0].Columns.Contains("FuncINameOID"))
                    {
                        functionalIName = ds.Tables[0].Rows[index]["FuncINameOID"].ToString();
                    }
                    else
                    {
                        functionalIName = null;
                    }

                    if (ds.Tables[0].Columns.Contains("CategoryStrId"))
                    {
                        categoryStringId = ds.Tables[0].Rows[index]["CategoryStrId"].ToString();
                    }
                    else
                    {
                        categoryStringId = null;
                    }

                    // The remaining columns are read without existence checks, so a missing
                    // required column throws from the row indexer and aborts the whole list.
                    oFBdetail = new FBDetail(ds.Tables[0].Rows[index]["Name"].ToString(),
                                                                        nameStringId,
                                                                        ds.Tables[0].Rows[index]["FileName"].ToString(),
                                                                        ds.Tables[0].Rows[index]["Category"].ToString(),
                                                                        categoryStringId,
                                                                        Convert.ToInt32(ds.Tables[0].Rows[index]["MaxInstances"]),
                                                                        ds.Tables[0].Rows[index]["Description"].ToString(),
                                                                        descriptionStringId,
                                                                        typeId,
                                                                        Convert.ToInt32(ds.Tables[0].Rows[index]["Type"]),
                                                                        ds.Tables[0].Rows[index]["FBVersion"].ToString(),
                                                                        ds.Tables[0].Rows[index]["FuncOID"].ToString(),
                                                                        ds.Tables[0].Rows[index]["Visibility"].ToString(),
                                                                        Convert.ToBoolean(Convert.ToInt32(ds.Tables[0].Rows[index]["HasParameters"].ToString())),
                                                                        Convert.ToBoolean(Convert.ToInt32(ds.Tables[0].Rows[index]["IsSystemFunction"].ToString())),
                                                                        ds.Tables[0].Rows[index]["LogicType"].ToString(),
                                                                        ds.Tables[0].Rows[index]["StructurePath"].ToString(),
                                                                        ds.Tables[0].Rows[index]["FilterOid"].ToString(),
                                                                        isNameEditable,
                                                                        functionalIName,
                                                                        ds.Tables[0].Rows[index]["SymIECName"].ToString(),
                                                                        ds.Tables[0].Rows[index]["SymANSIName"].ToString());
                    
                    // Each function block gets its own DataSet, so rule edits and merges for one
                    // block do not leak into another.
                    oFBdetail.CreationRuleDs = new DataSet(); 
                    // Selects the CreationRule rows whose TypeId equals this block's TypeId; the
                    // value is placed inside single quotes in the filter expression.
                    creationRules = ds.Tables["CreationRule"].Select("TypeId='" + typeId + "'");


                    foreach (DataRow row in creationRules)
                    {
                        // With no filter entries at all, rules are merged unchanged; with any
                        // entry, a rule whose app/type pair is absent gets zero instances.
                        if (dictiionaryForFilter.Count > 0)
                        {
                            string resultInstanceNumber = string.Empty;
                            string resultExecutionOrder = string.Empty;
                            string appInstanceNumbers = string.Empty;
                            // The lookup key combines the rule's AppID with the block's TypeId,
                            // matching the key format built above.
                            if (dictiionaryForFilter.ContainsKey(row["AppID"].ToString() + "*" + ds.Tables[0].Rows[index]["TypeId"].ToString()))
                            {
                                string filterList = dictiionaryForFilter[row["AppID"].ToString() + "*" + ds.Tables[0].Rows[index]["TypeId"].ToString()];
                                filterList = filterList.TrimEnd(new char[] { ',' });
                                // A rule is rebuilt only when the filter count differs from
                                // MaxInstances. Example: InstanceNumber "1,2,3", ExecutionOrder
                                // "10,20,30", PCMInstanceNumber "7,8,9", MaxInstances 3, filter
                                // "3,1". Positions 1 and 3 match, giving MaxInstances 2,
                                // InstanceNumber "1,3", ExecutionOrder "10,30", PCMInstanceNumber
                                // "7,9"; order follows the rule, not the filter.
                                if (filterList.Split(',').Length != Convert.ToInt32(row["MaxInstances"].ToString()))
                                {
                                    int count = 0;
                                    string[] mapInstanceNumbers = row["InstanceNumber"].ToString().Split(',');
                                    string[] filterInstanceNumbers = filterList.Split(',');
                                    string[] execOrder = row["ExecutionOrder"].ToString().Split(',');
                                    string[] mapAppInstanceNumbers = row["PCMInstanceNumber"].ToString().Split(',');
                                    // ExecutionOrder and PCMInstanceNumber are indexed by the
                                    // position in InstanceNumber, so they need at least as many
                                    // comma entries, or IndexOutOfRangeException is thrown.
                                    for (int index1 = 0; index1 < mapInstanceNumbers.Length; index1++)
                                    {
                                        for (int index2 = 0; index2 < filterInstanceNumbers.Length; index2++)
                                        {
                                            // Exact, case-sensitive string match with no trimming,
                                            // so a filter value " 2" does not match "2".
                                            if (mapInstanceNumbers[index1].Equals(filterInstanceNumbers[index2]))
                                            {
                                                resultExecutionOrder += execOrder[index1] + ",";
                                                resultInstanceNumber += filterInstanceNumbers[index2] + ",";
                                                appInstanceNumbers += mapAppInstanceNumbers[index1] + ",";
                                                count++;
                                                // Stops at the first match so each rule position is
                                                // counted at most once, even if the filter lists a
                                                // number twice.
                                                break;
                                            }
                                        }
                                    }
                                    // The edits change the row inside ds's CreationRule table, and
                                    // it is that edited row which is merged below; BeginEdit and
                                    // EndEdit group the four column changes.
                                    row.BeginEdit();
                                    row["MaxInstances"] = count;
                                    row["ExecutionOrder"] = resultExecutionOrder.TrimEnd(new char[] { ',' });
                                    row["PCMInstanceNumber"] = appInstanceNumbers.TrimEnd(new char[] { ',' });
                                    row["InstanceNumber"] = resultInstanceNumber.TrimEnd(new char[] { ',' });                                    
                                    row.EndEdit();
                                }
                            }
                            else
                            {
                                // No filter entry for this app/type pair: the rule is kept but
                                // with zero instances, and its instance lists are left untouched.
                                row.BeginEdit();
                                row["MaxInstances"] = 0;
                                row.EndEdit();
                            }

                        }
                    }

                    // Merge copies the selected rows, including any edits, into the block's own
                    // DataSet, which stays usable after ds is disposed in the finally block.
                    oFBdetail.CreationRuleDs.Merge(creationRules);

                    _list.AddFBDetail(oFBdetail);

                    index++;
                }
                _dataAccess.CloseConnection();
            }
            catch (Exception)
            {
                // Rethrows with the original stack trace; the finally block still disposes ds.
                throw;
            }
            finally
            {
                if (ds != null)
                    ds.Dispose();
            }
            // Returned as object, typed as FBList; the same instance stays in _list for
            // GetFBDefinition.
            return _list;
        }

        /// <summary>
        /// Returns the dataset for the specified node of the given file.
        /// </summary>
        /// <param name="IEDDescFile"></param>
        /// <param name="NodeName"></param>
        /// <returns></returns>
        public DataSet GetElements(string IEDDescFile, string NodeName)
        {
            // NodeName is appended after "//", so it may carry further steps and predicates, as
            // GetDisplayTypeDetails passes; the connection is left open.
            DataSet ds = new DataSet();
            _dataAccess.OpenConnection(IEDDescFile);
            ds = _dataAccess.ExecuteSelect(@"//" + NodeName);
            return ds;
        }

        public DataSet GetBasicConfiguration(string confFileName)
        {
            DataSet dsBasicConfiguration = new DataSet();
            // Opens the configuration file and returns everything under its BasicConfiguration
            // elements.
            _dataAccess.OpenConnection(confFileName);
            dsBasicConfiguration = _dataAccess.ExecuteSelect(@"//BasicConfiguration");
            return dsBasicConfiguration;
        }

        public string GetFileName(string filePath, string fileNameParameter)
        {
            string fileName = string.Empty;
            DataSet dsConnPack = new DataSet();
            _dataAccess.OpenConnection(filePath);
            dsConnPack = _dataAccess.ExecuteSelect(@"//ConnPack");
            // Takes the first Element row whose Name equals the parameter and returns its Value;
            // with no matching row, indexing the empty array throws IndexOutOfRangeException. The
            // select must yield a table named "Element".
            fileName = dsConnPack.Tables["Element"].Select("Name='" + fileNameParameter + "'")[0]["Value"].ToString();
            return fileName;
        }

        #region Function Block Methods

        /// <summary>
        /// Function used to deserialize the FB Definition file
        /// </summary>
        /// <returns>Returns DataSet</returns>
        public Hashtable GetFBDefinition(string Location)
        {
            // Maps each block name in _list to the DataSet read from its definition file;
            // Hashtable.Add throws ArgumentException when two blocks share a name.
            Hashtable ht = new Hashtable();

            try
            {
                // Relies on _list from a prior GetFBList or GetHWList call; before either has run,
                // _list is null.
                for (int i = 0; i < _list.FunctionBlocksCollection.Count; i++)
                {
                    // Builds the path as Location, a directory separator, then the block's
                    // FileName; each file is opened and closed in turn by GetFBDef.
                    ht.Add(_list.FunctionBlocksCollection[i].Name, GetFBDef(Location + Path.DirectorySeparatorChar + _list.FunctionBlocksCollection[i].FileName));
                }

                return ht;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
        #endregion

        public DataSet GetFBDefinition(string Location, string fbName)
        {
            // Looks the name up in fbNames and uses that position in FunctionBlocksCollection, so
            // both collections of _list are expected to be in the same order.
            int index = _list.fbNames.IndexOf(fbName);
            // Uses Path.Combine, which, unlike plain concatenation, returns FileName alone when
            // FileName is an absolute path.
            return GetFBDef(Path.Combine(Location, _list.FunctionBlocksCollection[index].FileName));
        }

        public DataSet GetEasyGooseFunctionSignalMappings(string fileName)
        {
            DataSet dsEasyGooseMappingData = new DataSet();

            try
            {
                _dataAccess.OpenConnection(fileName);
                // Reads the EasyGooseMapping section of the given file and closes the connection
                // before returning.
                dsEasyGooseMappingData = _dataAccess.ExecuteSelect(@"//EasyGooseMapping");
                _dataAccess.CloseConnection();
                return dsEasyGooseMappingData;
            }
            finally
            {
                if (dsEasyGooseMappingData != null)
                {
                    dsEasyGooseMappingData.Dispose();
                    dsEasyGooseMappingData = null;
                }
            }
        }

        public object GetHWList(string IEDDescFile)
        {
            DataSet dsHWList = new DataSet();
            // Like GetFBList, replaces the shared _list, so a later GetFBDefinition resolves
            // hardware blocks rather than function blocks.
            _list = new FBList();
            try
            {
                DataRow[] creationRules;
                string typeId = string.Empty;
                FBDetail oFBdetail;
                string descriptionStringId = string.Empty;
                string nameStringId = string.Empty;
                string categoryStringId = string.Empty;
                bool isNameEditable;
                string functionalIName = string.Empty;

                _dataAccess.OpenConnection(IEDDescFile);
                // Same row shape as the function-block list, but read from the HWList section, and
                // FilterInformation is not applied.
                dsHWList = _dataAccess.ExecuteSelect(@"//SMT//HWList");

                for (int index1 = 0; index1 < dsHWList.Tables[0].Rows.Count; )
                {
                    // typeId both selects the creation rules below and is passed to the
                    // constructor.
                    typeId = dsHWList.Tables[0].Rows[index1]["TypeId"].ToString();

                    //name and Desc String id is optional there may be cases where there is not name or desc string id
                    if (dsHWList.Tables[0].Columns.Contains("NameStrId"))
                    {
                        // Optional columns follow the same rule as in GetFBList: null when the
                        // column is absent.
                        nameStringId = dsHWList.Tables[0].Rows[index1]["NameStrId"].ToString();
                    }
                    else
                    {
                        nameStringId = null;
                    }

                    if (dsHWList.Tables[0].Columns.Contains("DescStrId"))
                    {
                        descriptionStringId = dsHWList.Tables[0].Rows[index1]["DescStrId"].ToString();
                    }
                    else
                    {
                        descriptionStringId = null;
                    }

                    if (dsHWList.Tables[0].Columns.Contains("IsNameEditable"))
                    {
                        isNameEditable = Convert.ToBoolean(Convert.ToInt32(dsHWList.Tables[0].Rows[index1]["IsNameEditable"].ToString()));
                    }
                    else
                    {
                        isNameEditable = false;
                    }

                    if (dsHWList.Tables[0].Columns.Contains("FuncINameOID"))
                    {
                        functionalIName = dsHWList.Tables[0].Rows[index1]["FuncINameOID"].ToString();
                    }
                    else
                    {
                        functionalIName = null;
                    }

                    if (dsHWList.Tables[0].Columns.Contains("CategoryStrId"))
                    {
                        categoryStringId = dsHWList.Tables[0].Rows[index1]["CategoryStrId"].ToString();
                    }
                    else
                    {
                        categoryStringId = null;
                    }

                    // This FBDetail constructor overload takes its arguments in a different order
                    // from the one in GetFBList, so the positions here must stay aligned with that
                    // overload.
                    oFBdetail = new FBDetail(dsHWList.Tables[0].Rows[index1]["Name"].ToString(),
                                                                        nameStringId,
                                                                        dsHWList.Tables[0].Rows[index1]["FileName"].ToString(),
                                                                        dsHWList.Tables[0].Rows[index1]["TypeId"].ToString(),
                                                                        dsHWList.Tables[0].Rows[index1]["Description"].ToString(),
                                                                        descriptionStringId,
                                                                        Convert.ToInt32(dsHWList.Tables[0].Rows[index1]["Type"]),
                                                                        dsHWList.Tables[0].Rows[index1]["FuncOID"].ToString(),
                                                                        dsHWList.Tables[0].Rows[index1]["Category"].ToString(),
                                                                        categoryStringId,
                                                                        Convert.ToInt32(dsHWList.Tables[0].Rows[index1]["MaxInstances"]),
                                                                        dsHWList.Tables[0].Rows[index1]["FBVersion"].ToString(),
                                                                        dsHWList.Tables[0].Rows[index1]["Visibility"].ToString(),
                                                                        Convert.ToBoolean(Convert.ToInt32(dsHWList.Tables[0].Rows[index1]["HasParameters"].ToString())),
                                                                        Convert.ToBoolean(Convert.ToInt32(dsHWList.Tables[0].Rows[index1]["IsSystemFunction"].ToString())),
                                                                        dsHWList.Tables[0].Rows[index1]["LogicType"].ToString(),
                                                                        dsHWList.Tables[0].Rows[index1]["StructurePath"].ToString(),
                                                                        dsHWList.Tables[0].Rows[index1]["FilterOid"].ToString(),
                                                                        isNameEditable,
                                                                        functionalIName,
                                                                        dsHWList.Tables[0].Rows[index1]["SymIECName"].ToString(),
                                                                        dsHWList.Tables[0].Rows[index1]["SymANSIName"].ToString());

                    oFBdetail.CreationRuleDs = new DataSet();

                    // All rules for this TypeId are copied unchanged; no instance trimming happens
                    // for hardware.
                    creationRules = dsHWList.Tables["CreationRule"].Select("TypeId='" + typeId + "'");
                    oFBdetail.CreationRuleDs.Merge(creationRules);

                    _list.AddFBDetail(oFBdetail);

                    index1++;
                }
                _dataAccess.CloseConnection();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (dsHWList != null)
                    dsHWList.Dispose();
            }
            return _list;
        }

        public DataSet GetHWBlocks(string fileName)
        {
            DataSet dsHWBlocks;
            _dataAccess.OpenConnection(fileName);
            // Returns the HardwareModules elements found under HWConfig inside HWT.
            dsHWBlocks = _dataAccess.ExecuteSelect(@"//HWT//HWConfig//HardwareModules");
            _dataAccess.CloseConnection();
            return dsHWBlocks;
        }

        public DataSet GetEnumListDetails(string fileName)
        {
            DataSet dsHWBlocks;
            _dataAccess.OpenConnection(fileName);
            // Returns the EnumDefinition elements of the given file.
            dsHWBlocks = _dataAccess.ExecuteSelect(@"//EnumDefinition");
            _dataAccess.CloseConnection();
            return dsHWBlocks;
        }

        public DataSet GetVariableTypes(string fileName)
        {
            DataSet dsHWBlocks;
            _dataAccess.OpenConnection(fileName);
            // Returns the Variables elements of the given file.
            dsHWBlocks = _dataAccess.ExecuteSelect(@"//Variables");
            _dataAccess.CloseConnection();
            return dsHWBlocks;
        }

        /// <summary>
        /// Reads the node types from NodeTypes.xml and returns it in the DataSet.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public DataSet GetDisplayNodeTypes(string fileName)
        {
            DataSet dsNodeTypes;
            _dataAccess.OpenConnection(fileName);
            // Opens, selects all NodeTypes elements and closes, so the returned DataSet is
            // detached from the file.
            dsNodeTypes = _dataAccess.ExecuteSelect(@"//NodeTypes");
            _dataAccess.CloseConnection();
            return dsNodeTypes;
        }

        /// <summary>
        /// Returns the dataset which has the DeviceTypes Information.
        /// TopologyEditor is an example which uses the method
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public DataSet GetDeviceTypes(string fileName)
        {
            DataSet dsDeviceTypes;
            _dataAccess.OpenConnection(fileName);
            // Opens, selects all DeviceTypes elements and closes before returning.
            dsDeviceTypes = _dataAccess.ExecuteSelect(@"//DeviceTypes");
            _dataAccess.CloseConnection();
            return dsDeviceTypes;
        }

        public DataSet GetIEDDescriptor(string fileName)
        {
            DataSet dsHWBlocks;
            _dataAccess.OpenConnection(fileName);
            // Returns the IEDType elements of the given file.
            dsHWBlocks = _dataAccess.ExecuteSelect(@"//IEDType");
            _dataAccess.CloseConnection();
            return dsHWBlocks;
        }

        public DataSet GetConnPackConfig(string fileName)
        {
            DataSet dsHWBlocks;
            _dataAccess.OpenConnection(fileName);
            // Same ConnPack select as GetFileName, but returns the whole DataSet and closes the
            // connection.
            dsHWBlocks = _dataAccess.ExecuteSelect(@"//ConnPack");
            _dataAccess.CloseConnection();
            return dsHWBlocks;
        }

        public DataSet GetDisplayTypes(string fileName)
        {
            DataSet dsHWBlocks;
            _dataAccess.OpenConnection(fileName);
            // Returns the DisplayTypes elements of the given file.
            dsHWBlocks = _dataAccess.ExecuteSelect(@"//DisplayTypes");
            _dataAccess.CloseConnection();
            return dsHWBlocks;
        }

        public ArrayList GetHousingVariants(string iedDescFile, string baseLocation)
        {
            DataSet hwMap = null;
            try
            {
                _dataAccess.OpenConnection(iedDescFile);
                // IEDDescription.xml changing the path to create housings in Topology Editor
                hwMap = _dataAccess.ExecuteSelect(@"//HWT//HWConfig//HousingVariants");
                DataTable dt = hwMap.Tables["HousingVariant"];
                DataTable dtSlot = hwMap.Tables["Slot"];
                ArrayList alHousingDetails = new ArrayList();
                
                HousingDetails hsngDetail;
                string rearBitmapPath;
                string frontBitmapPath;
                string[] hwa;
                DataRow[] slotRow;
                for (int index = 0; index < dt.Rows.Count; index++)
                {
                    // DescStrId is optional here: it stays an empty string, not null, when the
                    // column is absent.
                    string descStrId = string.Empty;
                    if (dt.Columns.Contains("DescStrId"))
                    {
                        descStrId = dt.Rows[index]["DescStrId"].ToString();
                    }

                    // Bitmap paths are baseLocation, then "HardwareDefinitions", then the file
                    // name from the row; for example base "Cfg" and RearBitmap "r.bmp" give "Cfg",
                    // separator, "HardwareDefinitions", separator, "r.bmp".
                    rearBitmapPath = baseLocation + Path.DirectorySeparatorChar + "HardwareDefinitions" + Path.DirectorySeparatorChar + dt.Rows[index]["RearBitmap"].ToString();
                    frontBitmapPath = baseLocation + Path.DirectorySeparatorChar + "HardwareDefinitions" + Path.DirectorySeparatorChar + dt.Rows[index]["FrontBitmap"].ToString();
                    hsngDetail = new HousingDetails(dt.Rows[index]["TypeId"].ToString(),
                                                    dt.Rows[index]["Name"].ToString(),
                                                    dt.Rows[index]["Description"].ToString(),
                                                    dt.Rows[index]["Type"].ToString(),
                                                    dt.Rows[index]["NoOfSlots"].ToString(),
                                                    dt.Rows[index]["Contiguous"].ToString(),
                                                    rearBitmapPath,
                                                    frontBitmapPath,
                                                    dt.Rows[index]["IsNameEditable"].ToString(),
                                                    dt.Rows[index]["InternalTypeName"].ToString(), descStrId);
                    // SupportedHW is a comma list split without trimming; an empty value gives a
                    // one-element array holding an empty string.
                    hwa = dt.Rows[index]["SupportedHW"].ToString().Split(new char[] { ',' });
                    hsngDetail.SupportedHardware = hwa;
                    // Slot rows belong to a housing when their ParentId equals the housing's
                    // TypeId; the matching rows are merged into the housing's SlotRules.
                    slotRow = dtSlot.Select("ParentId='" + dt.Rows[index]["TypeId"].ToString() + "'");
                    hsngDetail.SlotRules.Merge(slotRow);
                    alHousingDetails.Add(hsngDetail);
                }
                // Closed only once all housings are built; on an exception the finally block still
                // disposes hwMap.
                _dataAccess.CloseConnection();
                return alHousingDetails;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (hwMap != null)
                    hwMap.Dispose();
            }
        }

        /// <summary>
        /// Returns the List of Display Types (terminology Enterprise to PCM => DisplayType to DisplayTypeDetails).
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public ArrayList GetDisplayTypeDetails(string filePath)
        {
            DataSet displayTypeDs = null;
            try
            {
                _dataAccess.OpenConnection(filePath);
                // The select must yield a "DisplayType" table, and "DisplayFontType" is used for
                // every display type that has full details.
                displayTypeDs = _dataAccess.ExecuteSelect(@"IEDDescription//DisplayTypes");
                DataTable dt = displayTypeDs.Tables["DisplayType"];
                DataTable dtFontTypes = displayTypeDs.Tables["DisplayFontType"];
                ArrayList alDisplayTypeDetails = new ArrayList();
                DisplayTypeDetails displayTypeDetail;
                DataRow[] displayFonts;
                DataSet associatedFunctions;
                for (int index = 0; index < dt.Rows.Count; index++)
                {
                    string descStrId = string.Empty;
                    if (dt.Columns.Contains("DescStrId"))
                    {
                        descStrId = dt.Rows[index]["DescStrId"].ToString();
                    }

                    // A second select per display type checks whether a DisplayType element with
                    // that Name attribute exists; an empty result chooses the short constructor,
                    // otherwise the full one.
                    DataSet ds = _dataAccess.ExecuteSelect(@"IEDDescription//DisplayType[@Name='" + dt.Rows[index]["Name"].ToString() + "']");
                    if (ds.Tables.Count != 0)
                    {
                        displayTypeDetail = new DisplayTypeDetails(dt.Rows[index]["TypeID"].ToString(),
                                                    dt.Rows[index]["Name"].ToString(),
                                                    dt.Rows[index]["Description"].ToString(),
                                                    dt.Rows[index]["Type"].ToString(),
                                                    dt.Rows[index]["NoOfLEDs"].ToString(),
                                                    dt.Rows[index]["SymbolSize"].ToString(),
                                                    dt.Rows[index]["MeasureMaxChars"].ToString(),
                                                    dt.Rows[index]["TextMaxChars"].ToString(),
                                                    dt.Rows[index]["DisplayWidth"].ToString(),
                                                    dt.Rows[index]["DisplayHeight"].ToString(),
                                                    dt.Rows[index]["MeasureCharWidth"].ToString(),
                                                    dt.Rows[index]["MeasCharHeight"].ToString(),
                                                    dt.Rows[index]["DisplayXOffset"].ToString(),
                                                    dt.Rows[index]["DisplayYOffset"].ToString(),
                                                    dt.Rows[index]["CharacterWidth"].ToString(),
                                                    dt.Rows[index]["CharacterHeight"].ToString(),
                                                    dt.Rows[index]["MeasureNameMaxChars"].ToString(),
                                                    dt.Rows[index]["MeasureUnitMaxChars"].ToString(),
                                                    dt.Rows[index]["LHMIFontsPath"].ToString(),
                                                    dt.Rows[index]["MeasValueMaxChars"].ToString(),
                                                    dt.Rows[index]["DisplayTypeBitmap"].ToString(),
                                                    descStrId);

                        {
                            // Font rows belong to a display type when DisplayTypeID equals its
                            // TypeId; they are merged into that detail's DisplayFontTypes.
                            displayFonts = dtFontTypes.Select("DisplayTypeID='" + dt.Rows[index]["TypeId"].ToString() + "'");
                            displayTypeDetail.DisplayFontTypes.Merge(displayFonts);

                            // Will Get the Configured Functions XML List from : (Rev 1.16)
                            // For e.g: <OrderOptions><Display><DisplayName Name="XYZ_DisplayType"><FN><APN>.....
                            // Path Used to get associated functions => @"OrderOptions//Display//DisplayName[@Name='" + dt.Rows[index]["Name"].ToString() + "']"
                            associatedFunctions = GetElements(filePath, @"OrderOptions//Display//DisplayName[@Name='" + dt.Rows[index]["Name"].ToString() + "']");
                            displayTypeDetail.AssociatedFunctions = associatedFunctions;
                        }
                    }
                    else
                    {
                        // Short form with only id, name, description, type, bitmap and DescStrId,
                        // plus a true flag that marks this case.
                        displayTypeDetail = new DisplayTypeDetails(dt.Rows[index]["TypeID"].ToString(),
                                                   dt.Rows[index]["Name"].ToString(),
                                                   dt.Rows[index]["Description"].ToString(),
                                                   dt.Rows[index]["Type"].ToString(),
                                                   dt.Rows[index]["DisplayTypeBitmap"].ToString(),
                                                   descStrId, true);
                    }
                    alDisplayTypeDetails.Add(displayTypeDetail);
                }
                // Closed only after every display type is built; on an exception the finally block
                // still disposes displayTypeDs.
                _dataAccess.CloseConnection();
                return alDisplayTypeDetails;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (displayTypeDs != null)
                    displayTypeDs.Dispose();
            }
        }


        public object GetAppList(string iedDescFile)
        {
            DataSet dsappList = new DataSet();
            APPList appListObj = new APPList();
            _dataAccess.OpenConnection(iedDescFile);

            // The using block disposes the DataSet; the APPDetail objects built from it keep only
            // copied values.
            using (dsappList = _dataAccess.ExecuteSelect(@"//AppList"))
            {
                for (int index = 0; index < dsappList.Tables[0].Rows.Count; index++)
                {
                    // CycleTime is converted with Convert.ToInt32, so a non-numeric value throws
                    // FormatException and the list is not returned.
                    APPDetail appDetail = new APPDetail(dsappList.Tables[0].Rows[index]["AppName"].ToString(),
                                                        Convert.ToInt32(dsappList.Tables[0].Rows[index]["CycleTime"]),
                                                         dsappList.Tables[0].Rows[index]["AppId"].ToString());

                    appListObj.AddAPPList(appDetail);
                }
                _dataAccess.CloseConnection();
            }
            return appListObj;
        }

        public DataSet GetFTPInforrmation(string filePath)
        {
            DataSet ds = new DataSet();
            _dataAccess.OpenConnection(filePath);
            // Returns the FTP elements; the connection is left open.
            ds = _dataAccess.ExecuteSelect(@"//FTP");
            return ds;
        }

        public DataSet GetObjectTypeDetails(string filePath)
        {
            DataSet ds = new DataSet();
            _dataAccess.OpenConnection(filePath);
            // Returns the ObjectTypes elements and closes the connection.
            ds = _dataAccess.ExecuteSelect(@"//ObjectTypes");
            _dataAccess.CloseConnection();
            return ds;
        }

        public string GetAccessPoint(string fileName)
        {
            // Switches this instance to the XmlTextReader route used by the private helpers; the
            // value is never switched back.
            _dataAcessEnum = DataAccessEnum.Binary;
            string accessPointName = string.Empty;
            // Opens outside the try, so a failure here skips CloseConnection; once opened, the
            // finally block closes the reader even if the scan throws.
            OpenConnection(fileName);
            try
            {
                // Returns the "name" attribute of the first AccessPoint element that has
                // attributes; with no such element the result stays an empty string.
                accessPointName = ExecuteSelect("AccessPoint", "name");
            }
            finally
            {
                CloseConnection();
            }
            return accessPointName;
        }

        public DataSet GetSignalTypesFromAttrGrpXML(string fileName)
        {
            DataSet dsHWBlocks;
            _dataAccess.OpenConnection(fileName);
            // Returns the AttributeGroupList elements of the given file.
            dsHWBlocks = _dataAccess.ExecuteSelect(@"//AttributeGroupList");
            _dataAccess.CloseConnection();
            return dsHWBlocks;
        }

        /// <summary>
        /// Funtion to open a xml file connection
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        private bool OpenConnection(string connectionString)
        {
            // Returns true whenever no exception escapes, including when the mode is neither
            // Binary nor XML and nothing is opened.
            bool lbStatus = false;
            XPathDocument oXP = null;
            try
            {
                if (_dataAcessEnum == DataAccessEnum.Binary)
                {
                    // XmlTextReader defers opening the file until the first Read, so a missing
                    // file surfaces in ExecuteSelect, where its catch wraps the exception.
                    _xmlTextReader = new XmlTextReader(connectionString);
                }
                else if (_dataAcessEnum == DataAccessEnum.XML)
                {
                    // In XML mode the whole file is parsed here, so a missing file throws at this
                    // point and is rewrapped below.
                    oXP = new XPathDocument(connectionString);
                    _xmlNavigator = oXP.CreateNavigator();
                }

                lbStatus = true;

            }
            catch (FileNotFoundException)
            {
                // Only FileNotFoundException is converted, into a plain Exception whose message is
                // the path followed by "doesnot Exist"; other failures propagate unchanged.
                throw new Exception(connectionString + " doesnot Exist");
            }
            finally
            {
                oXP = null;
            }

            return lbStatus;
        }

        private string ExecuteSelect(string nodeName, string attributeName)
        {
            string astrOutput = string.Empty;
            try
            {
                // Forward-only scan from the reader's current position; it needs a reader opened
                // in Binary mode, and once the first match is found the reader is left just after
                // it.
                while (_xmlTextReader.Read())
                {
                    _xmlTextReader.MoveToContent();
                    if (_xmlTextReader.NodeType == XmlNodeType.Element)
                    {
                        // Name comparison is ordinal and includes any namespace prefix; matching
                        // elements with no attributes are skipped and the scan goes on.
                        if (_xmlTextReader.Name == nodeName)
                        {
                            if (_xmlTextReader.HasAttributes)
                            {
                                // GetAttribute returns null when the element has attributes but
                                // none called attributeName, so callers can receive null as well
                                // as an empty string.
                                astrOutput = _xmlTextReader.GetAttribute(attributeName);
                                break;
                            }
                        }
                    }
                }
            }
            catch (FileNotFoundException oEx)
            {
                // Both handled exception types are rewrapped into a plain Exception carrying the
                // full original text.
                throw new Exception(oEx.ToString());
            }
            catch (ArgumentNullException oNEx)
            {
                throw new Exception(oNEx.ToString());
            }
            return astrOutput;
        }

        private bool CloseConnection()
        {
            // Binary mode closes and drops the reader; XML mode only drops the navigator, since
            // the XPathDocument holds no open file.
            if (_dataAcessEnum == DataAccessEnum.Binary)
            {
                if (_xmlTextReader != null)
                {
                    _xmlTextReader.Close();
                }
                _xmlTextReader = null;
            }
            else if (_dataAcessEnum == DataAccessEnum.XML)
            {
                _xmlNavigator = null;
            }
            return true;
        }


        /// <summary>
        /// returns inner xml dataset.
        /// </summary>
        /// <param name="xmlFilePath">File Path</param>
        /// <param name="nodeName">Inner xml element name</param>
        /// <returns>DATASET</returns>
        private DataSet GetInnerXMLDataSet(string xmlFilePath, string nodeName)
        {
            DataSet ds = new DataSet();
            _dataAccess.OpenConnection(xmlFilePath);
            // Same select as GetElements: the file is opened and "//" plus nodeName is selected,
            // with the connection left open.
            ds = _dataAccess.ExecuteSelect(@"//" + nodeName);
            return ds;
        }

        #region FBMethodDefinition

        private DataSet GetFBDef(string fileName)
        {
            // Reads the FBDetail elements of one definition file and closes the connection before
            // returning.
            DataSet ds = new DataSet();
            _dataAccess.OpenConnection(fileName);
            ds = _dataAccess.ExecuteSelect(@"//FBDetail");
            _dataAccess.CloseConnection();
            return ds;
        }

        /// <summary>
        /// Read by GetFBList when building its filter dictionary; it must be assigned before that
        /// call.
        /// </summary>
        public Dictionary<string, List<string>> FilterInformation
        {
            get
            {
                return _filterInformation;
            }
            set
            {
                _filterInformation = value;
            }
        }
        #endregion

        /// <summary>
        /// Returns the dataset for the specified configuration file, that contains the associated blocks for the boolean selector block which is present in the orderoption section.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public DataSet GetAssociatedBlocks(string fileName)
        {
            DataSet associatedBlocksData;
            _dataAccess.OpenConnection(fileName);
            // Single slashes after the first step require FSEL to be a direct child of HW and HW a
            // direct child of OrderOptions.
            associatedBlocksData = _dataAccess.ExecuteSelect(@"//OrderOptions/HW/FSEL");
            _dataAccess.CloseConnection();
            return associatedBlocksData;
        }

        /// <summary>
        /// Method to get the function block and the function blcok type id's from ied description file
        /// </summary>
        /// <returns>The dictionary, which contains the fucntion block name and the function block type id's.</returns>
        public Dictionary<string, string> GetFBTypeIds(string iedDescriptionFilePath)
        {
            // Stays null, not empty, when the FBList select yields no "FBName" table.
            Dictionary<string, string> functionBlockTypeIds = null;
            try
            {
                _dataAccess.OpenConnection(iedDescriptionFilePath);
                DataSet fbData = _dataAccess.ExecuteSelect(@"//ACT//FBList");
                if (fbData.Tables.Contains("FBName"))
                {
                    functionBlockTypeIds = new Dictionary<string, string>();

                    // Keys use the default case-sensitive comparer, unlike GetFBList's filter
                    // dictionary; for a repeated name the first TypeId is kept and each later one
                    // is logged as a warning.
                    foreach (DataRow fbRow in fbData.Tables["FBName"].Rows)
                    {
                        if (!functionBlockTypeIds.ContainsKey(fbRow["Name"].ToString()))
                        {
                            functionBlockTypeIds.Add(fbRow["Name"].ToString(), fbRow["TypeId"].ToString());
                        }
                        else
                        {
                            Log.Write("The function block" + fbRow["Name"].ToString() + "exists multiple times in ied description file", SeverityLevel.Warning);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The connection is closed whether the read succeeds or throws, after which the
                // dictionary, or null, is returned.
                if (_dataAccess != null)
                {
                    _dataAccess.CloseConnection();
                }
            }
            return functionBlockTypeIds;
        }
    }
}
