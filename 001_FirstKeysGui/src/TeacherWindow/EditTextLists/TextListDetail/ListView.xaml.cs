namespace FirstKeysGui.TeacherWindow.EditTextLists.TextListDetail
{
	using System.Windows.Controls;

	public partial class ListView : UserControl
	{
		public ListView()
		{
			// Builds the tree declared in ListView.xaml.
			InitializeComponent();
		}
	}
}
