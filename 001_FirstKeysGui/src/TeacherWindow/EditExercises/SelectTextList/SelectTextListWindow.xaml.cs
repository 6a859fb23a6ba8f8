namespace FirstKeysGui.TeacherWindow.EditExercises.SelectTextList
{
	using System.Windows;
	using System;
	using System.Windows.Controls;

	/// <summary>
	/// Interaction logic for SelectTextListWindow.xaml
	/// </summary>
	public partial class SelectTextListWindow
	{
		public SelectTextListWindow()
		{
			InitializeComponent();
			this.Activated += SelectTextListWindow_Activated;
			this.Closed += SelectTextListWindow_Closed;

		}

		private void SelectTextListWindow_Activated(object sender, EventArgs e)
		{
		}

		private void SelectTextListWindow_Closed(object sender, EventArgs e)
		{
		}

		private void SelectionChanged(object sender, EventArgs e)
		{
		}

		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Setting DialogResult closes the window and makes ShowDialog return true. It
				// throws if the window was not shown modally, so the error is logged rather than
				// rethrown.
				this.DialogResult = true;
			}
			catch(Exception ex)
			{
				FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for OkButton_Click in SelectTextListWindow", ex, System.Diagnostics.EventLogEntryType.Warning);
			}
		}
	}
}
