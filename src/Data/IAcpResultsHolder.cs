namespace Keysight.SA.Data
{
    /// <summary>
    /// The totals of one ACP result.
    /// </summary>
    public interface IAcpResultsHolder
    {
        /// <summary>Total power of the carriers, in dBm.</summary>
        double TotalCarrierPower { get; }

        /// <summary>Total bandwidth of the carriers, in Hz.</summary>
        double TotalCarrierWidth { get; }

        /// <summary>The reference power spectral density, in dBm.</summary>
        double PsdReference { get; }
    }
}
