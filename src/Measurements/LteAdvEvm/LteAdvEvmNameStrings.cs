namespace Agilent.SA.Measurements.LteAdvEvm
{
    /// <summary>
    /// Keys of the LTE-Advanced EVM measurement state.
    /// </summary>
    public static class LteAdvEvmNameStrings
    {
        /// <summary>
        /// Keys of the per-carrier parameter sets, by component carrier index: each key holds a
        /// DataDictionary with that carrier's settings.
        /// </summary>
        public static readonly string[] LteAdvParamSet =
        {
            "LteAdvParamSetCC0", "LteAdvParamSetCC1", "LteAdvParamSetCC2", "LteAdvParamSetCC3", "LteAdvParamSetCC4"
        };
    }
}
