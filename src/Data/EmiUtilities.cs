namespace Keysight.SA.Data
{
    using System.Globalization;
    using Agilent.SA.Types.DataList;

    /// <summary>
    /// Texts of the EMI measurements' results.
    /// </summary>
    public static class EmiUtilities
    {
        /// <summary>
        /// The text with the micro sign (µ or μ) written as "u", for fonts and files that lack it:
        /// "100.0 µs" gives "100.0 us".
        /// </summary>
        public static string RemoveSpecialChar(string text)
        {
            return text.Replace('\u00B5', 'u').Replace('\u03BC', 'u');
        }

        /// <summary>
        /// A limit delta or a correction as "value dB". Both are differences of two levels, so
        /// they are in dB whatever the Y axis unit and whether or not the amplitude took the
        /// antenna unit.
        /// </summary>
        public static string GetLDeltaOrAmcorString(double value, AntennaAmplitudeUnit unit, bool useAntennaUnit)
        {
            return value.ToString("F2", CultureInfo.InvariantCulture) + " dB";
        }

        /// <summary>
        /// The short name of a signal's RBW standard: "CISPR", "MIL" or "None".
        /// </summary>
        public static string GetSigListEmcStdDesc(SignalListEMCStd standard)
        {
            switch (standard)
            {
                case SignalListEMCStd.Cispr:
                    return "CISPR";
                case SignalListEMCStd.Mil:
                    return "MIL";
                default:
                    return "None";
            }
        }
    }
}
