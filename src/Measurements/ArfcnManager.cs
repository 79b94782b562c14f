namespace Agilent.SA.Measurements
{
    using System;
    using Keysight.SA.Data;

    /// <summary>
    /// GSM channel numbers (ARFCN) and carrier frequencies of the radio band and device held in the
    /// state, after the channel formulas of 3GPP TS 45.005: uplink Fl(n) = F0 + 0.2 MHz · (n − n0)
    /// over each channel range of the band, downlink Fu(n) = Fl(n) + the band's duplex spacing.
    /// </summary>
    public class ArfcnManager
    {
        /// <summary>Key of the radio band (<see cref="GsmRadioBand"/>).</summary>
        public const string RadioBandKey = "RadioBand";

        /// <summary>Key of the device measured (<see cref="GsmRadioDevice"/>).</summary>
        public const string RadioDeviceKey = "RadioDevice";

        private const double ChannelSpacing = 200e3;

        private readonly IDataDictionary m_dict;

        /// <summary>
        /// Reads band and device from the state on every conversion.
        /// </summary>
        public ArfcnManager(IDataDictionary dict)
        {
            m_dict = dict;
        }

        /// <summary>
        /// The channel whose carrier lies nearest to a frequency, in Hz.
        /// </summary>
        public int FrequencyToArfcn(double frequency)
        {
            int nearest = 0;
            double nearestDistance = double.MaxValue;
            double uplink = frequency - LinkOffset(Band);
            foreach (ChannelRange range in Ranges(Band))
            {
                int arfcn = range.First + (int)Math.Round((uplink - range.UplinkAtFirst) / ChannelSpacing);
                arfcn = Math.Max(range.First, Math.Min(range.Last, arfcn));
                double distance = Math.Abs(frequency - ArfcnToFrequency(arfcn));
                if (distance < nearestDistance)
                {
                    nearest = arfcn;
                    nearestDistance = distance;
                }
            }
            return nearest;
        }

        /// <summary>
        /// The carrier frequency of a channel, in Hz.
        /// </summary>
        public double ArfcnToFrequency(int arfcn)
        {
            foreach (ChannelRange range in Ranges(Band))
            {
                if (arfcn >= range.First && arfcn <= range.Last)
                {
                    return range.UplinkAtFirst + (arfcn - range.First) * ChannelSpacing + LinkOffset(Band);
                }
            }
            throw new ArgumentOutOfRangeException("arfcn", arfcn, "No channel of " + Band);
        }

        private GsmRadioBand Band
        {
            get { return (GsmRadioBand)m_dict.SafeGet<IEnumParameter>(RadioBandKey).Value; }
        }

        /// <summary>
        /// Zero for the uplink (a mobile), the duplex spacing for the downlink (a base station).
        /// </summary>
        private double LinkOffset(GsmRadioBand band)
        {
            if ((GsmRadioDevice)m_dict.SafeGet<IEnumParameter>(RadioDeviceKey).Value == GsmRadioDevice.MS)
            {
                return 0.0;
            }
            switch (band)
            {
                case GsmRadioBand.DCS1800:
                    return 95e6;
                case GsmRadioBand.PCS1900:
                    return 80e6;
                case GsmRadioBand.GSM450:
                case GsmRadioBand.GSM480:
                    return 10e6;
                default:
                    return 45e6;
            }
        }

        private static ChannelRange[] Ranges(GsmRadioBand band)
        {
            switch (band)
            {
                case GsmRadioBand.PGSM:
                    return new[] { new ChannelRange(1, 124, 890.2e6) };
                case GsmRadioBand.EGSM:
                    return new[] { new ChannelRange(0, 124, 890.0e6), new ChannelRange(975, 1023, 880.2e6) };
                case GsmRadioBand.RGSM:
                    return new[] { new ChannelRange(0, 124, 890.0e6), new ChannelRange(955, 1023, 876.2e6) };
                case GsmRadioBand.DCS1800:
                    return new[] { new ChannelRange(512, 885, 1710.2e6) };
                case GsmRadioBand.PCS1900:
                    return new[] { new ChannelRange(512, 810, 1850.2e6) };
                case GsmRadioBand.GSM450:
                    return new[] { new ChannelRange(259, 293, 450.6e6) };
                case GsmRadioBand.GSM480:
                    return new[] { new ChannelRange(306, 340, 479.0e6) };
                default:
                    return new[] { new ChannelRange(128, 251, 824.2e6) };
            }
        }

        /// <summary>
        /// Channels First..Last, the uplink carrier of the first one.
        /// </summary>
        private class ChannelRange
        {
            public ChannelRange(int first, int last, double uplinkAtFirst)
            {
                First = first;
                Last = last;
                UplinkAtFirst = uplinkAtFirst;
            }

            public int First { get; }

            public int Last { get; }

            public double UplinkAtFirst { get; }
        }
    }
}
