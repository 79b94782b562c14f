namespace Keysight.SA.Data
{
    /// <summary>
    /// The result of one ACP carrier.
    /// </summary>
    public interface ICarrierResultsHolder
    {
        /// <summary>The carrier power in <see cref="ResultUnit"/>; -999 when not measured.</summary>
        double ResultPower { get; }

        /// <summary>The unit of <see cref="ResultPower"/>, such as "dBm".</summary>
        string ResultUnit { get; }

        /// <summary>Integration bandwidth, in Hz.</summary>
        double IntegBW { get; }

        /// <summary>The measurement filter of the carrier.</summary>
        string Filter { get; }
    }
}
