using System.Diagnostics;
using System.Windows;

namespace FirstKeysGui.ListEditor
{
	/// <summary>
	/// Interaction logic for "ListEditorWindow.xaml"
	/// </summary>
	public partial class ListEditorWindow : Window
	{
		public ListEditorWindow()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Handles the OK button being clicked to dismiss the window previously set with Show(). Note that if this
		/// handler is attached either this method or the CancelButton_Click method must explicitly set the dialog
		/// result.
		/// </summary>
		/// <param name="sender"> The button that was clicked.</param>
		/// <param name="e">Ancillary information about the event.</param>
		/// <remarks>This method sets the window's <see cref="DialogResult"/> and so closes the dialog.</remarks>
		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Setting DialogResult closes the window only when it was opened with ShowDialog;
				// otherwise WPF throws, and the exception is logged as a warning rather than
				// passed on.
				this.DialogResult = true;
			}
			catch (System.Exception ex)
			{
				FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for OkButton_Click in ListEditorWindow", ex, EventLogEntryType.Warning);
			}
		}

		/// <summary>
		/// Handles the Cancel button being clicked to dismiss the window previously set with Show(). Note that if this
		/// handler is attached either this method or the OkButton_Click method must explicitly set the dialog
		/// result.
		/// </summary>
		/// <param name="sender"> The button that was clicked.</param>
		/// <param name="e">Ancillary information about the event.</param>
		/// <remarks>This method sets the window's <see cref="DialogResult"/> and so closes the dialog.</remarks>
		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// A false result reports a cancel to the caller of ShowDialog; as with OK, a
				// failure to set it is only logged.
				this.DialogResult = false;
			}
			catch (System.Exception ex)
			{
				FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for CancelButton_Click in ListEditorWindow", ex, EventLogEntryType.Warning);
			}
		}
	}
}
