/*
 * Code-behind for a user control that only loads its XAML content.
 */
namespace FirstKeysGui.ListEditor
{
	using System.Windows.Controls;

	public partial class TextInfoListItemView : UserControl
	{
		public TextInfoListItemView()
		{
			InitializeComponent();
		}
	}
}
