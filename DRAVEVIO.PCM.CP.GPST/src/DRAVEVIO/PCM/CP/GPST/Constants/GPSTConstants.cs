/*
 * String keys grouped by a shared prefix; each value is the same text as its constant's name,
 * except PARAMVALUE.
 */
namespace DRAVEVIO.PCM.CP.GPST.Constants
{
    public static class GPSTConstants
    {
        /// <summary>
        /// Each constant with a "Selector" suffix has a matching constant of the same name without
        /// it.
        /// </summary>
        public const string ZMOPDIS_DirMode = "ZMOPDIS_DirMode";
        public const string ZMOPDIS_DirModeSelector = "ZMOPDIS_DirModeSelector";
        public const string ZMOPDIS_KNAng = "ZMOPDIS_KNAng";
        public const string ZMOPDIS_KNMag = "ZMOPDIS_KNMag";
        public const string ZMOPDIS_OpMode = "ZMOPDIS_OpMode";
        public const string ZMOPDIS_OpModeSelector = "ZMOPDIS_OpModeSelector";
        public const string ZMOPDIS_Zn = "ZMOPDIS_Zn";
        public const string ZMOPDIS_ZnRev = "ZMOPDIS_ZnRev";
        public const string ZQDPDIS_DirMode = "ZQDPDIS_DirMode";
        public const string ZQDPDIS_DirModeSelector = "ZQDPDIS_DirModeSelector";
        public const string ZQDPDIS_KNAng = "ZQDPDIS_KNAng";
        public const string ZQDPDIS_KNMag = "ZQDPDIS_KNMag";
        public const string ZQDPDIS_OpMode = "ZQDPDIS_OpMode";
        public const string ZQDPDIS_OpModeSelector = "ZQDPDIS_OpModeSelector";
        public const string ZQDPDIS_RFPE = "ZQDPDIS_RFPE";
        public const string ZQDPDIS_RFPP = "ZQDPDIS_RFPP";
        public const string ZQDPDIS_Zn = "ZQDPDIS_Zn";
        /// <summary>
        /// The ZMRPSB group starts here and ends at ZMRPSB_kLdRRv.
        /// </summary>
        public const string ZMRPSB_ArgLd = "ZMRPSB_ArgLd";
        public const string ZMRPSB_Operation = "ZMRPSB_Operation";
        public const string ZMRPSB_OperationSelector = "ZMRPSB_OperationSelector";
        public const string ZMRPSB_R1FInFw = "ZMRPSB_R1FInFw";
        public const string ZMRPSB_R1FInRv = "ZMRPSB_R1FInRv";
        public const string ZMRPSB_R1LIn = "ZMRPSB_R1LIn";
        public const string ZMRPSB_RLdOutFw = "ZMRPSB_RLdOutFw";
        public const string ZMRPSB_RLdOutRv = "ZMRPSB_RLdOutRv";
        public const string ZMRPSB_X1InFw = "ZMRPSB_X1InFw";
        public const string ZMRPSB_X1InRv = "ZMRPSB_X1InRv";
        public const string ZMRPSB_kLdRFw = "ZMRPSB_kLdRFw";
        public const string ZMRPSB_kLdRRv = "ZMRPSB_kLdRRv";
        /// <summary>
        /// The FDPSPDIS and FMPSPDIS groups follow; the FMPSPDIS group holds only two keys.
        /// </summary>
        public const string FDPSPDIS_ArgLd = "FDPSPDIS_ArgLd";
        public const string FDPSPDIS_RFFwPE = "FDPSPDIS_RFFwPE";
        public const string FDPSPDIS_RFFwPP = "FDPSPDIS_RFFwPP";
        public const string FDPSPDIS_RFRvPE = "FDPSPDIS_RFRvPE";
        public const string FDPSPDIS_RFRvPP = "FDPSPDIS_RFRvPP";
        public const string FDPSPDIS_RLdFw = "FDPSPDIS_RLdFw";
        public const string FDPSPDIS_RLdRv = "FDPSPDIS_RLdRv";
        public const string FDPSPDIS_X0 = "FDPSPDIS_X0";
        public const string FDPSPDIS_X1 = "FDPSPDIS_X1";
        public const string FMPSPDIS_ArgLd = "FMPSPDIS_ArgLd";
        public const string FMPSPDIS_RLd = "FMPSPDIS_RLd";
        public const string ZDNRDIR_ArgNegRes = "ZDNRDIR_ArgNegRes";
        /// <summary>
        /// The ZQMPDIS constants here pair each characteristic or mode key with its Selector key.
        /// </summary>
        public const string ZQMPDIS_CharPEZn = "ZQMPDIS_CharPEZn";
        public const string ZQMPDIS_CharPEZnSelector = "ZQMPDIS_CharPEZnSelector";
        public const string ZQMPDIS_CharPPZn = "ZQMPDIS_CharPPZn";
        public const string ZQMPDIS_CharPPZnSelector = "ZQMPDIS_CharPPZnSelector";
        public const string ZQMPDIS_DirModeZn = "ZQMPDIS_DirModeZn";
        public const string ZQMPDIS_DirModeZnSelector = "ZQMPDIS_DirModeZnSelector";
        public const string ZQMPDIS_KNAng = "ZQMPDIS_KNAng";
        public const string ZQMPDIS_KNMag = "ZQMPDIS_KNMag";
        public const string ZQMPDIS_MhoCharZn = "ZQMPDIS_MhoCharZn";
        public const string ZQMPDIS_MhoCharZnSelector = "ZQMPDIS_MhoCharZnSelector";
        public const string ZQMPDIS_RFPE = "ZQMPDIS_RFPE";
        public const string ZQMPDIS_RFPP = "ZQMPDIS_RFPP";
        public const string ZQMPDIS_Zn = "ZQMPDIS_Zn";
        public const string ZQMPDIS_ZnRev = "ZQMPDIS_ZnRev";
        /// <summary>
        /// This is the only value that differs from its constant name.
        /// </summary>
        public const string PARAMVALUE = "*Setting*";
        /// <summary>
        /// More keys for prefixes used above follow, so the keys of one prefix are not all
        /// together.
        /// </summary>
        public const string ZDNRDIR_ArgDir = "ZDNRDIR_ArgDir";
        public const string ZQMPDIS_LineAng = "ZQMPDIS_LineAng";
        public const string ZQMPDIS_Operation = "ZQMPDIS_Operation";
        public const string ZQMPDIS_OperationSelector = "ZQMPDIS_OperationSelector";
        public const string ZMOPDIS_LineAng = "ZMOPDIS_LineAng";
        public const string ZQDPDIS_LineAng = "ZQDPDIS_LineAng";
        public const string ZQDPDIS_OperationSelector = "ZQDPDIS_OperationSelector";
        public const string ZQDPDIS_Operation = "ZQDPDIS_Operation";
        public const string ZMOPDIS_OperationSelector = "ZMOPDIS_OperationSelector";
        public const string ZMOPDIS_Operation = "ZMOPDIS_Operation";
    }
}
