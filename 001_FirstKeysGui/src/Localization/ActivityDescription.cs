using System;
using FirstKeysCore.Activities;
using FirstKeysCore.GapFinder;
using AutoText = FirstKeysGui.Localization.AutoDescription;

namespace FirstKeysGui.Localization
{
   /// <summary>
   /// Describes an activity in words from its settings: which letters are typed, the order of
   /// the words and what the keyboard shows.
   /// </summary>
   public static class ActivityDescription
   {
      /// <summary>
      /// Example: "Type the first letter of each word. The words come in random order. The
      /// keyboard shows every key."
      /// </summary>
      public static string AutoDescription(IActivity activity)
      {
         string gaps;
         switch (activity.GapFinderId)
         {
            case GapFinderIds.FirstLetter:
               gaps = App.Localization.GetTranslation(AutoText.FirstLetter);
               break;
            case GapFinderIds.AllButFirst:
               gaps = App.Localization.GetTranslation(AutoText.AllButFirst);
               break;
            case GapFinderIds.AllLetters:
               gaps = App.Localization.GetTranslation(AutoText.AllLetters);
               break;
            case GapFinderIds.EveryOtherLetter:
               gaps = App.Localization.GetTranslation(AutoText.EveryOtherLetter);
               break;
            case GapFinderIds.FromGapList:
               gaps = App.Localization.GetTranslation(AutoText.FromGapList
                  , activity.GapList == null ? String.Empty : String.Join(", ", activity.GapList.ToArray()));
               break;
            default:
               gaps = App.Localization.GetTranslation(AutoText.UserSelected);
               break;
         }

         string order = App.Localization.GetTranslation(
            activity.IsRandomOrder ? AutoText.RandomOrder : AutoText.ListOrder);

         string keyboard = App.Localization.GetTranslation(
            activity.KeyboardStyle == ShowKeys.Gaps ? AutoText.ShowKeysGaps : AutoText.ShowKeysTyping);

         return gaps + " " + order + " " + keyboard;
      }
   }
}
