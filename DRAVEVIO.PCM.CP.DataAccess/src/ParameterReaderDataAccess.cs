/*
 * Reads an XML parameter-description file into a tree of nodes, behind the IDataAccess interface.
 * OpenConnection only stores the file path, and the query and transaction methods return fixed
 * values. ExecuteParamReader walks the file with one XmlTextReader and builds a ParameterListRoot
 * node. Under it goes one node for each "Object" element of type FunctionGroup or Function. A
 * Function is filled by AddLeafs, then AddParameters, then AddMenu. Each helper starts wherever
 * the previous one left the shared reader, so they work only in that order and only on the exact
 * element layout they count through.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Xml;

using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.NodeElements;
using DRAVEVIO.PCM.CP.Core.ParameterReader.ParamDataElements;
using DRAVEVIO.PCM.CP.Core.Enums;

namespace DRAVEVIO.PCM.CP.DataAccess
{
    public class ParameterReaderDataAccess : IDataAccess, IDisposable
    {
        /// <summary>
        /// Set by OpenConnection and read by ExecuteParamReader, so OpenConnection must run first.
        /// </summary>
        private string _paramDescFileName;

        public ParameterReaderDataAccess()
        {
        }

        ~ParameterReaderDataAccess()
        {
        }


        public virtual void Dispose()
        {

        }

        /// <summary>
        /// Only records the path: the file is not opened here, so a missing or malformed file shows
        /// up only when ExecuteParamReader reads it.
        /// </summary>
        public bool OpenConnection(string connectionString)
        {
            Boolean status = false;
            try
            {
                _paramDescFileName = connectionString;
                status = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        /// <summary>
        /// There is no query support, so callers get null rather than a DataSet.
        /// </summary>
        public DataSet ExecuteSelect(string query)
        {
            return null;
        }


        /// <summary>
        /// There is nothing to make transactional, so the transaction calls just report success.
        /// </summary>
        public bool BeginTransaction()
        {
            return true;
        }

        public bool CommitTransaction()
        {
            return true;
        }

        public bool CancelTransaction()
        {
            return true;
        }

        public bool ExecuteQuery(string Query)
        {
            return true;
        }

        public int UpdateQuery(string query)
        {
            return 0;
        }
        /// <summary>
        /// Every name passed as the second node argument is built as prefix + ":" + local name, so
        /// an unprefixed element "Object" gives ":Object".
        /// </summary>
        public BaseNode ExecuteParamReader()
        {
            XmlTextReader reader = new XmlTextReader(_paramDescFileName);
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            reader.XmlResolver = null;
            // Dropping whitespace nodes is what lets the helpers count Read calls to reach a given
            // element or text node.
            reader.WhitespaceHandling = WhitespaceHandling.None;
            reader.Read();
            // The root node's name comes from whatever node the first Read lands on.
            CompositeNode rootNode = new CompositeNode(reader.LocalName, reader.Prefix + ":" + reader.LocalName, NodeTypeEnum.ParameterListRoot);
            while (!reader.EOF)
            {
                reader.Read();
                // IsStartElement first moves to content, so comments and similar nodes are passed
                // over before the name check.
                if (reader.IsStartElement())
                {
                    switch (reader.LocalName)
                    {
                        case "Object":
                            CompositeNode groupNode = null;
                            // Only the two type values below are recognised; a Function also gets
                            // its parameters and menu, in the order the helpers expect them in the
                            // file.
                            switch (reader.GetAttribute("type"))
                            {
                                case "FunctionGroup":
                                    groupNode = new CompositeNode(reader.LocalName, reader.Prefix + ":" + reader.LocalName, NodeTypeEnum.FunctionGroup);
                                    AddLeafs(reader, groupNode);
                                    break;

                                case "Function":
                                    groupNode = new CompositeNode(reader.LocalName, reader.Prefix + ":" + reader.LocalName, NodeTypeEnum.Function);
                                    AddLeafs(reader, groupNode);
                                    AddParameters(reader, groupNode);
                                    AddMenu(reader, groupNode);
                                    break;
                            }
                            rootNode.Add(groupNode);
                            break;
                    }
                }
            }
            return rootNode;
        }

        /// <summary>
        /// Only reports success; the stored path remains set.
        /// </summary>
        public bool CloseConnection()
        {
            return true;
        }

        /// <summary>
        /// Called on an Object start tag. ReadString stops at the first child element, which is
        /// expected to be "Name". The Name leaf keeps no data: its text is read into tempString and
        /// dropped.
        /// </summary>
        private void AddLeafs(XmlTextReader reader, BaseNode AddToNode)
        {
            string tempString = reader.ReadString();
            if (reader.LocalName == "Name")
            {
                LeafNode groupLeaf = new LeafNode(reader.LocalName,
                                                  reader.Prefix + ":" + reader.LocalName,
                                                  NodeTypeEnum.Leaf);
                AddToNode.Add(groupLeaf);
            }

            // ReadElementString consumes the Name element and leaves the reader on the next
            // element. A "Node" element there becomes a leaf whose data joins its name and id
            // attributes, e.g. name="Pump", id="7" gives "Pump:7".
            tempString = reader.ReadElementString();
            if (reader.LocalName == "Node")
            {
                string tempData = reader.GetAttribute("name") + ":" + reader.GetAttribute("id");
                LeafNode tempLeaf = new LeafNode(reader.LocalName,
                                                 reader.Prefix + ":" + reader.LocalName,
                                                 NodeTypeEnum.Leaf, tempData);
                AddToNode.Add(tempLeaf);
            }
        }

        /// <summary>
        /// One Read moves from the Node element onto the expected Parameters start tag. If that
        /// node is anything else, no Parameters node is added and the reader has still advanced one
        /// node.
        /// </summary>
        private void AddParameters(XmlTextReader reader, BaseNode AddToNode)
        {
            reader.Read();
            if (reader.LocalName == "Parameters" && reader.IsStartElement())
            {
                CompositeNode paramNode = new CompositeNode(reader.LocalName, reader.Prefix + ":" + reader.LocalName, NodeTypeEnum.Parameters);
                // The Read here and the one at the bottom of the loop together move from one
                // Parameter to the next. After a parameter's Values end tag, the bottom Read
                // passes the Parameter end tag and this Read lands on the next Parameter or the
                // Parameters end tag.
                while (reader.Read())
                {
                    if (reader.LocalName == "Parameter")
                    {
                        CompositeNode tempNode;
                        int attrCount = reader.AttributeCount;
                        // Parameters without a "cases" attribute take the fixed layout below;
                        // those with it take the else branch, which steps over one extra node.
                        string attrString = reader.GetAttribute("cases");
                        if (attrString == null)
                        {
                            tempNode = new CompositeNode(reader.LocalName, reader.Prefix + ":" + reader.LocalName, NodeTypeEnum.Parameter);
                            paramNode.Add(tempNode);
                            Debug.Print("Line1:" + reader.LineNumber.ToString());
                            string parName = reader.GetAttribute("name");

                            // Values are taken by position. Two Reads reach the first child's text
                            // (start tag, then text), and each later group of three passes an end
                            // tag, the next start tag and its text. So parChannel, parSubChannel
                            // and parTextID are the texts of the first three children.
                            reader.Read();
                            reader.Read();
                            Debug.Print("Line2:" + reader.LineNumber.ToString());
                            string parChannel = reader.Value;

                            reader.Read();
                            reader.Read();
                            reader.Read();
                            Debug.Print("Line3:" + reader.LineNumber.ToString());
                            string parSubChannel = reader.Value;

                            ParameterData parData = new ParameterData(parName, parChannel, parSubChannel);
                            tempNode.Tag = parData;

                            reader.Read();
                            reader.Read();
                            reader.Read();
                            Debug.Print("Line4:" + reader.LineNumber.ToString());
                            string parTextID = reader.Value;

                            // Two Reads pass the text ID's end tag and land on the Values start
                            // tag, whose "type" attribute picks how its entries are read.
                            reader.Read();
                            reader.Read();
                            string tempValuesType = reader.GetAttribute("type");
                            if (tempValuesType == "singleChoice")
                            {
                                // Each node inside Values gives one entry from its textID and
                                // value attributes, until the Values end tag. ValuesType is set
                                // inside the loop, so a Values element with no children leaves it
                                // unset.
                                while (reader.Read())
                                {
                                    if ((reader.LocalName == "Values") && (!reader.IsStartElement()))
                                        break;

                                    string valueTextID = reader.GetAttribute("textID");
                                    string valueValue = reader.GetAttribute("value");
                                    ValuesEnumElement valuesEnumElement = new ValuesEnumElement(valueTextID, valueValue);
                                    parData.AddValueElement(valuesEnumElement);
                                    parData.ValuesType = tempValuesType;
                                }
                            }
                            else if (tempValuesType == "numerical")
                            {
                                // By position, the first child of Values becomes "Min" and the
                                // second "Max". ReadString leaves the reader on each child's end
                                // tag, so one Read reaches the next child.
                                reader.Read();
                                string tempValueString = reader.ReadString();
                                ValuesEnumElement valuesEnumElement = new ValuesEnumElement("Min", tempValueString);
                                parData.AddValueElement(valuesEnumElement);

                                reader.Read();
                                tempValueString = reader.ReadString();
                                valuesEnumElement = new ValuesEnumElement("Max", tempValueString);
                                parData.AddValueElement(valuesEnumElement);

                                parData.ValuesType = tempValuesType;
                                // Step onto the Values end tag, where the singleChoice branch also stops.
                                reader.Read();
                            }
                        }
                        else
                        {
                            // Same capture as the plain branch for name, channel and subchannel.
                            tempNode = new CompositeNode(reader.LocalName, reader.Prefix + ":" + reader.LocalName, NodeTypeEnum.Parameter);
                            paramNode.Add(tempNode);
                            Debug.Print("Line1:" + reader.LineNumber.ToString());
                            string parName = reader.GetAttribute("name");

                            reader.Read();
                            reader.Read();
                            Debug.Print("Line2:" + reader.LineNumber.ToString());
                            string parChannel = reader.Value;

                            reader.Read();
                            reader.Read();
                            reader.Read();
                            Debug.Print("Line3:" + reader.LineNumber.ToString());
                            string parSubChannel = reader.Value;

                            ParameterData parData = new ParameterData(parName, parChannel, parSubChannel);
                            tempNode.Tag = parData;

                            // This extra Read steps over the node that the cases layout has before
                            // the text ID.
                            reader.Read();

                            reader.Read();
                            reader.Read();
                            reader.Read();
                            Debug.Print("Line4:" + reader.LineNumber.ToString());
                            string parTextID = reader.Value;

                            // Three Reads pass the text ID and reach the Values start tag, without
                            // reading its type. The entries below are collected the same way as
                            // singleChoice, but ValuesType is never set on this path.
                            reader.Read();
                            reader.Read();
                            reader.Read();
                            while (reader.Read())
                            {
                                if ((reader.LocalName == "Values") && (!reader.IsStartElement()))
                                    break;

                                string valueTextID = reader.GetAttribute("textID");
                                string valueValue = reader.GetAttribute("value");
                                ValuesEnumElement valuesEnumElement = new ValuesEnumElement(valueTextID, valueValue);
                                parData.AddValueElement(valuesEnumElement);
                            }
                        }
                    }
                    else if ((reader.LocalName == "Parameters") && (!reader.IsStartElement()))
                    {
                        break;
                    }

                    reader.Read();
                }
                AddToNode.Add(paramNode);
            }
        }

        /// <summary>
        /// Called with the reader just past the parameters, where a Menu start tag is expected. If
        /// something else is there, no Menu node is added.
        /// </summary>
        private void AddMenu(XmlTextReader reader, BaseNode AddToNode)
        {
            reader.Read();
            CompositeNode tempNode, parentNode;
            CompositeNode prevNode = null;
            // Maps a depth to the node that entries at that depth attach to. It is filled when the
            // walk first steps down to a depth and replaced each time it steps down there again.
            Dictionary<int, CompositeNode> entryParents = new Dictionary<int, CompositeNode>();
            if ((reader.LocalName == "Menu") && (reader.IsStartElement()))
            {
                CompositeNode menuNode = new CompositeNode(reader.LocalName, reader.Prefix + ":" + reader.LocalName, NodeTypeEnum.Menu);
                reader.Read();

                //Menu Headers

                int prevDepth = 0, currDepth = 0;
                // Only Menu start tags create nodes. Menu end tags and other elements are passed
                // over, and any node named Object ends the walk with the reader left on it.
                while (reader.Read())
                {
                    if (reader.LocalName == "Menu")
                    {
                        if (reader.IsStartElement())
                        {

                            prevDepth = currDepth;
                            // reader.Depth counts from the document root at 0, and prevDepth holds
                            // the depth of the previous Menu start tag.
                            currDepth = reader.Depth;

                            // Menu elements at depth 4 or less become headers directly under
                            // menuNode. They take no link, and each becomes prevNode, so the next
                            // deeper entry attaches to it.
                            if (currDepth <= 4)
                            {
                                // A new menu header
                                tempNode = new CompositeNode(reader.LocalName, reader.Prefix + ":" + reader.LocalName, NodeTypeEnum.MenuData);
                                menuNode.Add(tempNode);
                                prevNode = tempNode;

                                string tempMenuName = "", tempMenuID = "";
                                tempMenuName = reader.GetAttribute("name");
                                tempMenuID = reader.GetAttribute("id");
                                MenuData tempMenuData = new MenuData(tempMenuName, tempMenuID);

                                tempNode.Tag = tempMenuData;
                            }
                            else
                            {
                                // An entry no deeper than the previous one goes under the parent
                                // recorded for its depth. Example: header at depth 4, entry A at 5
                                // (child of header, entryParents[5] = header), entry B at 6 (child
                                // of A), entry C at 5 (prevDepth 6 >= 5, so it goes to
                                // entryParents[5], the header).
                                if (prevDepth >= currDepth)
                                {
                                    //a new leaf connected to the parent recorded for its depth (i.e. a sibling to prev node or to one of its ancestors)
                                    tempNode = new CompositeNode(reader.LocalName, reader.Prefix + ":" + reader.LocalName, NodeTypeEnum.MenuData);
                                    entryParents[currDepth].Add(tempNode);
                                    prevNode = tempNode;

                                    string tempMenuName = "", tempMenuID = "", tempParamLink = string.Empty;

                                    tempMenuName = reader.GetAttribute("name");
                                    tempMenuID = reader.GetAttribute("id");
                                    tempParamLink = string.Empty;
                                    // A link is read only when the element has more than two
                                    // attributes; otherwise it stays empty.
                                    if (reader.AttributeCount > 2)
                                    {
                                        tempParamLink = reader.GetAttribute("link");
                                    }

                                    MenuData tempMenuData = new MenuData(tempMenuName, tempMenuID, tempParamLink);

                                    tempNode.Tag = tempMenuData;
                                }
                                else if (currDepth > prevDepth)
                                {
                                    // a new leaf connected to prev node (i.e. to be child of prev node)
                                    tempNode = new CompositeNode(reader.LocalName, reader.Prefix + ":" + reader.LocalName, NodeTypeEnum.MenuData);
                                    // A deeper entry becomes a child of the previous node, and
                                    // that node is recorded as the parent for later entries at
                                    // this depth.
                                    prevNode.Add(tempNode);
                                    entryParents[currDepth] = prevNode;
                                    prevNode = tempNode;

                                    string tempMenuName = "", tempMenuID = "", tempParamLink = string.Empty;

                                    tempMenuName = reader.GetAttribute("name");
                                    tempMenuID = reader.GetAttribute("id");

                                    tempParamLink = string.Empty;
                                    if (reader.AttributeCount > 2)
                                    {
                                        tempParamLink = reader.GetAttribute("link");
                                    }

                                    MenuData tempMenuData = new MenuData(tempMenuName, tempMenuID, tempParamLink);

                                    tempNode.Tag = tempMenuData;

                                }

                            }

                        }
                    }
                    else if (reader.LocalName == "Object")
                        break;
                }

                AddToNode.Add(menuNode);
            }
        }
    }//end Class
}//end Namespace
