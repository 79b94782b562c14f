// Stand-in for the measurement engine's trace output: the trace as the display reads it.
namespace Agilent.SA.GPSA
{
    using Keysight.NativeMemory.Arrays;

    /// <summary>
    /// A trace's output: the X axis with the frequency and time of each point, and the Y data of
    /// each stored slot.
    /// </summary>
    public interface ITimePlots
    {
        /// <summary>X values of the points.</summary>
        double[] X { get; }

        /// <summary>Frequency of each point (the center frequency in zero span).</summary>
        double[] Freq { get; }

        /// <summary>Time of each point since the start of the sweep.</summary>
        double[] Time { get; }

        /// <summary>Number of points.</summary>
        int NumPoints { get; }

        /// <summary>Number of points measured so far.</summary>
        int NumValidPoints { get; }

        /// <summary>The slot currently shown.</summary>
        int SlotNumber { get; }

        /// <summary>Y data of a slot.</summary>
        DoubleArray FindYArrayFromZIndex(int zIndex);
    }
}
