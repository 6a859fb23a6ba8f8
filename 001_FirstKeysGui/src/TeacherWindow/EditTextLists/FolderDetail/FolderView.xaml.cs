namespace FirstKeysGui.TeacherWindow.EditTextLists.FolderDetail
{
	using System.Windows.Controls;

	public partial class FolderView
	{
		public FolderView()
		{
			// Builds the tree declared in FolderView.xaml, which must happen before any named
			// element is used.
			InitializeComponent();
		}
	}
}
