namespace DRAVEVIO.PCM.CP.VALBERIX.Commands
{
    /// <summary>
    /// Ids of the CPMessages texts the display write uses (the same ids the display read passes as
    /// literals).
    /// </summary>
    public static class MessagesIds
    {
        public const string ID_100014 = "100014";
        public const string ID_100055 = "100055";
        public const string ID_100066 = "100066";
        public const string ID_100093 = "100093";
        public const string ID_800584 = "800584";
        public const string ID_800587 = "800587";
        public const string ID_900534 = "900534";
        public const string ID_900535 = "900535";
        public const string ID_900594 = "900594";
        public const string ID_900864 = "900864";
    }

    /// <summary>
    /// The culture of the texts written to the log.
    /// </summary>
    public static class LangHandler
    {
        public const string DefaultCulture = "en-US";
    }

    /// <summary>
    /// Data type names of the IED's parameter table.
    /// </summary>
    public static class Constants
    {
        /// <summary>Unsigned 8-bit integer.</summary>
        public const string UI8 = "UI8";
    }
}
