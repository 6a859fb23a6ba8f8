namespace FirstKeysGui.TeacherWindow.EditExercises.SelectActivity
{
	using System.Windows;

	public partial class SelectActivityWindow
	{
		public SelectActivityWindow()
		{
			InitializeComponent();
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Setting DialogResult closes the dialog. It throws unless the window was shown
				// with ShowDialog, so failures are logged as warnings.
				this.DialogResult = true;
			}
			catch(System.Exception ex)
			{
				FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for Button_click in SelectActivityWindow", ex, System.Diagnostics.EventLogEntryType.Warning);
			}
		}
	}
}
