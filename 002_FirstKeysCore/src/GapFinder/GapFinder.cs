using System;
using System.Collections.Generic;
using FirstKeysCore.TextLists;


namespace FirstKeysCore.GapFinder
{
    /// <summary>
    /// Saved by name in settings, so member names must stay stable.
    /// </summary>
    public enum GapFinderIds
    {
        FirstLetter,
        AllButFirst,
        AllLetters,
        EveryOtherLetter,
        FromGapList,
		UserSelected
    }
    /// <summary>
    /// Finds which positions in a text should be gaps
    /// </summary>
    interface IGapFinder
    {
        /// <summary>
        /// Returns one flag per position in info.Text, true where a gap goes; gapList is used only
        /// by finders that take their gaps from a list.
        /// </summary>
        bool[] FindGaps (ITextInfo info, List<String> gapList);
    }
}
