using System;
using System.Diagnostics;
using System.Windows;

namespace FirstKeysGui.StudentEditor
{
    /// <summary>
    /// Interaction logic for KeyboardSelectionWindow.xaml
    /// </summary>
    public partial class KeyboardSelectionWindow : Window
    {
        public KeyboardSelectionWindow()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Setting DialogResult closes the dialog and makes ShowDialog return true, which tells the
        /// student editor to keep the selected layout.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DialogResult = true;
            }
            catch(Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for OkButton_Click in KeyboardSelectionWindow", ex, EventLogEntryType.Warning);
            }
        }
    }
}
