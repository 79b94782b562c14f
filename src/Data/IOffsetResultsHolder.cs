namespace Keysight.SA.Data
{
    /// <summary>
    /// The result of one ACP offset pair (lower and upper); levels are -999 when not measured.
    /// </summary>
    public interface IOffsetResultsHolder
    {
        /// <summary>Offset from the carrier, in Hz.</summary>
        double OffsetFrequency { get; }

        /// <summary>Integration bandwidth, in Hz.</summary>
        double IntegBw { get; }

        /// <summary>Lower offset power relative to the carrier, in dB.</summary>
        double LowerDBc { get; }

        /// <summary>Lower offset power, in dBm.</summary>
        double LowerDBm { get; }

        /// <summary>Upper offset power relative to the carrier, in dB.</summary>
        double UpperDBc { get; }

        /// <summary>Upper offset power, in dBm.</summary>
        double UpperDBm { get; }

        /// <summary>Lower offset power spectral density relative to the carrier's, in dB.</summary>
        double LowerRelPsdInDB { get; }

        /// <summary>Lower offset power spectral density, in dBm/Hz.</summary>
        double LowerAbsPsd { get; }

        /// <summary>Upper offset power spectral density relative to the carrier's, in dB.</summary>
        double UpperRelPsdInDB { get; }

        /// <summary>Upper offset power spectral density, in dBm/Hz.</summary>
        double UpperAbsPsd { get; }

        /// <summary>The measurement filter of the offset.</summary>
        string Filter { get; }
    }
}
