/*
 * Keeps the user's own gap choice in info.IsGap but clears any mark on a non-letter. The array is
 * changed in place and that same array is returned, so the caller's ITextInfo is altered.
 */
using System;
using System.Collections.Generic;
using FirstKeysCore.TextLists;

namespace FirstKeysCore.GapFinder
{
    class UserSelected : IGapFinder
    {
        public bool[] FindGaps(ITextInfo info, List<string> gapList)
        {
            if (info.Text.Length != info.IsGap.Length)
            {
                throw new Exception("isGap and text must be same length");
            }

            for (var i = 0; i < info.Text.Length; i++)
            {
                info.IsGap[i] = info.IsGap[i] && HelperMethods.IsValidGap(info.Text[i]);
            }
            return info.IsGap;
        }
    }
}
