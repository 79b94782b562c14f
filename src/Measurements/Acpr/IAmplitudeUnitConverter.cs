/*
 * An amplitude is set through Value and read back as display text; AcpResultFormatter writes Value
 * before reading FormattedValue.
 */
using System;

namespace Agilent.SA.Measurements.Acpr
{
    public interface IAmplitudeUnitConverter
    {
        double Value { get; set; }

        String FormattedValue { get; }
    }
}
