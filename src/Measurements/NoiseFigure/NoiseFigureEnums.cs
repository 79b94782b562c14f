namespace Agilent.SA.Measurements.NoiseFigure
{
    /// <summary>
    /// Choices of the noise-figure measurement.
    /// </summary>
    public static class NoiseFigureEnums
    {
        /// <summary>
        /// The operation a progress bar follows.
        /// </summary>
        public enum NFProgressBarType
        {
            OptimizePreSelector,
            ManualCalibration,
            UserCalibration,
        }
    }
}
