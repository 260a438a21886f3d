/*
 * Defines string constants for distance protection setting names, one per parameter. Several have
 * a matching name that ends in Selector. Every value except PARAMVALUE is spelled exactly like its
 * identifier.
 */
namespace DRAVEVIO.PCM.CP.GPST.Constants
{
    /// <summary>
    /// Internal, so only code in this assembly can refer to these names. Because they are const,
    /// their values are embedded into the calling code at compile time.
    /// </summary>
    internal class GPSTConstants_630
    {
        public const string DSTPDIS_ImpedancemodeZn = "DSTPDIS_ImpedancemodeZn";
        public const string DSTPDIS_ImpedanceChrPPZn = "DSTPDIS_ImpedanceChrPPZn";
        public const string DSTPDIS_ImpedanceChrGndZn = "DSTPDIS_ImpedanceChrGndZn";
        public const string DSTPDIS_Minphaseanglezone = "DSTPDIS_Minphaseanglezone";
        public const string DSTPDIS_Maxphaseanglezone = "DSTPDIS_Maxphaseanglezone";
        /// <summary>
        /// These two names form a base-plus-Selector pair. The same pairing recurs below, for
        /// instance DSTPDIS_OPModezn with DSTPDIS_OPModeznSelector and DSTPDIS_OpModGndLoopsZn with
        /// its Selector.
        /// </summary>
        public const string DSTPDIS_PhaseSelmodeGFC = "DSTPDIS_PhaseSelmodeGFC";
        public const string DSTPDIS_PhaseSelmodeGFCSelector = "DSTPDIS_PhaseSelmodeGFCSelector";
        public const string DSTPDIS_XPPRvreachGFC = "DSTPDIS_XPPRvreachGFC";
        public const string DSTPDIS_ResistivePPRchGFC = "DSTPDIS_ResistivePPRchGFC";
        public const string DSTPDIS_RisreachloadGFC = "DSTPDIS_RisreachloadGFC";
        public const string DSTPDIS_ImpedancemodeZnSelector = "DSTPDIS_ImpedancemodeZnSelector";
        public const string DSTPDIS_ImpedanceChrPPZnSelector = "DSTPDIS_ImpedanceChrPPZnSelector";
        public const string DSTPDIS_ImpedanceChrGndZnSelector = "DSTPDIS_ImpedanceChrGndZnSelector";
        public const string DSTPDIS_AngleloadareaGFC = "DSTPDIS_AngleloadareaGFC";
        public const string DSTPDIS_DirectionalModezn = "DSTPDIS_DirectionalModezn";
        public const string DSTPDIS_DirectionalModeznSelector = "DSTPDIS_DirectionalModeznSelector";
        public const string DSTPDIS_OPModezn = "DSTPDIS_OPModezn";
        public const string DSTPDIS_OPModeznSelector = "DSTPDIS_OPModeznSelector";
        public const string DSTPDIS_R1Zone = "DSTPDIS_R1Zone";
        public const string DSTPDIS_X1Zone = "DSTPDIS_X1Zone";
        public const string DSTPDIS_X1ReverseZone = "DSTPDIS_X1ReverseZone";
        public const string DSTPDIS_TiltAngleZone = "DSTPDIS_TiltAngleZone";

        /// <summary>
        /// The resistive reach names come in min/max pairs. Here the maximum is listed first, while
        /// the ground pair further down lists the minimum first.
        /// </summary>
        public const string DSTPDIS_MaxRisPPRchZn = "DSTPDIS_MaxRisPPRchZn";
        public const string DSTPDIS_MinRisPPRchZn = "DSTPDIS_MinRisPPRchZn";

        public const string DSTPDIS_Z1Zone = "DSTPDIS_Z1Zone";
        public const string DSTPDIS_Z1ReverseZone = "DSTPDIS_Z1ReverseZone";
        public const string DSTPDIS_Z1AngleZone = "DSTPDIS_Z1AngleZone";

        public const string DSTPDIS_R0Zone = "DSTPDIS_R0Zone";
        public const string DSTPDIS_X0Zone = "DSTPDIS_X0Zone";

        public const string DSTPDIS_MinRisGndRchZn = "DSTPDIS_MinRisGndRchZn";
        public const string DSTPDIS_MaxRisGndRchZn = "DSTPDIS_MaxRisGndRchZn";

        public const string DSTPDIS_OpModGndLoopsZn = "DSTPDIS_OpModGndLoopsZn";
        public const string DSTPDIS_OpModGndLoopsZnSelector = "DSTPDIS_OpModGndLoopsZnSelector";

        public const string DSTPDIS_FactorK0Zone = "DSTPDIS_FactorK0Zone";
        public const string DSTPDIS_FactorK0AngleZn = "DSTPDIS_FactorK0AngleZn";

        public const string DSTPDIS_ZChrModPhSelGFC = "DSTPDIS_ZChrModPhSelGFC";
        public const string DSTPDIS_LoadDsrmodeGFC = "DSTPDIS_LoadDsrmodeGFC";
        public const string DSTPDIS_XGndFwdreachGFC = "DSTPDIS_XGndFwdreachGFC";
        public const string DSTPDIS_XGndRvreachGFC = "DSTPDIS_XGndRvreachGFC";
        public const string DSTPDIS_RisGndRchGFC = "DSTPDIS_RisGndRchGFC";
        public const string DSTPDIS_XPPFwdreachGFC = "DSTPDIS_XPPFwdreachGFC";
        /// <summary>
        /// PARAMVALUE is the only constant whose value is not its own identifier, so code that
        /// relies on a name matching its value must not treat it like the others.
        /// </summary>
        public const string PARAMVALUE = "*Setting*";
        /// <summary>
        /// These two selector names pair with DSTPDIS_ZChrModPhSelGFC and DSTPDIS_LoadDsrmodeGFC
        /// above, although they are listed after PARAMVALUE.
        /// </summary>
        public const string DSTPDIS_ZChrModPhSelGFCSelector = "DSTPDIS_ZChrModPhSelGFCSelector";
        public const string DSTPDIS_LoadDsrmodeGFCSelector = "DSTPDIS_LoadDsrmodeGFCSelector";
    }
}
