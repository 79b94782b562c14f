namespace Agilent.SA.GPSA.Deps
{
    /// <summary>
    /// State keys that the swept display shares with the measurement.
    /// </summary>
    public static class Names
    {
        /// <summary>Key of the EMC standard parameter.</summary>
        public const string EmcStandard = "EmcStandard";
    }
}
