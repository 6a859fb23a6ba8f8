using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FirstKeysCore;

using Activities = FirstKeysCore.Activities;
using GapStyle = FirstKeysCore.Activities.GapStyle;

namespace FirstKeysGui.ExerciseWindow
{
   /// <summary>
   /// Interaction logic for ExerciseWindow.xaml
   /// </summary>
   public partial class ExerciseWindow : Window
   {
      public ExerciseWindow()
      {
         InitializeComponent();
      }

      ~ExerciseWindow()
      {
      }

      /// <summary>
      /// TextInput delivers composed text rather than raw key codes, so a dead-key sequence arrives
      /// as one string. Empty text is skipped, and any failure is logged as a warning instead of
      /// escaping the handler.
      /// </summary>
      private void Window_TextInput(object sender, TextCompositionEventArgs e)
      {
         try
         {
            if (e.Text.Length > 0)
            {
               KeyPressed(e.Text, KeypressSource.Keyboard);
            }
           
         }
         catch (Exception ex)
         {
            ErrorLog.WriteEntry("Unhandled exception in TextInput on Exercise Window"
                                , ex
                                , System.Diagnostics.EventLogEntryType.Warning);
         }
      }

      /// <summary>
      /// Handle keypress requests from user of another class. We're treating this
      /// class as a service in this case, which might look a bit odd but is the
      /// way that the other windows are communicating with each other. Perhaps
      /// instead we should be using the command pattern too. Whatever... It works.
      /// </summary>
      /// <param name="key"></param>
      /// <param name="keypressSource"></param>
      public void KeyPressed(String key, KeypressSource keypressSource)
      {
         // Any failure is logged and the key is dropped, including a DataContext that is missing
         // or is not an ExerciseViewModel.
         try
         {
            ExerciseViewModel exVM = GetExerciseViewModel();
            exVM.KeyPressed(key, keypressSource);
         }
         catch
         {
            ErrorLog.WriteEntry("Failed to process key press.", System.Diagnostics.EventLogEntryType.Warning);
         }

      }

      /// <summary>
      /// Throws instead of returning null, so callers always fall into their own catch blocks.
      /// </summary>
      private ExerciseViewModel GetExerciseViewModel()
      {
         if(DataContext == null)
         {
            throw new NullReferenceException("DataContext");
         }
         if (!(DataContext is ExerciseViewModel))
         {
            throw new InvalidCastException("DataContext is not an ExerciseViewModel");
         }
         return DataContext as ExerciseViewModel;
      }

      private void Window_Closing(object sender, CancelEventArgs e)
      {
         try
         {
            // A window closed before a view model was assigned has nothing to notify, so it
            // returns without logging.
            if (DataContext == null)
            {
               return;
            }
            var exVM = GetExerciseViewModel();
            exVM.WindowClosed();
         }
         catch (Exception ex)
         {
            ErrorLog.WriteEntry("Unhandled exception for WindowClosing in ExerciseWindow"
                                , ex
                                , System.Diagnostics.EventLogEntryType.Warning);
         }
      }
   }
}
