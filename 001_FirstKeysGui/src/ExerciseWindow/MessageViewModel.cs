/*
 * Holds the state for a star message: which star was earned, whether the panel shows, its font and
 * whether high contrast is on. The Star value drives both the translated Message text and the
 * StarImage path. High contrast picks between two colour sets from the application resources. Each
 * setter raises PropertyChanged for the properties derived from it, so bound views refresh. The
 * avatar name passed to the constructor is resolved to an image path on every read of Avatar.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using FirstKeysCore;
using Reports = FirstKeysCore.Reports;
using TextListLanguageInfo = FirstKeysCore.TextListLanguageInfo;

namespace FirstKeysGui.ExerciseWindow
{
   /// <summary>
   /// A view model that describes a message for the user
   /// </summary>
   public class MessageViewModel :INotifyPropertyChanged
   {

      #region Private Variables and Constructors

      private FontFamily _fontFamily = null;
      private String _avatarName = null;
      private Boolean _visible = false;
      private Boolean _highContrast = false;
      private Reports.Star _star;
      /// <summary>
      /// Message reads translations through this field, so LanguageInfo must be assigned before the
      /// view reads Message. The property has a setter only and raises no change notification, so
      /// assigning it later won't refresh an already bound Message.
      /// </summary>
      private TextListLanguageInfo.LanguageInfo _languageInfo = null;

      public MessageViewModel(String avatarName)
      {
         _avatarName = avatarName;
      }

      #endregion Private Variables and constructors

      #region Public Properties

      /// <summary>
      /// Language information for translations etc.
      /// </summary>
      public TextListLanguageInfo.LanguageInfo LanguageInfo
      {
         set
         {
            _languageInfo = value;
         }
      }

      /// <summary>
      /// Get the text to display
      /// </summary>
      public String Message
      {
         get
         {
            // Maps each of the four star values to its translation key. Any other value logs a
            // warning and yields an empty string, so the view shows no text instead of failing.
            switch (_star)
            {
               case Reports.Star.Black:
                  return _languageInfo.Translations.GetTranslation(TextListLanguageInfo.Translations.StarBlackMessage);

               case Reports.Star.Gold:
                  return _languageInfo.Translations.GetTranslation(TextListLanguageInfo.Translations.StarGoldMessage);

               case Reports.Star.Silver:
                  return _languageInfo.Translations.GetTranslation(TextListLanguageInfo.Translations.StarSilverMessage);

               case Reports.Star.Bronze:
                  return _languageInfo.Translations.GetTranslation(TextListLanguageInfo.Translations.StarBronzeMessage);

               default:
                  FirstKeysCore.ErrorLog.WriteEntry("Unexpected value for StarImage in MessageViewModel."
                     , System.Diagnostics.EventLogEntryType.Warning);
                  return String.Empty;
            }
         }

      }

      /// <summary>
      /// Get or set the reason for the message - used to decide which text is shown
      /// </summary>
      public Reports.Star Star
      {
         get
         {
            return _star;
         }
         set
         {
            // StarImage and Message are computed from _star rather than stored. Without the extra
            // notifications their bindings would keep showing the previous star. Setting the same
            // value again raises nothing.
            if (_star != value)
            {
               _star = value;
               OnPropertyChanged("Star");
               OnPropertyChanged("StarImage");
               OnPropertyChanged("Message");
            }
         }
      }

      /// <summary>
      /// Get or set visibility
      /// </summary>
      public Boolean Visible
      {
         get
         {
            return _visible;
         }
         set
         {
            // Only real changes notify, so hiding an already hidden panel (for example a second
            // close click) triggers no binding update.
            if (_visible != value)
            {
               _visible = value;
               OnPropertyChanged("Visible");
            }
         }
      }

      /// <summary>
      /// Exercise Background Colour
      /// </summary>
      public String ExerciseBackColour
      {
         get
         {
            // Colours are returned as the resource strings, for the XAML bindings to convert;
            // IsHighContrast raises this property's change notification.
            if (_highContrast)
            {
               return FirstKeysGui.Properties.Resources.HighContrastBackgroundColour;
            }
            else
            {
               return FirstKeysGui.Properties.Resources.BackgroundColour;
            }
         }
      }

      /// <summary>
      /// Exercise Text Colour
      /// </summary>
      public String ExerciseTextColour
      {
         get
         {
            if (_highContrast)
            {
               return FirstKeysGui.Properties.Resources.HighContrastTextColour;
            }
            else
            {
               return FirstKeysGui.Properties.Resources.TextColour;
            }
         }
      }


      /// <summary>
      /// Path to avatar Image
      /// </summary>
      public String Avatar
      {
         get
         {
            // The path is looked up afresh on each read. A null or empty result from the avatar
            // list falls back to a fixed relative path to a default image.
            String fullPath = App.FKCore.AvatarList.GetFullPath(_avatarName);
            if (String.IsNullOrEmpty(fullPath))
            {
               fullPath = "..\\..\\Images\\boy.png";
            }

            return fullPath;
         }
      }


      /// <summary>
      /// Path to star image
      /// </summary>
      public String StarImage
      {
         get
         {
            // Uses the same star-to-case mapping as Message, but returns relative image paths; an
            // unexpected value logs a warning and returns an empty path.
            switch (_star)
            {
               case Reports.Star.Black:
                  return "..\\Images\\star_black.png";

               case Reports.Star.Gold:
                  return "..\\Images\\star_gold.png";

               case Reports.Star.Silver:
                  return "..\\Images\\star_silver.png";

               case Reports.Star.Bronze:
                  return "..\\Images\\star_bronze.png";

               default:
                  FirstKeysCore.ErrorLog.WriteEntry("Unexpected value for StarImage in MessageViewModel."
                     , System.Diagnostics.EventLogEntryType.Warning);
                  return String.Empty;
            }
         }
      }

      /// <summary>
      /// Font Family to use for the text control
      /// </summary>
      public FontFamily FontFamily
      {
         get
         {
            return _fontFamily;
         }
         set
         {
            // A reference comparison, so assigning a different FontFamily object with the same
            // family name still raises a notification.
            if (_fontFamily != value)
            {
               _fontFamily = value;
               OnPropertyChanged("FontFamily");
            }
         }
      }

      public Boolean IsHighContrast
      {
         get
         {
            return _highContrast;
         }
         set
         {
            // Both colour properties depend on this flag, so each is renotified along with the
            // flag itself.
            if (_highContrast != value)
            {
               _highContrast = value;
               OnPropertyChanged("IsHighContrast");
               OnPropertyChanged("ExerciseBackColour");
               OnPropertyChanged("ExerciseTextColour");

            }

         }
      }

      #endregion Public Properties

      #region Property Changed Event
      public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Raise the property changed event.
      /// </summary>
      /// <param name="propertyName"></param>
      private void OnPropertyChanged(string propertyName)
      {
         // Raises the event only when at least one handler is attached, so the model can be used
         // without any view bound to it.
         if (PropertyChanged != null)
         {
            PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
         }
      }
      #endregion
   }
}
