using System.Collections.Generic;
using FirstKeysCore.TextLists;

namespace FirstKeysCore.GapFinder
{
    /// <summary>
    /// Sets gaps to all letters in the text excepting first letter. 
    /// </summary>
    class AllButFirst : IGapFinder
    {
        public bool[] FindGaps(ITextInfo info, List<string> gapList)
        {
            var gap = new bool[info.Text.Length];
            // Starting at 1 leaves the first character as a non-gap.
            for (var j = 1; j < info.Text.Length; j++)
            {
                gap[j] = HelperMethods.IsValidGap(info.Text[j]);
            }
            return gap;
        }
    }
}
