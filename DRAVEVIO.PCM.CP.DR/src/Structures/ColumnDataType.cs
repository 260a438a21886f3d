using System;

namespace DRAVEVIO.PCM.CP.DR.Structures
{
    // Constants defined for data types of Column in Datatable - mostly we use character datatype, as full information is 
    // stored as string. But the determination of these types is made from info obtained from Map file.
    public struct ColumnDataType
    {
        /// <summary>
        /// These must match the type names written in the mapping file exactly, including case.
        /// </summary>
        public const string stringType =        "String";
        public const string integerType =       "Integer";
        public const string longType =          "Long";
        public const string floatType =         "Float";
        public const string booleanType =       "Boolean";
    }
}
