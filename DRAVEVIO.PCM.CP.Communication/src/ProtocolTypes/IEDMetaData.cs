/*
 * Supplies the primary-key column names of known tables, looked up by database name and table
 * name, so that IEDDataTable can set DataTable.PrimaryKey after loading. The lookup is a fixed
 * switch on the combined key "database.Table". A table with no case gets an empty array and
 * therefore no key.
 */
using System;
using System.Text;

namespace DRAVEVIO.PCM.CP.Communication.ProtocolTypes
{
    class IEDMetaData
    {
        private IEDMetaData(){ }
        private static Encoding utfEncoder = new UTF7Encoding();   
     
        /// <summary>
        /// The database name is lowercased but the table name is not. So "VarData" with "ObjParams"
        /// gives "vardata.ObjParams" and matches, while "objparams" falls through to the default.
        /// Each call builds a new array, so callers may change it freely.
        /// </summary>
        internal static string[] GetPKeyColumnNames(string dataBaseName, string dataTableName)
        {
            string[] pKeyColumnNames;
            string key = string.Empty;

            // Only the database names vardata and fixdata appear in the cases, so any other
            // database yields no key for any table.
            key = dataBaseName.ToLower() + "." + dataTableName;
            switch (key)
            {
                case "vardata.ObjParams":
                    pKeyColumnNames = new string[1];
                    pKeyColumnNames[0] = "ObjAttrOid";
                    break;
                // Composite keys list their columns in the order they go into
                // DataTable.PrimaryKey; here a row is unique only by ObjOid, SettingGroup and
                // LineId together.
                case "vardata.ObjSettings":
                    pKeyColumnNames = new string[3];
                    pKeyColumnNames[0] = "ObjOid";
                    pKeyColumnNames[1] = "SettingGroup";
                    pKeyColumnNames[2] = "LineId";
                    break;
                case "vardata.RTObjects":
                    pKeyColumnNames = new string[3];
                    pKeyColumnNames[0] = "AppId";
                    pKeyColumnNames[1] = "ObjType";
                    pKeyColumnNames[2] = "InstId";                    
                    break;
                case "vardata.RTConnections":
                    pKeyColumnNames = new string[2];
		            pKeyColumnNames[0] = "ObjOid";
		            pKeyColumnNames[1] = "LineId";                    
                    break;
                // Four-column key: two rows may share any three of AppId, TypeIndex, POUId and
                // ObjOid, as long as the full combination differs.
                case "vardata.POUInfo":
                    pKeyColumnNames = new string[4];
                    pKeyColumnNames[0] = "AppId";
                    pKeyColumnNames[1] = "TypeIndex";
                    pKeyColumnNames[2] = "POUId";
                    pKeyColumnNames[3] = "ObjOid";                    
                    break;
                case "vardata.VisibilityInfo":
                    pKeyColumnNames = new string[2];
                    pKeyColumnNames[0] = "Oid";
                    pKeyColumnNames[1] = "TypeIndex";                    
                    break;
                case "vardata.WorksheetInfo":
                    pKeyColumnNames = new string[1];
                    pKeyColumnNames[0] = "WorksheetId";                    
                    break;
                case "vardata.WorksheetObjects":
                    pKeyColumnNames = new string[3];
                    pKeyColumnNames[0] = "WorksheetId";
                    pKeyColumnNames[1] = "ObjOid";
                    pKeyColumnNames[2] = "TypeIndex";                    
                    break;
                case "vardata.Dnp3PointList":
                    pKeyColumnNames = new string[1];
                    pKeyColumnNames[0] = "SignalKey";
                    break;
                
                case "vardata.Dnp3MasterPointList":
                    pKeyColumnNames = new string[2];
                    pKeyColumnNames[0] = "MasterId";
                    pKeyColumnNames[1] = "PointListKey";
                    break;
                case "vardata.Users":
                    pKeyColumnNames = new string[1];
                    pKeyColumnNames[0] = "UID";
                    break;
                // The same table name may be listed under either database; here Categories is
                // keyed by CID in both.
                case "fixdata.Categories":
                    pKeyColumnNames = new string[1];
                    pKeyColumnNames[0] = "CID";
                    break;
                case "vardata.Categories":
                    pKeyColumnNames = new string[1];
                    pKeyColumnNames[0] = "CID";
                    break;
                case "vardata.CategoriesPerUser":
                    pKeyColumnNames = new string[2];
                    pKeyColumnNames[0] = "UID";
                    pKeyColumnNames[1] = "CID";
                    break;
                case "vardata.PageTab":
                    pKeyColumnNames = new string[1];
                    pKeyColumnNames[0] = "pageId";
                    break;
                case "vardata.ContTab":
                    pKeyColumnNames = new string[1];
                    pKeyColumnNames[0] = "contId";
                    break;
                case "vardata.SymTab":
                    pKeyColumnNames = new string[1];
                    pKeyColumnNames[0] = "symId";
                    break;
                // MeasurandTab uses the same column name as SymTab, but each table enforces its
                // own key separately.
                case "vardata.MeasurandTab":
                    pKeyColumnNames = new string[1];
                    pKeyColumnNames[0] = "symId";
                    break;
                case "vardata.StateToCharCodeTab":
                    pKeyColumnNames = new string[3];
                    pKeyColumnNames[0] = "symType";
                    pKeyColumnNames[1] = "symOrientation";
                    pKeyColumnNames[2] = "stateStr";
                    break;
                case "vardata.StatusToIndicationTab":
                    pKeyColumnNames = new string[1];
                    pKeyColumnNames[0] = "statusBit";
                    break;
                case "vardata.SldStringTab":
                    pKeyColumnNames = new string[1];
                    pKeyColumnNames[0] = "strId";
                    break; 
            
                // The default returns an empty array, never null, so IEDDataTable can read Length
                // without a null check.
                default:
                    pKeyColumnNames = new string[0];
                    break;
            }

            return pKeyColumnNames;
        }
    }
}
