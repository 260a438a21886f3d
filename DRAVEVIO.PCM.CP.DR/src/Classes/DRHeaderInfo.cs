/*
 * Builds a DataTable of disturbance-recording header data from header files. The constructor gets
 * the DR facade through a subsystem facade factory. It then defines a string column
 * HeaderFileName, followed by one typed column for each row of the mapping file. Each
 * AddRowsForDRHeaderTable call has the same facade parse one header file into name/value pairs,
 * converts each value to its column's type and appends one row. The facade must exist before the
 * columns are built, and the columns before any row is added; the constructor does both in that
 * order. Callers read the result through DRHeaderTable.
 */
using System;
using System.Data;
using System.Globalization;
using System.Threading;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.DR.Structures;
namespace DRAVEVIO.PCM.CP.DR.Classes
{
    public class DRHeaderInfo
    {
        /// <summary>
        /// The column layout is fixed by the constructor; each AddRowsForDRHeaderTable call appends
        /// exactly one row and no code here removes rows.
        /// </summary>
        DataTable _drHeaderTable;
        private ICPDRFacade _drFacade = null;

        public DRHeaderInfo(string headerMappingFilePath)
        {
            // At least five entries are read from this array and passed by position to select the
            // factory; a shorter array throws IndexOutOfRangeException.
            string[] subSystemFacadeDetails = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            ICPSubsystemFacadeFactory subSystemFacadeFactory = (new SubSystemFacade()).SelectSubSystemFacadeFactory(subSystemFacadeDetails[0], subSystemFacadeDetails[1],
                                                                subSystemFacadeDetails[2], subSystemFacadeDetails[3], subSystemFacadeDetails[4]);
            // Must be set before CreateColumnsForDRHeaderTable runs, because that method reads the
            // mapping file through this facade.
            _drFacade = subSystemFacadeFactory.GetDRecordingFacade();
            _drHeaderTable = new DataTable("DRHeaderTable");
            CreateColumnsForDRHeaderTable(headerMappingFilePath);
        }

        public DataTable DRHeaderTable
        {
            get
            {
                return _drHeaderTable;
            }
        }

        /// <summary>
        /// Header names that match no column are ignored, and columns missing from the header file
        /// stay DBNull in the new row. A value that fails conversion throws before Rows.Add, so
        /// nothing is appended for that file.
        /// </summary>
        public void AddRowsForDRHeaderTable(string oneHeaderFileInfo, string zipFileName)
        {
            DataRow headerRow;
            DataTable tempHeaderTable;
            // The returned table is read as one row per header entry, with the columns name and
            // value.
            tempHeaderTable = _drFacade.GetHeaderFileDetails(oneHeaderFileInfo);
            headerRow = _drHeaderTable.NewRow();
            headerRow["HeaderFileName"] = zipFileName;

            Type typeOfColumn;
            string colName;
            string colValue;

            for (int i = 0; i < tempHeaderTable.Rows.Count; i++)
            {
                colName = string.Empty;
                colValue = string.Empty;
                
                // If the same name appears twice, the later value overwrites the earlier one in
                // headerRow.
                colName = tempHeaderTable.Rows[i]["name"].ToString();
                if (_drHeaderTable.Columns.Contains(colName))
                {
                    typeOfColumn = _drHeaderTable.Columns[colName].DataType;
                    colValue = tempHeaderTable.Rows[i]["value"].ToString();
                    // The switch uses the CLR type name (String, Int32, Int64, Double, Boolean).
                    // That is why DataTableDataType holds these names, while ColumnDataType holds
                    // the mapping-file names.
                    switch (typeOfColumn.Name)
                    {
                        case DataTableDataType.stringType:
                            if (colValue != "")
                            {
                                if (colName != "TrigDateTime")
                                {
                                    headerRow[colName] = colValue;
                                }
                                else
                                {
                                    // Only TrigDateTime is reformatted. It stays a string column,
                                    // holding the normalized timestamp text.
                                    headerRow[colName] = ConvertToCOMTRADEDateTime(colValue);
                                }
                            }
                            else
                            {
                                headerRow[colName] = string.Empty;
                            }
                            break;
                        case DataTableDataType.floatType:
                            if (colValue != "")
                            {
                                CultureInfo originalThreadCulture = Thread.CurrentThread.CurrentCulture;
                                CultureInfo culture = new CultureInfo("en-US");
                                // An explicit en-US culture fixes '.' as the decimal separator
                                // whatever the thread culture is, so "12.5" always parses as 12.5.
                                headerRow[colName] = Double.Parse(colValue, culture);
                                Thread.CurrentThread.CurrentCulture = originalThreadCulture;
                            }
                            else
                            {
                                // Empty numeric values are stored as zero rather than DBNull, so a
                                // blank and a real zero read the same.
                                headerRow[colName] = 0d;
                            }
                            break;
                        case DataTableDataType.integerType:
                            if (colValue != "")
                            {
                                // Convert.ToInt32 uses the current thread culture and throws
                                // FormatException or OverflowException for text that is not a
                                // valid Int32; ToInt64 below behaves the same for Int64.
                                headerRow[colName] = Convert.ToInt32(colValue);
                            }
                            else
                            {
                                headerRow[colName] = 0;
                            }
                            break;
                        case DataTableDataType.longType:
                            if (colValue != "")
                            {
                                headerRow[colName] = Convert.ToInt64(colValue);
                            }
                            else
                            {
                                headerRow[colName] = 0;
                            }
                            break;
                        case DataTableDataType.booleanType:
                            if (colValue != "")
                            {
                                headerRow[colName] = Convert.ToBoolean(colValue);
                            }
                            else
                            {
                                headerRow[colName] = "false";
                            }
                            break;
                        default:
                            if (colValue != "")
                            {
                                headerRow[colName] = colValue;
                            }
                            else
                            {
                                headerRow[colName] = string.Empty;
                            }
                            break;
                    }
                }
            }
            // The row is added only after every value has converted, so a failing file never
            // leaves a row in the table.
            _drHeaderTable.Rows.Add(headerRow);
        }

        /// <summary>
        /// Column order is HeaderFileName first, then the mapping rows in file order; each mapping
        /// row must supply Name and Datatype. A repeated name, including HeaderFileName, makes
        /// Columns.Add throw DuplicateNameException.
        /// </summary>
        private void CreateColumnsForDRHeaderTable(string headerMappingFilePath)
        {
            // Always define the first column as the Header file name.
            DataColumn dataColumnDefinition = new DataColumn("HeaderFileName", typeof(string));
            _drHeaderTable.Columns.Add(dataColumnDefinition);
            DataTable dataColumnNames = _drFacade.GetMapFileDetails(headerMappingFilePath);
            for (int colNum = 0; colNum < dataColumnNames.Rows.Count; colNum++)
            {
                dataColumnDefinition = null;
                // Datatype is matched against the mapping-file names in ColumnDataType, so Float
                // gives a double column and Long an Int64 column. Any unrecognised name falls back
                // to string.
                switch (dataColumnNames.Rows[colNum]["Datatype"].ToString())
                {
                    case ColumnDataType.stringType:
                        dataColumnDefinition = new DataColumn(dataColumnNames.Rows[colNum]["Name"].ToString(), typeof(string));
                        break;
                    case ColumnDataType.integerType:
                        dataColumnDefinition = new DataColumn(dataColumnNames.Rows[colNum]["Name"].ToString(), typeof(int));
                        break;
                    case ColumnDataType.longType:
                        dataColumnDefinition = new DataColumn(dataColumnNames.Rows[colNum]["Name"].ToString(), typeof(long));
                        break;
                    case ColumnDataType.floatType:
                        dataColumnDefinition = new DataColumn(dataColumnNames.Rows[colNum]["Name"].ToString(), typeof(double));
                        break;
                    case ColumnDataType.booleanType:
                        dataColumnDefinition = new DataColumn(dataColumnNames.Rows[colNum]["Name"].ToString(), typeof(bool));
                        break;
                    default:
                        dataColumnDefinition = new DataColumn(dataColumnNames.Rows[colNum]["Name"].ToString(), typeof(string));
                        break;
                }
                _drHeaderTable.Columns.Add(dataColumnDefinition);
            }
        }

        /// <summary>
        /// Parses the header timestamp with ru-RU conventions (day before month, dot separators).
        /// It rewrites the result as year-month-day with 24-hour time and milliseconds, a text form
        /// that sorts chronologically. Text that cannot be parsed throws FormatException to
        /// AddRowsForDRHeaderTable, which then adds no row.
        /// </summary>
        private string ConvertToCOMTRADEDateTime(string drHeaderDateTime)
        {
            string convertedDateTime = string.Empty;
            CultureInfo originalThreadCulture = Thread.CurrentThread.CurrentCulture;

            try
            {
                CultureInfo culture = new CultureInfo("ru-RU");
                convertedDateTime = Convert.ToDateTime(drHeaderDateTime, culture).ToString("yyyy-MM-dd HH:mm:ss.fff");
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = originalThreadCulture;
            }
            return convertedDateTime;
        }
    }
}
