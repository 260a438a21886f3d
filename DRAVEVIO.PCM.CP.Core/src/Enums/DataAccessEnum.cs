namespace DRAVEVIO.PCM.CP.Core.Enums
{
    /// <summary>
    /// These enums are used to determine if the class overriding IFunctionNavigator is using File or Network Share 
    /// for accessing structure\setting data
    /// </summary>
    public enum DataAccessEnum
    {
        /// <summary>
        /// Starts at 1, so 0 is not a valid access mode.
        /// </summary>
        TextReader = 1,
        XPathNav = 2,
        ODBC = 3,
        ParameterReader = 4,
        SLDReader = 5,
        // Names the callers use for the same readers.
        XMLTexrReader = TextReader,
        XPathNavigator = XPathNav,
        XPathNavigatorDataAccess = XPathNav,
        XMLDataAccess = XPathNav,
        XML = XPathNav,
        DataAccessXML = XPathNav,
        ParamReader = ParameterReader,
        Xml = XPathNav,
        XMLReaderWriter = XPathNav,
        CPXMLDA = XPathNav,
        PCMCP_DATAACCESS_XML = XPathNav,
        // The user-definition readers: DATABASE/TABLE/DATA files read with ExecuteParamReader.
        PCMReader = SLDReader,
        XPathReader = SLDReader,
        // The mode in which CPDAFacade reads a file with an XmlTextReader.
        Binary = TextReader,
    }
}
