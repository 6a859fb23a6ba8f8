/*
 * Marks every letter of the text as a gap, starting from the first character. Spaces, digits and
 * punctuation stay false, and the gap list is not used.
 */
using System.Collections.Generic;
using FirstKeysCore.TextLists;

namespace FirstKeysCore.GapFinder
{
    class AllLetters : IGapFinder
    {
        public bool[] FindGaps(ITextInfo info, List<string> gapList)
        {
            var gap = new bool[info.Text.Length];
            for (var letterCount = 0; letterCount < info.Text.Length; letterCount++)
            {
                gap[letterCount] = HelperMethods.IsValidGap(info.Text[letterCount]);
            }
            return gap;
        }
    }
}
