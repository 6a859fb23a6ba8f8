/*
 * Code-behind for the student editor dialog. The OK and Cancel handlers set DialogResult, which
 * closes a window opened with ShowDialog and returns true or false to its caller. WPF throws
 * InvalidOperationException for this setter when the window was not opened as a dialog. Such
 * exceptions are logged as warnings, not raised.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace FirstKeysGui.StudentEditor
{
    /// <summary>
    /// Interaction logic for StudentEditorWindow.xaml
    /// </summary>
    public partial class StudentEditorWindow : Window
    {
        public StudentEditorWindow()
        {
            InitializeComponent();
        }


        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DialogResult = true;
            }
            catch(Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for OkButton_Click in StudentEditorWindow", ex, EventLogEntryType.Warning);
            }
        }


        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // False is what the caller receives on cancel.
                DialogResult = false;
            }
            catch(Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for CancelButton_Click in StudentEditorWindow", ex, EventLogEntryType.Warning);
            }
        }

    }
}
