namespace Keysight.SA.Data
{
    /// <summary>
    /// How the analyzer acquires a sweep: swept LO, FFT, or real-time swept.
    /// </summary>
    public enum AcquisitionTech
    {
        Swept,
        Fft,
        RealtimeSwept,
    }
}
