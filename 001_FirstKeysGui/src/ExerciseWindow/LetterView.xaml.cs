using System;
using System.Windows;
using System.Windows.Controls;
using Std = System.ComponentModel;
using Act = FirstKeysCore.Activities;

namespace FirstKeysGui.ExerciseWindow
{
   /// <summary>
   /// Interaction logic for LetterView.xaml
   /// </summary>
   public partial class LetterView : UserControl
   {
      public LetterView()
      {
         InitializeComponent();
      }
   }

   /// <summary>
   /// Class to represent a single letter of an exercise
   /// </summary>
   public class LetterViewModel : Std.INotifyPropertyChanged
   {
      #region Private Variables and constructors

      private Char _letter;
      private Act.GapStyle _gapStyle;

      private Boolean _isRevealed;
      private Boolean _highContrast;

      public LetterViewModel(Char letter, Act.GapStyle gapStyle)
      {
         _letter = letter;
         _gapStyle = gapStyle;
      }

      /// <summary>
      /// Set to true when the letter has been revealed
      /// </summary>
      public Boolean IsRevealed
      {
         get
         {
            return _isRevealed;
         }
         set
         {
            // Raises only when the value actually changes. The two visibility properties derived
            // from it are raised, but IsRevealed itself is not.
            if (_isRevealed != value)
            {
               _isRevealed = value;
               OnPropertyChanged("IsBackgroundVisible");
               OnPropertyChanged("IsForegroundVisible");
            }
         }
      }

      /// <summary>
      /// Set to true when highcontrast is required
      /// </summary>
      public Boolean IsHighContrast
      {
         get
         {
            return _highContrast;
         }
         set
         {
            // Every colour property that depends on contrast is raised here, so bound letters
            // repaint when contrast is toggled.
            if (_highContrast != value)
            {
               _highContrast = value;
               OnPropertyChanged("IsHighContrast");
               OnPropertyChanged("ExerciseTextColour");
               OnPropertyChanged("ForegroundLetterColour");
               OnPropertyChanged("ExerciseGhostedTextColour");
               OnPropertyChanged("BackgroundLetterColour");
            }
         }
      }

      #endregion

      #region Background letter control
      /// <summary>
      /// Background Letter
      /// </summary>
      public Char BackgroundLetter
      {
         get
         {
            // The gap drawn before the letter is typed: underscore for Underscore, dash for Dash,
            // and for Ghosted the letter itself in the ghosted colour.
            switch (_gapStyle)
            {
               case Act.GapStyle.Underscore:
                  return '_';

               case Act.GapStyle.Dash:
                  return '-';

               case Act.GapStyle.Ghosted:
                  return _letter;

               // An unknown style is logged and drawn as a dash, so the exercise still shows a
               // gap.
               default:
                  FirstKeysCore.ErrorLog.WriteEntry("Unexpected value of gapstyle.",
                     System.Diagnostics.EventLogEntryType.Warning);
                  return '-';

            }
         }
      }

      /// <summary>
      /// True when the background letter is visible
      /// </summary>
      public Boolean IsBackgroundVisible
      {
         get
         {
            // Background and foreground visibility are exact opposites, so exactly one of the two
            // letters shows at any time.
            return !_isRevealed;
         }
      }
      #endregion
      #region Foreground letter control
      /// <summary>
      /// Foreground letter
      /// </summary>
      public Char ForegroundLetter
      {
         get
         {
            return _letter;
         }
      }


      /// <summary>
      /// True when the foreground letter is visible
      /// </summary>
      public Boolean IsForegroundVisible
      {
         get
         {
            return _isRevealed;
         }
      }

      #endregion

      #region Colours

      /// <summary>
      /// Foreground letter colour
      /// </summary>
      public String ForegroundLetterColour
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
      /// Background Letter Colour
      /// </summary>
      public String BackgroundLetterColour
      {
         get
         {
            // Only ghosted gaps get their own colour. Underscore and dash gaps share the typed
            // letter's colour, including its high-contrast variant.
            if (_gapStyle == Act.GapStyle.Ghosted)
            {
               if (_highContrast)
               {
                  return FirstKeysGui.Properties.Resources.HighContrastGhostedColour;
               }
               else
               {
                  return FirstKeysGui.Properties.Resources.GhostedColour;
               }

            }
            else
            {
               return ForegroundLetterColour;
            }
         }
      }

      #endregion Colours

      #region Property Changed Event
      public event Std.PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Raise the property changed event.
      /// </summary>
      /// <param name="propertyName"></param>
      private void OnPropertyChanged(string propertyName)
      {
         // With no subscriber, nothing is raised.
         if (PropertyChanged != null)
         {
            PropertyChanged(this, new Std.PropertyChangedEventArgs(propertyName));
         }
      }
      #endregion

   }
}
