using System.Collections.Generic;
using FirstKeysCore.TextLists;

namespace FirstKeysCore.GapFinder
{
    /// <summary>
    /// Sets gaps to every other letter starting at second letter in the text
    /// </summary>
    class EveryOtherLetter : IGapFinder
    {
        public bool[] FindGaps(ITextInfo info, List<string> gapList)
        {
            var gap = new bool[info.Text.Length];
            for (var i = 0; i < info.Text.Length; i++)
            {
                // Odd indexes only, so "cat" gaps only the 'a'.
                if (i % 2 != 0)
                {
                    gap[i] = HelperMethods.IsValidGap(info.Text[i]);
                }
            }
            return gap;
        }
    }
}
