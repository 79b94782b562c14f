namespace Agilent.SA.Measurements.SpuriousEmission
{
    /// <summary>
    /// Keys of the spurious emission measurement's state.
    /// </summary>
    public static class SpuriousEmissionNameStrings
    {
        /// <summary>Key of the view selection (<see cref="ViewSelection"/>).</summary>
        public const string ViewSelection = "SPUR_ViewSelection";

        /// <summary>Key of the flag set while a measurement executes.</summary>
        public const string InExecute = "SPUR_InExecute";

        /// <summary>Key of the measurement type (<see cref="MeasTypeSelection"/>).</summary>
        public const string MeasType = "SPUR_MeasType";

        /// <summary>Key of the 1-based number of the range being swept.</summary>
        public const string ExecutingRangeNumber = "SPUR_ExecutingRangeNumber";

        /// <summary>Key of the 1-based number of the range picked for display.</summary>
        public const string DisplayRangeNumber = "SPUR_DisplayRangeNumber";

        /// <summary>Key of the 1-based number of the range shown in the single-range view.</summary>
        public const string SelectedRangeNumber = "SPUR_SelectedRangeNumber";

        /// <summary>Key of the amplitude parameter that formats results in the Y axis unit.</summary>
        public const string UnitConversionForYAxisUnit = "SPUR_UnitConversionForYAxisUnit";

        /// <summary>Key of the per-range trace 1 detectors (<see cref="Detector1Selection"/>).</summary>
        public const string RangeDetector1Array = "SPUR_RangeDetector1Array";

        /// <summary>Key of the per-range trace 2 detectors (<see cref="Detector2Selection"/>).</summary>
        public const string RangeDetector2Array = "SPUR_RangeDetector2Array";
    }
}
