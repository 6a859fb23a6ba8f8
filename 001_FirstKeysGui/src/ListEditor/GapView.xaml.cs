using System.Windows;
using System.Windows.Controls;

namespace FirstKeysGui.ListEditor
{
	/// <summary>
	/// Interaction logic for GapView.xaml
	/// </summary>
	public partial class GapView : UserControl
	{
		public GapView()
		{
			// Builds the tree declared in GapView.xaml, which must happen before any named element
			// is used.
			InitializeComponent();
		}
	}
}
