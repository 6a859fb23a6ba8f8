namespace FirstKeysGui.TeacherWindow.Information
{
	using System.Windows.Controls;

	public partial class InfoView : UserControl
	{
		public InfoView()
		{
			// Builds the tree declared in InfoView.xaml, which must happen before any named
			// element is used.
			InitializeComponent();
		}
	}
}
