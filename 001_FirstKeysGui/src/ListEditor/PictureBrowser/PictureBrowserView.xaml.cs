using System.Windows;
using System.Windows.Controls;

namespace FirstKeysGui.ListEditor.PictureBrowser
{
	/// <summary>
	/// Interaction logic for PictureBrowserView.xaml
	/// </summary>
	public partial class PictureBrowserView : UserControl
	{
		public PictureBrowserView()
		{
			// Builds the tree declared in PictureBrowserView.xaml, which must happen before any
			// named element is used.
			this.InitializeComponent();

		}
	}
}
