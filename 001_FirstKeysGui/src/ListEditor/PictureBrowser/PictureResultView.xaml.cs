using System.Windows.Controls;

namespace FirstKeysGui.ListEditor.PictureBrowser
{
	/// <summary>
	/// Interaction logic for PictureResultView.xaml
	/// </summary>
	public partial class PictureResultView : UserControl
	{
		/// <summary>
		/// The code-behind holds no logic; only the markup is loaded here.
		/// </summary>
		public PictureResultView()
		{
			InitializeComponent();
		}
	}
}
