using System;

namespace DRAVEVIO.PCM.CP.DR.Structures
{
    // Constants defined for data types of Column in Datatable - mostly we use character datatype, as full information is 
    // stored as string. But the determination of these types is made from info obtained from Map file.
    public struct DataTableDataType
    {
        /// <summary>
        /// These must equal the Type.Name of the column types used in the header table, since
        /// AddRowsForDRHeaderTable switches on those names.
        /// </summary>
        public const string stringType =        "String";
        public const string integerType =       "Int32";
        public const string longType =          "Int64";
        public const string floatType =         "Double";
        public const string booleanType =       "Boolean";
    }
}
