/*
 * Converts a Y value for display: on a linear display scale it goes through ConversionUtils with
 * the state's "Impedance" parameter, and on any other scale it is returned unchanged.
 */
#pragma warning disable 1591

using Agilent.SA.Graph;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements;
using Agilent.SA.Types;
using Keysight.SA.Data;

namespace Agilent.SA.GPSA
{
    internal class DisplayConvertY
    {
        /// <summary>
        /// Convert
        /// </summary>
        public static double Perform(GPSADisplay display, IDataDictionary data, double ylog)
        {
            var yLin = ylog;
            if (display.YScale == Agilent.SA.Graph.ScaleType.Lin)
                return ConversionUtils.ConvertYScaleValue(ylog, Agilent.SA.Types.ScaleType.Lin, data.SafeGet<IImpedanceParameter>("Impedance"));

            // Reached for log or any non-linear display scale, so the input passes through
            // untouched.
            return yLin;
        }
    }
}
