/*
 * Declares the settings of one activity: name, description, keyboard style, which gap finder to
 * use, random ordering and a list of gap strings, plus ItemsWithGaps, which returns a count for a
 * text list.
 */
using System;
using System.Collections.Generic;
using FirstKeysCore.GapFinder;
using FirstKeysCore.TextLists;

namespace FirstKeysCore.Activities
{
    /// <summary>
    /// User's gap and keyboard preferences
    /// </summary>
    public interface IActivity
    {
        string Name { get; set; }
        ShowKeys KeyboardStyle { get; set; }
        GapFinderIds GapFinderId { get; set; }
        String ActivityDescription{get;set;}
        bool IsRandomOrder { get; set; }
        List<String> GapList { get; set; }

        int ItemsWithGaps(ITextList textList);

    }
}
