/*
 * Code-behind for a message panel. Its close button hides the message by setting Visible to false
 * on the MessageViewModel bound as DataContext. Any exception is logged as a warning rather than
 * thrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FirstKeysCore;
using Reports = FirstKeysCore.Reports;
using Localization = FirstKeysGui.Localization;
using TextListLanguageInfo = FirstKeysCore.TextListLanguageInfo;



namespace FirstKeysGui.ExerciseWindow
{
   /// <summary>
   /// Interaction logic for MessageView.xaml
   /// </summary>
   public partial class MessageView : UserControl
   {
      public MessageView()
      {
         InitializeComponent();
      }

      private void Close_Click(object sender, RoutedEventArgs e)
      {
         try
         {
            var mvm = DataContext as MessageViewModel;
            // Without a MessageViewModel data context the click does nothing.
            if (mvm == null)
            {
               return;
            }
            mvm.Visible = false;
         }
         catch (Exception ex)
         {
            ErrorLog.WriteEntry("Unhandled exception for Close_click in MessageView"
                                , ex
                                , System.Diagnostics.EventLogEntryType.Warning);
         }
      }
   }
}
