using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using FirstKeysCore;

namespace FirstKeysGui.ActivityEditor
{
    /// <summary>
    /// Class to display the activity editor window with some query of the user
    /// Upon close from OK button the activity in the viewmodel will have been edited
    /// by reference (as it's a reference type)
    /// </summary>
    public partial class ActivityEditorWindow : Window
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ActivityEditorWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// User clicked OK button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog. On a window opened with
            // Show, WPF throws InvalidOperationException, which is logged here instead.
            try { DialogResult = true; }
            catch (Exception ex) { ErrorLog.WriteEntry("Unhandled exception for OkButton_Click in ActivityEditorWindow", ex, System.Diagnostics.EventLogEntryType.Warning); }
        }
        /// <summary>
        /// User clicked cancel button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            try { DialogResult = false; }
            catch (Exception ex) { ErrorLog.WriteEntry("Unhandled exception for CancelButton_Click in ActivityEditorWindow", ex, System.Diagnostics.EventLogEntryType.Warning); }
        }
    }
}
