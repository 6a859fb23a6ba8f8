/*
 * Maps each value of a core setting to its display text. Each class fills itself in its
 * constructor with one App.Localization.GetTranslation call per entry. The strings therefore
 * belong to the language loaded when the instance is made, and showing another language needs a
 * new instance. Each Add uses a different key; adding a key that is already present would make
 * Dictionary.Add throw ArgumentException from the constructor.
 */
using System.Collections.Generic;
using FirstKeysCore.Activities;
using FirstKeysCore.GapFinder;

namespace FirstKeysGui.Localization
{
   // The choices of the editors' drop-down lists, each value with its translated text, in the
   // order they are shown.

   public class GapStylesTranslations : Dictionary<GapStyle, string>
   {
      public GapStylesTranslations()
      {
         Add(GapStyle.Ghosted, App.Localization.GetTranslation(StudentEditor.GapStyleGhosted));
         Add(GapStyle.Dash, App.Localization.GetTranslation(StudentEditor.GapStyleDash));
         Add(GapStyle.Underscore, App.Localization.GetTranslation(StudentEditor.GapStyleUnderscore));
      }
   }

   /// <summary>
   /// True is upper case.
   /// </summary>
   public class KeyboardCaseTranslations : Dictionary<bool, string>
   {
      public KeyboardCaseTranslations()
      {
         Add(true, App.Localization.GetTranslation(StudentEditor.KeyboardUpperCase));
         Add(false, App.Localization.GetTranslation(StudentEditor.KeyboardLowerCase));
      }
   }

   public class ClickToTypeTranslations : Dictionary<bool, string>
   {
      public ClickToTypeTranslations()
      {
         Add(true, App.Localization.GetTranslation(StudentEditor.ClickToTypeOn));
         Add(false, App.Localization.GetTranslation(StudentEditor.ClickToTypeOff));
      }
   }

   /// <summary>
   /// A SoundEffects value other than these four has no entry, and reading one through the indexer
   /// throws KeyNotFoundException.
   /// </summary>
   public class SoundOptionTranslations : Dictionary<SoundEffects, string>
   {
      public SoundOptionTranslations()
      {
         Add(SoundEffects.None, App.Localization.GetTranslation(StudentEditor.SoundNone));
         Add(SoundEffects.Letters, App.Localization.GetTranslation(StudentEditor.SoundLetters));
         Add(SoundEffects.Phonics, App.Localization.GetTranslation(StudentEditor.SoundPhonics));
         Add(SoundEffects.Sounds, App.Localization.GetTranslation(StudentEditor.SoundSounds));
      }
   }

   /// <summary>
   /// Holds the same six ids that ActivityDescription.AutoDescription switches on. Here they carry
   /// the editor's short texts from Activities, while AutoDescription uses the full sentences from
   /// the AutoDescription enum.
   /// </summary>
   public class GapFinderTranslations : Dictionary<GapFinderIds, string>
   {
      public GapFinderTranslations()
      {
         Add(GapFinderIds.FirstLetter, App.Localization.GetTranslation(Activities.GapFinderFirstLetter));
         Add(GapFinderIds.AllButFirst, App.Localization.GetTranslation(Activities.GapFinderAllButFirst));
         Add(GapFinderIds.AllLetters, App.Localization.GetTranslation(Activities.GapFinderAllLetters));
         Add(GapFinderIds.EveryOtherLetter, App.Localization.GetTranslation(Activities.GapFinderEveryOtherLetter));
         Add(GapFinderIds.FromGapList, App.Localization.GetTranslation(Activities.GapFinderFromGapList));
         Add(GapFinderIds.UserSelected, App.Localization.GetTranslation(Activities.GapFinderUserSelected));
      }
   }

   /// <summary>
   /// Uses the Activities texts. ActivityDescription instead describes Gaps with ShowKeysGaps and
   /// every other style with ShowKeysTyping.
   /// </summary>
   public class ShowKeysTranslations : Dictionary<ShowKeys, string>
   {
      public ShowKeysTranslations()
      {
         Add(ShowKeys.Typing, App.Localization.GetTranslation(Activities.ShowKeysTyping));
         Add(ShowKeys.Gaps, App.Localization.GetTranslation(Activities.ShowKeysGaps));
      }
   }
}
