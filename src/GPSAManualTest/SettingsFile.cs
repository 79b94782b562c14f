using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace GPSAManualTest
{
    /// <summary>
    /// Reads a settings file into the measurement state: one <c>Key = value</c> per line,
    /// <c>Key[i] = value</c> for element i (from 0) of an array; enum values by name, booleans as
    /// true/false, numbers in plain or exponent form, lists as numbers separated by commas.
    /// Empty lines and lines starting with '#' are skipped.
    /// </summary>
    public static class SettingsFile
    {
        /// <summary>
        /// Applies the lines of a settings file whose key is chosen to the state, in file order.
        /// </summary>
        /// <param name="state">State holding every key the file names.</param>
        /// <param name="path">Path of the settings file.</param>
        /// <param name="chosen">Tells by key (without index) whether a line is applied.</param>
        public static void Apply(IDataDictionary state, string path, Func<string, bool> chosen)
        {
            int lineNumber = 0;
            foreach (string line in File.ReadAllLines(path))
            {
                lineNumber++;
                string text = line.Trim();
                if (text.Length == 0 || text.StartsWith("#"))
                {
                    continue;
                }
                int equals = text.IndexOf('=');
                if (equals < 0)
                {
                    throw new FormatException(string.Format("{0}:{1}: no '=' in \"{2}\"", path, lineNumber, text));
                }
                string key = text.Substring(0, equals).Trim();
                string value = text.Substring(equals + 1).Trim();
                int index = -1;
                if (key.EndsWith("]"))
                {
                    int open = key.LastIndexOf('[');
                    index = int.Parse(key.Substring(open + 1, key.Length - open - 2), CultureInfo.InvariantCulture);
                    key = key.Substring(0, open).Trim();
                }
                if (!chosen(key))
                {
                    continue;
                }
                IDataObject item = state.SafeGet(key) as IDataObject;
                if (item == null)
                {
                    throw new FormatException(string.Format("{0}:{1}: the state has no \"{2}\"", path, lineNumber, key));
                }
                if (index >= 0)
                {
                    item = (IDataObject)((IParameterArray)item)[index];
                }
                item.Value = Parse(value, item.Value);
            }
        }

        /// <summary>
        /// Reads a value as the type of the value it replaces.
        /// </summary>
        private static object Parse(string text, object current)
        {
            CultureInfo invariant = CultureInfo.InvariantCulture;
            if (current is Enum)
            {
                return Enum.Parse(current.GetType(), text, true);
            }
            if (current is bool)
            {
                return bool.Parse(text);
            }
            if (current is int)
            {
                return int.Parse(text, invariant);
            }
            if (current is double)
            {
                return double.Parse(text, NumberStyles.Float, invariant);
            }
            if (current is ListValue)
            {
                double[] values = text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(v => double.Parse(v.Trim(), NumberStyles.Float, invariant)).ToArray();
                return new ListValue(values);
            }
            return text;
        }
    }
}
