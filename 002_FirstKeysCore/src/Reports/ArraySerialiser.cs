/*
 * Turns gap flags and star ratings into compact digit strings and back, one character per array
 * item, so report items can be stored as XML text.
 */
using System.Text;

namespace FirstKeysCore.Reports
{
    static class ArraySerialiser
    {
        /// <summary>
        /// Example: {true, false, true} gives "101", and an empty array gives an empty string.
        /// </summary>
        internal static string ToBinaryString(this bool[] ary)
        {
            var builder = new StringBuilder();
            foreach (var i in ary)
            {
                if (i)
                {
                    builder.Append('1');
                }
                else
                {
                    builder.Append('0');
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Gold, Silver, Bronze and Black become '1' to '4'. Any other Star value appends nothing,
        /// so the string is then shorter than the array.
        /// </summary>
        internal static string ToNumberString(this Star[] ary)
        {
            var builder = new StringBuilder();
            foreach (var i in ary)
            {
                switch (i)
                {
                    case Star.Gold:
                        builder.Append('1');
                        break;
                    case Star.Silver:
                        builder.Append('2');
                        break;
                    case Star.Bronze:
                        builder.Append('3');
                        break;
                    case Star.Black:
                        builder.Append('4');
                        break;
                }
            }
            return builder.ToString();
        }
        
        internal static bool[] BinaryStringToBoolArray(string binString)
        {
            var ary = new bool[binString.Length];
            for (var i = 0; i < binString.Length; i++)
            {
                // Any character other than '1' reads as false, so a missing value read as "" gives
                // an empty array.
                ary[i] = binString[i] == '1';
            }
            return ary;
        }

        internal static Star[] NumberStringToStarArray(string numberString)
        {
            var ary = new Star[numberString.Length];
            for (var i = 0; i < numberString.Length; i++)
            {
                // A character outside '1' to '4' is skipped, which leaves that item at the Star
                // enum's default value.
                switch (numberString[i])
                {
                    case '1':
                        ary[i] = Star.Gold;
                        break;
                    case '2':
                        ary[i] = Star.Silver;
                        break;
                    case '3':
                        ary[i] = Star.Bronze;
                        break;
                    case '4':
                        ary[i] = Star.Black;
                        break;
                }
            }
            return ary;
        }
    }
}
