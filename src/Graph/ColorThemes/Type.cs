namespace Agilent.SA.Graph.ColorThemes
{
    /// <summary>
    /// The colour themes a graph can draw in.
    /// </summary>
    public enum Type
    {
        Normal,
        Reverse,
        MonoTrue,
        MonoReverse,
        NormalLight,
        NormalDark,
        NormalHighContrast,
        NormalHighColor,
    }
}
