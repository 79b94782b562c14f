namespace Agilent.SA.Types.DataList
{
    using System.Collections.Generic;

    /// <summary>
    /// Helpers for texts and lists.
    /// </summary>
    public static class LinkedListUtils
    {
        /// <summary>
        /// Longest line <see cref="SplitOnLength"/> gives: about the width of a report page in the
        /// title font.
        /// </summary>
        private const int MaxLineLength = 40;

        /// <summary>
        /// Splits a text into lines of at most 40 characters, breaking at spaces; a word longer
        /// than a line is cut. An empty text gives one empty line.
        /// </summary>
        public static List<string> SplitOnLength(string text)
        {
            List<string> lines = new List<string>();
            string line = "";
            foreach (string word in text.Split(' '))
            {
                string rest = word;
                while (rest.Length > MaxLineLength)
                {
                    if (line.Length > 0)
                    {
                        lines.Add(line);
                        line = "";
                    }
                    lines.Add(rest.Substring(0, MaxLineLength));
                    rest = rest.Substring(MaxLineLength);
                }
                if (line.Length > 0 && line.Length + 1 + rest.Length > MaxLineLength)
                {
                    lines.Add(line);
                    line = rest;
                }
                else
                {
                    line = line.Length > 0 ? line + " " + rest : rest;
                }
            }
            lines.Add(line);
            return lines;
        }
    }
}
