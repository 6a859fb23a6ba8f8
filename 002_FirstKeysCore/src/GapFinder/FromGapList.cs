/*
 * Marks as gaps every place where an entry of the gap list appears in the text, ignoring case.
 * Entries holding any non-letter are skipped, and the marks from all entries are combined.
 */
using System.Collections.Generic;
using FirstKeysCore.TextLists;

namespace FirstKeysCore.GapFinder
{
    class FromGapList : IGapFinder
    {
        public bool[] FindGaps(ITextInfo info, List<string> gapList)
        {
            var gap = new bool[info.Text.Length];
            foreach (var g in gapList)
            {
                if (HelperMethods.IsValidGap(g))
                {
                    // Replaced characters become '\0', which no text holds, so only they are marked.
                    var text = info.Text.ToLower().Replace(g.ToLower(),new string('\0', g.Length));
                    // Example: text "Cat" with entry "a" gives "c\0t", so only index 1 is set.
                    for(var index = 0;index<info.Text.Length;index++)
                    {
                        if (text[index] == '\0')
                        {
                            gap[index] = true;
                        }
                    }
                }
            }
            return gap;
        }
    }
}
