using System;
using System.Data;
using System.Xml;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.NodeElements;
using DRAVEVIO.PCM.CP.Core.ParameterReader.ParamDataElements;

namespace DRAVEVIO.PCM.CP.DataAccess
{
    public class SLDReaderDataAccess : IDataAccess
    {
        private string _paramDescFileName;
        public SLDReaderDataAccess()
        { }

        #region IDataAccess Members

        /// <summary>
        /// Stores the name of the description file to be read
        /// </summary>
        /// <param name="connectionString">Path of the description file</param>
        /// <returns>true - file name stored</returns>
        public bool OpenConnection(string connectionString)
        {
            bool isConnOpen = false;

            try
            {
                _paramDescFileName = connectionString;
                isConnOpen = true;
            }
            catch (Exception e)
            {
                throw e;
            }
            return isConnOpen;
        }

        /// <summary>
        /// Not supported by this reader
        /// </summary>
        /// <param name="query">String format of the select query</param>
        /// <returns>Always null</returns>
        public DataSet ExecuteSelect(string query)
        {
            return null;
        }

        /// <summary>
        /// Not supported by this reader
        /// </summary>
        /// <returns>Always true</returns>
        public bool BeginTransaction()
        {
            return true;
        }

        /// <summary>
        /// Not supported by this reader
        /// </summary>
        /// <returns>Always true</returns>
        public bool CommitTransaction()
        {
            return true;
        }

        /// <summary>
        /// Not supported by this reader
        /// </summary>
        /// <returns>Always true</returns>
        public bool CancelTransaction()
        {
            return true;
        }

        /// <summary>
        /// Not supported by this reader
        /// </summary>
        /// <param name="Query">Query to be executed</param>
        /// <returns>Always true</returns>
        public bool ExecuteQuery(string Query)
        {
            return true;
        }

        /// <summary>
        /// Not supported by this reader
        /// </summary>
        /// <param name="query">Query to be executed</param>
        /// <returns>Always 0</returns>
        public int UpdateQuery(string query)
        {
            return 0;
        }

        /// <summary>
        /// Nothing to close for this reader
        /// </summary>
        /// <returns>Always true</returns>
        public bool CloseConnection()
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Builds a Root node holding one Database node per DATABASE element, each holding its
        /// TABLE children. Whitespace is skipped, so every Read lands on a node that matters.
        /// </summary>
        public BaseNode ExecuteParamReader()
        {
            BaseNode rootNode = null;
            XmlTextReader xmlreader = new XmlTextReader(_paramDescFileName);
            xmlreader.WhitespaceHandling = WhitespaceHandling.None;
            // The first two reads step past the XML declaration to the document element, whose
            // name becomes the root node's name and text. This assumes the file starts with a
            // declaration.
            xmlreader.Read();
            xmlreader.Read();
            rootNode = new CompositeNode(xmlreader.LocalName, xmlreader.LocalName, NodeTypeEnum.Root);

            while (!xmlreader.EOF)
            {
                xmlreader.Read(); //Database

                // Anything other than a DATABASE start tag is read past. The loop ends when the
                // reader reaches EOF.
                if (xmlreader.LocalName == "DATABASE" && xmlreader.IsStartElement())
                {
                    string databaseName = xmlreader.GetAttribute("Name");
                    CompositeNode databaseNode = new CompositeNode(databaseName, databaseName, NodeTypeEnum.Database);
                    // Consecutive TABLE elements are collected. The first node that is not a TABLE
                    // start tag ends this database, so the tables must follow one another
                    // directly.
                    while (xmlreader.Read())
                    {
                        if (xmlreader.LocalName == "TABLE" && xmlreader.IsStartElement())
                        {
                            AddTable(xmlreader, databaseNode);
                        }
                        else
                        { break; }
                    }
                    rootNode.Add(databaseNode);
                }
            }
            xmlreader.Close();
            return rootNode;
        }
        /// <summary>
        /// Expects the reader to be on a TABLE start tag. It may return positioned on the next
        /// TABLE, which the caller's loop then reads past.
        /// </summary>
        private void AddTable(XmlTextReader reader, BaseNode AddToNode)
        {
            CompositeNode tableNode = null;
            if (reader.LocalName == "TABLE" && reader.IsStartElement())
            {
                string TableName = reader.GetAttribute("Name");
                tableNode = new CompositeNode(TableName, TableName, NodeTypeEnum.Table);

                //Move to the DATA element, skipping CLEAR if present
                reader.Read();
                // One read moves onto the table's first child. When a CLEAR element is present,
                // it is skipped whole to move on to DATA.
                if (reader.Name == "CLEAR")
                    reader.Skip();

                // AddData returns on the node that stopped it. If that node is a TABLE, control
                // goes back to the caller without reading further, so the caller sees that node
                // first.
                do
                {
                    AddData(reader, tableNode);
                    if (reader.LocalName == "TABLE")
                        break;
                }
                while (reader.Read());
                AddToNode.Add(tableNode);
            }
        }

        /// <summary>
        /// Adds one DATA node whose leaves are the menu entries that follow. Each leaf carries the
        /// entry's Value attribute in a MenuData tag.
        /// </summary>
        private void AddData(XmlTextReader reader, BaseNode AddToNode)
        {
            if (reader.LocalName == "DATA" && reader.IsStartElement())
            {
                BaseNode dataNode = new CompositeNode("DATA", "DATA", NodeTypeEnum.Data);

                while (reader.Read())
                {
                    // Any start element other than DATA, TABLE or DATABASE is treated as a menu
                    // entry. An end tag or one of those names stops collection.
                    if (reader.IsStartElement() && reader.LocalName != "DATA" && reader.LocalName != "TABLE" && reader.LocalName != "DATABASE")
                    {
                        string menuname = reader.LocalName;
                        // GetAttribute returns null when Value is absent, so MenuData can receive
                        // null.
                        string isdefault = reader.GetAttribute("Value");
                        MenuData md = new MenuData(menuname, isdefault);
                        LeafNode leaf = new LeafNode(reader.LocalName, reader.LocalName, NodeTypeEnum.Items);

                        leaf.Tag = md;
                        dataNode.Add(leaf);
                    }
                    else
                    {
                        break;
                    }
                }
                AddToNode.Add(dataNode);
            }
        }
    }
}
