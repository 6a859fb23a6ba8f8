using System.Windows.Controls;

namespace FirstKeysGui.ListEditor.SymbolBrowser
{
	/// <summary>
	/// Interaction logic for SearchView.xaml
	/// </summary>
	public partial class SearchView : UserControl
	{
		/// <summary>
		/// The code-behind holds no logic; only the markup is loaded here.
		/// </summary>
		public SearchView()
		{
			InitializeComponent();
		}
	}
}
