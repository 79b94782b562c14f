// Stand-in for the measurement engine's spectrum result: what one trace of a sweep holds.
namespace Agilent.SA.GPSA
{
    /// <summary>
    /// One trace's result: X (Hz, or s in zero span) and Y (dBm) arrays.
    /// </summary>
    public interface ISpectrum
    {
        /// <summary>X values of the points.</summary>
        double[] X { get; }

        /// <summary>Y values of the points, in dBm.</summary>
        double[] Y { get; }

        /// <summary>Number of points the arrays hold.</summary>
        int NumPoints { get; }

        /// <summary>Number of points measured so far.</summary>
        int NumValidPoints { get; }

        /// <summary>True on a frequency axis, false on a time axis.</summary>
        bool IsFreqDomain { get; }
    }
}
