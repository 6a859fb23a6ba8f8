using System.Collections.Generic;
using FirstKeysCore.TextLists;

namespace FirstKeysCore.GapFinder
{
    /// <summary>
    /// Sets gaps to be first letter in the text.
    /// </summary>
    class FirstLetter : IGapFinder
    {
        public bool[] FindGaps(ITextInfo info, List<string> gapList)
        {   
            var gap = new bool[info.Text.Length];
            // An empty text has no gaps.
            if (gap.Length > 0)
                gap[0] = HelperMethods.IsValidGap(info.Text[0]);
            return gap;
        }
    }
}
