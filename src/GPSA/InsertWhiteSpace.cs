/*
 * Groups the digits after the first '.' of a string into threes separated by spaces. The first
 * three fractional digits stay attached to the point, and the integer part and any trailing text
 * are left as they are; text without a point comes back unchanged.
 */
namespace Agilent.SA.GPSA
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Text;

    public class InsertWhiteSpace
    {
        public static string Format(string text)
        {
            int index = text.IndexOf('.');
            if (index != -1)
            {
                int length = index + 1;
                while (length < text.Length)
                {
                    if (!char.IsDigit(text[length]))
                    {
                        break;
                    }
                    length++;
                }
                int digitCount = length - index;
                // digitCount ends as the number of fractional digits, and three or fewer leave the
                // text as is. Example "1.2345678 GHz": point at 1, the scan stops at the space
                // (9), giving 7 digits, so the loop appends " 567", then " 8", then " GHz",
                // producing "1.234 567 8 GHz".
                if (--digitCount > 3)
                {
                    StringBuilder builder = new StringBuilder(text.Substring(0, index + 4));
                    for (int i = index + 4; i < length; i += 3)
                    {
                        builder.Append(' ');
                        int count = length - i;
                        if (count > 3)
                        {
                            count = 3;
                        }
                        builder.Append(text, i, count);
                    }
                    if (length < text.Length)
                    {
                        builder.Append(text, length, text.Length - length);
                    }
                    text = builder.ToString();
                }
            }
            return text;
        }
    }
}
