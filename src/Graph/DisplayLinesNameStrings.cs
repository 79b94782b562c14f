namespace Agilent.SA.Graph
{
    /// <summary>
    /// State keys of the display lines: the horizontal (DL), frequency (FL) and time (TL) lines,
    /// the phase-noise lines and the channel lines.
    /// </summary>
    public static class DisplayLinesNameStrings
    {
        /// <summary>Levels of the horizontal display lines.</summary>
        public const string DefinedLineArray = "DisplayLine";

        /// <summary>On/off of the horizontal display lines.</summary>
        public const string DefinedLineStateArray = "DisplayLineState";

        /// <summary>Frequencies of the vertical frequency lines.</summary>
        public const string FrequencyLineArray = "FrequencyLine";

        /// <summary>On/off of the vertical frequency lines.</summary>
        public const string FrequencyLineStateArray = "FrequencyLineState";

        /// <summary>Times of the vertical time lines.</summary>
        public const string TimeLineArray = "TimeLine";

        /// <summary>On/off of the vertical time lines.</summary>
        public const string TimeLineStateArray = "TimeLineState";

        /// <summary>Level of the phase-noise horizontal line.</summary>
        public const string PnoiseHorzLine = "PnoiseHorzLine";

        /// <summary>Frequency of the phase-noise vertical line.</summary>
        public const string PnoiseVertLine = "PnoiseVertLine";

        /// <summary>On/off of the phase-noise lines: [0] horizontal, [1] vertical.</summary>
        public const string PnoiseHorzVertStates = "PnoiseHorzVertStates";

        /// <summary>Frequencies of the main channel's vertical lines.</summary>
        public const string MainChVertDLFreqs = "MainChVertDLFreqs";

        /// <summary>On/off of the main channel's vertical lines.</summary>
        public const string MainChVertDLStates = "MainChVertDLStates";

        /// <summary>Frequencies of the sub channel's vertical lines.</summary>
        public const string SubChVertDLFreqs = "SubChVertDLFreqs";

        /// <summary>On/off of the sub channel's vertical lines.</summary>
        public const string SubChVertDLStates = "SubChVertDLStates";
    }
}
