// Stand-in for the engine's marker: where a marker sits on its trace and what it reads.
namespace Agilent.SA.UI
{
    /// <summary>
    /// A marker as the engine placed it on the last sweep.
    /// </summary>
    public class Marker
    {
        /// <summary>The marker's mode.</summary>
        public MarkerMode Mode { get; set; }

        /// <summary>The trace output the marker reads (an ITimePlots).</summary>
        public object Plot { get; set; }

        /// <summary>Index of the point the marker sits on; -1 off the trace.</summary>
        public int XIndex { get; set; }

        /// <summary>Number of the reference marker of a delta marker, from 1.</summary>
        public int RefMarkerNum { get; set; }

        /// <summary>The marker's X.</summary>
        public double X { get; set; }

        /// <summary>X relative to the reference marker.</summary>
        public double DeltaX { get; set; }

        /// <summary>The trace's Y at the marker, in dBm.</summary>
        public double Y { get; set; }

        /// <summary>Y relative to the reference marker, in dB.</summary>
        public double DeltaY { get; set; }

        /// <summary>Number of the trace the marker is on, from 1.</summary>
        public int TraceNum { get; set; }

        /// <summary>Number of the marker, from 1.</summary>
        public int MarkerNum { get; set; }

        /// <summary>Width of the marker's band function.</summary>
        public double Width { get; set; }

        /// <summary>Slot of the trace the marker reads.</summary>
        public int ZIndex { get; set; }
    }
}
