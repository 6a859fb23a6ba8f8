/*
 * Maps a GapFinderIds value to a new instance of the matching gap finder, so each call gets its
 * own object.
 */
using System;

namespace FirstKeysCore.GapFinder
{
    static class GapFinderFactory
    {
        public static IGapFinder GapFinderMethod(GapFinderIds gapFinder)
        {
            switch (gapFinder)
            {
                case GapFinderIds.FirstLetter:
                    return new FirstLetter();
                case GapFinderIds.EveryOtherLetter:
                    return new EveryOtherLetter();
                case GapFinderIds.AllButFirst:
                    return new AllButFirst();
                case GapFinderIds.FromGapList:
                    return new FromGapList();
                case GapFinderIds.AllLetters:
                    return new AllLetters();
                case GapFinderIds.UserSelected:
                    return new UserSelected();
                default:
                    // Any id without a case here, including an integer cast to the enum outside
                    // its values, ends with this exception rather than a null finder.
                    throw new Exception("Gap Finder method not recognised");
            }
        }
    }
}
