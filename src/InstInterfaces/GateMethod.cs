namespace Agilent.SA.InstInterfaces
{
    /// <summary>
    /// How the gate is realized: an FFT gate or a swept (LO) gate.
    /// </summary>
    public enum GateMethod
    {
        FFT,
        Fft = FFT,
        SWEPT,
    }
}
