/*
 * Reads an XML file forward-only with XmlTextReader and answers a path query in which each segment
 * names an element and one attribute test, returning the content of the matched element as a
 * DataSet. ExecuteSelect splits the query into name, attribute and value arrays, finds an outer
 * element by the NumericValue.Zero segment, then an element under it by the NumericValue.One
 * segment, skipping subtrees that cannot match. The reader is created by OpenConnection and never
 * rewound, so each select continues where the last one stopped.
 */
using System;
using System.Data;
using System.Linq;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using System.Xml;
using System.IO;
using DRAVEVIO.PCM.CP.Core;
using Constants = DRAVEVIO.PCM.CP.Core.Constants;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Core.NodeElements;

namespace DRAVEVIO.PCM.CP.DataAccess
{
    /// <summary>
    /// This Class opens an XML file in the XMLTextReader and executes the
    /// query to return the matching elements of the XML File as a dataset.
    /// </summary>

    public class XMLTextReaderDataAccess:IDataAccess, IDisposable
    {
        /// <summary>
        /// XMLTextReader Object.
        /// </summary>
        private XmlTextReader _xmlTextReader;
     
       //Default constructor.
        public XMLTextReaderDataAccess()
        {
            
        }
        ~XMLTextReaderDataAccess() { }

        /// <summary>
        /// This Method opens a XML file with the given connection string.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public bool OpenConnection(string connectionString)
        {
            bool result = false;
            try
            {
                // Stores the reader that ExecuteSelect uses; true means only that construction did
                // not throw.
                _xmlTextReader = new XmlTextReader(connectionString);
                result = true;
            }
            catch (FileNotFoundException)
            {
                // Rewraps the error as a plain Exception whose message starts with the path.
                throw new Exception(connectionString + " doesnot Exist");
            }
            return result;
        }

        /// <summary>
        /// This Method executes the select query and returns the dataset.
        /// </summary>
        /// <param name="Query"></param>
        /// <returns></returns>
        public DataSet ExecuteSelect(string Query)
        {
            DataSet dsXMLFile=null;
            string xmlFileData=null;
            string[] nodeArray = null;
            string[] nodeNameAttr = null;
            string[] attrNameValue = null;
            string[] nodesArray=null;
            string[] attrNameArray=null;
            string[] attrValueArray=null;
            // Every leading and trailing '/' is removed before splitting, so
            // "//Unit[@Name='A']/Item[@Id='7']" gives "Unit[@Name='A']" and "Item[@Id='7']".
            Query = Query.Trim("//".ToCharArray());
            nodeArray = Query.Split("/".ToCharArray());
            int count;
            int length = nodeArray.Length;
            nodesArray = new string[length];
            attrNameArray = new string[length];
            attrValueArray = new string[length];
            for (count = 0; count < length; count++)
            {
                // Each segment needs '[' and '=' because index 1 of both splits is read; a bare
                // segment such as "Unit" throws IndexOutOfRangeException.
                nodeNameAttr = nodeArray[count].Split("[".ToCharArray());
                nodesArray[count] = nodeNameAttr[0].Trim();
                //nodeNameAttr[1] = '@Name='Dev-TestUnit'']
                //So TrimStart and TrimEnd the extra characters to get the attributes.
                attrNameValue = nodeNameAttr[1].TrimStart("@".ToCharArray()).Split("=".ToCharArray());
                attrNameArray[count] = attrNameValue[0].Trim();
                // Stripping the quote and closing bracket turns "Name='A']" into attribute "Name"
                // with value "A".
                attrValueArray[count] = attrNameValue[1].TrimStart("'".ToCharArray()).TrimEnd("']".ToCharArray()).Trim();
            }
            try
            {

                while (_xmlTextReader.Read())
                {
                    _xmlTextReader.MoveToContent();
                    if (_xmlTextReader.Name == nodesArray[Constants.NumericValue.Zero])
                    {
                        if (_xmlTextReader.HasAttributes)
                        {
                            if (_xmlTextReader.GetAttribute(attrNameArray[Constants.NumericValue.Zero]) == attrValueArray[Constants.NumericValue.Zero])
                            {
                                // Reaching this depth or a shallower one again means the parent
                                // has closed, which ends the inner search.
                                int parentDepth = _xmlTextReader.Depth;
                                while (_xmlTextReader.Read())
                                {
                                    _xmlTextReader.MoveToContent();
                                    if (_xmlTextReader.Depth <= parentDepth)
                                    {
                                        break;
                                    }
                                    // Inner matches are found at any depth below the parent,
                                    // except inside a same-named element whose attribute differed,
                                    // because that element's subtree is skipped.
                                    if (_xmlTextReader.Name == nodesArray[Constants.NumericValue.One])
                                    {
                                        if (_xmlTextReader.HasAttributes)
                                        {
                                            if (_xmlTextReader.GetAttribute(attrNameArray[Constants.NumericValue.One]) == attrValueArray[Constants.NumericValue.One])
                                            {
                                                xmlFileData=_xmlTextReader.ReadInnerXml();
                                                break;
                                            }
                                        }
                                        SkipToEndOfElement();
                                    }
                                }
                                // Only the first matching outer element is searched, whether or
                                // not an inner match was found.
                                break;
                            }
                        }
                        SkipToEndOfElement();
                    }
                }
                dsXMLFile = new DataSet();
                // With no match xmlFileData is still null, so StringReader throws
                // ArgumentNullException, which is rethrown below as a plain Exception.
                dsXMLFile.ReadXml(new StringReader(xmlFileData));
            }
            catch (FileNotFoundException e)
            {
                throw new Exception(e.ToString());
            }
            catch (ArgumentNullException an)
            {
                throw new Exception(an.ToString());
            }
            return dsXMLFile;
            
        }

        /// <summary>
        /// Leaves the reader on the element's end tag so the caller's next Read reaches the
        /// following sibling; empty elements and end tags are left as they are.
        /// </summary>
        private void SkipToEndOfElement()
        {
            if (_xmlTextReader.NodeType == XmlNodeType.Element && !_xmlTextReader.IsEmptyElement)
            {
                int depth = _xmlTextReader.Depth;
                while (_xmlTextReader.Read() && _xmlTextReader.Depth > depth) { }
            }
        }

        public bool ExecuteQuery(string Query)
        {
            return true;
        }
        
        public int UpdateQuery(string query)
        {
            return 0;
        }
       
        public bool CloseConnection()
        {
            // Only clears the field; OpenConnection must run again before another select.
            _xmlTextReader = null;
            return true;
        }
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

       
        public virtual void Dispose()
        {
        }

        public BaseNode ExecuteParamReader()
        {
            return null;
        }
    }
}
