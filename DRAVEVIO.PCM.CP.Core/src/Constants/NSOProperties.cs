/*
 * Property names kept as string constants, from the function ID and caption to server names, flags
 * and filter info. As consts, they are copied into each caller at build time.
 */
namespace DRAVEVIO.PCM.CP.Core.Constants
{
    public static class NSOProperties
    {
        public const string CONNPACK_NSO_FUNCTIONID = "FunctionID";
        public const string CONNPACK_NSO_CAPTION = "Caption";
        public const string CONNPACK_NSO_CPLOCATION = "CPLocation";
        public const string CONNPACK_NSO_PDS = "ParameterDataServer";
        public const string CONNPACK_NSO_CDS = "ConfigurationDataServer";
        public const string CONNPACK_NSO_UMS = "UMS";
        public const string CONNPACK_NSO_CANCELOPERATION = "IsCancelOperation";
        public const string CONNPACK_NSO_COMMONRW_ENABLED = "IsCommonRWEnabled";
        /// <summary>
        /// IP is the same text as ConfigInfo's IP constants, but it is a separate constant, so
        /// changing one leaves the others as they are.
        /// </summary>
        public const string CONNPACK_NSO_IP = "IP";
        public const string CONNPACK_NSO_NAME = "Name";
        public const string CONNPACK_NSO_IEDNAME = "IEDNameForConnPack";
        public const string CONNPACK_NSO_IEDREVISION = "IEDRevision";
        public const string CONNPACK_NSO_TERMINAL_VERSION = "TerminalVersion";
        public const string CONNPACK_NSO_FILTERINFO_FLAG_NAMES = "FilterInfoWithFlagNames";
        public const string CONNPACK_NSO_FILTERINFO = "FilterInfo";
        public const string CONNPACK_NSO_OPCOBJECTTYPE = "OPCObjectType";
    }
}
