/*
 * Loads XML files into XPathDocument navigators cached per connection string and answers XPath
 * queries by merging the inner XML of every selected node into one DataSet. OpenConnection picks
 * or creates the cached navigator that ExecuteSelect then queries; the remaining data-access
 * members return fixed results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using System.Xml.XPath;
using System.IO;
using DRAVEVIO.PCM.CP.Core.NodeElements;

namespace DRAVEVIO.PCM.CP.DataAccess
{
     /// <summary>
    /// This Class opens an XML file in the XPathNavigator and executes the
    /// query to return the matching elements of the XML File as a dataset.
    /// </summary>
    public class XPathNavigatorDataAccess:IDataAccess
    {
        private XPathNavigator _xmlNavigator;
        /// <summary>
        /// Keyed by the exact connection string, so each file is parsed once per instance; later
        /// edits to the file are not seen because entries are never removed, not even by
        /// CloseConnection.
        /// </summary>
        private Dictionary<string, XPathNavigator> _xmlNavigatorCache = null;
    
        public XPathNavigatorDataAccess()
        {
            _xmlNavigatorCache = new Dictionary<string, XPathNavigator>();
        }

        ~XPathNavigatorDataAccess() { }

        public virtual void Dispose()
        {
        }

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
                // A load that throws adds no entry, so the next call with the same path tries to
                // parse the file again.
                if (!_xmlNavigatorCache.ContainsKey(connectionString))
                {
                    XPathDocument xmlDocument = new XPathDocument(connectionString);
                    _xmlNavigator = xmlDocument.CreateNavigator();
                    _xmlNavigatorCache.Add(connectionString, _xmlNavigator);
                }

                _xmlNavigator = _xmlNavigatorCache[connectionString];
                result = true;
            }
            catch (FileNotFoundException fileNotFoundEx)
            {
                throw fileNotFoundEx;
            }
            return result;
        }

        /// <summary>
        /// This Method executes the select query and returns the dataset.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public DataSet ExecuteSelect(string query)
        {
            XPathNavigator nav;
            XPathNodeIterator iter;
            string xmlString=string.Empty;
            DataSet XPathNavigatorDataSet = null;
            try
            {
                iter = _xmlNavigator.Select(query);
                while (iter.MoveNext())
                {
                    nav = iter.Current;                   
                    // InnerXml omits each node's own tags, so for two selected Unit elements
                    // holding <A/> and <B/> the string becomes "<A/><B/>".
                    xmlString +=nav.InnerXml;                                       
                }
               XPathNavigatorDataSet = new DataSet();
               // The fragments get a single root named after iter.Current's name so ReadXml can
               // parse them as one document.
               xmlString = "<" + iter.Current.Name + ">" + xmlString +"</" + iter.Current.Name + ">";
               XPathNavigatorDataSet.ReadXml(new StringReader(xmlString));
            }
            catch (ArgumentException ae)
            {
                // Bad arguments, a navigator that was never opened and XPath syntax errors all
                // surface as a plain Exception carrying the original's full text.
                throw new Exception(ae.ToString());
            }
            catch (NullReferenceException ne)
            {
                throw new Exception(ne.ToString());
            }
            catch (XPathException xpe)
            {
                throw new Exception(xpe.ToString());
            }
           return XPathNavigatorDataSet;
        }

        public bool ExecuteQuery(string query)
        {
            return true;
        }

        public int UpdateQuery(string query)
        {
            return 0;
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

        public bool CloseConnection()
        {
            // Only clears the current navigator; the cache keeps it, so reopening the same path
            // reuses the parsed document.
            _xmlNavigator = null;
            return true;
        }

        public BaseNode ExecuteParamReader()
        {
            return null;
        }
    }
}
