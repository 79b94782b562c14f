namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// Source of the scans (one row of data per sweep) that a map view draws; a data source
    /// derives from it and answers the scan, time and duration queries.
    /// </summary>
    public abstract class IDataScan
    {
        /// <summary>Index of the current scan.</summary>
        public abstract int Scan { get; set; }

        /// <summary>Number of scans held.</summary>
        public abstract int Scans { get; set; }

        /// <summary>Identifier of the current scan.</summary>
        public abstract int ScanId { get; }

        /// <summary>The data of one scan.</summary>
        public abstract System.Array DataAtScan(int scan);

        /// <summary>The scan with an identifier.</summary>
        public abstract int ScanAtId(int id);

        /// <summary>The scan taken at a time.</summary>
        public abstract int ScanAtTime(double time);

        /// <summary>The scan a duration away from a start scan, searching no further than a last scan; the duration is set to the one found.</summary>
        public abstract int ScanAtDuration(ref double duration, int startScan, int lastScan);

        /// <summary>The scan nearest a time, searched between two scans in steps.</summary>
        public abstract int ScanAtTimeNear(double time, int firstScan, int lastScan, int step);

        /// <summary>Time of a scan.</summary>
        public abstract double TimeAtScan(int scan);

        /// <summary>Time between two scans.</summary>
        public abstract double DurationScans(int firstScan, int lastScan);
    }
}
