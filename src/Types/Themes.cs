namespace Agilent.SA.Types
{
    /// <summary>
    /// Display theme of the state ("Themes"). The graph (ThemeUpdate), the spectrogram
    /// (GpsaSpectCtl) and the density palette (HistogramPalette) each switch on their own names;
    /// names that those switches treat alike (dark or light background, colour or grey scale) are
    /// one value, so a theme set under any of its names reaches all three.
    /// </summary>
    public enum Themes
    {
        /// <summary>Dark background, colours.</summary>
        NormalDark,
        StandardWhite = NormalDark,
        Custom = NormalDark,

        /// <summary>Dark background, colours; the report variant.</summary>
        ReportDark,
        Black = ReportDark,
        Fluorescent = ReportDark,

        /// <summary>Light background, colours.</summary>
        NormalLight,
        StandardBlack = NormalLight,
        CustomInverted = NormalLight,

        /// <summary>Light background, colours; the report variant.</summary>
        ReportLight,
        White = ReportLight,
        FluorescentInverted = ReportLight,

        /// <summary>Dark background, grey scale.</summary>
        Mono,
        Presentation = Mono,

        /// <summary>Light background, grey scale.</summary>
        MonoReverse,
        PresentationInverted = MonoReverse,

        /// <summary>High-contrast colours.</summary>
        NormalHighContrast,

        /// <summary>High-colour scheme.</summary>
        NormalHighColor,
    }
}
