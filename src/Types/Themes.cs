namespace Agilent.SA.Types
{
    /// <summary>
    /// Display colour themes of the state, in the names the displays use.
    /// </summary>
    public enum Themes
    {
        NormalDark,
        NormalLight,
        ReportDark,
        ReportLight,
        NormalHighContrast,
        NormalHighColor,
        Black,
        White,
        StandardBlack,
        StandardWhite,
        Mono,
        MonoReverse,
        Custom,
        CustomInverted,
        Fluorescent,
        FluorescentInverted,
        Presentation,
        PresentationInverted,
    }
}
