namespace Agilent.SA.Measurements.NoiseFigure
{
    /// <summary>
    /// The user's answer to a noise-figure message box.
    /// </summary>
    public enum NFDialogResult
    {
        None,
        OK,
        Cancel,
    }
}
