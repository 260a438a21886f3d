namespace DRAVEVIO.PCM.CP.Core.Constants
{
    /// <summary>
    /// Index constants used where the readers pick parts of a split query.
    /// </summary>
    public static class NumericValue
    {
        public const int Zero = 0;
        public const int One = 1;
    }
}
