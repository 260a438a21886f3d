/*
 * Plain data classes for a parsed SCL model. An LDevice owns a list of LogicalNode objects, and
 * each LogicalNode owns a list of DODASignal objects; separately, an LD0 owns DataSets, each
 * holding FCDA entries. The two trees are not linked by reference: an FCDA carries an lnIndex int
 * and a LogicalNode carries LNIndex, which stays -1 until set. Each list is created in its owner's
 * constructor, so the Add methods work on a new object straight away.
 */
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.Core.Classes
{
    public class SCL61850Type
    {
        public class LDevice
        {
            /// <summary>
            /// Created by the constructor; the LogicalNodes setter can replace it, and if it is set
            /// to null, AddLNs throws a NullReferenceException.
            /// </summary>
            private List<LogicalNode> logicalNodeList;
            private string lNClass = string.Empty;
            private string ldInst = string.Empty;

            //Only in ED1 SCL file parsing
            private string ln0Type = string.Empty;
            private string lnoTypeFile = string.Empty;

            public LDevice()
            {
                logicalNodeList = new List<LogicalNode>();
            }

            public string LNClass
            {
                get { return lNClass; }
                set { lNClass = value; }
            }

            public string Inst
            {
                get { return ldInst; }
                set { ldInst = value; }
            }

            public string LN0Type
            {
                get { return ln0Type; }
                set { ln0Type = value; }
            }

            public string LN0TypeFile
            {
                get { return lnoTypeFile; }
                set { lnoTypeFile = value; }
            }

            /// <summary>
            /// Returns the stored list itself, not a copy, so adding through it has the same effect
            /// as AddLNs.
            /// </summary>
            public List<LogicalNode> LogicalNodes
            {
                get { return logicalNodeList; }
                set { logicalNodeList = value; }
            }

            public void AddLNs(LogicalNode _logicalNode)
            {
                logicalNodeList.Add(_logicalNode);
            }
        }

        public class LogicalNode
        {
            private List<DODASignal> doDASigList;
            /// <summary>
            /// Starts at -1, unlike the string fields, which start as empty text.
            /// </summary>
            private int lnIndex = -1;
            private string lNClass = string.Empty;
            private string lnType = string.Empty;
            private string lnPrefix = string.Empty;
            private string lnInst = string.Empty;
            private string lnDesc = string.Empty;
            private string lnFuncRef = string.Empty;
            private string _LLN0FBTypeId = string.Empty;

            public LogicalNode()
            {
                doDASigList = new List<DODASignal>();
            }

            public string LNClass
            {
                get { return lNClass; }
                set { lNClass = value; }
            }

            public string LLN0FBTypeId
            {
                get { return _LLN0FBTypeId; }
                set { _LLN0FBTypeId = value; }
            }

            public int LNIndex
            {
                get { return lnIndex; }
                set { lnIndex = value; }
            }

            public string LNType
            {
                get { return lnType; }
                set { lnType = value; }
            }

            public string LNPrefix
            {
                get { return lnPrefix; }
                set { lnPrefix = value; }
            }

            public string LNInst
            {
                get { return lnInst; }
                set { lnInst = value; }
            }

            public string LNDesc
            {
                get { return lnDesc; }
                set { lnDesc = value; }
            }

            public string FuncRef
            {
                get { return lnFuncRef; }
                set { lnFuncRef = value; }
            }

            public List<DODASignal> DODASignalList
            {
                get { return doDASigList; }
                set { doDASigList = value; }
            }

            /// <summary>
            /// Appends one signal to the end of the list; a duplicate is added a second time, since
            /// List&lt;T&gt; does not check for duplicates.
            /// </summary>
            public void AddDODASignalList(DODASignal doDASignal)
            {
                doDASigList.Add(doDASignal);
            }
        }

        public class DODASignal
        {
            private string path = string.Empty;
            private string desc = string.Empty;
            private string address = string.Empty;
            private string elementType = string.Empty;

            /// <summary>
            /// Every string field starts as string.Empty, so a new signal reads as empty text
            /// rather than null.
            /// </summary>
            public DODASignal()
            { }

            public string Path
            {
                get { return path; }
                set { path = value; }
            }

            public string Desc
            {
                get { return desc; }
                set { desc = value; }
            }

            public string SAddress
            {
                get { return address; }
                set { address = value; }
            }

            public string ElementType
            {
                get { return elementType; }
                set { elementType = value; }
            }
        }

        // Additional parameteres for IEC61850 Edition 1 only.
        public class DataSets
        {
            private List<FCDA> listFCDA;
            /// <summary>
            /// Name and description are public fields, not properties, so they can be set directly
            /// and can be set to null.
            /// </summary>
            public string dsName = string.Empty;
            public string dsDesc = string.Empty;

            public DataSets()
            {
                listFCDA = new List<FCDA>();
            }

            /// <summary>
            /// Has only a getter, but the list it returns is the stored one, so callers can still
            /// add or remove entries through it.
            /// </summary>
            public List<FCDA> GetFCDAList
            {
                get { return listFCDA; }
            }

            public void AddFCDA(FCDA funcConst)
            {
                listFCDA.Add(funcConst);
            }
        }

        public class LD0
        {
            private List<DataSets> listDataSets;
            private string ldName = string.Empty;

            public LD0()
            {
                listDataSets = new List<DataSets>();
            }

            public string Name
            {
                get { return ldName; }
                set { ldName = value; }
            }

            /// <summary>
            /// Same as GetFCDAList: the returned list is the stored one and callers can change it.
            /// </summary>
            public List<DataSets> GetDataSets
            {
                get { return listDataSets; }
            }

            public void AddDataSets(DataSets dataSetFCDA)
            {
                listDataSets.Add(dataSetFCDA);
            }
        }

        /// <summary>
        /// A value type: AddFCDA stores a copy, and list[i].fc = x does not compile for a List of
        /// structs, so an entry is changed by reading it, editing the copy and writing it back.
        /// default(FCDA) has lnIndex 0 and null strings, not the empty strings the classes above
        /// use.
        /// </summary>
        public struct FCDA
        {
            public int lnIndex;
            public string doName;
            public string daName;
            public string fc;
        }
    }
}
